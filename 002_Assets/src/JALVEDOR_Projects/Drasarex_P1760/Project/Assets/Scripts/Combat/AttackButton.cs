/*
 * Drives the attack button of the combat UI. After every Update it shows how far the player's
 * attack cooldown has recovered. On press it forwards the tap to its parent as an
 * OnClickAttackButton message, which AttackButtonGroup handles. The group pauses these gauge
 * updates through IsUpdateEnable while it fades the buttons out, and resumes them when it restores
 * them.
 */
using UnityEngine;

/// <summary>
/// 攻撃ボタンクラス
/// </summary>
internal class AttackButton : CombatUI
{
    // ======================================== //
    //                 メンバ変数                  //
    // ======================================== //
    /* Serialize */
    [SerializeField]
    private UISprite		filledSpriteGauge;	// ゲージのスプライト
    [SerializeField]
    private UISprite        spriteText;         // テキストのスプライト

    /* Private */
    /// <summary>
    /// ボタン更新有効フラグ
    /// </summary>
    private bool			isUpdateEnable;
    

    // ======================================== //
    //                プロパティ                   //
    // ======================================== //
    /// <summary>
    /// ボタン更新有効プロパティ
    /// </summary>
    internal bool IsUpdateEnable
    {
        // Start sets this to true, so a false written before Start runs is overwritten on the
        // first frame.
        set { isUpdateEnable = value; } 
        get { return isUpdateEnable; }
    }

    // ======================================== //
    //                生成時の処理                  //
    // ======================================== //
    private void Start()
    {
        IsUpdateEnable = true;
    }


    // ======================================== //
    //              アップデート                   //
    // ======================================== //
    /// <summary>
    /// アップデート
    /// </summary>
    private void LateUpdate()
    {			
        if(player == null) return;

        if (IsUpdateEnable)
        {
            // 現在の値になるよう共通処理から引用
            filledSpriteGauge.fillAmount = player.timeAfterLastAttack / player.attribute.GetAttackDelay();

            // 上下限設定
            if (filledSpriteGauge.fillAmount < 0.0f)
            {
                filledSpriteGauge.fillAmount = 0.0f;
            }
            else if (filledSpriteGauge.fillAmount > 1.0f)
            {
                filledSpriteGauge.fillAmount = 1.0f;
            }
            
            // 透明度
            filledSpriteGauge.alpha = 1.0f * filledSpriteGauge.fillAmount;

            // Example: 0.5 s since the last attack with a 2 s delay gives a fill and gauge alpha
            // of 0.25, and the text alpha is also 0.25. The text alpha is floored at 0.2, so the
            // text stays visible while the gauge is nearly empty.
            float alpha = Mathf.Clamp(filledSpriteGauge.alpha, 0.2f, 1.0f);
            spriteText.alpha = alpha;
        }

    }

    // ======================================== //
    //                 各種判定                    //
    // ======================================== //
    /// <summary>
    /// ボタンを押したときの処理
    /// </summary>
    internal virtual void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Only the press-down edge is handled. Presses are ignored during the raid opening and
            // in the final-ability state.
            if (!mission.openingRaidBattle && mission.nowState != MissionController.playState.finalAbility)
            {
                if (mission.raidMission)
                {
                    // 残り時間がわずかな時はボタンを押してもアタック実行しない
                    if (RaidMissionTimeoutMonitor.Instance.timeLeft < 1.0f)
                        return;
                }

                transform.parent.gameObject.SendMessage("OnClickAttackButton");		// 親に対して処理させる
            }
        }	
    }

}
