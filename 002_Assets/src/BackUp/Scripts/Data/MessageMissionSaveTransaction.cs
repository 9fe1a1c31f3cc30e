/*
 * Saves a finished mission on the server and applies the reply to local state. If the failure code
 * is TRANSACTION_ALREADY_COMMITED or MISSION_GAME_OVER, the locally saved mission is cleared and
 * the save is written. ReflectedGame runs once per state, guarded by IsAlreadyReflected, which
 * OnClearState resets together with BondEventNpcBondInfo. It stores owned items, abilities and
 * user data from the reply, raises the mission's success count, records per-NPC bond changes and
 * finally replaces NPC statuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

[Serializable]
internal sealed class MessageMissionSaveTransaction : MenuMessageBase
{
	/* MISSION-サーバにトランザクション情報を保存する */
	internal MessageMissionSaveTransaction(MessageSendData sendData, FinishedCallback onFinished) : base(IsErrorSupport, onFinished)
	{
		this.sendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/mission/save_transaction";

	/// <summary>
	/// Returns false for every result code.
	/// </summary>
	static private bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.DebugMessage("MessageMissionSaveTransaction.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		Debug.DebugMessage("MessageMissionSaveTransaction.IsErrorSupport() E Ret:" + ret);
		return ret;
	}
	
	protected override void OnClearState()
	{
		base.OnClearState();
		this.IsAlreadyReflected = false;
		this.BondEventNpcBondInfo = null;
	}
	
	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
	{
		Debug.DebugMessage("MessageMissionSaveTransaction.OnNetworkFinishedContent() S" + " success:" + success + " resultCode:" + resultCode);
		// The base handler runs first. The checks below read success and resultCode as the base
		// left them and never change them or the return value.
		bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		if (success == false) {
			switch (resultCode) {
			case MessageResultCode.TRANSACTION_ALREADY_COMMITED:
			case MessageResultCode.MISSION_GAME_OVER:
				// For these two codes the saved mission is set to null and the save is written at
				// once, so no local mission remains.
				SaveData savedata = SaveDataManager.saveData;
				savedata.mission = null;
				SaveDataManager.saveData = savedata;
				SaveDataManager.Save();
				break;
			}
		}
	
		Debug.DebugMessage("MessageMissionSaveTransaction.OnNetworkFinishedContent() E" + " success:" + success);
		return ret;
	}

	internal override void ReflectedGame()
	{
		if (this.IsAlreadyReflected) {
			return;
		}
		// The flag is set before any work, so a second call returns at once until OnClearState
		// runs, even if an exception below cut the first call short.
		this.IsAlreadyReflected = true;

		MessageRecieveData recieveData = this.recieveData as MessageRecieveData;

		// This map is filled before the ReplaceListItems calls at the end, so the GameManager
		// lookup in UpdateBondEventNpcBondInfo reads NPC statuses as they stood before those
		// calls.
		Dictionary<int,int> npcBondDefferenceDic = new Dictionary<int, int>();
		foreach (var _ in recieveData.bond_event_npcs) {
			UpdateBondEventNpcBondInfo(ref npcBondDefferenceDic, recieveData.npc_bonds, _);
		}
		this.BondEventNpcBondInfo = npcBondDefferenceDic;
		
		// ミッション内で獲得したアイテムをOwnedManagerに保存
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_figure_items);
		GameManager.UpdateOwnedDatas(recieveData.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_item_synth_recipes);
		// 奥義を獲得
		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		// UserStatus用の情報を更新する
		GameManager.UserData.Value = recieveData.user;

		// クリア回数を更新する
		MessageSendData sendData = this.sendData as MessageSendData;
		int missionId = sendData.mission_id;
		MissionStatusData missionStatusData = GameManager.MissionStatuses.GetListItemAtType(missionId);
		// The count is raised locally instead of being read from the reply, then written back
		// through ReplaceListItem.
		missionStatusData.succeeded_count++;
		Debug.DebugMessage("MISSION CLEAR" 
			+ " id=" + missionStatusData.missionData.id
			+ " name=[" + missionStatusData.missionData.name + "]"
			+ " count=" + missionStatusData.succeeded_count + "/" + missionStatusData.missionData.clear_time);

		GameManager.MissionStatuses.ReplaceListItem(missionStatusData);
		GameManager.NpcStatuses.ReplaceListItems(recieveData.npc_bonds, false);
		GameManager.NpcStatuses.ReplaceListItems(recieveData.bond_event_npcs, false);
	}

	private bool IsAlreadyReflected { get; set; }
	
	internal Dictionary<int,int> BondEventNpcBondInfo {
		get;
		private set;
	}
	
	/// <summary>
	/// Records the bond change for one NPC as the new bond minus the previous one. The previous
	/// value comes from the last npc_bonds entry with the same npc_id, or from GameManager's status
	/// if no entry matches. Example: a new bond of 120 with npc_bonds holding 100 gives 20; with no
	/// match and GameManager holding 90 it gives 30. Null entries are skipped, and a repeated
	/// npc_id throws.
	/// </summary>
	private static void UpdateBondEventNpcBondInfo(ref Dictionary<int,int> info, List<NpcStatusData> npc_bonds, NpcStatusData npcStatusData)
	{
		if (npcStatusData == null) {
			return;
		}
		
		var newData = npcStatusData;
		int newId = newData.npc_id;
		
		var oldData = GameManager.NpcStatuses.GetListItemAtType(newId);
		foreach (var _ in npc_bonds) {
			if (_.npc_id == newId) {
				oldData = _;
			}
		}
		
		int diff = newData.bond - oldData.bond;
		
		if (info.ContainsKey(newId)) {
			throw new Exception("同じNPCの情報が複数ある. id=" + newId
				+ " new=" + diff + " old=" + info[newId]);
		}
		
		info.Add(newId, diff);
	}
	
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		internal int mission_id;
		internal List<int> clear_quest_ids = new List<int>();
		internal Dictionary<int, int> received_items = new Dictionary<int, int>();
		internal List<int> company_user_ids = new List<int>();
		internal int ability_used_time;
		internal int sight_used_time;
		internal List<int> used_bond_ability_npc_ids = new List<int>();
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal List<OwnedAbilityData> user_abilities;
		internal MissionResultPointDetailData point_detail;
		internal MissionResultTermRankingData term_ranking;
		internal int ability_bonus;
		internal int sight_bonus;
		internal List<NpcStatusData> npc_bonds = new List<NpcStatusData>();
		internal List<long> bond_event_ids = new List<long>();
		internal List<NpcStatusData> bond_event_npcs = new List<NpcStatusData>();
	}
}
