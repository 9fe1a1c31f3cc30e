using System;
using System.Collections.Generic;

/// <summary>
/// Loads the full user state in one call. It spreads the result across GameManager and the
/// per-feature ReflectedGame helpers.
/// </summary>
[Serializable]
internal sealed class MessageUserGetUserFull : Message {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_user_full";
    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        /// <summary>
        /// 現在のクール
        /// </summary>
        internal int cour;
        /// <summary>
        /// 現在のフェーズ
        /// </summary>
        internal int phase;
        /// <summary>
        /// 現在のシナリオID
        /// </summary>
        internal int scenario;
        /// <summary>
        /// フレンドID
        /// </summary>
        internal List<FriendStatusData> friends;
        /// <summary>
        /// フレンドに申請中
        /// </summary>
        internal List<FriendStatusData> inviting;
        /// <summary>
        /// フレンド申請を受けた
        /// </summary>
        internal List<FriendStatusData> invited;
        /// <summary> 
        /// ユーザーがブロックしているアカウント
        /// </summary>
        internal List<FriendStatusData> ban;

        /// <summary>
        /// レイドID
        /// </summary>
        internal int raid_id;
        /// <summary>
        /// レイドのステート
        /// </summary>
        internal RaidState raid_state;
        /// <summary>
        /// レイドの結果
        /// </summary>
        internal RaidResult raid_result;
        /// <summary>
        /// レイドクリア済みの場合の討伐時の敵HP
        /// </summary>
        internal long raid_enemy_hp;
        /// <summary>
        /// レイドに出撃するチームの番号
        /// </summary>
        internal int team_number;
        /// <summary>
        /// レイドチームのメンバー情報
        /// </summary>
        internal List<RaidTeamMemberData> team_members;
        /// <summary>
        /// レイドチームのレベルの合計
        /// </summary>
        internal int team_level;
        /// <summary>
        /// チームの短縮技のゲージ
        /// </summary>
        internal int team_class_point;
        /// <summary>
        /// レイドユーザーステータス情報
        /// </summary>
        internal RaidUserStatusData user_raid;
        /// <summary>
        /// レイドユーザーの職業スキルの使用回数情報
        /// </summary>
        internal List<RaidJobAbilityStatusData> job_abilities;
        /// <summary>
        /// ユーザーの所持アイテム情報
        /// </summary>
        internal List<OwnedConsumableItemData> user_consumable_item_stacks;
        /// <summary>
        /// ユーザーの所持装備アイテム情報
        /// </summary>
        internal List<OwnedEquippableItemData> user_equippable_items;
        /// <summary>
        /// ユーザーの所持フィギュアアイテム情報
        /// </summary>
        internal List<OwnedFigureItemData> user_figure_items;
        /// <summary>
        /// ユーザーの所持アビリティ情報
        /// </summary>
        internal List<OwnedAbilityData> user_abilities;
        /// <summary>
        /// ユーザーの素材アイテム情報
        /// </summary>
        internal List<OwnedMaterialItemData> user_material_item_stacks;
        /// <summary>
        /// ユーザーのレシピ情報
        /// </summary>
        internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
        /// <summary>
        /// ユーザーの所持家具アイテム情報
        /// </summary>
        internal List<OwnedHouseItemData> user_house_items;
        /// <summary>
        /// ユーザーの所持クエストアイテム情報
        /// </summary>
        internal List<DeliveryItemData> user_delivery_items;
        /// <summary>
        /// ユーザーのデッキ情報
        /// </summary>
        internal List<DeckData> decks;
        /// <summary>
        /// ユーザーのミッションステータス情報
        /// </summary>
        internal List<MissionStatusDataForServer> mission_statuses;
        /// <summary>
        /// ユーザーのイベント情報
        /// </summary>
        internal List<EventStatusData> user_events;
        /// <summary>
        /// ユーザーのクエスト情報
        /// </summary>
        internal List<QuestStatusDataForServer> user_quests;
        /// <summary>
        /// ユーザーのクエスト履歴情報
        /// </summary>
        internal List<QuestHistoryData> user_quest_histories;
        /// <summary>
        /// ユーザのNPC関連状態一覧
        /// </summary>
        internal List<NpcStatusData> user_npc_statuses;
        /// <summary>
        /// ポイント履歴情報
        /// </summary>
        internal List<PointHistoryData> point_histories;
        /// <summary>
        /// 未対応のフレンド申請の数 user side
        /// </summary>
        internal int friend_request_cnt;
        /// <summary>
        /// 受け取っていないプレゼントアイテムの数 user side
        /// </summary>
        internal int delivery_cnt;
        /// <summary>
        /// レスキューリクエスト送信回数
        /// </summary>
        internal int rescue_request_cnt;
        /// <summary>
        /// 未読メール数
        /// </summary>
        internal int mail_cnt;
        /// <summary>
        /// レイドボーナスの発生フラグ（boolean）
        /// </summary>
        internal Bool raid_bonus_exists;

        /// <summary>
        /// パーティ決定状態（（意思決定の1形態））
        /// </summary>
        internal DecisionState decision_state;
        /// <summary>
        /// 全員決定済みかどうか（boolean）
        /// </summary>
        internal Bool decision_flg;
        /// <summary>
        /// 意思表示の結果（主体消滅時は含まれない）
        /// (dict：key=対象のユーザID：value=表示結果）
        /// </summary>
        internal Dictionary<int, int> decision_results;

        /// <summary>
        /// 購入済みアイテム
        /// </summary>
        internal List<ItemPurchaseData> shop_limit_item_counts;


        /// <summary>
        /// In a debug setup, this may overwrite raid_id, raid_state, raid_enemy_hp and raid_result
        /// in place. RaidStatusData later reads these fields from this object.
        /// </summary>
        public override void AfterSetup() {
            //debugの時にレイド現在ステイトを上書きする
            RequirementCommonData.ReflectDebugRaidSetting(ref raid_id, ref raid_state, ref raid_enemy_hp, ref raid_result);
        }
    }


    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetUserFull(
        FinishedCallback onFinished
    )
        : base(onFinished) {
    }

    /// <summary>
    /// Static and shared by every instance. It is true only while receivedData is being read inside
    /// ReflectedGame.
    /// </summary>
    internal static bool IsSpecial { get; set; }
    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
        // Normal path; here the item purchase correction runs.
        ReflectedGame(false);
    }
    /// <summary>
    /// Dynamic-data path. It skips CorrectItemPurchases and passes the flag on to each nested
    /// ReflectedGame.
    /// </summary>
    internal override void ReflectedGameWhenReadingDynamicData() {
        ReflectedGame(true);
    }
    /// <summary>
    /// Lists are stored exactly as received, with no null check. The one exception is friends,
    /// which is read for its Count and so must not be null.
    /// </summary>
    void ReflectedGame(bool isReadingDynamicData) {
        MessageRecieveData recvData;
        // The finally block clears IsSpecial even if reading receivedData throws, so the static
        // flag cannot stay set.
        try {
            IsSpecial = true;
            recvData = receivedData as MessageRecieveData;
        } finally {
            IsSpecial = false;
        }
        //現在のクール
        GameManager.GameCour = recvData.cour;
        //現在のフェーズ
        GameManager.GamePhase = recvData.phase;
        //現在のシナリオID
        GameManager.GameScenario = recvData.scenario;
        //フレンド数
        GameManager.FriendCount = recvData.friends.Count;
        //# レイド現在ステイト
        var raidStautsData = new RaidStatusData(recvData);
        GameManager.RaidStatusData.Value = raidStautsData;
        //所持消費アイテム情報
        GameManager.ConsumableItems.Value = recvData.user_consumable_item_stacks;
        //所持装備アイテム情報
        GameManager.EquippableItems.Value = recvData.user_equippable_items;
        //所持フィギュアアイテム情報
        GameManager.FigureItems.Value = recvData.user_figure_items;
        //所持アビリティ情報
        GameManager.Abilities.Value = recvData.user_abilities;
        //所持素材アイテム情報
        GameManager.MaterialItems.Value = recvData.user_material_item_stacks;
        //レシピ情報
        GameManager.ItemSynthRecipes.Value = recvData.user_item_synth_recipes;
        //所持家具アイテム情報
        GameManager.HouseItems.Value = recvData.user_house_items;
        //所持クエストアイテム情報
        GameManager.DeliveryItems.Value = recvData.user_delivery_items;

        // # ユーザーのデッキ情報
        MessageDeckGetUserDecks.ReflectedGame(recvData.decks, isReadingDynamicData);
        // # ユーザーのミッションステータス情報
        MessageMissionGetStatuses.ReflectedGame(recvData.mission_statuses, isReadingDynamicData);
        // # ユーザーのイベント情報
        MessageQuestGetUserEvents.ReflectedGame(recvData.user_events, isReadingDynamicData);
        // # ユーザーのクエスト履歴情報
        MessageQuestGetUserQuestHistories.ReflectedGame(recvData.user_quest_histories);
        // # ユーザーのNPC関連状態一覧
        MessageQuestGetUserNpcStatuses.ReflectedGame(recvData.user_npc_statuses, isReadingDynamicData);

        // # ポイント履歴情報
        GameManager.LikeGrantHistories.Value = recvData.point_histories;

        //ホーム配置情報設定
        var InfoData = new HomeInfoData(recvData);
        // The home info is built from the whole reply. Its refresh time comes from
        // GameManager.ServerTime, not the device clock, and is taken right after the home info is
        // stored.
        GameManager.HomeInfoData.Value = InfoData;
        GameManager.LastUpdateHomeInfoTime = GameManager.ServerTime;

        // # ユーザーのクエスト情報
        MessageQuestGetUserQuests.ReflectedGame(recvData.user_quests, isReadingDynamicData);
        //アイテム所持数の補正
        if (!isReadingDynamicData) {
            // Runs only on the normal path, and before ItemPurchases is refilled from the server
            // list.
            GameManager.CorrectItemPurchases(true);
        }
        // Runs on both paths and comes last, so the purchase list is refilled from
        // shop_limit_item_counts after any correction.
        GameManager.ItemPurchases.ReplaceListItems(recvData.shop_limit_item_counts, true);
    }
}
