using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ホーム情報 取得
/// </summary>
[Serializable]
sealed class MessageHomeGetHomeInfo : Message
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/home/get_home_info";

		
	/// <summary>
	/// This becomes true when reflection is done. With no NPC status in the response it is set at
	/// once. Otherwise the quest recalculation callback sets it. It is never set when the response
	/// is null.
	/// </summary>
	private bool	isRecalculationEnd;

	/// <summary>
	/// Change in bond for the returned NPC: new minus held. A held value of 30 and a new value of
	/// 45 give 15.
	/// </summary>
	internal int bondSub;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageHomeGetHomeInfo(FinishedCallback onFinished)
		: base(onFinished)
	{
		// そのまま
	}



	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		var recieveData = this.recieveData as MessageRecieveData;
		
		if(recieveData != null) {
			GameManager.HomeInfoData.Value = recieveData;
			// This records when home info was last fetched. ClearLastUpdateHomeInfoTime resets it.
			GameManager.LastUpdateHomeInfoTime = GameManager.ServerTime;
			if(recieveData.zero_visit_user_npc_status != null) {
				NpcStatusData user_npc_status = GameManager.NpcStatuses.ReferenceListItemAtType(recieveData.zero_visit_user_npc_status.npc_id);
				// This must run before ReplaceListItem, or the held status would already be the
				// new one and the difference would be 0.
				bondSub = recieveData.zero_visit_user_npc_status.bond - user_npc_status.bond;
				GameManager.NpcStatuses.ReplaceListItem(recieveData.zero_visit_user_npc_status);
				// Recalculation starts only after the NPC status is replaced, so it sees the new
				// bond.
				SingletonMonoBehaviour<QuestManager>.Instance.StartCoroutine(QuestManager.Recalculation(()=>{isRecalculationEnd = true;}));
			} else {
				isRecalculationEnd = true;
			}
		} else {
			Debug.LogWarning("recieveData HomeInfo is NULL");
		}
	}
	
	/// <summary>
	/// This yields one frame at a time until the recalculation callback has fired. Start it after
	/// ReflectedGame has run.
	/// </summary>
	internal System.Collections.IEnumerator WaitReflectedGame()
	{
		while(!isRecalculationEnd) {
			yield return null;
		}
	}

	/// <summary>
	/// メッセージ 応答用データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : HomeInfoData
	{
		internal List<UserProfileSetDataVisitor>	visitors;	// (未応答含む)全訪問者
		internal List<UserProfileSetDataVisitor>    waiting_visitors;	// (未応答の)訪問者
		internal int									waiting_visitor_id;
		internal int									visitor_action_point;
		internal long									zero_visit_event_id;
		internal string									zero_visit_message;
		internal string									zero_visit_voice;
		internal NpcStatusData							zero_visit_user_npc_status;

		internal List<DiscountShopData>                 discount_schedule_list;

		/// <summary>
		/// Cached view. NonSerialized keeps it out of saved data.
		/// </summary>
		[NonSerialized]
		private List<DiscountShopData> discountScheduleList;

		/// <summary>
		/// Built once on first read. It shares the discount_schedule_list instance, so removing
		/// nulls also changes that list. A null source yields an empty list.
		/// </summary>
		internal List<DiscountShopData> DiscountScheduleList {
			get {
				if (discountScheduleList == null) {
					if(discount_schedule_list != null) {
						discountScheduleList = discount_schedule_list;
						for (int i = 0; i < discountScheduleList.Count; i++) {
							if(discountScheduleList[i] == null) {
								discountScheduleList.RemoveAt(i);
								// This steps back after RemoveAt so the item shifted into slot i
								// is checked too. For example, in [a,null,null,b] both nulls go.
								i--;
							}
						}
					} else { 
						discountScheduleList = new List<DiscountShopData>();
					}
				}
				return discountScheduleList;
			}
		}

	}
}
