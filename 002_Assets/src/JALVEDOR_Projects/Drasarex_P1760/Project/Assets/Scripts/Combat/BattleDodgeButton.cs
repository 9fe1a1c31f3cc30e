/*
 * Runs the dodge button. Each frame it eases a fill gauge toward the player ability's dodge-gauge
 * ratio, masks the button while the player is in concentration stance or jumping, and shows a
 * looping ready effect while the gauge is full and usable. Setup must supply the player and loads
 * the effect prefab; until then Update does nothing. A press during battle puts the player into
 * ReadyDodge when the ability allows it and no dodge is under way, then empties the displayed
 * gauge.
 */
using UnityEngine;

/// <summary>
/// Dodgeボタンクラス
/// </summary>
internal sealed class BattleDodgeButton : MonoBehaviour {

    /// <summary>
    /// ガワのスプライト
    /// </summary>
    [SerializeField]
    internal UISprite spriteBase = null;

    /// <summary>
    /// でゲージがたまっているときだけ表示するアレ
    /// </summary>
    [SerializeField]
    internal GameObject onGaugeGroup = null;

    /// <summary>
    /// ブラックスプライト
    /// </summary>
    [SerializeField]
    internal UISprite spriteMask = null;


    // --------

    /// <summary>
    /// プレイヤー
    /// </summary>
    private PlayerCharacterOnMission player;

    /// <summary>
    /// たまりきったエフェクト
    /// </summary>
    private GameObject effectUseEnableLoop = null;

    /// <summary>
    /// たまりきったエフェクトオブジェクト
    /// </summary>
    private GameObject effectUseEnableLoopObj = null;

  
    /// <summary>
    /// ボタンが使用可能かどうか
    /// </summary>
    private bool available = true;

    /// <summary>
    /// 補完割合
    /// </summary>
    private static readonly float AmountValueLerpRatio = 0.3f;

    /// <summary>
    /// The gauge shown on screen, eased toward targetAmountValue, which is re-read from the
    /// player's ability every frame.
    /// </summary>
    private float currentAmountValue;
    private float targetAmountValue;

    /// <summary>
    /// セットアップメソッド
    /// </summary>
    internal void Setup(PlayerCharacterOnMission thePlayer)
    {
        this.player = thePlayer;

        this.effectUseEnableLoop = Resources.Load("Mission/System/AbilityEffect/common_effect/sp_button00") as GameObject;
    }
		
    /// <summary>
    /// 生成時処理
    /// </summary>
	private void Start () {
        this.currentAmountValue = 0.0f;
        this.targetAmountValue = 0.0f;
	}
	
	/// <summary>
    /// 更新処理
    /// </summary>
	private void Update ()
    {
        // プレイヤーがいない
        if (this.player == null) return;

        // 補完処理で現在地を計算して反映
        this.targetAmountValue = this.player.ability.GetDodgeButtonGaugeRatio;
        // Each frame closes 30% of the gap. With a target of 1 starting from 0, the fill goes 0.3,
        // 0.51, 0.657, so the speed depends on frame rate.
        this.currentAmountValue += (this.targetAmountValue - this.currentAmountValue) * AmountValueLerpRatio;
        this.currentAmountValue = Mathf.Clamp(this.currentAmountValue, 0.0f, 1.0f);
        this.spriteBase.fillAmount = this.currentAmountValue;

        // アルファ値の同期をとる
        this.spriteBase.alpha = 1.0f * this.currentAmountValue;

        // Availability is recomputed every frame rather than latched.
        this.available = true;

        // 集中状態ではボタンを無効化する
        if (player.combatStance == PlayerCharacterOnMission.CombatStance.Concentration || player.IsJump())
        {
            this.available = false;
        }

        // そのグループのスプライトに対しても 
        UISprite[] spriteArray = this.onGaugeGroup.transform.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < spriteArray.Length; i++)
        {
            // Sprites under onGaugeGroup follow the gauge alpha but do not drop below 0.2.
            var alpha = Mathf.Clamp(this.spriteBase.alpha, 0.2f, 1.0f);
            spriteArray[i].alpha = alpha;
        }

        this.spriteMask.gameObject.SetActive(!this.available);

        // ゲージがたまりきったらエフェクトを表示させる
        if (this.available && this.targetAmountValue >= 1.0f) {
            // The ready effect depends on the raw target, not the eased value, so it can appear
            // before the bar visibly fills. It is removed as soon as either condition fails.
            this.PlayEffectUseEnable();
        }
        else {
            this.DeleteEffectUseEnable();
        }
	}

    /// <summary>
    /// 使用可能だよというループエフェクトを再生
    /// </summary>
    private void PlayEffectUseEnable() {
        if (this.effectUseEnableLoopObj == null) {
            // Only one effect instance exists at a time. The sound plays once per spawn, and only
            // while the mission's battle timer is enabled.
            this.effectUseEnableLoopObj = Utility.Instantiate(this.gameObject, this.effectUseEnableLoop);
            this.effectUseEnableLoopObj.transform.localScale = Vector3.one;
            this.effectUseEnableLoopObj.transform.position = this.transform.position;

            // 戦闘時のみ
            if (MissionController.Instance != null && MissionController.Instance.IsBattleTimerEnable()) {
                // 短い音を鳴らして反映させておく
                SoundUtility.PlaySE("COMBAT_LIMITBREAK_CHARGE_END");
            }
        }
    }

    /// <summary>
    /// 使用可能だよというループエフェクトを削除
    /// </summary>
    private void DeleteEffectUseEnable() {
        if (this.effectUseEnableLoopObj != null) {
            Destroy(this.effectUseEnableLoopObj);
            this.effectUseEnableLoopObj = null;
        }
    }

    /// <summary>
    /// 削除時処理
    /// </summary>
    private void OnDestroy() {
        // Removes the spawned effect so it does not outlive the button.
        this.DeleteEffectUseEnable();
    }

    /// <summary>
    /// 押したときや押しつづけている状態の処理
    /// </summary>
    /// <param name="isDown"></param>
    internal void OnPress(bool isDown)
    {
        if (isDown)
        {
            // 戦闘中でない
            if (!MissionController.Instance.inBattle) return;

            // The button must be available, the ability must allow an invoke, and the player must
            // be neither playing a dodge animation nor already in ReadyDodge or Dodge. This keeps
            // repeated presses from restarting a dodge.
            if (this.player != null && available && this.player.ability.IsEnableDodgeInvoke && !player.isPlayingDodgeAnimation() && this.player.state != PlayerCharacterOnMission.PlayerState.ReadyDodge && this.player.state != PlayerCharacterOnMission.PlayerState.Dodge)
            {
                this.player.SetState(PlayerCharacterOnMission.PlayerState.ReadyDodge);
                SoundUtility.PlaySE("COMBAT_LIMITBREAK_SELECT");

                // 使われたらゲージを0に戻す
                currentAmountValue = 0.0f;
                // The next Update re-reads the target from the ability, so this reset mainly
                // restarts the visible fill from 0.
                targetAmountValue = 0.0f;

                // 使用可能プレビューしているループエフェクトがあれば削除する
                this.DeleteEffectUseEnable();
            }
        }
    }
}
