/*
 * Wraps a SubPlatoonMemberList, forwarding initialisation, show and hide requests and completion
 * checks to it, and notifies listeners when the list closes. Create instantiates the prefab at
 * PREFAB_NAME under a parent, and RunInit must be run as a coroutine before the list is displayed.
 * OnReturn plays the hide transition and raises closeButtonCallBack once it finishes, whereas
 * OnClosed raises it at once.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
class PlatoonMemberList : MonoBehaviour, IMenuDisp
{
    internal delegate void CloseButtonCallBack();

    // インスタンス生成用プレハブ
    internal static readonly string PREFAB_NAME = "Menu/Common/PlatoonMemberList/PlatoonMemberList";

    [SerializeField]
    private SubPlatoonMemberList memberList;

	/// <summary>
	/// Raised by both Close and OnClosed; if no listener is attached, nothing happens.
	/// </summary>
	internal event CloseButtonCallBack closeButtonCallBack;

    /// <summary>
    /// インスタンス作成
    /// </summary>
    internal static PlatoonMemberList Create(GameObject parent)
    {
        return MenuUtility.CreateFromPrefab<PlatoonMemberList>(parent, PREFAB_NAME);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns>void</returns>
    internal IEnumerator RunInit()
    {
        Debug.Log("PlatoonMemberList.RunInit() S");
        yield return StartCoroutine(memberList.RunInit());
        Debug.Log("PlatoonMemberList.RunInit() E");
    }

    /// <summary>
    /// 終了
    /// </summary>
    internal IEnumerator RunEnd()
    {
        // Finishes at once without yielding a frame.
        yield break;
    }

    //-----------

    /// <summary>演出させる。</summary>
    /// 引数 blIn = true:演出して表示させる。blIn = false:演出して消す。
    public void ReqDisp(bool blIn)
    {
        ReqDisp(blIn, 0.0f);
    }
    /// <summary>演出させる。</summary>
    /// 引数 blIn = true:演出して表示させる。blIn = false:演出して消す。
    /// 引数 addDelay: 演出のDelayを指定時間加算（コンテント側でDelayを加算するための処置）
    public void ReqDisp(bool blIn, float addDelay)
    {
        Debug.Log("ClassAward.ReqDisp() S in:" + blIn);
        if (blIn == true)
        {
            memberList.ReqDisp(blIn, 0.0f);
        }
        else
        {
            memberList.ReqDisp(blIn, 0.0f);
        }
        Debug.Log("ClassAward.ReqDisp() E");
    }
    /// <summary>演出させて表示させる。</summary>
    public void ReqDispIn()
    {
        ReqDisp(true, 0.0f);
    }
    /// <summary>演出させて表示させる。</summary>
    /// 引数 addDelay: 演出のDelayを指定時間加算（コンテント側でDelayを加算するための処置）
    public void ReqDispIn(float addDelay)
    {
        ReqDisp(true, addDelay);
    }
    /// <summary>演出させて消す。</summary>
    public void ReqDispOut()
    {
        ReqDisp(false, 0.0f);
    }
    /// <summary>演出させて消す。</summary>
    /// 引数 addDelay: 演出のDelayを指定時間加算（コンテント側でDelayを加算するための処置）
    public void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay);
    }

    /// <summary>完了しているか。</summary>
    public bool IsDispInEnd()
    {
        return memberList.IsDispInEnd();
    }
    /// <summary>完了しているか。</summary>
    public bool IsDispOutEnd()
    {
        return memberList.IsDispOutEnd();
    }

    public void OnReturn()
    {
        // Close runs as a coroutine on this component, so deactivating the object before the hide
        // finishes stops it and the callback never fires.
        StartCoroutine(Close());
    }

    private IEnumerator Close()
    {
        ReqDisp(false);
        // Polls every frame until the inner list and its title both report the hide finished, so
        // listeners are called only after the transition.
        while (!IsDispOutEnd())
        {
            yield return null;
        }

        if (closeButtonCallBack != null)
        {
            closeButtonCallBack();
        }
    }

	public void OnClosed()
	{
		if (closeButtonCallBack != null)
		{
			closeButtonCallBack();
		}
	}
}
