/*
 * Adds a raid-style title to the base platoon member list. RunInit creates and initialises the
 * title, then runs the base initialisation with the serialized atlas. ReqDisp shows or hides the
 * title together with the list, and both completion checks wait for list and title alike.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
class SubPlatoonMemberList : RaidContentSubPlatoonMemberList
{
    [SerializeField]
    private MenuTitleRaid title;
    [SerializeField]
    private UIAtlas atlas;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns>void</returns>
    internal override IEnumerator RunInit()
    {
        title = MenuTitleRaid.Create(gameObject);
        title.Init(gameObject);

        yield return StartCoroutine(RunInit(atlas));
    }

    /// <summary>
    /// 終了
    /// </summary>
    internal override IEnumerator RunEnd()
    {
        Debug.Log("SubPlatoonMemberList.RunEnd() S");
        yield return StartCoroutine(base.RunEnd());
        Debug.Log("SubPlatoonMemberList.RunEnd() E");
    }

	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);
		
		// 一つ前の表示を残さないために明示的に切り替え
		title.gameObject.SetActive(true);
		title.Change(RaidContent.SubScene.PlatoonMemberList);
		title.ReqDisp(blIn);
	}

	public override bool IsDispInEnd()
	{
		// Both must finish, so a caller polling this waits for whichever of the list and the title
		// is slower.
		return base.IsDispInEnd() && title.IsDispInEnd();
	}

	public override bool IsDispOutEnd()
	{
		return base.IsDispOutEnd() && title.IsDispOutEnd();
	}
}
