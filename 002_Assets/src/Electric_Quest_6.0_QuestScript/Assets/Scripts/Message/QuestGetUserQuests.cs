/*
 * Fetches the user's quest statuses and turns each server entry into a QuestStatusData before
 * passing the list to GameManager.QuestStatuses. On the normal path
 * GameManager.CorrectQuestStatuses(true) runs first; the dynamic-data path skips it. An accepted
 * quest whose condition already holds is moved to Met here, unless it has an event that runs on
 * completion. After the list is applied, the accept count is recomputed.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageQuestGetUserQuests : Message {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/quest/get_user_quests";

   internal MessageQuestGetUserQuests( Message.FinishedCallback onFinished ) : base( onFinished ) {
   }

   internal override void ReflectedGame() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_quests, false );
   }

   internal override void ReflectedGameWhenReadingDynamicData() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_quests, true );
   }

   internal static void ReflectedGame( List<QuestStatusDataForServer> userQuests, bool isReadingDynamicData ) {
      if( ! isReadingDynamicData ) {
	 GameManager.CorrectQuestStatuses( true );
      }

      List<QuestStatusData> dstUserQuests = new List<QuestStatusData>();

      foreach( var srcUserQuest in userQuests ) {
	 QuestStatusData dstUserQuest = new QuestStatusData( srcUserQuest );

	 // Accepted quests with a valid condition become Met only when met_event_id is
	 // INVALID_MASTER_ID; a quest with a completion event stays Accepted and is just logged.
	 if( dstUserQuest.client_accept_status == QuestAcceptStatus.Accepted && dstUserQuest.IsConditionValid() ) {
	    if( dstUserQuest.questData.met_event_id != GlobalDefinition.INVALID_MASTER_ID ) {
	       Debug.Log( "クエスト["+ dstUserQuest.questData.id +":"+ dstUserQuest.questData.name +"]は既に達成済みですが達成時イベントがあるのでスキップします。" );
	    }
	    else {
	       Debug.Log( "クエスト["+ dstUserQuest.questData.id +":"+ dstUserQuest.questData.name +"]は既に達成済みです。" );
	       dstUserQuest.client_accept_status = QuestAcceptStatus.Met;
	    }
	 }
	 
	 dstUserQuests.Add( dstUserQuest );
      }
      
      GameManager.QuestStatuses.ReplaceListItems( dstUserQuests, true );

      // Recounted after the statuses are applied, so the count reflects the Met changes above.
      GameManager.UpdateQuestAcceptCount();
   }

   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      internal List<QuestStatusDataForServer>   user_quests;
   }
}
