/// <summary>
/// Requests a payload string for a Google Play purchase. The request carries no body but needs the
/// device identifier. The constructor's isReceiptSendAgain flag decides how
/// OnNetworkFinishedContent behaves: on a first send the base class handles the result, while on a
/// resend the base is skipped and AfterAction is set directly from success. ReflectedGame changes
/// no game state.
/// </summary>
[System.Serializable]
internal sealed class MessagePremiumShopGetPayloadAtGooglePlay : MenuMessageBase {
   [System.Reflection.ObfuscationAttribute(Exclude=true)]
   internal static readonly string URL = "//{0}/{1}/premium_shop/get_payload";


   //----------------------------------------------------------------
   //  IsErrorSupport
   //----------------------------------------------------------------
   private static bool IsErrorSupport(MessageResultCode resultCode) {
      Debug.Log( "MessagePremiumShopGetPayloadAtGooglePlay.IsErrorSupport() S resultCode:"+ resultCode );

      bool ret = false;

      // These ten codes return true; the method is passed to the base constructor as the
      // error-support test, and any other code returns false.
      switch( resultCode ) {
      case MessageResultCode.PREMIUM_ITEM_NOT_FOUND :
      case MessageResultCode.INVALID_APP_STORE_RECEIPT :
      case MessageResultCode.TIMEOUT_TO_APP_STORE :
      case MessageResultCode.INVALID_GOOGLE_PLAY_PAYLOAD :
      case MessageResultCode.EMPTY_ORDER :
      case MessageResultCode.PLURAL_ORDERS :
      case MessageResultCode.INVALID_NONCE :
      case MessageResultCode.TIMEOUT_TO_GOOGLE_PLAY :
      case MessageResultCode.GOOGLE_PLAY_ACCESS_TOKEN_NOT_FOUND :
      case MessageResultCode.INVALID_GOOGLE_PLAY_SIGNATURE :
	 ret = true;
	 break;
      default :
	 break;
      }

      Debug.Log( "MessagePremiumShopGetPayloadAtGooglePlay.IsErrorSupport() E Ret:"+ ret );
      return ret;
   }

   /// <summary>
   /// Set once in the constructor; selects the resend path in OnNetworkFinishedContent.
   /// </summary>
   internal bool isReceiptSendAgain = false;
   
   // コンストラクタ
   internal MessagePremiumShopGetPayloadAtGooglePlay( bool isReceiptSendAgain, Message.FinishedCallback onFinished ) : base( IsErrorSupport, onFinished ) {
      // Marks the request as needing the device identifier; the body itself stays empty.
      this._NeedDeviceIdentifier = true;
      
      this.isReceiptSendAgain = isReceiptSendAgain;

      this.sendData = null; // MessageSendData でわざわざ作ることは無い
   }

   //----------------------------------------------------------------
   //  OnClearState
   //----------------------------------------------------------------
   protected override void OnClearState() {
      base.OnClearState();
   }


   //----------------------------------------------------------------
   //  OnNetworkFinishedContent
   //----------------------------------------------------------------
   protected override bool OnNetworkFinishedContent( ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data ) {
      // On a resend ret is the raw success flag. Otherwise it is whatever the base returns, and
      // the base may also change success and resultCode through ref.
      bool ret = success;
      
      if( ! isReceiptSendAgain ) {
	 ret = base.OnNetworkFinishedContent( ref success, ref resultCode, data );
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
      // セーブファイルへの反映はサーバで行われているので、情報表示のための処理のみ
   }


   // Recieve
   [System.Serializable]
   internal class MessageRecieveData : DataBasis {
      /// <summary>
      /// The payload string from the reply, null until the reply fills it.
      /// </summary>
      internal string payload = null;
   }
}
