/*
 * Fetches the user's event statuses and hands them to GameManager.EventStatuses.ReplaceListItems.
 * Both instance entry points lead to the static ReflectedGame. The normal path first calls
 * GameManager.CorrectEventStatuses(true), while the dynamic-data path skips that step. Because the
 * overload is static, it can also be called with a list obtained some other way.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageQuestGetUserEvents : Message {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/quest/get_user_events";

   internal MessageQuestGetUserEvents( Message.FinishedCallback onFinished ) : base( onFinished ) {
   }

   internal override void ReflectedGame() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_events, false );
   }

   internal override void ReflectedGameWhenReadingDynamicData() {
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      ReflectedGame( recieveData.user_events, true );
   }

   internal static void ReflectedGame( List<EventStatusData> userEvents, bool isReadingDynamicData ) {
      if( ! isReadingDynamicData ) {
	 GameManager.CorrectEventStatuses( true );
      }
      GameManager.EventStatuses.ReplaceListItems( userEvents, true );
   }

   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      internal List<EventStatusData> user_events;
   }
}
