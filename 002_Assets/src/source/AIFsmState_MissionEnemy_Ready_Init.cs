/*
 * Sets up the on-screen UI attached to a mission enemy, then signals InitEnd in the same Update.
 * Enemy positions are projected from the main camera into viewport space and back out through the
 * GUI camera, so widgets placed under uiParent line up with the enemy on screen. Normal missions
 * get a target-change widget plus a head info widget; raid missions get a boss HP bar and boss
 * info, skipped in raid result mode.
 */
using System;
using UnityEngine;

internal class AIFsmState_MissionEnemy_Ready_Init : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Ready_Init(EnemyCommonData enemy) :
        base("Init")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        MissionController controller = MissionController.Instance;

        // HP上のマーカーをセット
        Camera guiCamera = controller.guiCamera;
        Camera mainCamera = controller.mainCamera;

        if (controller.raidMission == false)
        {
            // The first BoxCollider among the enemy's children supplies the anchor height, and its
            // size is also handed to the target-change widget.
            BoxCollider enemyCollider = enemy.GetComponentInChildren<BoxCollider>();
            float baseHeight = enemyCollider.center.y;
            Vector3 basePos = enemy.Position + enemy.transform.TransformPoint(Vector3.up * baseHeight);
            // World point to main-camera viewport coordinates (0 to 1 across the screen), then out
            // through the GUI camera into its world space.
            basePos = mainCamera.WorldToViewportPoint(basePos);
            basePos = guiCamera.ViewportToWorldPoint(basePos);
            // The target-change widget gets a depth of 20, while the head position below uses 0.
            basePos.z = 20.0f;

            if (controller.uiTargetChangeSource != null)
            {
                GameObject changeTargetObj = UnityEngine.Object.Instantiate(controller.uiTargetChangeSource, basePos, Quaternion.identity) as UnityEngine.GameObject;
                UITargetChange uiTargetChange = changeTargetObj.GetComponent<UITargetChange>();
                uiTargetChange.SetOffsetY(baseHeight);
                uiTargetChange.enemy = enemy;
                uiTargetChange.SetColliderSize(enemyCollider);
                changeTargetObj.transform.parent = controller.uiParent;
                changeTargetObj.transform.localScale = Vector3.one;
            }
        }

        // The head anchor is a fixed 2 units above the enemy position, whatever the collider size.
        Vector3 headPos = enemy.Position + Vector3.up * 2.0f;
        headPos = mainCamera.WorldToViewportPoint(headPos);
        headPos = guiCamera.ViewportToWorldPoint(headPos);
        headPos.z = 0.0f;

        // When hpBar is already set no head UI is created; in raid result mode nothing is created
        // and hpBar stays null.
        if (enemy.hpBar == null)
        {
            if (!controller.raidMission)
            {
                GameObject infoOnHead = Utility.Instantiate(controller.uiParent.gameObject, controller.enemyInfoOnHeadSource);
                EnemyInfoOnHead enemyInfoOnHead = infoOnHead.GetComponent<EnemyInfoOnHead>();
                enemyInfoOnHead.SetupEnemy(enemy);

                infoOnHead.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                enemy.hpBar = infoOnHead;
            }
            else
            {
                if (controller.raidResultMode == false)
                {
                    //hpBar
                    GameObject hpBarObj = Utility.Instantiate(controller.uiParent.gameObject, controller.raidBossHpBarSource, headPos, Quaternion.identity);
                    RaidBoss_HP_Bar hpBar = hpBarObj.GetComponent<RaidBoss_HP_Bar>();
                    hpBar.enemy = enemy;
                    hpBarObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    enemy.hpBar = hpBarObj;

                    //情報
                    GameObject infoOnHeadObj = Utility.Instantiate(controller.uiParent.gameObject, controller.raidBossInfoOnHeadSource);
                    RaidBossInfoOnHead infoOnHead = infoOnHeadObj.GetComponent<RaidBossInfoOnHead>();
                    infoOnHead.SetupEnemy(enemy);
                }
            }
        }

        // Set unconditionally, so Init always lasts a single Update.
        TransitionValue = (int)MissionEnemyAIModelFsm_Ready_RainTrace.Transition.InitEnd;
    }
}
