/*
 * Animates a MenuNumberSprite on the same GameObject by tweening between two integers through
 * NGUI's UITweener, and plays a sound each time the shown number changes. Begin starts the tween
 * from the currently shown value. The value property reads and writes the MenuNumberSprite found
 * in Awake, and reads 0 and ignores writes when there is none.
 */
using UnityEngine;

public class MenuNumberTweenValue : UITweener
{
	public int from;
	public int to = 99;
	/// <summary>
	/// Played on each change of the shown number; null or empty turns the sound off.
	/// </summary>
	public string sesKey = "MENU_NUMBER_APPEAR";

	MenuNumberSprite mMenuNumber;

	//============================================================
	public int value
	{
		get
		{
			if (mMenuNumber != null) { return mMenuNumber.Value; }
			return 0;
		}
		set
		{
			if (mMenuNumber != null) { mMenuNumber.Value = value; }
		}
	}

	//============================================================
	//============================================================
	void Awake () { mMenuNumber = GetComponent<MenuNumberSprite>(); }

	//============================================================
	// <summary>メイン処理</summary>
	// <param name="factor">係数</param>
	// <param name="isFinished">終了しているかのbool</param>
	//============================================================
	protected override void OnUpdate (float factor, bool isFinished) {

		// The cast truncates the lerp result, so from 0 to 99 at factor 0.5 gives 49.5 and then
		// 49; Mathf.Lerp clamps factor to 0..1.
		int number = (int)Mathf.Lerp(from, to, factor);
		if (value != number && !string.IsNullOrEmpty(sesKey)) {
			SoundUtility.PlaySE(sesKey);
		}
		value = number;
	}

	//============================================================
	// <summary>数字のアニメーションを開始する </summary>
	// <param name="go">GameObject</param>
	// <param name="duration">持続時間</param>
	// <param name="value">終了値</param>
	//============================================================
	public static MenuNumberTweenValue Begin (GameObject go, float duration, int value) {

		MenuNumberTweenValue comp = UITweener.Begin<MenuNumberTweenValue>(go, duration);
		comp.from = comp.value;
		comp.to = value;
		// A zero or negative duration jumps straight to the end value and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
