/*
 * Shows the quests of one NPC and group that are ready to complete, and completes them on click.
 * Run plays the menu-in tween, builds the list and then waits until isEnd is set. A click sends
 * the completion request and applies the saved status. It then removes the clicked row and
 * re-reads the status of every other row. Rows no longer in the Met state are removed with
 * staggered delays. If no row is left, the return flow runs, which ends Run. Colliders are
 * switched off during these steps, except those whose object name contains "MaskColider".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// メニュー履歴追加コンテンツ
internal sealed class QuestClearListAdditionalContent : AdditionalContentAdapterForNGUI
{
	// プレハブ名
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/QuestListAdditionalContent/QuestClearListAdditionalContent";

	/////////////////////////////////////////////////
	
	// 再生するPlayTween
	private enum playTweenIndex
	{
		// フェードアウト開始
		StartFadeOut,
		// フェードイン完了
		StartFadeIn,
		// メニューイン開始
		MenuIn,
	}
	
	/// <summary>
	/// Atlas handed to the record list when it is initialised.
	/// </summary>
	[SerializeField]
	internal UIAtlas atlas;

	// Rootとなるパネル
	[SerializeField]
	internal UIPanel panelRoot;

	// 使用するPlayTween
	[SerializeField]
	private GameObject playTweenObject;

	[SerializeField]
	private GameObject prefabQuestListItem;

	// 画面遷移終了フラグ
	private bool isEnd = false;
	// フェードアウト完了フラグ
	private bool isStartFadeOut = false;
	// フェードイン完了フラグ
	private bool isStartFadeIn = false;
	
	// PlayTween
	private UIPlayTween[] playTween;

	// レコードリスト
	internal RecordList recordList = null;

	/// <summary>
	/// Set by Run before the list is built; InitQuestList uses both to query completed quests.
	/// </summary>
	internal int NpcId { get; private set; }
	internal int GroupId { get; private set; }

	// リストに使用しているアイテム類
	private class QuestClearData
	{
		/// <summary>
		/// Set to null once its row has been removed, so later clicks skip this entry.
		/// </summary>
		internal QuestListItem	listItem;
		internal QuestStatusData statusData;
	};
	/// <summary>
	/// Rebuilt from scratch on each InitQuestList, one entry per row in list order.
	/// </summary>
	private List<QuestClearData>	clearDataList;

	private void Update() {
	}
	
	//Creates this object, and attaches it to the given parent.
	internal static QuestClearListAdditionalContent Create()
	{
		// Built from the prefab with a null parent.
		return MenuUtility.CreateFromPrefab< QuestClearListAdditionalContent >( null, PREFAB_NAME );
	}
	
	// Adoy用実行
	internal IEnumerator Run(int npcId, int gorupId) {

		if( isStartFadeOut ) {
		}
		if( isStartFadeIn ) {
		}

		// Tweens are indexed by playTweenIndex, so MenuIn (index 2) needs at least three
		// UIPlayTween components on that object.
		playTween = playTweenObject.GetComponents<UIPlayTween>();

		NpcId = npcId;
		GroupId = gorupId;
		
		// Menu Fade in
		playTween[(int)playTweenIndex.MenuIn].Play(true);
		
		// 初期サブ画面へ
		yield return StartCoroutine(RunChangeSubScene());

		// Run only finishes once OnClickReturnButton sets isEnd.
		while (!isEnd) {
			yield return 0;
		}
	}

	// サブシーン変更
	private IEnumerator RunChangeSubScene() {
		Debug.Log("QuestListAdditionalContent.RunChangeSubScene() S ");

		// Local コントロール切る
		BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>();

		foreach (BoxCollider collider in colliders)
		{
			// IndexOf matches the text anywhere in the name, so every object with "MaskColider" in
			// its name keeps its collider state.
			if(collider.gameObject.name.IndexOf("MaskColider") >= 0)
				continue;
			
			collider.enabled = false;
		}
		
		// The record list is created once and reused on later calls.
		if (recordList==null)
		{
			recordList = RecordList.Create(panelRoot.gameObject);
		}
		
		////////////////////////////
		///
		/// List初期化
		///
		////////////////////////////

		Rect rectClip       = new Rect(100f, 86f,  812f, 484f);
		Rect rectScrollBar  = new Rect(428f, -90.0f, 11f, 330f);

		recordList.InitOutside(gameObject, atlas, 128f, rectClip, rectScrollBar, 0);
		// No text is shown when the list has no rows.
		recordList.SetStringRecordNone(String.Empty);
		
		InitQuestList();

		recordList.ReqDispIn();

		// Local コントロール入れる
		colliders = transform.GetComponentsInChildren<BoxCollider>();

		foreach (BoxCollider collider in colliders)
		{
			if(collider.gameObject.name.IndexOf("MaskColider") >= 0)
				continue;

			collider.enabled = true;
		}

		yield return 0;

		Debug.Log("QuestListAdditionalContent.RunChangeSubScene() E");
	}
	
	
	
	////////////////////////////
	/// 
	/// リスト追加
	/// 
	////////////////////////////

	private void InitQuestList() {
		
		clearDataList = new List<QuestClearData>();
		// Each returned status becomes one row; the index only feeds the row name.
		QuestStatusData[] questStatusDatas = QuestManager.MakeCompletedList( NpcId, GroupId );

		for (int i=0; i< questStatusDatas.Length; i++)
		{
			this.AddQuestListItem( questStatusDatas[i], i );
		}
	}
	
	private void AddQuestListItem( QuestStatusData questStatusData, int index ) {
		
		GameObject inst  = Instantiate(prefabQuestListItem) as GameObject;
		
		QuestListItem listItem = inst.GetComponent<QuestListItem>();
		listItem.Init(this.gameObject, questStatusData, false);
	
		// Pads the index to three digits, e.g. 12 appends " 012".
		inst.name += System.String.Format( " {0:000}", index);

		UIButtonMessage b = inst.GetComponent<UIButtonMessage>();
		if (b != null) {
			Destroy(b);
		}
		recordList.AddRecord(inst);

		QuestClearData data = new QuestClearData();
		data.listItem = listItem;
		data.statusData = questStatusData;
		clearDataList.Add( data );
	}
	
	//---------------------------//
	//ADOV PlayTween終了CallBack //
	//---------------------------//
	// CallBackメソッドはpublic
	public void OnStartFadeOutEnd() {
		isStartFadeOut = true;
	}
	
	// CallBackメソッドはpublic
	public void  OnStartFadeInEnd() {
		isStartFadeIn = true;
	}
	
	/////////////////////////////////////////////////
	// GameObjectイベント
	/////////////////////////////////////////////////
	internal IEnumerator OnClickReturnButton()
	{
		// Input is off while the list slides out; isEnd then lets Run finish.
		LocalControl  = false;
		recordList.ReqDispOut();

		while(!recordList.IsDispOutEnd())
		{
			yield return 0;
		}

		LocalControl = true;
		// 画面遷移終了
		isEnd = true;
	}	
	
	// クリックイベント
	internal void OnClickQuestListItem( QuestListItem click ) {
		// Clicking a row and clicking its button lead to the same completion flow.
		StartCoroutine(OnClickButton( click ) );
	}
	
	internal void OnClickQuestListItemButton( QuestListItem click ) {
		StartCoroutine(OnClickButton( click ) );
	}
	
	private IEnumerator OnClickButton( QuestListItem click ) {

		// Local コントロール切る
		BoxCollider[] buttons = transform.GetComponentsInChildren<BoxCollider>();
		
		foreach (BoxCollider button in buttons)
		{
			if(button.gameObject.name.IndexOf("MaskColider") >= 0)
				continue;
			
			button.enabled = false;
		}

		QuestListItem selectQuestListItem = click;

		QuestData data = selectQuestListItem.Data;
		MenuMessageBase msg = QuestManager.CreateComplete(data.id, null) as MenuMessageBase;
		// Awaited on GameManager's instance; the rows are removed below whether or not the
		// response was handled.
		yield return GameManager.Instance.StartCoroutine( MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont) );
		
		bool IsEndOnCompleted = false;

		if( msg.responseHandled ) {
		    // Runs on QuestManager's instance and is awaited, and the flag loop below then also
		    // waits for the delegate.
		    yield return QuestManager.Instance.StartCoroutine( QuestManager.AfterMessageQuestSaveStatus( (MessageQuestSaveStatus)msg, delegate() {
				IsEndOnCompleted = true;
			}) );
			
			while(!IsEndOnCompleted)
			{
				yield return 0;
			}
		}
		
		
		///
		/// リストから完了したものを削除する
		///

		GameObject objSelectQuestListItem = selectQuestListItem.gameObject;
		// The clicked row is removed first, with no delay.
		recordList.ReqRemoveRecord(objSelectQuestListItem);

		List<GameObject> reqRemoveList = new List<GameObject>();
		reqRemoveList.Add( objSelectQuestListItem );

		bool isExist = false;
		// Each further removed row gets a growing third argument: 0.01, 0.02, 0.03 and so on, so
		// rows go one after another.
		int delayCnt = 1;
		foreach( QuestClearData data2 in clearDataList )
		{
			// Entries whose row was removed by an earlier click are skipped.
			if( data2.listItem == null )
				continue;

			if( data2.listItem == selectQuestListItem )
			{
				// この時点で消去はできているため、リストから消すだけ
				data2.listItem = null;
				data2.statusData = null;
				continue;
			}

			QuestData questData2 = data2.listItem.Data;

			// Status is read again because completing one quest may change the state of the
			// others.
			QuestStatusData statusData = GameManager.QuestStatuses.GetListItemAtType( questData2.id );
			data2.statusData = statusData;

			// Metでなければ、リストから消す
			if( statusData.client_accept_status != QuestAcceptStatus.Met )
			{
				// 少しずつタイミングをずらして削除
				recordList.ReqRemoveRecord(data2.listItem.gameObject,1,0.01f*delayCnt);
				delayCnt++;
				reqRemoveList.Add( data2.listItem.gameObject );
				// この時点で消去はできているため、リストから消すだけ
				data2.listItem = null;
				data2.statusData = null;
				continue;
			}
			else
			{
				// At least one row remains, so the list stays open.
				isExist = true;
			}
		}
		
		///
		/// リストにひとつもなければ戻る
		///
		if( !isExist )
		{
			// With no rows left, the list slides out and isEnd is set, which ends Run.
			yield return StartCoroutine(OnClickReturnButton() );
		}

		///  Local コントロール入れる
		buttons = transform.GetComponentsInChildren<BoxCollider>();
		// This loop turns back on the colliders of rows that are still fading out, so the loop
		// below switches theirs off again.
		foreach (BoxCollider button in buttons)
		{
			if(button.gameObject.name.IndexOf("MaskColider") >= 0)
				continue;
		
			button.enabled = true;
		}


		///  リスト削除に使用したボタンのコントロールをオフ
		foreach( GameObject removeObj in reqRemoveList )
		{
			// Entries may already be destroyed by the removal; Unity's overloaded null check
			// catches that.
			if( removeObj != null )
			{
				buttons = removeObj.transform.GetComponentsInChildren<BoxCollider>();

				foreach (BoxCollider button in buttons)
				{
					button.enabled = false;
				}
			}
		}
	}
}
