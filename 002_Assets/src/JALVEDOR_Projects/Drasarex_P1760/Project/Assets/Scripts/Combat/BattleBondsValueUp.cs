/*
 * Shows a floating bond-increase number above a summoned NPC. After Setup supplies the NPC and
 * value, Update projects a point 2 units above the NPC from the main camera's view into GUI camera
 * space every frame. It holds the popup for 1 s, fades it over 0.5 s, then destroys it.
 */
using UnityEngine;

/// <summary>
/// 戦闘中に飛び上がる絆上昇値の処理クラス
/// </summary>
internal class BattleBondsValueUp : MonoBehaviour {

    /// <summary>
    /// 絆上昇のスプライト
    /// </summary>
    [SerializeField]
    private UISprite            spriteUpBons;
    /// <summary>
    /// 絆上昇値の数字
    /// </summary>
    [SerializeField]
    private MenuNumberSprite    numberSpriteUpBonsValue;


    /// <summary>
    /// 表示時間
    /// </summary>
    private readonly float DisplayTime = 1.0f;
    /// <summary>
    /// フェードアウトの時間
    /// </summary>
    private readonly float AlphaTime = 0.5f;


    /// <summary>
    /// 経過時間
    /// </summary>
    private float elapsedTime = 0.0f;
    /// <summary>
    /// すでにデリート処理が実行されたかどうか
    /// </summary>
    private bool isDestroy = false;


    /// <summary>
    /// 絆上昇値のキャラ情報を参照するためのノンプレイヤー
    /// </summary>
    private PlayerCharacterOnMission    summonedNpc;

    /// <summary>
    /// 生成時処理
    /// </summary>
    private void Start() {
        this.elapsedTime = 0.0f;
        this.isDestroy = false;
    }
	
	/// <summary>
    /// アップデート
    /// </summary>
	private void Update () {
        // Until Setup provides an NPC, nothing moves and the display timer does not start.
        if (this.summonedNpc == null) return;

        // 座標を変換して頭上に絆上昇値を持ってくる
        var mission = MissionController.Instance;

        var targetPos = this.summonedNpc.transform.position + Vector3.up * 2.0f;
        targetPos = mission.mainCamera.WorldToViewportPoint(targetPos);
        targetPos = mission.guiCamera.ViewportToWorldPoint(targetPos);
        targetPos.z = 10.0f;

        this.transform.position = targetPos;

        // 時間経過でフェードアウトする
        this.elapsedTime += Time.deltaTime;
        if (this.elapsedTime >= DisplayTime) {
            // Example: at 1.25 s the alpha is 1 - 0.25 / 0.5 = 0.5, and it reaches 0 at 1.5 s.
            var fadeOutAlpha = 1.0f - (this.elapsedTime - DisplayTime) / AlphaTime;
            fadeOutAlpha = Mathf.Clamp(fadeOutAlpha, 0.0f, 1.0f);
            this.spriteUpBons.alpha = fadeOutAlpha;
            this.numberSpriteUpBonsValue.SpriteColor = new Color(1.0f, 1.0f, 1.0f, fadeOutAlpha);

            // Destroy takes effect at the end of the frame, so the flag keeps it from being
            // requested again on later frames.
            if (!this.isDestroy && fadeOutAlpha <= 0.0f) {
                Destroy(this.gameObject);
                this.isDestroy = true;
            }
        }
	}

    /// <summary>
    /// 削除時処理
    /// </summary>
    private void OnDestroy() {
        if (numberSpriteUpBonsValue != null) {
            // The number sprite's object is destroyed together with this one.
            Destroy(numberSpriteUpBonsValue.gameObject);
        }

        this.summonedNpc = null;
    }

    /// <summary>
    /// 絆の上昇値設定メソッド
    /// </summary>
    /// <param name="summonedNpc">このオブジェクトが追従するノンプレイヤーの親</param>
    /// <param name="upValue">上昇値</param>
    internal void Setup(PlayerCharacterOnMission summonedNpc, int upValue) {
        this.summonedNpc = summonedNpc;
        // The value reaches the number sprite immediately, and the position follows on the next
        // Update.
        this.numberSpriteUpBonsValue.Value = upValue;
    }
}
