/*
 * Fetches the user's quest history and stores it in GameManager.QuestHistories with special quests
 * left out. The static ReflectedGame builds a new list, and that list replaces the stored value as
 * a whole.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageQuestGetUserQuestHistories : Message {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/quest/get_user_quest_histories";

   internal MessageQuestGetUserQuestHistories( Message.FinishedCallback onFinished ) : base( onFinished ) {
   }

   internal override void ReflectedGame() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_quest_histories );
   }

   internal static void ReflectedGame( List<QuestHistoryData> userQuestHistories ) {
      List<QuestHistoryData> dstUserQuestHistories = new List<QuestHistoryData>();

      foreach( QuestHistoryData questHistoryData in userQuestHistories ) {
	 // Entries whose quest data is special are dropped; an empty input stores an empty list.
	 if( questHistoryData.questData.IsSpecial ) {
	    continue;
	 }

	 dstUserQuestHistories.Add( questHistoryData );
      }
      
      GameManager.QuestHistories.Value = dstUserQuestHistories;
   }

   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      internal List<QuestHistoryData>   user_quest_histories;
   }
}
