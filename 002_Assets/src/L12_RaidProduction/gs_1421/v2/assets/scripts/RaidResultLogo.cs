using System.Collections;
using UnityEngine;

/// <summary>
/// Menu共通レイド演出 ロゴ部分コントローラクラス
/// </summary>
[System.Serializable]
internal class RaidResultLogo : MonoBehaviour,IMenuDisp
{
	internal delegate void CloseButtonCallBack();

	/// <summary>
	/// アセットパス
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/RaidResult/RaidResultLogo";

	/// <summary>
	/// 勝った時のグループオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject groupWin;

	/// <summary>
	/// 負けた時のグループオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject groupLose;

	/// <summary>
	/// 表示アニメーション
	/// </summary>
	[SerializeField]
	private UIPlayTween dispInPlay;

	/// <summary>
	/// 非表示アニメーション
	/// </summary>
	[SerializeField]
	private UIPlayTween dispOutPlay;

	/// <summary>
	/// WINのスプライトオブジェクト
	/// </summary>
	[SerializeField]
	private UISprite spriteTitleWin;

	/// <summary>
	/// LOSEのスプライトオブジェクト
	/// </summary>
	[SerializeField]
	private UISprite spriteTitleLose;
	/// <summary>
	/// WINのスプライトオブジェクト
	/// </summary>
	[SerializeField]
	private UISprite spriteTitleBaseWin;
	[SerializeField]
	private UISprite spriteMask;
	[SerializeField]
	private UISprite spriteLightWin;
	[SerializeField]
	private UISprite spriteLightLose;

	private bool isDispInEnd;
	private bool isDispOutStart;
	private bool isDispOutEnd;
		
	/// <summary>
	/// 閉じた時のイベント
	/// </summary>
	internal event CloseButtonCallBack closeButtonCallBack;

	/// <summary>
	/// レイドの演出のインスタンスを生成し返す
	/// </summary>
	internal static RaidResultLogo Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<RaidResultLogo>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 初期化メソッド
	/// </summary>
	internal IEnumerator RunInit()
	{
		Debug.Log("ClassResultLogo.RunInit() S");

		bool isWin = false;

		if(GameManager.LastReceiveRaidAwardItemList != null && GameManager.LastReceiveRaidAwardItemList.Count>0)
		{ 
			// Win or lose is taken from the first award entry. A missing or empty list shows the
			// lose group.
			isWin = GameManager.LastReceiveRaidAwardItemList[0].is_win;
		}

		groupWin.SetActive(isWin);
		groupLose.SetActive(!isWin);

		Debug.Log("ClassResultLogo.RunInit() E");
		yield break;
	}

	/// <summary>
	/// 終了メソッド
	/// </summary>
	internal IEnumerator RunEnd()
	{
		yield break;
	}

	/// <summary>
	/// 表示要求コード。
	/// </summary>
	/// <param name="blIn">TRUE:表示 false:非表示</param>
	public void ReqDisp(bool blIn)
	{
		ReqDisp ( blIn, 0f );
	}


	/// <summary>
	/// 表示要求コード。
	/// </summary>
	/// <param name="blIn">TRUE:表示 false:非表示</param>
	/// <param name="addDelay">追加遅延</param>
	public void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("ClassResultLogo.ReqDisp() S in:"+blIn);

		if(blIn)
		{
			this.dispInPlay.Play (true);
		}
		else
		{
			this.dispOutPlay.Play (true);
		}

		Debug.Log("ClassResultLogo.ReqDisp() E");
	}

	/// <summary>
	/// 入る処理をする
	/// </summary>
	public void ReqDispIn()
	{
		ReqDisp (true);
	}

	/// <summary>
	/// 入る処理をする
	/// </summary>
	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	/// <summary>
	/// 出る処理をする
	/// </summary>
	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}

	/// <summary>
	/// 出る処理をする
	/// </summary>
	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}
	/// <summary>
	/// 入る表示が終了したかどうか確認する。
	/// </summary>
	/// <returns>TRUE:終了 FALSE:実行中</returns>
	public bool IsDispInEnd()
	{
		return false;
	}

	/// <summary>
	/// 出る表示が終了したかどうか確認する。
	/// </summary>
	/// <returns>TRUE:終了 FALSE:実行中</returns>
	public bool IsDispOutEnd()
	{
		return false;
	}

	/// <summary>
	/// Disp移動中のクリックイベント
	/// </summary>
	public void OnButton()
	{
		// Taps advance in three stages. The first skips the in-animation, the second starts the
		// out-animation, and the third completes the close without waiting for it.
		if(!isDispInEnd)
		{
			//表示アニメーションを終了させる
			UITweener[] tweeners = gameObject.GetComponentsInChildren<UITweener>();
			foreach(UITweener tweener in tweeners)
			{
				// Stop every tweener under this object before snapping each sprite, so no tween
				// overwrites the end state.
				tweener.enabled = false;
			}
			ResultLogoBase.EndTween(spriteTitleWin, dispInPlay.tweenGroup);
			ResultLogoBase.EndTween(spriteTitleLose, dispInPlay.tweenGroup);
			ResultLogoBase.EndTween(spriteTitleBaseWin, dispInPlay.tweenGroup);
			ResultLogoBase.EndTween(spriteMask, dispInPlay.tweenGroup);
			ResultLogoBase.EndTween(spriteLightWin, dispInPlay.tweenGroup);
			ResultLogoBase.EndTween(spriteLightLose, dispInPlay.tweenGroup);
			// Set here as well as in OnDispInComp, because the disabled in-tween may never report
			// completion.
			isDispInEnd = true;
		}
		else if(!isDispOutStart)
		{
			ReqDispOut();
			// Set after the request so that only a later tap reaches the forced completion below.
			isDispOutStart = true;
		}
		else
		{
			this.OnDispOutComp();
		}
	}

	/// <summary>
	/// Disp移動完了時のイベント
	/// </summary>
	public void OnDispInComp()
	{
		// Once the in-animation has finished by itself, the next tap goes straight to the
		// out-animation.
		isDispInEnd = true;
	}

	/// <summary>
	/// Disp移動完了時のイベント
	/// </summary>
	public void OnDispOutComp()
	{
		// Both the out-tween finishing and a third tap can land here, but the close callback runs
		// only once.
		if(isDispOutEnd)
		{
			return;
		}
		isDispOutEnd = true;

		if(closeButtonCallBack != null)
		{
			closeButtonCallBack();
		}
	}
}
