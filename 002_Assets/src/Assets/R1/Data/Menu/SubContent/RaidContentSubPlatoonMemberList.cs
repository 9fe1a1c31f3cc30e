/*
 * Builds the raid team member list. After base and record-list setup, it requests the members from
 * the server. On success it adds one record per member in descending sortKey order, realigns the
 * list, refreshes the members through RaidContent and scrolls to the start. A failed request or a
 * custom network setting leaves the list empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
class RaidContentSubPlatoonMemberList : MenuContentSubBase
{
	// ========================================= //
	//リストの初期化呼出関数
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(RunInit(content.atlas));
	}

	internal IEnumerator RunInit(UIAtlas atlas)
	{
		yield return StartCoroutine(base.RunInit());

		yield return StartCoroutine(RunRecordListInit(gameObject, atlas, 101f));

		yield return 0;

		MessageRaidGetMembers.MessageRecieveData recieve = null;
		var msg = new MessageRaidGetMembers();
		msg.disableProgressView = true;
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		// The callback only records the result code, and the outcome is checked after the request
		// finishes.
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, _afterAction =>
		{
			msgAfterAction = _afterAction;
		})
		);

		if(msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			if(NetworkDefinition.isCustom == false)
			{
				recieve = msg.receiveData as MessageRaidGetMembers.MessageRecieveData;
			}
		}

		if(recieve != null)
		{
			// SortedList orders members by sortKey and throws on a duplicate or null key. Reading
			// it from the last index adds the highest key first, so keys 1, 5, 3 become records 5,
			// 3, 1.
			var sortList = new SortedList();
			foreach(RaidTeamMemberData data in recieve.team_members)
			{
				sortList.Add(data.sortKey, data);
			}

			for(int i = sortList.Count - 1; i >= 0; i--)
			{
				var data = sortList.GetByIndex(i) as RaidTeamMemberData;

				var record = MenuRecordPlatoonMember.Create();

				if(content == null)
				{
					record.Init(data, null);
				}
				else
				{
					record.Init(data, content.gameObject);
				}

				recordListOutside.AddRecord(record.gameObject);
			}

			recordListOutside.ReAlignment();

			yield return 0;

			var raidContent = content as RaidContent;
			if(raidContent != null)
			{
				raidContent.RenewRecordPlatoonMemberAll();
			}

			recordListOutside.ReqScrollMin(0.0f);

			yield return 0;
		}
	}

	internal override IEnumerator RunEnd()
	{
		Debug.Log("RaidContentSubPlatoonMemberList.RunEnd() S");
		//---------------------------------------------------------
		yield return StartCoroutine(base.RunEnd());
		//---------------------------------------------------------
		Debug.Log("RaidContentSubPlatoonMemberList.RunEnd() E");
	}
}
