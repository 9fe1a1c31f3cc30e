/*
 * Runs the dialog for accepting or rejecting a pending friend visit. Create loads the prefab, and
 * init stores the visitor data and activates the window. RunInit lays out the detail text, the
 * action-point gain and a list of waiting visitors, then tweens the window in. OnAccept, OnReject
 * or OnCancel starts RunEnd, which sends the server message unless cancelled and tweens the window
 * out. RunInit only finishes once that tween-out ends, after which callers read isCancel, isAccept
 * and result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentFriendVisitDialog : AdditionalContentAdapterForNGUI
{
	[SerializeField]
	private MenuTween tweenShareWindow;

	[SerializeField]
	private UILabel[] labelPanelDetailItem;

	[SerializeField]
	private UILabel[] labelPanelDetailAct;

	[SerializeField]
	private UISprite spriteListMask;

	[SerializeField]
	private UISprite spriteArrow;

	[SerializeField]
	private FriendVisitRecordItem recordItem;

	[SerializeField]
	private UIAtlas atlas;

	private RecordList recordDetailList;

	/// <summary>
	/// Set by init and read by RunInit and RunEnd; init must run first because RunInit reads
	/// waiting_visitors.Count.
	/// </summary>
	int visitorId = 0;
	List<UserProfileSetDataVisitor> waiting_visitors = null;
	int recover_act = 0;

	internal bool isCancel = false;
	internal bool isAccept = false;
	/// <summary>
	/// Server reply stored by RunEnd; it stays null when the dialog was cancelled or when
	/// RecieveData is not of this type.
	/// </summary>
	internal MessageHomeAcceptVisit.MessageRecieveData result = null;

	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentFriendVisitDialog).Name;
	internal static IEnumerator Create(MonoBehaviour coroutineRoot, Action<HomeAdditionalContentFriendVisitDialog> onComplete)
	{
		string fileName = PREFAB_NAME;
		{
			string editorPath = fileName;
			string packPath = System.IO.Path.GetDirectoryName(editorPath);
			string assetName = System.IO.Path.GetFileName(fileName);
			packPath = packPath + "/" + assetName;
			Debug.Log("**[S]editorPath=" + editorPath);
			Debug.Log("**[S]packPath=" + packPath);
			Debug.Log("**[S]fileName=" + assetName);
			// onComplete also runs when the asset is missing, with null, so callers must check it;
			// the instance is created with no parent.
			yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentFriendVisitDialog>(
				packPath,
				(asset) =>
				{
					if(asset)
					{
						onComplete(Utility.Instantiate<HomeAdditionalContentFriendVisitDialog>(
							null,
							asset.gameObject
						));
					}
					else
					{
						Debug.LogError("HomeAdditionalContentFriendVisitDialog#LoadAsset 指定ファイルが見つかりません。path=" + fileName + " type=" + typeof(HomeAdditionalContentFriendVisitDialog).Name);
						onComplete(null);
					}
				},
				false,
				true
			));
		}
	}

	internal void init(int visitorId, List<UserProfileSetDataVisitor> waiting_visitors, int recover_act)
	{
		this.visitorId = visitorId;
		this.waiting_visitors = waiting_visitors;
		this.recover_act = recover_act;

		this.gameObject.SetActive(true);
		this.tweenShareWindow.gameObject.SetActive(true);
	}

	internal IEnumerator RunInit()
	{
		string text = MenuUtility.GetText("C_MENU_HOME_FRIEND_VISIT_ACCEPT_DETAIL_1");
		string[] texts = text.Split('/');
		SetLabelPos(this.labelPanelDetailItem, texts);

		// The arrow and the action-point line only appear while action points are below the
		// maximum.
		this.spriteArrow.gameObject.SetActive(GameManager.UserData.ReferenceValue.ActionPoint < GameManager.UserData.ReferenceValue.MaxActionPoint);
		if(GameManager.UserData.ReferenceValue.ActionPoint < GameManager.UserData.ReferenceValue.MaxActionPoint)
		{
			// Example: recover_act 30, MaxActionPoint 120 and ActionPoint 100 give a rate of
			// 30*100/120 = 25 by integer division, and after_act 130 is clamped to 120.
			int recover_act_rate = recover_act * 100 / GameManager.UserData.ReferenceValue.MaxActionPoint;
			int after_act = GameManager.UserData.ReferenceValue.ActionPoint + recover_act;
			if(after_act > GameManager.UserData.ReferenceValue.MaxActionPoint) { after_act = GameManager.UserData.ReferenceValue.MaxActionPoint; }
			text =  MenuUtility.GetText(
				"C_MENU_HOME_FRIEND_VISIT_ACCEPT_DETAIL_2",
				GameManager.UserData.ReferenceValue.ActionPoint,
				after_act,
				recover_act,
				recover_act_rate
			);
			texts = text.Split('/');
			SetLabelPos(this.labelPanelDetailAct, texts);
			
			// The arrow is placed at the first act label's x, shifted by half of that label's
			// measured text width.
			Vector3 pos = this.labelPanelDetailAct[0].transform.localPosition;
			float x = pos.x;
			Vector2 size = this.labelPanelDetailAct[0].GetTextSize(this.labelPanelDetailAct[0].text);
			float half_width = size.x / 2.0f;
			pos.x = x + half_width;
			this.spriteArrow.transform.localPosition = pos;
		}

		// The list is rebuilt on each RunInit, destroying any previous one.
		if(this.recordDetailList != null){ GameObject.Destroy(this.recordDetailList.gameObject); }
		this.recordDetailList = RecordList.Create(this.tweenShareWindow.gameObject);
		MenuUtility.SetLocalPositionXY(this.recordDetailList.gameObject, 0, 0);
		List<UserProfileSetDataVisitor> visitors = this.waiting_visitors;
		UIAtlas scrollAtlas = this.atlas;
		// With three or fewer visitors no atlas is passed for scrolling; three is also the row
		// limit used for the mask height below.
		if(visitors.Count <= 3) { scrollAtlas = null; }
		this.recordDetailList.InitInside(
			this.gameObject
			, scrollAtlas
			, 101
			, new Rect(0, -213f, GlobalDefinition.SCROLLABLE_CONTENTS_WIDTH, 310)
			, new Rect(0, 0, 11, 310)
			, 5);

		yield return 0;
		List<FriendVisitRecordItem> records = new List<FriendVisitRecordItem>();
		for(int i = 0; i < visitors.Count; i++)
		{
			FriendVisitRecordItem record = Utility.Instantiate<FriendVisitRecordItem>(this.gameObject, this.recordItem.gameObject);
			record .gameObject.SetActive(true);
			record.Init(visitors[i].user, visitors[i].bond_point);
			records.Add(record);
		}
		this.recordDetailList.AddRecord(records.ToArray());
		
		yield return 0;

		{
			int cntMax = 3;
			int cnt = cntMax < visitors.Count ? cntMax : visitors.Count;
			// Example: 3 visitors give 101*3-5+8+12 = 318, one gives 116, and none gives 15.
			this.spriteListMask.height = ((101) * cnt - 5) + 8 + 12 + 0;
		}

		this.ReqDispIn();
		
		// The scrollbar is pinned to 0 on each frame of the tween-in and once after it, then the
		// coroutine waits for the window to tween out.
		while(!this.IsDispInEnd())
		{
			this.recordDetailList.ScrollBar.value = 0f;
			yield return null;
		}
		this.recordDetailList.ScrollBar.value = 0f;
		while(!this.IsDispOutEnd())
		{
			yield return null;
		}
	}

	internal IEnumerator RunEnd(bool is_cancel, bool is_accept)
	{
		this.LocalControl = false;
		this.isCancel = is_cancel;
		this.isAccept = is_accept;
		// Accept and reject both send MessageHomeAcceptVisit with the accept flag and visitorId,
		// and only cancel skips the server call.
		if(!this.isCancel)
		{
			MessageHomeAcceptVisit msg = new MessageHomeAcceptVisit(
				is_accept,
				this.visitorId,
				null
			);
			yield return StartCoroutine(MenuMessage.Run(
				msg,
				MenuMessage.ErrorAction.Exit
			));
			this.result = msg.RecieveData as MessageHomeAcceptVisit.MessageRecieveData;
		}
		ReqDisp(false);

		while(!IsDispOutEnd()) { yield return null; }
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn) this.tweenShareWindow.ReqDispIn();
		else this.tweenShareWindow.ReqDispOut();
	}

	public void ReqDispIn()
	{
		ReqDisp(true, 0f);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(false, 0f);
	}

	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	public bool IsDispInEnd()
	{
		return this.tweenShareWindow.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return this.tweenShareWindow.IsDispOutEnd();
	}

	/// <summary>
	/// Lays the labels out as one row centred on 0. Each label's width is its text width plus 10,
	/// and the labels are packed left to right. Example: widths 50 and 70 give a sum of 120 and x
	/// positions -35 and 25. Only the first min(strings, labels) entries are used.
	/// </summary>
	private void SetLabelPos(UILabel[] labelPanelDetail, string[] strs)
	{
		int cnt = strs.Length < labelPanelDetail.Length ? strs.Length : labelPanelDetail.Length;
		List<float> widths = new List<float>();
		float sum = 0;
		for(int i = 0; i < cnt;i ++)
		{
			labelPanelDetail[i].text = strs[i];
			float w = labelPanelDetail[i].GetTextSize(labelPanelDetail[i].text).x + 10;
			widths.Add(w);
			sum += w;
		}
		float x_new = 0;
		for(int i = 0; i < cnt; i++)
		{
			Vector3 pos = labelPanelDetail[i].transform.localPosition;
			pos.x = -sum / 2 + x_new + widths[i] / 2;
			labelPanelDetail[i].transform.localPosition = pos;
			x_new += widths[i];
		}
	}

	/// <summary>
	/// Accept maps to RunEnd(false, true), reject to RunEnd(false, false) and cancel to
	/// RunEnd(true, false).
	/// </summary>
	private void OnAccept()
	{
		StartCoroutine(RunEnd(false, true));
	}

	private void OnReject()
	{
		StartCoroutine(RunEnd(false, false));
	}

	private void OnCancel()
	{
		StartCoroutine(RunEnd(true, false));
	}
}
