/*
 * Sends changed quest statuses to the server; the reply has no body. ReflectedGame applies the
 * same list that was sent to GameManager.QuestStatuses. The list is kept by reference, so the
 * caller's list object is the one applied.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageQuestSaveQuestCounters : Message {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/quest/save_quest_counters";

   internal MessageQuestSaveQuestCounters( List<QuestStatusData> updateQuests, Message.FinishedCallback onFinished ) : base( onFinished ) {
      MessageSendData sendData = new MessageSendData();
      sendData.update_quests = updateQuests;

      this.sendData = sendData;
   }

   internal override void ReflectedGame() {
      MessageSendData sendData = this.sendData as MessageSendData;

      // No reply data is read; local state is updated from the sent list, passed with false.
      GameManager.QuestStatuses.ReplaceListItems( sendData.update_quests, false );
   }

   // Send
   [System.Serializable]
   internal class MessageSendData : DataBasis {
      internal List<QuestStatusData>      update_quests = new List<QuestStatusData>();
   }
   // Recieve
   // 無し
}
