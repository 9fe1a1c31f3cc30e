/*
 * Shows the mission's clearTime as minute and second number sprites, refreshed every frame once
 * Setup has supplied a MissionController; until then both read 0. Awake makes the panel fully
 * transparent, so it appears only through FadeIn, and the two number sprite objects are destroyed
 * along with this component.
 */
using UnityEngine;

/// <summary>
/// 戦闘時間
/// </summary>
internal class BattleTimerNum : MonoBehaviour {

	/*==============================*/
	/* serialize                    */
	/*==============================*/
	[SerializeField] internal UIPanelAlphaFade panelAlphaFade;
	[SerializeField] internal MenuNumberSprite numberSpriteMinute;
	[SerializeField] internal MenuNumberSprite numberSpriteSecond;
	[SerializeField] internal UISprite spriteTime;

	private MissionController mission = null;
	/// <summary>
	/// インスタンスが読み込まれた時に起動する関数（初期化前）
	/// </summary>
	private void Awake() {
		// 透明化
		if (panelAlphaFade != null) {
			panelAlphaFade.alpha = 0f;
		}
	}
	
	/// <summary>
	/// オブジェクトリソースを破棄する直前の関数
	/// </summary>
	private void OnDestroy() {
		// 番号表示削除
		if (numberSpriteMinute != null) {
			Destroy(numberSpriteMinute.gameObject);
		}
		if (numberSpriteSecond != null) {
			Destroy(numberSpriteSecond.gameObject);
		}
	}
	
	/*==============================*/
	/* original function            */
	/*==============================*/
	/// <summary>
	/// 情報設定(時間計算に使用する)
	/// </summary>
	/// <param name='mission'>ミッションコントローラ</param>
	internal void Setup(MissionController mission) {
		this.mission = mission;
	}

	/// <summary>
	/// フェードイン
	/// </summary>
	internal void FadeIn() {
		if (panelAlphaFade != null) {
			panelAlphaFade.FadeIn();
		}
	}

	/// <summary>
	/// フェードアウト
	/// </summary>
	internal void FadeOut() {
		if (panelAlphaFade != null) {
			panelAlphaFade.FadeOut();
		}
	}
	
	/// <summary>
	/// 毎フレーム実行関数
	/// </summary>
	internal void Update() {
		if (mission != null) {
			// 分計算
			int min = (int)(mission.clearTime / 60f);
			// 秒計算
			int sec = ((int)mission.clearTime % 60);
			// 99分59秒が上限
			if (min > 99) {
				// Caps the display at 99:59. For example, clearTime 6005 s gives 100 min and is
				// shown as 99:59, while 3725.8 s gives 62 min and (int)3725 % 60 = 5 s.
				min = 99;
				sec = 59;
			}
			// ラベルに登録
			numberSpriteMinute.Value = min;
			numberSpriteSecond.Value = sec;
		} else {
			// 初期値
			numberSpriteMinute.Value = 0;
			numberSpriteSecond.Value = 0;
		}
	}
}
