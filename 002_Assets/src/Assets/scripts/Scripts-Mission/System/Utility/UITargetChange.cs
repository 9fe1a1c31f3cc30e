/*
 * Acts as a tappable button that follows one enemy on the GUI layer. Each frame it projects a
 * point offsetY above the enemy into GUI space and scales itself by the distance from the main
 * camera. It also sets its collider depth from the enemy's viewport depth. Tapping it can press
 * the breaking sight and change the player's target, while drags and two-finger pinches drive the
 * mission camera as in UICameraController. The button destroys itself once its enemy is no longer
 * alive.
 */
using UnityEngine;

class UITargetChange : MonoBehaviour
{
	internal MissionController controller;
	internal PlayerCharacterOnMission pc;
	[SerializeField]
	internal EnemyCommonData enemy;
	Vector3 pos;
	Camera mainCamera;
	Camera guiCamera;

    [SerializeField]
    internal float offsetY;
    [SerializeField]
	internal BoxCollider thisCollider;
	[SerializeField]
	internal Color gizmoColor;
	float dis;
	[SerializeField]
	internal float sizeAdjuster;
    internal MissionCamera missionCamera;
    internal bool pinching = false;
    Vector2 touchPos0;
    Vector2 touchPos1;
    float distance = 0.0f;
    float lastDistance = 0.0f;

    void Start()
	{
        missionCamera = MissionCamera.Instance;
        controller = MissionController.Instance;
		// The player is cached here, and OnPress fills it again if it was still null at this
		// point.
		pc = controller.thePlayer;
    }

	void Update()
	{
        //ピンチ
        if (Input.touchCount >= 2)
        {
            pinching = true;
            touchPos0 = Input.GetTouch(0).position;
            touchPos1 = Input.GetTouch(1).position;
            distance = Vector2.Distance(touchPos0, touchPos1);
            // Zoom starts only from the second pinch frame, once lastDistance holds a real
            // previous distance.
            if (lastDistance != 0)
            {
                missionCamera.ZoomInOut(distance - lastDistance);
            }
            lastDistance = distance;
        }
        else
        {
            pinching = false;
            distance = 0.0f;
            lastDistance = 0.0f;
            missionCamera.autoCamereaOn = true;
        }

        //敵に追尾する箇所
        if (enemy != null && controller != null)
        {
            

            pos = enemy.gameObject.transform.position;
            pos += Vector3.up * offsetY;


            pos = controller.mainCamera.WorldToViewportPoint(pos);
            pos = controller.guiCamera.ViewportToWorldPoint(pos);
            pos.z = 0;
            transform.position = pos;

            dis = Vector3.Distance(controller.mainCamera.gameObject.transform.position, enemy.gameObject.transform.position);
            // Size shrinks as distance grows: with sizeAdjuster 2, the scale is 2 at 10 units and
            // 1 at 20 units. The z axis stays at 0.01 times the same factor.
            transform.localScale = new Vector3(1, 1, 0.01f) * sizeAdjuster * (10 / dis);
            // After the projected placement, the button is pushed 25 units forward in local space.
            transform.localPosition += Vector3.forward * 25;
        }

        if(enemy != null)
        {
            //敵が死んだ場合は消す
            if (!enemy.alive)
            {
                // Returns right after Destroy, so no collider work runs for a dead enemy this
                // frame.
                Destroy(this.gameObject);
                return;
            }
            //死ぬ瞬間にエラーが発生するためにnullチェックをいれました
            if (controller != null)
            {
                //画角の奥か手前か判定する
                Vector3 targetPos = controller.mainCamera.WorldToViewportPoint(enemy.Position);
                if(enemy.isTargetedFromPlayer)
                {
                    //ターゲットされてるなら、前に表示する
                    targetPos.z = 100;
                }
                // The collider's local z takes the enemy's viewport depth, its distance in front
                // of the main camera, or 100 when the enemy is targeted.
                thisCollider.center = new Vector3(thisCollider.center.x, thisCollider.center.y, targetPos.z);

                // Taps are accepted only while the enemy is visible on screen.
                thisCollider.enabled = enemy.isScreenVisible;
            }
        }



    }


    //敵ボタンの追尾してるTransformのオフセットを変更にします
    internal void SetOffsetY(float offset)
    {
        offsetY = offset;
    }


    //当たり判定のサイズを変更する
    internal void SetColliderSize(BoxCollider enemyCollider)
    {
        // The hit box is 30% larger than the enemy's collider on each axis; a 2×2×2 collider gives
        // 2.6×2.6×2.6.
        thisCollider.size = enemyCollider.size * 1.3f;
    }


    void OnPress(bool isDown)
	{
        // The breaking-sight press comes before the ability check below, so it still fires during
        // an ability sequence, though only outside raids.
        if (isDown && MissionController.Instance.raidMission == false && BreakingSightManager.Instance.IsShowBreakingSight(enemy))
        {
            BreakingSightManager.Instance.PressBreakingSight(enemy);
        }

        if (pc == null)
		{
			// Falls back to the controller's current player if pc was still null.
			pc = controller.thePlayer;
		}

		if (isDown)
		{
            // Ability発動中は敵のサークルをタップしてもターゲット変更出来ないようにして落ちるのを防ぐ
            if (AbilityManager.Instance.isInAbilitySequence)
            {
                return;
            }

			// The target changes only for a live enemy that allows targeting, and the sound plays
			// only in that case.
			if (enemy.alive && enemy.IsTargetedEnable())
			{
                SoundUtility.PlaySE(missionCamera.gameObject, "COMBAT_TARGET_CHANGE");
				pc.ChangeTarget(enemy, true);
			}
		}
	}
	void OnDrag(Vector2 delta)
	{
        if (!pinching)
        {
            // Drags orbit only when no pinch is active; in raids they also switch the auto camera
            // off until Update's next frame with fewer than two touches.
            if (MissionController.Instance.raidMission)
            {
                missionCamera.autoCamereaOn = false;
            }
            missionCamera.Orbit(delta.x, delta.y);
        }
    }
}
