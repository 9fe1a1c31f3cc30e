/*
 * Sends a quest progress save (cleared event, its chosen result, talked NPC, updated quest status
 * and bond increment) and applies the reply to game state. The constructor only logs inconsistent
 * send data and never rejects it. OnNetworkFinishedContent runs the base handling first. In
 * debug-skip mode it then fills the reply with values built from the send data and current
 * GameManager state. ReflectedGame is guarded by IsAlreadyReflected until OnClearState resets it.
 * It derives ItemInfo and NpcBondInfo from the reply, then overwrites GameManager's user, owned
 * items, event, quest, history and NPC status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageQuestSaveStatus : MenuMessageBase
{
/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData() {}

		/// <summary>
		/// INVALID_ID here means no event was cleared. The constructor checks and the debug reply
		/// both branch on this value, and event_result, talked_npc_id and increment_bond are
		/// expected to keep their defaults when it is INVALID_ID.
		/// </summary>
		internal long cleared_event_id = GlobalDefinition.INVALID_ID;
		internal int event_result = GlobalDefinition.INVALID_ID;
		internal int talked_npc_id = GlobalDefinition.INVALID_ID;
		/// <summary>
		/// Its accept_status drives IsQuestAccepted and IsQuestCompleted; Completed also makes
		/// ReflectedGame add the consumed requirement items to ItemInfo.
		/// </summary>
		internal QuestStatusData update_quest = null;
		/// <summary>
		/// Expected to lie between 0 and the cleared event's bond_limit_2, and to stay 0 when no
		/// event is cleared.
		/// </summary>
		internal int increment_bond = 0;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}

		/// <summary>
		/// Any field may stay null. ReflectedGame passes user and the item lists to UpdateItemInfo
		/// and UpdateOwnedDatas as they are, and null-checks only the event, quest, accepted quest,
		/// history and NPC fields before use.
		/// </summary>
		internal UserData user = null;
		internal EventStatusData user_event = null;
		internal QuestStatusDataForServer user_quest = null;
		internal List<QuestStatusDataForServer> accepted_quests = null;
		internal QuestHistoryData user_quest_history = null;
		internal NpcStatusData user_npc_status = null;

		internal List<OwnedConsumableItemData> user_consumable_item_stacks = null;
		internal List<OwnedEquippableItemData> user_equippable_items = null;
		internal List<OwnedFigureItemData> user_figure_items = null;
		internal List<OwnedAbilityData> user_abilities = null;
		internal List<OwnedMaterialItemData> user_material_item_stacks = null;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes = null;
		internal List<OwnedHouseItemData> user_house_items = null;
		internal CollaborationSerialData collaboration_serial = null;
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/quest/save_status";
	/// <summary>
	/// A JSON reply body in which every listed key is null.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string TEST_RESPONSE = "{\"user\":null,\"user_quest\":null,\"user_quest_history\":null,\"user_event\":null,\"user_npc_status\":null,\"user_consumable_item_stacks\":null,\"user_equippable_items\":null,\"user_figure_items\":null,\"user_abilities\":null,\"user_material_item_stacks\":null,\"user_item_synth_recipes\":null,}";

/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	internal MessageQuestSaveStatus(MessageSendData sendData, Message.FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// Stored first; the checks below only write to Debug.Log and never alter sendData, so
		// inconsistent data is still sent.
		this.messageSendData = sendData;
		var useEvent = (sendData.cleared_event_id != GlobalDefinition.INVALID_ID);

		//	Debug Check
		if (useEvent)
		{
			if (sendData.event_result == GlobalDefinition.INVALID_ID)
			{
				Debug.Log("完了イベントがあるのにイベントの選択結果が未設定です。\n" + sendData);
			}

			// With a cleared event, the result must be one of the three ids starting at
			// EVENT_SELECT_RESULT_START_ID. For a start id of 1, only 1, 2 and 3 pass, while 0 or
			// 4 is logged.
			if (sendData.event_result < GlobalDefinition.EVENT_SELECT_RESULT_START_ID ||
				sendData.event_result >= GlobalDefinition.EVENT_SELECT_RESULT_START_ID + 3)
			{
				Debug.Log("イベントの選択結果が範囲外です。\n" + sendData);
			}
		}
		else
		{
			if (sendData.event_result != GlobalDefinition.INVALID_ID)
			{
				Debug.Log("イベント完了ではないのに選択結果が設定されています。\n" + sendData);
			}
		}
		
		if (useEvent)
		{
			// A nonzero bond increment needs a talked NPC; an increment of 0 with no NPC passes
			// silently.
			if (sendData.talked_npc_id == GlobalDefinition.INVALID_ID && sendData.increment_bond != 0)
			{
				Debug.Log("ハニーサイトの結果が指定されているのに会話NPCが未設定です。\n" + sendData);
			}

			// The upper bound comes from the cleared event's database entry. With bond_limit_2 of
			// 10, increments 0 to 10 pass, while 11 or -1 is logged.
			if (sendData.increment_bond < 0 || Database<EventDatabase, EventData>.Get(sendData.cleared_event_id).bond_limit_2 < sendData.increment_bond)
			{
				Debug.Log("イベントのハニーサイト結果が範囲外です。\n" + sendData);
			}
		}
		else
		{
			// Without a cleared event, the NPC and bond fields must keep their defaults.
			if (sendData.talked_npc_id != GlobalDefinition.INVALID_ID)
			{
				Debug.Log("イベント完了ではないのに会話NPCが設定されています。\n" + sendData);
			}

			if (sendData.increment_bond != 0)
			{
				Debug.Log("イベント完了ではないのにハニーサイト結果が設定されています。\n" + sendData);
			}
		}
	}

	/// <summary>
	/// Returns false for every result code; the method is handed to the base constructor as its
	/// error-support callback.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageQuestSaveStatus.IsErrorSupport() S resultCode:" + resultCode);

		var ret = false;

		Debug.Log("MessageQuestSaveStatus.IsErrorSupport() E Ret:" + ret);

		return ret;
	}

	/// <summary>
	/// Resets the reflect guard and both result dictionaries after the base reset. A later
	/// ReflectedGame then computes them again instead of returning early.
	/// </summary>
	protected override void OnClearState()
	{
		base.OnClearState();

		this.IsAlreadyReflected = false;
		this.ItemInfo = null;
		this.NpcBondInfo = null;
	}

	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data)
	{
		// The base handling runs first and its return value is passed back unchanged; the block
		// below only rewrites messageRecieveData.
		var ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		// Only in debug-skip mode and only after success. The reply is then built locally from the
		// send data, with the current user data and GameManager.ServerTime as the timestamp.
		if (NetworkDefinition.DEBUG_SKIP_ENABLE)
		{
			if (success)
			{
				//	成功したら疑似データを作る
				var sendData = this.messageSendData as MessageSendData;
				var recieveData = this.messageRecieveData as MessageRecieveData;

				//	現在のリソースを反映させる
				recieveData.user = GameManager.UserData.Value;

				//	イベント情報を反映させる
				if (sendData.cleared_event_id != GlobalDefinition.INVALID_ID)
				{
					var eventData = new EventStatusData(
															sendData.cleared_event_id,
															GameManager.ServerTime,
															sendData.event_result
														);
					recieveData.user_event = eventData;
				}

				//	クエスト情報を反映させる
				if (sendData.update_quest != null)
				{
					var question = sendData.update_quest;

					//	完了だったらクリア回数をインクリメントする
					if (question.accept_status == QuestAcceptStatus.Completed)
					{
						// A completed quest gets a copy whose cleared_count is one higher (2
						// becomes 3) and a history entry stamped with server time; other statuses
						// are passed through as sent.
						question = new QuestStatusData(question,
													question.cleared_count + 1
													);
						recieveData.user_quest_history = new QuestHistoryData(question,
																				GameManager.ServerTime
																			);
					}

					recieveData.user_quest = question;
				}

				//	NPC情報を反映させる
				if (sendData.talked_npc_id != GlobalDefinition.INVALID_ID)
				{
					// Built from the entry stored for talked_npc_id and the current server time.
					var npcData = GameManager.NpcStatuses.GetListItemAtType(sendData.talked_npc_id);
					var term = new NpcStatusData(npcData, GameManager.ServerTime);
					recieveData.user_npc_status = term;
				}

				this.messageRecieveData = recieveData;
			}
		}

		return ret;
	}

	//========================================
	internal override void ReflectedGame()
	{
		// Keeps a second call from applying the reply twice. The flag is set before any work, so
		// an exception midway still leaves the message marked as reflected.
		if(this.IsAlreadyReflected)
		{
			return;
		}

		this.IsAlreadyReflected = true;

		var recieveData = this.messageRecieveData as MessageRecieveData;

		// 獲得アイテム情報設定.
		{
			// ItemInfo collects from the reply's user data and from each owned-item list, then
			// adds consumed requirements and is organized. This block runs before GameManager is
			// overwritten below.
			var itemInfo = new Dictionary<int, int>();

			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user, ItemData.CheckInvalidSystemOption.StandardForItemBox);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_consumable_item_stacks);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_equippable_items);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_figure_items);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_abilities);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_material_item_stacks);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_item_synth_recipes);
			ItemData.UpdateItemInfo(ref itemInfo, recieveData.user_house_items);

			// クリア時に消費するアイテム分を挿入する.
			if (this.IsQuestCompleted == true)
			{
				// IsQuestCompleted reads the send data, while the requirements are read from the
				// reply's user_quest.
				var questData = recieveData.user_quest.questData;
				// Requirement numbers are 1-based: with a REQUIREMENT_COUNT of 3 the loop asks for
				// requirements 1, 2 and 3.
				for (int reqNumber = 0; reqNumber < QuestDefinition.REQUIREMENT_COUNT; reqNumber++)
				{
					var number = reqNumber + 1;

					// 受注条件を取得する.
					var questRequirement = questData.GetRequirementData(number);

					// 受注条件.
					if (questRequirement.category == QuestRequirementCategory.Item)
					{
						// Only item requirements flagged for deletion count. Their target id is
						// cast with checked, so a target outside int range throws
						// OverflowException.
						if (questRequirement.isDelete.GetSystemBool() == true)
						{
							// 消費条件.
							ItemData.UpdateItemInfo(ref itemInfo, checked((int)questRequirement.target), questRequirement.number);
						}
					}
				}
			}

			// Organized once, after every entry has been added.
			ItemData.OrganizeItemInfo(ref itemInfo);

			this.ItemInfo = itemInfo;
		}

		// NPC好感度情報.
		{
			var info	= new Dictionary<int, int>();

			// Must run before NpcStatuses.ReplaceListItem at the end, because UpdateNpcBondInfo
			// diffs the reply against the status still stored in GameManager.
			UpdateNpcBondInfo(ref info, recieveData.user_npc_status);

			this.NpcBondInfo = info;
		}

		// From here on the reply overwrites GameManager state.
		GameManager.UserData.Value = recieveData.user;
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_figure_items);
		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		GameManager.UpdateOwnedDatas(recieveData.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(recieveData.user_house_items);

		//	ユーザーが個別に持っているイベント情報を更新する
		if (recieveData.user_event != null)
		{
			GameManager.EventStatuses.ReplaceListItem(recieveData.user_event);
		}

		//	ユーザーが個別に持っているクエスト情報を更新する
		if (recieveData.user_quest != null)
		{
			// Each status is wrapped in a new QuestStatusData before it replaces the stored entry.
			GameManager.QuestStatuses.ReplaceListItem(new QuestStatusData(recieveData.user_quest));
			// The accept count is recomputed after the single quest, and again once after the
			// whole accepted_quests batch.
			GameManager.UpdateQuestAcceptCount();
		}
		if (recieveData.accepted_quests != null)
		{
			foreach (var item in recieveData.accepted_quests)
			{
				GameManager.QuestStatuses.ReplaceListItem(new QuestStatusData(item));

			}

			GameManager.UpdateQuestAcceptCount();
		}

		//	ユーザーが個別に持っているクエスト履歴を更新する
		if (recieveData.user_quest_history != null && !recieveData.user_quest_history.questData.IsSpecial)
		{
			// History is appended, not replaced, and is skipped for special quests.
			GameManager.QuestHistories.AddListItem(recieveData.user_quest_history);
		}

		//	ユーザーが個別に持っているNPC情報を更新する
		if (recieveData.user_npc_status != null)
		{
			GameManager.NpcStatuses.ReplaceListItem(recieveData.user_npc_status);
		}
	}

	//
	//	Reflect関連
	//
	/// <summary>
	/// 反映済みか.
	/// </summary>
	private bool IsAlreadyReflected
	{
		get;
		set;
	}

	/// <summary>
	/// クエスト受注か.
	/// </summary>
	internal bool IsQuestAccepted
	{
		get
		{
			// True only when the send data has an update_quest whose accept_status is Accepted;
			// false when no quest is sent or the send data is of another type.
			var sendData = this.messageSendData as MessageSendData;

			if (sendData != null && sendData.update_quest != null && sendData.update_quest.accept_status == QuestAcceptStatus.Accepted)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// クエストクリアか.
	/// </summary>
	internal bool IsQuestCompleted
	{
		get
		{
			// True only for a sent update_quest with status Completed; ReflectedGame uses this to
			// add consumed requirement items.
			var sendData = this.messageSendData as MessageSendData;

			if (sendData != null && sendData.update_quest != null && sendData.update_quest.accept_status == QuestAcceptStatus.Completed)
			{
				return true;
			}

			return false;
		}
	}

	//========================================
	//	アイテム情報.
	//========================================
	/// <summary>
	/// 獲得アイテム情報.
	/// </summary>
	internal Dictionary<int, int> ItemInfo
	{
		// Null until ReflectedGame runs and again after OnClearState; otherwise holds the
		// dictionary built by the ItemData helpers.
		get;
		private set;
	}

	/// <summary>
	/// NPC好感度情報.
	/// </summary>
	internal Dictionary<int, int> NpcBondInfo
	{
		// Maps npc_id to bond gained. It is empty when the reply has no NPC status or the bond did
		// not change, and null before ReflectedGame and after OnClearState.
		get;
		private set;
	}

	//========================================
	//	NPC関連.
	//========================================
	private static void UpdateNpcBondInfo( ref Dictionary<int, int> info, NpcStatusData npcStatusData)
	{
		// No NPC status leaves info unchanged.
		if(npcStatusData == null)
		{
			return;
		}

		var cure		= npcStatusData;
		var targetNpcId	= cure.npc_id;
		var beforeStatus= GameManager.NpcStatuses.GetListItemAtType(targetNpcId);
		// Bond gain is the reply's bond minus the stored bond: 120 received against 100 stored
		// gives 20.
		var addBond		= cure.bond - beforeStatus.bond;

		// A zero change adds no entry.
		if(addBond == 0)
		{
			return;
		}

		// A second entry for the same NPC throws with both values. ReflectedGame passes a fresh
		// dictionary and a single status, so from there this cannot fire.
		if(info.ContainsKey(targetNpcId) == true)
		{
			throw new System.Exception("同じNPCの情報が複数ある. id=" + targetNpcId
										+ " new=" + addBond + " old=" + info[targetNpcId]
										);
		}

		info.Add(targetNpcId, addBond);
	}
}
