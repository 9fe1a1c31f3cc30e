/// <summary>
/// Sends an App Store receipt and purchase path to the server and, on success, takes the returned
/// user record into GameManager. The constructor requires send data with a purchase path set. As
/// with the other purchase messages, a first send passes the result through the base handling,
/// while a resend (isReceiptSendAgain) skips it and sets AfterAction from success. On failure, the
/// already-committed code raises IsAlreadyCommited, and OnClearState resets it for the next
/// attempt.
/// </summary>
[System.Serializable]
internal sealed class MessagePremiumShopPurchaseAtAppStore : MenuMessageBase {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/premium_shop/purchase_at_app_store";


   //----------------------------------------------------------------
   //  IsErrorSupport
   //----------------------------------------------------------------
   private static bool IsErrorSupport(MessageResultCode resultCode) {
      Debug.Log( "MessagePremiumShopPurchaseAtAppStore.IsErrorSupport() S resultCode:"+ resultCode );

      bool ret = false;

      // The same ten codes as the other premium shop messages, Google Play ones included, return
      // true for error support; anything else returns false.
      switch( resultCode ) {
      case MessageResultCode.PREMIUM_ITEM_NOT_FOUND       :
      case MessageResultCode.INVALID_APP_STORE_RECEIPT    :
      case MessageResultCode.TIMEOUT_TO_APP_STORE         :
      case MessageResultCode.INVALID_GOOGLE_PLAY_PAYLOAD  :
      case MessageResultCode.EMPTY_ORDER                  :
      case MessageResultCode.PLURAL_ORDERS                :
      case MessageResultCode.INVALID_NONCE                :
      case MessageResultCode.TIMEOUT_TO_GOOGLE_PLAY       :
      case MessageResultCode.GOOGLE_PLAY_ACCESS_TOKEN_NOT_FOUND :
      case MessageResultCode.INVALID_GOOGLE_PLAY_SIGNATURE :
	 ret = true;
	 break;
      default :
	 break;
      }

      Debug.Log( "MessagePremiumShopPurchaseAtAppStore.IsErrorSupport() E Ret:"+ ret );
      return ret;
   }

   internal bool isReceiptSendAgain = false;

   /// <summary>
   /// sendData is read at once for path_id, so it must not be null; a path of Nothing is reported
   /// through Debug.ErrorBreak.
   /// </summary>
   internal MessagePremiumShopPurchaseAtAppStore( bool isReceiptSendAgain, MessageSendData sendData, Message.FinishedCallback onFinished ) : base( IsErrorSupport, onFinished ) {
      this._NeedDeviceIdentifier = true;

      this.isReceiptSendAgain = isReceiptSendAgain;

      this.sendData = sendData;

      if( sendData.path_id == PurchasePathType.Nothing ) {
	 Debug.ErrorBreak( "購入経路が設定されていません。" );
      }
   }

   //----------------------------------------------------------------
   //  OnClearState
   //----------------------------------------------------------------
   protected override void OnClearState() {
      base.OnClearState();

      // Both flags go back to false so a reused message does not carry an old result into the next
      // attempt.
      this.IsAlreadyCommited = false;
      this.IsInvalidReceipt = false;
   }


   //----------------------------------------------------------------
   //  OnNetworkFinishedContent
   //----------------------------------------------------------------
   protected override bool OnNetworkFinishedContent( ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data ) {
      // On a resend ret stays the raw success flag, and the base cannot change success or
      // resultCode.
      bool ret = success;
      
      if( ! isReceiptSendAgain ) {
	 ret = base.OnNetworkFinishedContent( ref success, ref resultCode, data );
      }
      
      // Checked on both first sends and resends; only PURCHASE_TRANSACTION_ALREADY_COMMITED sets a
      // flag, other failures just return ret.
      if( ! success ) {
	 switch( resultCode ) {
	 case MessageResultCode.PURCHASE_TRANSACTION_ALREADY_COMMITED :
	    IsAlreadyCommited = true;
	    break;
	 default :
	    break;
	 }
      }

      // 再送の場合
      if( isReceiptSendAgain ) {
	 // Recieve時にクリアされているようなので、セットする
	 if( success ) {
	    this.AfterAction = MessageResultCodeUtility.AfterExpectAction.Success;
	 }
	 else {
	    this.AfterAction = MessageResultCodeUtility.AfterExpectAction.ErrorSupport;
	 }
      }

      return ret;
   }


   //----------------------------------------------------------------
   //  ReflectedGame
   //----------------------------------------------------------------
   internal override void ReflectedGame() {
      // Only the user record is taken from the reply and written into GameManager.UserData.
      MessageRecieveData recieveData = receiveData as MessageRecieveData;

      GameManager.UserData.Value = recieveData.user;
   }


   /// <summary>
   /// True after a failure with PURCHASE_TRANSACTION_ALREADY_COMMITED, until OnClearState.
   /// </summary>
   internal bool IsAlreadyCommited{
      get;
      private set;
   }
   internal bool IsInvalidReceipt{
      get;
      private set;
   }
   

   // Send
   [System.Serializable]
   internal class MessageSendData : DataBasis {
      /// <summary>
      /// The receipt string and the purchase path sent with it.
      /// </summary>
      internal string               receipt;
      internal PurchasePathType     path_id;  // 購入経路ID
   }

   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      internal UserData    user;
   }
}
