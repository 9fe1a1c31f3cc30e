/*
 * Sends a finished mission's results to the server and applies the reply. The constructor keeps
 * the send data. On two failure codes, OnNetworkFinishedContent removes the mission from the local
 * save. ReflectedGame builds ItemInfo and BondEventNpcBondInfo for display, then writes the
 * returned items, NPC bonds, mission status and user data into GameManager; it does this at most
 * once until OnClearState resets its flag. The bond changes are measured against GameManager's NPC
 * state, so they are computed before the NPC lists are updated.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMissionSaveTransactionGetRank : MenuMessageBase {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/mission/save_transaction_get_rank";

   //----------------------------------------------------------------
   //  IsErrorSupport
   //----------------------------------------------------------------
   private static bool IsErrorSupport(MessageResultCode resultCode) {
      Debug.Log( "MessageMissionSaveTransactionGetRank.IsErrorSupport() S resultCode:"+ resultCode );

      // Returns false for every code, so no result code of this message is marked for error
      // support.
      bool ret = false;

      Debug.Log( "MessageMissionSaveTransactionGetRank.IsErrorSupport() E Ret:"+ ret );

      return ret;
   }

   /// <summary>
   /// The send data is stored as given and read again in ReflectedGame for mission_id, so it must
   /// not be null by then.
   /// </summary>
   internal MessageMissionSaveTransactionGetRank( MessageSendData sendData, Message.FinishedCallback onFinished = null ) : base( IsErrorSupport, onFinished ) {
      this.sendData = sendData;
   }

   //----------------------------------------------------------------
   //  OnClearState
   //----------------------------------------------------------------
   protected override void OnClearState() {
      base.OnClearState();

      // Resetting the flag lets ReflectedGame apply a new reply; until then both result
      // dictionaries read as null.
      this.IsAlreadyReflected = false;

      this.ItemInfo = null;
      this.BondEventNpcBondInfo = null;
   }

   //----------------------------------------------------------------
   //  OnNetworkFinishedContent
   //----------------------------------------------------------------
   protected override bool OnNetworkFinishedContent( ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data ) {
      Debug.Log( "MessageMissionSaveTransactionGetRank.OnNetworkFinishedContent() S success:"+ success +" resultCode:"+ resultCode );

      // The base result is returned unchanged; the switch below only adds a side effect on
      // failure.
      bool ret = base.OnNetworkFinishedContent( ref success, ref resultCode, data );

      if( ! success ) {
	 switch( resultCode ) {
	 case MessageResultCode.TRANSACTION_ALREADY_COMMITED :
	 case MessageResultCode.MISSION_GAME_OVER :
	    // ゲームオーバーと判断して、セーブごと削除
	    {
	       // Both codes null the mission entry, write the data back through the
	       // SaveDataManager.Data setter and persist it at once; any other failure code leaves the
	       // save untouched.
	       SaveData temp = SaveDataManager.Data;
	       temp.mission = null;
	       SaveDataManager.Data = temp;
	       
	       SaveDataManager.Save();
	    }
	    break;
	 default :
	    break;
	 }
      }

      Debug.Log( "MessageMissionSaveTransactionGetRank.OnNetworkFinishedContent() E success:"+ success );
      
      return ret;
   }

   //----------------------------------------------------------------
   //  ReflectedGame
   //----------------------------------------------------------------
   internal override void ReflectedGame() {
      // Guard so a second call on the same reply does not merge items or push updates into
      // GameManager twice.
      if( this.IsAlreadyReflected ) {
	 return;
      }
      this.IsAlreadyReflected = true;

      MessageSendData     sendData    = this.sendData as MessageSendData;
      // Master data for the mission that was sent, looked up by the id stored in the send data.
      MissionData         missionData = Database< MissionDatabase, MissionData >.Get( sendData.mission_id );
      MessageRecieveData  recieveData = receiveData as MessageRecieveData;

      Debug.Log( "recieveData.rank = " + recieveData.rank );

      //
      // 入手アイテム情報の作成
      //

      Dictionary< int, int > itemInfo = new Dictionary< int, int >();

      // Each call merges one returned collection into the shared itemInfo map of int keys to int
      // values; only the user record call passes the EnableOnlyFreeCrystal option.
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user, ItemData.CheckInvalidSystemOption.EnableOnlyFreeCrystal );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_consumable_item_stacks );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_equippable_items       );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_figure_items           );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_abilities              );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_material_item_stacks   );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_item_synth_recipes     );
      ItemData.UpdateItemInfo( ref itemInfo, recieveData.user_house_items            );

      // サーバに送る情報は絞られているので補正する
      if( missionData.entry_item_use_flag.GetSystemBool() ) {
	 ItemData.UpdateItemInfo( ref itemInfo, missionData.entry_item_id, missionData.entry_item_num );
      }
      
      // Organizing runs once, after every source has been merged, and before the map is published
      // through ItemInfo.
      ItemData.OrganizeItemInfo( ref itemInfo );

      this.ItemInfo = itemInfo;

      // 絆イベントNpc情報の作成
      Dictionary< int, int > bondEventNpcBondInfo = new Dictionary< int, int >();
      // One entry per returned bond-event NPC: a null entry is skipped, and a repeated npc_id
      // throws. This loop reads GameManager.NpcStatuses, so it has to run before the NPC lists
      // below are updated.
      foreach( var npcStatusData in recieveData.bond_event_npcs ) {
	 UpdateBondEventNpcBondInfo( ref bondEventNpcBondInfo, recieveData.npc_bonds, npcStatusData );
      }
      this.BondEventNpcBondInfo = bondEventNpcBondInfo;

      // アップデート

      GameManager.UpdateOwnedDatas( recieveData.user_consumable_item_stacks );
      GameManager.UpdateOwnedDatas( recieveData.user_equippable_items       );
      GameManager.UpdateOwnedDatas( recieveData.user_figure_items           );
      GameManager.UpdateOwnedDatas( recieveData.user_material_item_stacks   );
      GameManager.UpdateOwnedDatas( recieveData.user_item_synth_recipes     );
      GameManager.UpdateOwnedDatas( recieveData.user_abilities              );
      GameManager.UpdateOwnedDatas( recieveData.user_house_items            );

      // npc_bonds goes in before bond_event_npcs, so for an NPC present in both lists
      // bond_event_npcs is passed last.
      GameManager.NpcStatuses    .ReplaceListItems( recieveData.npc_bonds, false       );
      GameManager.NpcStatuses    .ReplaceListItems( recieveData.bond_event_npcs, false );
      GameManager.MissionStatuses.ReplaceListItem ( recieveData.mission_status.clientData );

      // The user record is set last, after all owned data, NPC and mission status updates.
      GameManager.UserData.Value = recieveData.user;
   }

   /// <summary>
   /// Set by ReflectedGame on its first run, cleared by OnClearState.
   /// </summary>
   private bool IsAlreadyReflected{ get; set; }

   /// <summary>
   /// Item results built by ReflectedGame for display; null before it runs and after OnClearState.
   /// </summary>
   internal Dictionary< int, int > ItemInfo{
      get;
      private set;
   }
   /// <summary>
   /// Maps npc_id to the change in bond for each bond-event NPC; null before ReflectedGame and
   /// after OnClearState.
   /// </summary>
   internal Dictionary< int, int > BondEventNpcBondInfo{
      get;
      private set;
   }

   /// <summary>
   /// Adds npcId → bond change to info. Example: a bond-event entry for NPC 5 with bond 30 and an
   /// npc_bonds entry for NPC 5 with bond 25 give 5 → 5. If npc_bonds has no NPC 5 and the local
   /// status has bond 20, the result is 5 → 10.
   /// </summary>
   private static void UpdateBondEventNpcBondInfo( ref Dictionary< int, int > info, List< NpcStatusData > npc_bonds, NpcStatusData npcStatusData ) {
      if( npcStatusData == null ) {
	 return;
      }

      NpcStatusData psrcNpcStatusData = npcStatusData;

      int npcId = psrcNpcStatusData.npc_id;

      // The baseline starts as the local status for this NPC; any npc_bonds entry with the same id
      // replaces it, and the last match in the list wins.
      NpcStatusData dstOrgNpcStatusData = GameManager.NpcStatuses.GetListItemAtType( npcId );
      foreach( NpcStatusData npc_bond in npc_bonds ) {
	 if( npc_bond.npc_id == npcId ) {
	    dstOrgNpcStatusData = npc_bond;
	 }
      }

      int diff = psrcNpcStatusData.bond - dstOrgNpcStatusData.bond;

      // Each NPC may appear once; a second entry throws and reports both the new and the stored
      // difference.
      if( info.ContainsKey( npcId ) ) {
	 throw new System.Exception( "同じNPCの情報が複数ある. id="+ npcId +" new="+ diff +" old="+ info[npcId] );
      }

      info.Add( npcId, diff );
   }


   // Send
   [System.Serializable]
   internal class MessageSendData : DataBasis {
      /// <summary>
      /// Id of the mission transaction being committed.
      /// </summary>
      internal string                      transaction_id  = null;	// セーブに持つ
      internal int                         mission_id;
      internal int                         ability_used_time;
      internal int                         sight_used_time;
      internal int                         clear_time;
      internal List<int>                   clear_quest_ids = new List<int>();
      internal Dictionary< int, int >      received_items  = new Dictionary< int, int >();

      /// <summary>
      /// Ids of the users who took part and of the NPCs whose bond ability was used, both empty
      /// lists by default.
      /// </summary>
      internal List< int >                 company_user_ids = new List<int>();
      internal List< int >                 used_bond_ability_npc_ids = new List<int>();
   }

   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      /// <summary>
      /// Field names follow the reply's keys; lists not initialized here stay null unless the reply
      /// fills them.
      /// </summary>
      internal UserData                     user;
      internal MissionStatusDataForServer   mission_status;
      internal List<OwnedConsumableItemData>      user_consumable_item_stacks;
      internal List<OwnedEquippableItemData>      user_equippable_items;
      internal List<OwnedFigureItemData>          user_figure_items;
      internal List<OwnedMaterialItemData>        user_material_item_stacks;
      internal List<OwnedItemSynthRecipeData>     user_item_synth_recipes;
      internal List<OwnedAbilityData>             user_abilities;
      internal List<OwnedHouseItemData>           user_house_items;
      internal MissionResultPointDetailData       point_detail;
      internal MissionResultTermRankingData       term_ranking;
      internal int                                ability_bonus = 0;
      internal int                                sight_bonus   = 0;
      internal int                                total_score   = 0;
      internal List< NpcStatusData >              npc_bonds     = new List<NpcStatusData>();
      internal List< long >                       bond_event_ids = new List<long>();
      internal List< NpcStatusData >              bond_event_npcs = new List<NpcStatusData>();
      /// <summary>
      /// Nullable, defaulting to 0; in this class it is only logged by ReflectedGame.
      /// </summary>
      internal int?                               rank = 0;
   }
}
