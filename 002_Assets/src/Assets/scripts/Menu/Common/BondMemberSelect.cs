/*
 * Builds and animates a panel that pairs the player's member record with one bond member record,
 * plus a scrollable list holding one bond record made from an NpcData. RunInit is the entry point:
 * it creates the two display records once, fills the list through RunCreateRecordMember, then
 * places the records with RenewRecord. When NpcData is null, no list is made and a "no member"
 * text group is shown instead. The ReqDisp family and the IsDisp*End checks drive the show and
 * hide tweens of both groups and of the list, if one exists, as one unit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/** 親密度選択の選択 */
[Serializable]
internal sealed class BondMemberSelect : MonoBehaviour, IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MemberSelect/BondMemberSelect";

	[SerializeField]
	private MenuTween       tweenMember;                // 表示用のレコード親のTweenScale.
	[SerializeField]
	private MenuTween       tweenNoMemberText;          // メンバがいないテキストのTweenScale.
	// レコード用オブジェクト.
	[SerializeField]
	private GameObject      groupMemberList;            // メンバレコードグループ.
	[SerializeField]
	private GameObject      groupRecordParentMember;    // メンバレコードの表示場所.
	[SerializeField]
	private GameObject      groupNoMemberText;          // メンバがいないテキストレコードの表示場所.

	[SerializeField]
	private UISprite spriteMemberBase;
	[SerializeField]
	private UILabel labelNoMemberText;					// ***さんを指名してください	

	private UIAtlas atlas;
	private RecordList recordListBondMember;
	// 表示用の親.
	internal MenuRecordMember recordPlayer;
	internal MenuRecordMember recordBondMember;

	/// <summary>
	/// Instantiates the prefab at PREFAB_NAME under parent; RunInit must still be started before
	/// the panel shows anything.
	/// </summary>
	internal static BondMemberSelect Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<BondMemberSelect>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// Only the first call creates recordPlayer and recordBondMember, so calling it again reuses
	/// them and only rebuilds the list. Pass renewRecordMember as false, so an existing list keeps
	/// its record.
	/// </summary>
	internal IEnumerator RunInit(NpcData npcData, UIAtlas atlas)
	{
		this.atlas = atlas;
		// プレイヤーとボンドの表示を作る.
		if(recordPlayer == null)
		{
			recordPlayer = MenuRecordMember.Create(groupRecordParentMember);
			// The player record is filled from GameManager.UserData.Value; the bond record starts
			// empty and is filled later from the list record.
			recordPlayer.Init(GameManager.UserData.Value, null);
			// タッチは不可にしておく.
			recordPlayer.SetTouch(false);
		}
		if(recordBondMember == null)
		{
			recordBondMember = MenuRecordMember.Create(groupRecordParentMember);
			recordBondMember.Init(null);
			// タッチは不可にしておく.
			recordBondMember.SetTouch(false);
		}
		// ボンドリストを更新.
		yield return StartCoroutine(RunCreateRecordMember(npcData, false));
		// Runs only after the coroutine above ends, so recordBondMember has been bound to the list
		// record before it is placed.
		RenewRecord();
		yield return 0;
		// Set one frame after layout, so it lands after the frame in which the records were
		// placed.
		MenuUtility.SetLocalPositionY(spriteMemberBase.gameObject,1f);
	}
	
	// ボンドリストを更新.
	private IEnumerator RunCreateRecordMember(NpcData npcData, bool renewRecordMember)
	{
		// Stays true when the list is first created or when renewRecordMember asks for a rebuild;
		// an existing list with renewRecordMember false keeps its record.
		bool isCreateRecord = true;
		if(npcData != null)
		{
			if(recordListBondMember == null)
			{
				recordListBondMember = RecordList.Create(groupMemberList.gameObject);
				recordListBondMember.InitOutside(this.gameObject, atlas, 
					155.0f, 
					new Rect(0.0f, 160.0f, 820.0f, 450.0f), 
					new Rect(290.0f, -160.0f, 11.0f, 380.0f));
				// Centres the list vertically from its adjusted height, then lowers it 30 more;
				// for example, an AdjustH of 400 gives a y of -230.
				float posY = -recordListBondMember.AdjustH/2f;
				posY -= 30.0f;
				MenuUtility.SetLocalPositionXYZ(
					recordListBondMember.gameObject,
					80.0f,
					posY,
                    0.0f);
			}
            else if (renewRecordMember)
            {
				// Clears the old records and waits one frame before a new one is added.
				recordListBondMember.RemoveRecordAll();
				yield return 0;
			}
            else
            {
                isCreateRecord = false;
            }
			if(isCreateRecord)
			{
				// One bond record per NpcData; recordBondMember.Init(record, null) makes the top
				// display show the same NPC as the list entry.
				MenuRecordMemberBond record = MenuRecordMemberBond.Create(null);
				recordListBondMember.AddRecord(record);
				record.Init(npcData, this.gameObject);
				recordBondMember.Init(record, null);
				recordListBondMember.ReqScrollMin();
			}
			recordListBondMember.gameObject.SetActive(true);
			groupNoMemberText.SetActive(false);
		}
		else
		{
			//誰もいないテキスト
			groupNoMemberText.SetActive(true);
			// With null npcData the list is neither created nor hidden, so on a first call
			// recordListBondMember stays null; ReqDisp and IsDisp*End allow for that.
			labelNoMemberText.text = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_LIST_NO_MEMBER_TEXT");
		}
		// Yields two more steps (0, then true) before the coroutine ends.
		yield return 0;
		yield return true;
	}
	
	//--------------------------------------------------------------------------
	// レコードの表示を更新.
	private void RenewRecord()
	{
		// プレイヤー.
		float x1 = -140.0f;
		float y1 = -49.0f;
		// ボンド.
		float x2 = 145.0f;
		float y2 = -51.0f;
		
		// Fixed local positions: the player sits left at (-140, -49) and the bond member right at
		// (145, -51).
		GameObject work_obj = recordPlayer.gameObject;
		MenuUtility.SetLocalPositionXY(work_obj, x1, y1);
		work_obj.SetActive(true);
		if(recordBondMember != null)
		{
			work_obj = recordBondMember.gameObject;
			// The bond record is re-parented to groupRecordParentMember before it is positioned.
			Utility.SetParent(groupRecordParentMember, work_obj);
			MenuUtility.SetLocalPositionXY(work_obj, x2, y2);
			work_obj.SetActive(true);
		}
	}
	

	// 共通処理ーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーー　ここから
	// 表示要求(in).
	public void ReqDispIn()
	{ 
		this.ReqDisp( true );
	}
	
	// 表示要求(in) Delay付.
	public void ReqDispIn( float addDelay )
	{ 
		this.ReqDisp( true , addDelay );
	}
	
	// 表示要求(out).
	public void ReqDispOut()
	{ 
		this.ReqDisp( false );
	}
	
	// 表示要求(out) Delay付.
	public void ReqDispOut( float addDelay )
	{ 
		this.ReqDisp( false , addDelay );
	}

	// 表示要求.
	public void ReqDisp( bool blIn )
	{
		this.ReqDisp( blIn , 0f );
	}
	// 表示要求　Delay付.
	public void ReqDisp( bool blIn , float addDelay)
	{
		// The same delay goes to both tweens and to the list, so they start together.
		tweenMember.ReqDisp( blIn , addDelay);
		tweenNoMemberText.ReqDisp( blIn , addDelay);
		if(recordListBondMember != null)
		{
			recordListBondMember.ReqDisp( blIn ,addDelay);
		}
	}

	// 表示動作完了通知.
	public bool IsDispInEnd()
	{ 
		// Counts as finished only when every part is done; a null list is treated as done.
		bool r = (tweenMember.IsDispInEnd() && tweenNoMemberText.IsDispInEnd() && (recordListBondMember == null || recordListBondMember.IsDispInEnd()));
		return r; 
	}
	
	// 非表示動作完了通知.
	public bool IsDispOutEnd()
	{ 
		bool r = (tweenMember.IsDispOutEnd() && tweenNoMemberText.IsDispOutEnd() && (recordListBondMember == null || recordListBondMember.IsDispOutEnd()));
		return r; 
	}
	// 共通処理ーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーーー　ここまで
}
