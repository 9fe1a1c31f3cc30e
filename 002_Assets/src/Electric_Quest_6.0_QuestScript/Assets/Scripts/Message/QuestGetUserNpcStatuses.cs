/*
 * Fetches the user's NPC statuses and passes them to GameManager.NpcStatuses.ReplaceListItems.
 * Both instance entry points call the static ReflectedGame. On the normal path,
 * GameManager.CorrectNpcStatuses(true) runs first; when reading dynamic data, that step is skipped
 * and the list is applied directly.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageQuestGetUserNpcStatuses : Message {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/quest/get_user_npc_statuses";

   internal MessageQuestGetUserNpcStatuses( Message.FinishedCallback onFinished ) : base( onFinished ) {
   }

   internal override void ReflectedGame() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_npc_statuses, false );
   }

   internal override void ReflectedGameWhenReadingDynamicData() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_npc_statuses, true );
   }

   internal static void ReflectedGame( List<NpcStatusData> userNpcStatuses, bool isReadingDynamicData ) {
      if( ! isReadingDynamicData ) {
	 GameManager.CorrectNpcStatuses( true );
      }
      GameManager.NpcStatuses.ReplaceListItems( userNpcStatuses, true );
   }

   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      internal List<NpcStatusData> user_npc_statuses;
   }
}
