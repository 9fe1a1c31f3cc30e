using System;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>ボーナス受け取り</summary>
[System.Serializable]
internal sealed class MessageUserReceiveBonus : Message
{
    internal MessageUserReceiveBonus(FinishedCallback onFinished) : base(onFinished)
    {
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/receive_bonus";

    internal override void ReflectedGame()
    {
        var ret_data = this.ResponseData as MessageRecieveData;
        GameManager.EraseOwnedDatas(GameManager.ConsumableItems, ret_data.deleted_daily_item_ids);
        GameManager.EraseOwnedDatas(GameManager.DeliveryItems, ret_data.deleted_daily_delivery_item_ids);
        foreach (var bnsu in ret_data.login_bonuses)
        {
            GameManager.UpdateOwnedDatas(bnsu.user_delivery_items);
        }
        foreach (var bnsu in ret_data.login_bonuse_campaigns)
        {
            GameManager.UpdateOwnedDatas(bnsu.user_delivery_items);
        }
        foreach (var award in ret_data.class_awards)
        {
            GameManager.UpdateOwnedDatas(award.user_delivery_items);
        }
        foreach (var award in ret_data.raid_awards)
        {
            GameManager.UpdateOwnedDatas(award.user_delivery_items);
        }
        GameManager.UserData.Value = ret_data.user;
        SingletonMonoBehaviour<GameManager>.Instance.debugEpsordIdView = ret_data.user.episode_id;

        //--- 再取得不要化 ---
        GameManager.LastRecieveBonusTime = GameManager.ServerTime;
        if (ret_data.class_awards != null && ret_data.class_awards.Count > 0)
        {
            GameManager.LastReceiveClassAwardItemList = ret_data.class_awards;
        }
        if (ret_data.all_result_data != null && ret_data.all_result_data.Count > 0)
        {
            GameManager.LastReceiveAllResult = ret_data.all_result_data;
        }
        if (ret_data.raid_awards != null && ret_data.raid_awards.Count > 0) 
        {
            GameManager.LastReceiveRaidAwardItemList = ret_data.raid_awards;
        }   
        if (ret_data.term_ranking_awards != null && ret_data.term_ranking_awards.Count > 0 )
        {   
            GameManager.LastReceiveTermRankingAwardItemList = ret_data.term_ranking_awards;
        }   
        if (ret_data.cour_reset_awards != null)
        {
            GameManager.LastReceiveLvResetAwardItemList = ret_data.cour_reset_awards;
        }
        GameManager.ClearLastUpdateHomeInfoTime();
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>ユーザーデータ</summary>
        internal UserData user;
        /// <summary>ログインボーナスデータ</summary>
        internal List<ReceiveLoginBonusData> login_bonuses;
        /// <summary>ログインボーナス(キャンペーン)データ</summary>
        internal List<ReceiveLoginBonusCampaignData> login_bonuse_campaigns;
        /// <summary>クラス報酬データ</summary>
        internal List<ReceiveClassAwardData> class_awards;
        /// <summary>レイド報酬データ</summary>
        internal List<ReceiveRaidAwardData> raid_awards;
        /// <summary>期間ランキング報酬データ</summary>
        internal List<ReceiveTermRankingAwardData> term_ranking_awards;
        /// <summary>全ランキング報酬データ</summary>
        internal List<ReceiveAllResultData> all_result_data;
        /// <summary>コース報酬リセット</summary>
        internal ReceiveLvResetAwardData cour_reset_awards;
        /// <summary>削除消耗アイテムIDリスト</summary>
        internal List<int> deleted_daily_item_ids;
        /// <summary>削除配布アイテムIDリスト</summary>
        internal List<int> deleted_daily_delivery_item_ids;
    }
}
