using UnityEngine;

/// <summary>
/// 戦闘時間
/// </summary>
internal class BattleTimer : MonoBehaviour {

	/*==============================*/
	/* serialize                    */
	/*==============================*/
	[SerializeField] internal UILabel labelTimer;

	private MissionController mission = null;
	/// <summary>
	/// インスタンスが読み込まれた時に起動する関数（初期化前）
	/// </summary>
	private void Awake() {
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
	/// 毎フレーム実行関数
	/// </summary>
	internal void Update() {
		// Before Setup the label shows zero time every frame.
		if (mission != null) {
			// 分計算
			int min = (int)(mission.clearTime / 60f);
			// 秒計算
			int sec = ((int)mission.clearTime % 60);
			// 99分59秒が上限
			if (min > 99) {
				// clearTime is in seconds. For example 6005 s gives 100 min 5 s, which is clamped
				// to 99:59.
				min = 99;
				sec = 59;
			}
			// ラベルに登録
			labelTimer.text = MenuUtility.GetText("C_MENU_COMMON_TIME", min, sec);
		} else {
			// 初期値
			labelTimer.text = MenuUtility.GetText("C_MENU_COMMON_TIME", 0, 0);
		}
	}
}
