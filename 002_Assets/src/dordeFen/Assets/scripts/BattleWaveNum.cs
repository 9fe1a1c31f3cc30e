/*
 * Displays the current and maximum wave numbers as number sprites on a panel that Awake makes
 * transparent; it becomes visible through FadeIn. Setup writes both numbers, then moves the wave
 * label to the left of the current number using that number's displayed width. The number sprite
 * objects are destroyed along with this component.
 */
using UnityEngine;

/// <summary>
/// ウェーブ数表示
/// </summary>
internal class BattleWaveNum : MonoBehaviour {

	/*==============================*/
	/* serialize                    */
	/*==============================*/
	[SerializeField] internal UIPanelAlphaFade panelAlphaFade;
	[SerializeField] internal MenuNumberSprite numberSpriteCurrent;
	[SerializeField] internal MenuNumberSprite numberSpriteMax;
	[SerializeField] internal UISprite spriteWave;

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
		if (numberSpriteCurrent != null) {
			Destroy(numberSpriteCurrent.gameObject);
		}
		if (numberSpriteMax != null) {
			Destroy(numberSpriteMax.gameObject);
		}
	}
	
	/*==============================*/
	/* original function            */
	/*==============================*/
	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="currentWaveNum">現在のウェーブ数.</param>
	/// <param name="maxWaveNum">最大ウェーブ数.</param>
	internal void Setup(int currentWaveNum, int maxWaveNum) {
		// ウェーブ数
		numberSpriteCurrent.Value = currentWaveNum;
		// The label's x is then set to the current number's x minus its displayed width minus 10.
		// For example, a number at x 200 with width 48 puts the label at 142.
		numberSpriteMax.Value = maxWaveNum;
		// 表示位置をウェーブ数の位置を変更
		MenuUtility.SetLocalPositionX(spriteWave.gameObject, numberSpriteCurrent.transform.localPosition.x - numberSpriteCurrent.CurrentDispWidth - 10f);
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
}
