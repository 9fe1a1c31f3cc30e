/*
 * Commits a raid battle transaction and receives the user's updated state and rank.
 * OnNetworkFinishedContent turns a RAID_NOT_OPEN failure into a success and sets
 * IsAlreadyTimeOver, and IsErrorSupport also returns true for that one code. ReflectedGame does
 * its work only once until OnClearState resets IsAlreadyReflected, ItemInfo and
 * BondEventNpcBondInfo, and it applies nothing for a time-over response. Otherwise it first builds
 * ItemInfo and the per-NPC bond deltas while the GameManager data is still unchanged. It then
 * writes the owned items, NPC statuses, raid status and user into GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
internal sealed class MessageRaidSaveTransactionGetRank : MenuMessageBase
{
	internal MessageRaidSaveTransactionGetRank( MessageRaidSaveTransactionGetRank.MessageSendData sendData, Message.FinishedCallback onFinished = null )
		: base( new MenuMessageBase.DelegateIsErrorSupport( MessageRaidSaveTransactionGetRank.IsErrorSupport ), onFinished )
	{
		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[Obfuscation( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/raid/save_transaction_get_rank";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		internal bool success;
		internal int raid_enemy_damage;
		internal int ability_used_time;
		internal int sight_used_time;
		internal List<int> company_user_ids = new List<int>();
		internal List<int> ability_ids = new List<int>();
		internal List<string> taken_job_ability_ids = new List<string>();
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
		internal List<OwnedHouseItemData> user_house_items;
		internal List<DeliveryItemData> user_delivery_items;
		internal List<NpcStatusData> npc_bonds = new List<NpcStatusData>();
		internal MissionResultPointDetailData point_detail;
		internal MissionResultTermRankingData term_ranking;
		internal int ability_bonus;
		internal int sight_bonus;
		internal bool raid_completed;
		internal List<long> bond_event_ids = new List<long>();
		internal List<NpcStatusData> bond_event_npcs = new List<NpcStatusData>();
		/// <summary>
		/// Nullable, but starts at 0, so it reads 0 unless the response data sets it.
		/// </summary>
		internal int? rank = 0;
	}
	#endregion SERVER RESPONSE

	/// <summary>
	/// Returns true only for RAID_NOT_OPEN. Every other code gives false.
	/// </summary>
	private static bool IsErrorSupport( MessageResultCode resultCode )
	{
		Debug.WriteLine( "MessageRaidSaveTransactionGetRank.IsErrorSupport() S resultCode:" + resultCode );

		bool ret = false;

		// サーバがインメモリに持っているときにレイドの開催期間を超過していてもエラーにしない
		if ( resultCode == MessageResultCode.RAID_NOT_OPEN )
		{
			ret = true;
		}

		Debug.WriteLine( "MessageRaidSaveTransactionGetRank.IsErrorSupport() E Ret:" + ret );

		return ret;
	}

	/// <summary>
	/// Drops the results of an earlier ReflectedGame so the message can reflect again.
	/// IsAlreadyTimeOver is not cleared here, because each network finish assigns it anew.
	/// </summary>
	protected override void OnClearState()
	{
		base.OnClearState();

		this.IsAlreadyReflected    = false;
		this.ItemInfo              = null;
		this.BondEventNpcBondInfo  = null;
	}

	/// <summary>
	/// The rewrite happens before the base call, so the base handling sees the altered success and
	/// result code.
	/// </summary>
	protected override bool OnNetworkFinishedContent( ref bool success, ref MessageResultCode resultCode, IDictionary data )
	{
		// Reset at every finish so a time-over flag from an earlier attempt cannot carry into this
		// one.
		this.IsAlreadyTimeOver = false;

		// サーバがインメモリに持っているときにレイドの開催期間を超過していた場合、成功扱いに書き換える
		if ( success == false && resultCode == MessageResultCode.RAID_NOT_OPEN )
		{
			success        = true;
			resultCode     = MessageResultCode.Success;
			this.IsAlreadyTimeOver = true;
		}

		// The base result is passed through unchanged. Only its inputs were rewritten.
		bool ret = base.OnNetworkFinishedContent( ref success, ref resultCode, data );

		return ret;
	}

	internal override void ReflectedGame()
	{
		// The reflected flag is set before the time-over check. A time-over response therefore
		// also counts as reflected, and later calls do nothing.
		if ( this.IsAlreadyReflected == true )
		{
			return;
		}

		this.IsAlreadyReflected = true;

		// For a rewritten RAID_NOT_OPEN response nothing is applied, and ItemInfo and
		// BondEventNpcBondInfo stay null.
		if ( this.IsAlreadyTimeOver == true )
		{
			return;
		}

		MessageRaidSaveTransactionGetRank.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		Debug.WriteLine( "recieveData.rank = " + recieveData.rank );

		// Each UpdateItemInfo call folds one response list, or the user record under the free
		// crystal option, into the same dictionary. OrganizeItemInfo then processes the combined
		// map.
		Dictionary<int, int> tItemInfo = new Dictionary<int, int>();
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user, ItemData.CheckInvalidSystemOption.EnableOnlyFreeCrystal );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_consumable_item_stacks );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_equippable_items );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_figure_items );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_abilities );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_material_item_stacks );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_item_synth_recipes );
		ItemData.UpdateItemInfo( ref tItemInfo, recieveData.user_house_items );
		ItemData.OrganizeItemInfo( ref tItemInfo );

		this.ItemInfo = tItemInfo;

		Dictionary<int, int> tBondEventNpcBondInfo = new Dictionary<int, int>();

		// The bond deltas must be taken here. The ReplaceListItems calls below overwrite the
		// stored NPC statuses that UpdateBondEventNpcBondInfo reads as old values.
		foreach( NpcStatusData npcStatusData in recieveData.bond_event_npcs )
		{
			MessageRaidSaveTransactionGetRank.UpdateBondEventNpcBondInfo( ref tBondEventNpcBondInfo, recieveData.npc_bonds, npcStatusData );
		}

		this.BondEventNpcBondInfo = tBondEventNpcBondInfo;

		GameManager.UpdateOwnedDatas( recieveData.user_consumable_item_stacks );
		GameManager.UpdateOwnedDatas( recieveData.user_equippable_items );
		GameManager.UpdateOwnedDatas( recieveData.user_figure_items );
		GameManager.UpdateOwnedDatas( recieveData.user_material_item_stacks );
		GameManager.UpdateOwnedDatas( recieveData.user_item_synth_recipes );
		GameManager.UpdateOwnedDatas( recieveData.user_abilities );
		GameManager.UpdateOwnedDatas( recieveData.user_house_items );
		GameManager.NpcStatuses.ReplaceListItems( recieveData.npc_bonds, false );
		GameManager.NpcStatuses.ReplaceListItems( recieveData.bond_event_npcs, false );

		// Only user_raid is replaced. The rest of the current raid status is read and then written
		// back through Value.
		RaidStatusData raidStatusData = GameManager.RaidStatusData.Value;
		raidStatusData.user_raid = recieveData.user_raid;
		GameManager.RaidStatusData.Value = raidStatusData;

		GameManager.UserData.Value = recieveData.user;
		GameManager.ClearLastUpdateHomeInfoTime();
	}

	// 反映済みフラグ
	private bool IsAlreadyReflected
	{
		get;
		set;
	}

	// 開催期間超過フラグ
	internal bool IsAlreadyTimeOver
	{
		get;
		private set;
	}

	// 所持アイテム情報
	internal Dictionary<int, int> ItemInfo
	{
		get;
		private set;
	}

	// イベントキャラとのなかよし度更新情報
	internal Dictionary<int, int> BondEventNpcBondInfo
	{
		get;
		private set;
	}

	// イベントキャラの差分取得
	private static void UpdateBondEventNpcBondInfo( ref Dictionary<int, int> info, List<NpcStatusData> npc_bonds, NpcStatusData npcStatusData )
	{
		// Null entries in bond_event_npcs are skipped and add no key.
		if ( npcStatusData == null )
		{
			return;
		}

		NpcStatusData tNew = npcStatusData;
		int tNewNpcId      = tNew.npc_id;
		// The old value defaults to the stored status for this NPC. A matching entry in npc_bonds
		// replaces it, and if there are several matches the last one wins.
		NpcStatusData tOld = GameManager.NpcStatuses.GetListItemAtType( tNewNpcId );

		foreach ( NpcStatusData tmp in npc_bonds )
		{
			if ( tmp.npc_id == tNewNpcId )
			{
				tOld = tmp;
			}
		}

		// Example: the stored bond is 30, npc_bonds holds this NPC at 40, and the event entry is
		// 45, so add is 5. With no npc_bonds entry, add would be 15.
		int add = tNew.bond - tOld.bond;

		// Two event entries with the same npc_id throw instead of overwriting. This stops
		// ReflectedGame before any GameManager update.
		if ( info.ContainsKey( tNewNpcId ) )
		{
			throw new Exception( "同じNPCの情報が複数ある. id=" + tNewNpcId + " new=" + add + " old=" + info[ tNewNpcId ] );
		}

		info.Add( tNewNpcId, add );
	}
}
