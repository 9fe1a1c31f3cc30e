/*
 * Shows a rest notice after a friend visit, with the act values before and after and the gain
 * between them. init stores the two values and activates the window. RunInit formats the three
 * labels and tweens the window in. It then waits until OnClose has run RunEnd and the window has
 * tweened out. The ReqDisp overloads all end in the two-argument form, which only switches the
 * window tween.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal sealed class HomeAdditionalContentFriendRest : AdditionalContentAdapterForNGUI
{
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentFriendRest";

	[UnityEngine.SerializeField]
	private MenuTween tweenShareWindow;

	[UnityEngine.SerializeField]
	private UILabel labelDetail;

	[UnityEngine.SerializeField]
	private UILabel labelBefore;

	[UnityEngine.SerializeField]
	private UILabel labelAfter;

	private int beforeAct;

	private int afterAct;

    internal static IEnumerator Create(MonoBehaviour coroutineRoot, System.Action<HomeAdditionalContentFriendRest> onComplete)
    {
        string _editorPath = PREFAB_NAME;
        string _packPath = System.IO.Path.GetDirectoryName(_editorPath);
        string _fileName = System.IO.Path.GetFileName(PREFAB_NAME);
        // Builds the pack path from the directory plus "/" plus the file name. A missing asset is
        // logged and reported as null; otherwise the clone is created with no parent.
        _packPath = _packPath + "/" + _fileName;

        Debug.Log("**[S]editorPath=" + _editorPath);
        Debug.Log("**[S]packPath=" + _packPath);
        Debug.Log("**[S]fileName=" + _fileName);

        yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentFriendRest>(_packPath, (_asset) =>
        {
            if (_asset == null)
            {
                Debug.LogError("HomeAdditionalContentFriendRest#LoadAsset 指定ファイルが見つかりません。" + "path=" + PREFAB_NAME + " type=HomeAdditionalContentFriendRest");
                onComplete(null);
                return;
            }
            onComplete(Utility.Instantiate<HomeAdditionalContentFriendRest>(null, _asset.gameObject));
        }, false, true));
    }

	internal void init(int beforeAct, int afterAct)
	{
		this.beforeAct = beforeAct;
		this.afterAct = afterAct;
		base.gameObject.SetActive(true);
		this.tweenShareWindow.gameObject.SetActive(true);
	}

	internal IEnumerator RunInit()
	{
		// The detail label gets afterAct minus beforeAct, so 20 before and 50 after shows 30; an
		// afterAct below beforeAct gives a negative number.
		this.labelDetail.text = MenuUtility.GetText("C_MENU_HOME_FRIEND_VISIT_REST_DETAIL", new object[]
		{
			this.afterAct - this.beforeAct
		});
		this.labelBefore.text = MenuUtility.GetText("C_MENU_HOME_FRIEND_VISIT_REST_BEFORE_ACT", new object[]
		{
			this.beforeAct
		});
		this.labelAfter.text = MenuUtility.GetText("C_MENU_HOME_FRIEND_VISIT_REST_AFTER_ACT", new object[]
		{
			this.afterAct
		});
		this.ReqDispIn();
		while (!this.IsDispInEnd())
		{
			yield return null;
		}
		// Nothing in RunInit starts the out-tween, so this loop ends only after OnClose runs
		// RunEnd.
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		yield break;
	}

	internal IEnumerator RunEnd()
	{
		// LocalControl is cleared before the out-tween is requested and is not set back anywhere
		// in this class.
		base.LocalControl = false;
		this.ReqDisp(false);
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		yield break;
	}

	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			this.tweenShareWindow.ReqDispIn();
		}
		else
		{
			this.tweenShareWindow.ReqDispOut();
		}
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true, 0f);
	}

	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		this.ReqDisp(false, 0f);
	}

	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public bool IsDispInEnd()
	{
		return this.tweenShareWindow.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return this.tweenShareWindow.IsDispOutEnd();
	}

	private void OnClose()
	{
		base.StartCoroutine(this.RunEnd());
	}
}
