/*
 * Saves a finished raid battle on the server and applies the reply. A RAID_NOT_OPEN failure is
 * rewritten as success and flagged through IsAlreadyTimeOver, and ReflectedGame checks that flag
 * to skip all updates. Otherwise ReflectedGame, guarded to run once per state by
 * IsAlreadyReflected, stores owned items and abilities, the user's raid status and user data. It
 * then records per-NPC bond changes, clears the cached home-info time and replaces NPC statuses.
 * OnClearState resets the guard and the bond map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
sealed class MessageRaidSaveTransaction : MenuMessageBase
{
	/* RAID-サーバにトランザクション情報を保存する */
	internal MessageRaidSaveTransaction(MessageSendData sendData, FinishedCallback onFinished) : base(IsErrorSupport, onFinished)
	{
		this.sendData = sendData;
	}
	
	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/raid/save_transaction";

	static private bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.DebugMessage("MessageRaidSaveTransaction.IsErrorSupport() S resultCode:" + resultCode);
		bool ret = false;
		// Only RAID_NOT_OPEN passes, and OnNetworkFinishedContent rewrites that same failure as
		// success before the base sees it.
		if (resultCode == MessageResultCode.RAID_NOT_OPEN) {
			ret = true;
		}
		Debug.DebugMessage("MessageRaidSaveTransaction.IsErrorSupport() E Ret:" + ret);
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
		// Reset on every reply, so a time-out flag from an earlier send cannot stop a later reply
		// from being applied.
		this.IsAlreadyTimeOver = false;

		if (success == false && resultCode == MessageResultCode.RAID_NOT_OPEN) {

			// レイドの時間切れの場合は、成功させる為に、上書きをする。
			success = true;
			// 上書きをする理由は、エラー処理だと、メッセージ処理が挟まれる為に退却ができなくなる為。
			resultCode = MessageResultCode.Success;
			this.IsAlreadyTimeOver = true;
		}

		// The base handler gets the possibly rewritten values, so a timed-out raid reaches it as a
		// success with code Success.
		bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		return ret;
	}
	
	internal override void ReflectedGame()
	{
		if (this.IsAlreadyReflected) {
			return;
		}
		// The guard is set before the time-over check, so a timed-out reply still counts as
		// applied. BondEventNpcBondInfo keeps its previous value, which is null after
		// OnClearState.
		this.IsAlreadyReflected = true;

		if (this.IsAlreadyTimeOver) {
			return;
		}

		MessageRecieveData recieveData = this.recieveData as MessageRecieveData;
		
		// ミッション内で獲得したアイテムをOwnedManagerに保存
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_figure_items);
		GameManager.UpdateOwnedDatas(recieveData.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_item_synth_recipes);
		// 奥義を獲得
		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		// レイド情報更新
		var raidStatus = GameManager.RaidStatusData.Value;
		// Only user_raid is replaced, and the whole status is then assigned back through Value.
		raidStatus.user_raid = recieveData.user_raid;
		GameManager.RaidStatusData.Value = raidStatus;
		// UserStatus用の情報を更新する
		GameManager.UserData.Value = recieveData.user;
		
		// Built before the ReplaceListItems calls below, so the GameManager lookup in
		// UpdateBondEventNpcBondInfo reads NPC statuses from before those calls.
		Dictionary<int,int> npcBondDefferenceDic = new Dictionary<int, int>();
		foreach (var _ in recieveData.bond_event_npcs) {
			UpdateBondEventNpcBondInfo(ref npcBondDefferenceDic, recieveData.npc_bonds, _);
		}
		this.BondEventNpcBondInfo = npcBondDefferenceDic;

		GameManager.ClearLastUpdateHomeInfoTime();	// レイド終了時にHomeInfo情報のキャッシュを破棄する。
		
		GameManager.NpcStatuses.ReplaceListItems(recieveData.npc_bonds, false);
		GameManager.NpcStatuses.ReplaceListItems(recieveData.bond_event_npcs, false);
	}

	private bool IsAlreadyReflected { get; set; }

	internal bool IsAlreadyTimeOver { 
		get; 
		private set; 
	}

	internal Dictionary<int,int> BondEventNpcBondInfo {
		get;
		private set;
	}
	
	/// <summary>
	/// Same rule as in the mission request: new bond minus the last matching npc_bonds entry, or
	/// minus GameManager's status if none matches. Null entries are skipped, and a second entry for
	/// one npc_id throws.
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
		internal bool success;
		internal int raid_enemy_damage;
		internal List<int> company_user_ids = new List<int>();
		internal List<int> ability_ids = new List<int>();
		internal List<string> taken_job_ability_ids = new List<string>();
		internal int ability_used_time;
		internal int sight_used_time;
		internal List<int> used_bond_ability_npc_ids = new List<int>();
	}
	
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal RaidUserStatusData user_raid;
		internal bool raid_enemy_beaten;
		internal long raid_enemy_hp;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal List<OwnedAbilityData> user_abilities;
		internal List<DeliveryItemData> user_delivery_items;
		internal MissionResultPointDetailData point_detail;
		internal MissionResultTermRankingData term_ranking;
		internal int ability_bonus;
		internal int sight_bonus;
		internal bool raid_completed;
		internal List<NpcStatusData> npc_bonds = new List<NpcStatusData>();
		internal List<long> bond_event_ids = new List<long>();
		internal List<NpcStatusData> bond_event_npcs = new List<NpcStatusData>();
	}
}
