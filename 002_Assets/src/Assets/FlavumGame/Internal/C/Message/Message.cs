/*
 * Sends one request to the game server and handles its response, with each concrete subclass
 * supplying a static URL field and, optionally, a nested MessageRecieveData type and hook
 * overrides. Property_StartSend resets per-send state, builds the URL and JSON body, signs a hash
 * header and posts through NetworkManager. The reply comes back to Callback_RecieveText, which
 * checks in turn the JSON, the "time" field, "result_code" and the typed receive data. It then
 * calls the finished callback and, if that does not claim the result, shows an error dialog whose
 * close handler may retry or return to login. When GameManager.ForceTimeCheck is set, a time-check
 * message is sent first and the original send restarts only after it passes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Ionic.Zlib;
using ICSharpCode.SharpZipLib.GZip;

[Serializable]
internal abstract partial class Message : DataBasis
{
    /// <summary>
    /// Returning true claims the outcome: Callback_RecieveText then stops before any error dialog,
    /// whether or not the request succeeded.
    /// </summary>
    internal delegate bool FinishedCallback(Message message);
    /// <summary>
    /// Called from Callback_DoErrorDialogCallback once an error is handled; returning true skips
    /// the default follow-up, which is a resend or GameManager.GotoLogin.
    /// </summary>
    internal delegate bool ErrorDialogCallback(Message message, MessageErrorType error, MessageResultCode result);

    /// <summary>
    /// Callbacks are excluded from serialization, so a deserialized copy of a message has no
    /// callbacks until new ones are set.
    /// </summary>
    [NonSerialized]
    Message.FinishedCallback       cacheFinishedCallback;
    [NonSerialized]
    Message.ErrorDialogCallback    cacheErrorDialogCallback;

    /// <summary>
    /// Write-only, so the dialog callback can be replaced after construction.
    /// </summary>
    internal Message.ErrorDialogCallback Property_ErrorDialog { set { cacheErrorDialogCallback = value; } }

    /// <summary>
    /// Full request URL with standard query parameters, set at the start of each send and possibly
    /// rewritten by OnSendContent.
    /// </summary>
    [NonSerialized]
    private   string            __cachedUrl;
                                
    /// <summary>
    /// JSON object tree of the request body, built from Property_Send, which OnSendContent may
    /// replace or set to null.
    /// </summary>
    [NonSerialized]      
    private   IDictionary       __cachedDataRoot;
 
    [NonSerialized]
    private   DataBasis         __cachedDataSend;
                                
    /// <summary>
    /// Typed response as converted in Callback_RecieveText; readers get it only through the clone
    /// in __readDataRecieve.
    /// </summary>
    [NonSerialized]      
    private   DataBasis         __cachedDataRecieve;

    [NonSerialized]
    private   DataBasis         __readDataRecieve;

    /// <summary>
    /// When true, a connection-error dialog resends this message on close instead of only reporting
    /// the error; Property_CreateTimeCheck sets it on the time-check message.
    /// </summary>
    private bool                isNeedForceTimeCheck;

    /// <summary>
    /// Backing fields for the finished, success, error, result and server-time properties below,
    /// all reset by Property_ClearState.
    /// </summary>
    private bool                __f;
    private bool                __p;
    private MessageErrorType    __e;
    private MessageResultCode   __r;
    private DateTime            __s;

    internal bool Property_NeedForceTimeCheck { get { return isNeedForceTimeCheck; } set { isNeedForceTimeCheck = value; } }

    /// <summary>
    /// Finished is set back to false while an error dialog is open, so code polling it keeps
    /// waiting until the dialog closes.
    /// </summary>
    internal bool Property_Finished { get { return __f; } private set { __f = value; } }
    internal bool Property_Success { get { return __p; } private set { __p = value; } }
    internal MessageErrorType Property_Error { get { return __e; } private set { __e = value; } }
    private MessageResultCode Property_Result { get { return __r; } set { __r = value; } }
    internal DateTime Property_ServerTime { get { return __s; } private set { __s = value; } }

    /// <summary>
    /// Returns null until a response has been converted; after that, every read returns the same
    /// single clone.
    /// </summary>
    protected internal DataBasis Property_Receive {
        get {
            if (__cachedDataRecieve == null) {
                return null;
            }
            // 写しは一度だけ作る (ReflectedGame の書き込みを後で読む側に渡す)
            if (__readDataRecieve == null) {
                __readDataRecieve = __cachedDataRecieve.Clone() as DataBasis;
            }
            return __readDataRecieve;
        }
        // Clearing the clone makes the next read copy the new value instead of returning a stale
        // copy.
        protected set {
            __cachedDataRecieve = value;
            __readDataRecieve = null;
        }
    }
    /// <summary>
    /// The setter stores a clone, so later edits to the caller's object do not change what is sent;
    /// null clears the send data.
    /// </summary>
    protected DataBasis Property_Send {
        get {
            return __cachedDataSend;
        }
        set {
            if (value == null) {
                __cachedDataSend = null;
            }
            else {
                __cachedDataSend = value.Clone() as DataBasis;
            }
        }
    }

    protected Message(Message.FinishedCallback callback) : this(callback, null) { }
    /// <summary>
    /// State is cleared at once, so a new message reports not finished, not successful, Non error
    /// and result, and DateTime.MinValue as server time.
    /// </summary>
    protected Message(Message.FinishedCallback callback, Message.ErrorDialogCallback callback_dialog) {
        cacheFinishedCallback = callback;
        cacheErrorDialogCallback = callback_dialog;
        Property_ClearState();
    }

    /// <summary>
    /// Resets results and the cached URL and payload, but keeps Property_Send, so a resend posts
    /// the same data; an exception from the subclass hook ends the app through FatalError.Quit.
    /// </summary>
    internal void Property_ClearState() {
        Property_Finished = false;
        Property_Success = false;
        Property_Error = MessageErrorType.Non;
        Property_Result = MessageResultCode.Non;
        Property_ServerTime = DateTime.MinValue;

        Property_Receive = null;

        __cachedUrl = null;
        __cachedDataRoot = null;

        try {
            OnClearState();
        }
        catch (Exception error) {
            FatalError.Quit(ErrorCode.Message_Callback_Clear, null, "type=" + GetType(), error);
        }
    }

    /// <summary>
    /// Subclass hook for resetting its own per-send fields; it runs at the end of every
    /// Property_ClearState.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    protected virtual void OnClearState()
    {
    }

    internal void Property_StartSend()
    {
        // Clearing first means a resent message starts with blank results and no stale receive
        // data.
        Property_ClearState();

        // The time-check and application-status messages are excluded so the check does not
        // trigger another check for itself.
        if (GameManager.ForceTimeCheck && ! (this is MessageApplicationGetTime) && ! (this is MessageApplicationGetApplicationStatus)) {
            //強制チェックのみここで実施

            var originalMessage = this;
            // On success the original message is sent again from the start; if the check fails,
            // the second delegate runs once its dialog closes.
            var message         = Message.Property_CreateTimeCheck(()=>
            {
                originalMessage.Property_StartSend();
            }
            ,()=>
            {
                NetworkDefinition.Log("ForceTimeCheck ERROR from originalMessage=" + originalMessage.GetType());

                // The original never reached the server, so its completion path is run by hand
                // with ServerTimeOverGapError and no response data.
                originalMessage.Property_Finished = true;
                originalMessage.Property_Result   = MessageResultCode.ServerTimeOverGapError;
                try {
                    var s = originalMessage.Property_Success;
                    var r = originalMessage.Property_Result;
                    IDictionary d = null;
                    
                    originalMessage.OnNetworkFinishedContent(ref s, ref r, d);
                }
                catch (Exception exception) {
                    NetworkDefinition.Error("Message#OnNetworkFinished call fail originalMessage.OnNetworkFinishedContent e=" + exception);
                }

                // The error type is set before the finished callback runs, so that callback
                // already sees Etc.
                originalMessage.Property_Error = MessageErrorType.Etc;
                if (originalMessage.cacheFinishedCallback != null) {
                    try {
                        if (originalMessage.cacheFinishedCallback(originalMessage)) {
                            return;
                        }
                    }
                    catch (Exception exception) {
                        FatalError.Quit(ErrorCode.Message_Callback_Finish, null, "originalMessage=" + originalMessage.GetType(), exception);
                    }
                }
                // No dialog is shown for the original message; if its finished callback does not
                // claim the failure, its error dialog callback is called directly.
                originalMessage.Callback_DoErrorDialogCallback();
            }
            ,false);
            // Returning here leaves the original unsent; only the time check's success callback
            // starts it again.
            message.Property_StartSend();
            return;
        }

        // The URL is built before the body so OnSendContent receives both and can change either
        // one.
        __cachedUrl = Property_MakeUrlWithStandardParam();

        if (this.Property_Send != null) {
            // Caching is forced on only while serializing, and the finally restores the previous
            // flag even when ToJson throws.
            bool f = JsonUtility.IsCached;
            try {
                JsonUtility.IsCached = true;
                __cachedDataRoot = JsonUtility.ToJson(this.Property_Send, true);
            } finally {
                JsonUtility.IsCached = f;
            }
        }
        try {
            // A false return aborts the send: the message is marked finished but not successful,
            // nothing is posted and no callback runs.
            if (! this.OnSendContent(ref __cachedUrl, ref __cachedDataRoot)) {
                Debug.LogError("Message#Send not prepared");
                Property_Finished = true;
                return;
            }
        }
        catch (Exception exception) {
            FatalError.Quit(ErrorCode.Message_Callback_Send, null, "type=" + GetType(), exception);
        }

        byte[] data  = null;
        string ctype = null;
        if (__cachedDataRoot != null) {
            // When serialization fails, the error is logged and the body falls back to "{}" below.
            string json_text = MiniJSONForFlavum.Json.Serialize(__cachedDataRoot);
            if (json_text == null) {
                NetworkDefinition.Error("Message#Send fail JSON Serialize");
                Message.Property_DumpJson(__cachedDataRoot);
            }
            else {
                NetworkDefinition.Log("Message#Send JSON=[" + json_text + "]");

                data = System.Text.Encoding.UTF8.GetBytes(json_text);
                ctype  = "application/json";
            }
        }

        // Every post carries a JSON body; an empty or unserializable payload is sent as "{}".
        if (data == null) {
            data = System.Text.Encoding.UTF8.GetBytes("{}");
            ctype  = "application/json";
        }

        var dicHeaders = new Dictionary<string, string>();

        string session = null;
        // The session header is added only while GameManager reports an active session, and the
        // session id is also added to the hash input below.
        if (GameManager.IsSession) {
            session = GameManager.SessionId;
            dicHeaders.Add("X-FL-SessionId", session);
        }

        // MakeGetParam is a shared static delegate; invoking it while it is null throws a
        // NullReferenceException.
        string bodyText = MakeGetParam();

        string serverName = Property_ServerName();
        int n           = __cachedUrl.IndexOf(serverName);
        string urlapi   = __cachedUrl.Substring(n + serverName.Length);
        string url_misc = urlapi;

        // The hash input is the session id (when present), then the path, the body and the extra
        // parameters, separated by single spaces; for example "abc /api/x?a=1 {} p".
        string exString = String.Empty;
        if (session != null) {
            exString += session + " ";
        }

        if (data != null) {
            string formText = System.Text.Encoding.UTF8.GetString(data);
            exString += url_misc + " " + formText + " " + bodyText;
        }
        else {
            exString += url_misc + " " + bodyText;
        }

        NetworkManager nm = NetworkManager.Instance;
        // With a debug forced error set for a matching type name, the hash input is emptied.
        if (nm.debugForceErrorServer != MessageResultCode.Non && (GetType().Name).IndexOf(nm.debugForceErrorLimitIdnt) >= 0) {
            NetworkDefinition.Log("DEBUG FORCE ERROR - SERVER");
            exString = String.Empty;
        }

        // The header value is the hex form of EncryptParam applied to the UTF-8 bytes of the hash
        // input.
        var bytesEncrypt = EncryptUtility.EncryptParam(System.Text.UTF8Encoding.UTF8.GetBytes(exString));
        string hash  = Utility.BytesToHexString(bytesEncrypt);

        dicHeaders.Add("X-FL-RequestHash", hash);

        // The concrete type name identifies the request, and the response text arrives in
        // Callback_RecieveText.
        NetworkManager.Post(GetType().Name, 
        Callback_RecieveText,
        __cachedUrl,
        dicHeaders,
        data,
        ctype);
    }
        
    /// <summary>
    /// Override to adjust the URL or the body tree before posting; returning false cancels the
    /// send.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    protected virtual bool OnSendContent(ref string url, ref IDictionary data)
    {
        return true;
    }

    /// <summary>
    /// Runs the send on ResidentRoot's coroutine host and yields until it finishes, so a caller can
    /// yield on Send().
    /// </summary>
    internal IEnumerator Property_SendRoutine() {
        yield return ResidentRoot.Instance.StartCoroutine(Property_SendActual());
    }

    /// <summary>
    /// Holds the busy counter for connections from the start of the send until Finished is true,
    /// checking once per frame; an open error dialog keeps it waiting.
    /// </summary>
    private IEnumerator Property_SendActual() {
        ContentManager.AddBusyForConnecting();
        Property_StartSend();
        while (! this.Property_Finished) {
            yield return 0;
        }
        ContentManager.SubBusyForConnecting();
    }

    /// <summary>
    /// Checks the reply in stages; each stage runs only while success still holds, and the first
    /// failing stage sets the result code.
    /// </summary>
    protected bool Callback_RecieveText(object name, bool success, string receiveText) {
        if (NetworkDefinition.USE_MOCK) {
            //テスト置換
            var testField = Utility.SearchField(GetType(), "TEST_RESPONSE", false, typeof(string));
            // In mock mode, the response comes from a static TEST_RESPONSE string on the concrete
            // type, or is "{}" if that field does not exist.
            if (testField != null)
                receiveText = (string)testField.GetValue(null);
            else
                receiveText = "{}";
        }

        //文字列チェック

        var oldSuccess     = success;
        
        MessageResultCode result   = MessageResultCode.Non;
        DateTime          dateTime = DateTime.MinValue;
        IDictionary data     = null;

        // From here, success means every check so far has passed; oldSuccess keeps the transport's
        // own flag so connection failures can be told apart from error replies later.
        if (success) {
            if (String.IsNullOrEmpty(receiveText)) {
                NetworkDefinition.Error("Message#OnNetworkFinished nothing html idnt=[" + name + "]");
                result  = MessageResultCode.NothingHtml;
                success = false;
            }
            else {
                //JSONデコード
                try {
                    data = MiniJSONForFlavum.Json.Deserialize(receiveText) as IDictionary;

                    // A parse failure is detected through LastDecodeSuccessful as well as by
                    // exception, and both map to WrongJson.
                    if (!MiniJSONForFlavum.Json.LastDecodeSuccessful()) {
                        NetworkDefinition.Error("Message#OnNetworkFinished JSON Fail idnt=[" + name + "] text=[" + receiveText + "]");
                        result  = MessageResultCode.WrongJson;
                        success = false;
                    }
                    else {
                    }
                }
                catch (Exception eJson) {
                    NetworkDefinition.Error("Message#OnNetworkFinished JSON Fail idnt=[" + name + "] text=[" + receiveText + "] e=" + eJson);
                    result  = MessageResultCode.WrongJson;
                    success = false;
                }
            }
        }

        //サーバー時刻

        if (success) {
            UnixTimeForUtc unixTimeForUtc;
            // The reply must carry a Unix "time" value, which becomes Property_ServerTime; mock
            // mode uses the current UTC time if it is missing.
            if (! GetObject(data, "time", out unixTimeForUtc)) {
                if (NetworkDefinition.USE_MOCK) {
                    dateTime = DateTime.UtcNow;
                }
                else {
                    NetworkDefinition.Error("Message#OnNetworkFinished nothing serverTime idnt=[" + name + "]");
                    Property_DumpJson(data);
                    result  = MessageResultCode.NothingServerTime;
                    success = false;
                }
            }
            else {
                dateTime = unixTimeForUtc.ToDateTime();
            }
        }

        //リザルトコード

        if (success) {
            int id;
            if (! GetObject(data, "result_code", out id)) {
                if (NetworkDefinition.USE_MOCK) {
                    result = MessageResultCode.Success;
                }
                else {
                    NetworkDefinition.Error("Message#OnNetworkFinished nothing resultCode idnt=[" + name + "]");
                    Property_DumpJson(data);
                    result  = MessageResultCode.NothingResultCode;
                    success = false;
                }
            }
            else {
                // The numeric code is mapped to the enum; a mapping to Non marks an unknown code
                // and fails the message.
                result = MessageResultCodeUtility.Change(id);
                if (result == MessageResultCode.Non) {
                    NetworkDefinition.Error("Message#OnNetworkFinished undefined resultCode idnt=[" + name + "] value=[" + id + "]");
                    result  = MessageResultCode.UndefinedResultCode;
                    success = false;
                }

                // The debug override replaces the mapped code, so the forced code then goes
                // through the normal failure handling.
                NetworkManager nm = NetworkManager.Instance;
                if (nm.debugForceErrorServer != MessageResultCode.Non && (GetType().Name).IndexOf(nm.debugForceErrorLimitIdnt) >= 0) {
                    result = nm.debugForceErrorServer;
                    NetworkDefinition.Log("DEBUG FORCE ERROR - CHANGE CODE=" + result);
                }
            }
        }

        // Only a result code whose numeric value is zero lets success stand; any other code turns
        // the reply into an error reply.
        if (success && result != 0) {
            success = false;
            NetworkDefinition.Error("Message#OnNetworkFinished req fail resultCode idnt=[" + name + "] resultCode=" + result);
            NetworkDefinition.Error("html=[" + receiveText + "]");
        }

        string info = String.Empty;
        // The server's error_message is read only for replies that arrived but failed, and is
        // passed to the Etc dialog text as info.
        if (! success && oldSuccess) {
            string s;
            if (GetObject(data, "error_message", out s)) {
                NetworkDefinition.Error("error_message=[" + s + "]");
                info = s;
            }
        }

        if (success) {
            //受信データある

            string classname = GetType().Name + "+MessageRecieveData";
            // Type.GetType with "Outer+Nested" looks for a nested MessageRecieveData class; the
            // name has no namespace or assembly, so it resolves only for types it can find that
            // way, and otherwise no typed data is produced and success stands.
            Type type = Type.GetType(classname);
            if (type != null) {
                //受信データがメッセージにあった
                object recieveValue;
                bool f = false;
                bool old = JsonUtility.IsCached;
                try {
                    JsonUtility.IsCached = true;
                    // The static IsSpecial flag is raised only during this conversion and is
                    // always lowered again in the finally block.
                    MessageUserGetUserFull.IsSpecial = this is MessageUserGetUserFull;
                    f = JsonUtility.JsonToObject(type, out recieveValue, true, data);
                }
                finally {
                    JsonUtility.IsCached = old;
                    MessageUserGetUserFull.IsSpecial = false;
                }
                // A conversion failure fails the message outside mock mode; in mock mode success
                // stands and Property_Receive stays null.
                if (! f) {
                    //メッセージ固有で変換失敗

                    if (NetworkDefinition.USE_MOCK) {
                        //通信していないタイミングなのだ
                    }
                    else {
                        NetworkDefinition.Error("Message#OnNetworkFinished nothing api response idnt=[" + name + "] type=" + type + " data=[" + data + "]");
                        NetworkDefinition.Error("html=[" + receiveText + "]");
                        result  = MessageResultCode.NothingApiResponse;
                        success = false;
                    }
                }
                else {
                    //変換成功
                    NetworkDefinition.Log("recieveValue - １行下を見て下さい。");
                    NetworkDefinition.Log("recieveValue=" + recieveValue);
                    Property_Receive = recieveValue as DataBasis;
                }
            }
        }

        // State is published before the hook, so OnNetworkFinishedContent can read the finished,
        // success, result and server-time values.
        Property_Finished = true;
        Property_Success  = success;
        Property_Result   = result;
        Property_ServerTime = dateTime;
        
        bool f_finisheShowing = false;
        try {
            // The hook may change success and the result code; if it throws, the exception is
            // logged and f_finisheShowing stays false, which fails the message.
            f_finisheShowing = OnNetworkFinishedContent(ref success, ref result, data);
        }
        catch (Exception exception) {
            NetworkDefinition.Error("Message#OnNetworkFinished call fail OnNetworkFinishedContent e=" + exception);
            Property_DumpJson(data);
        }

        Property_Success = success;
        Property_Result  = result;

        // A hook that returns false also fails the message, even when every check passed.
        if (! f_finisheShowing) {
            success = false;
            Property_Success  = success;
        }

        MessageErrorType errorType;
        if (success) {
            errorType = MessageErrorType.Non;
        }
        else {
            //失敗

            if (! success && ! oldSuccess) {
                //接続失敗

                errorType = MessageErrorType.Connect;

                //その他が関わっている時も

                string exText = NetworkManager.exceptionText;
                if (exText is String) {
                    if (exText.IndexOf("500") >= 0 || exText.IndexOf("internal", StringComparison.OrdinalIgnoreCase) >= 0) {
                        errorType = MessageErrorType.Etc;
                        result = MessageResultCode.InternalServerError;
                        Property_Result = result;
                    }
                }
            }
            else {
                //エラー応答

                NetworkDefinition.Error("Message#OnNetworkFinished error idnt=[" + name + "] resultCode=" + result);
                // Maintenance codes and SESSION_ERROR get their own dialogs; any other code,
                // including Success when a hook forced failure, becomes Etc.
                switch (result) {
                    case MessageResultCode.Success:
                    case MessageResultCode.Non:
                    default:
                        errorType = MessageErrorType.Etc;
                        break;
                    
                    case MessageResultCode.MAINTENANCE_ALL:
                    case MessageResultCode.MAINTENANCE_ALL_EMERGENCY:
                    case MessageResultCode.COUR_PHASE_BEING_PREPARED:
                        errorType = MessageErrorType.Maintenance;
                        break;

                    case MessageResultCode.SESSION_ERROR:
                        errorType = MessageErrorType.Session;
                        break;
                }
            }
        }

        Property_Error = errorType;

        // The finished callback runs for both success and failure; an exception from it ends the
        // app through FatalError.Quit.
        if (cacheFinishedCallback != null) {
            try {
                if (cacheFinishedCallback(this)) {
                    return true;
                }
            }
            catch (Exception exception) {
                FatalError.Quit(ErrorCode.Message_Callback_Finish, null, "type=" + GetType(), exception);
            }
        }

        // Success with no callback ends here; success whose callback returned false is shown as an
        // Etc error.
        if (success) {
            if (cacheFinishedCallback == null) {
                return true;
            }
            //処理側でにせとけ
            Property_Error = MessageErrorType.Etc;
        }

        Dialog.CloseCallback callbackDialog;
        string                textDialog;
        SystemDialog.AppearanceType aptypeDialog;

        // Only a Connect error can lead to a resend, and only when isNeedForceTimeCheck is set;
        // the other error types send the user to login once the dialog callback declines.
        switch (Property_Error) {
        case MessageErrorType.Connect:
            //接続失敗

            aptypeDialog = SystemDialog.AppearanceType.Error;
            textDialog   = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_CONNECT");
            if (GlobalDefinition.ENABLE_NETWORK_MESSAGE_ERROR_CONNECT_INFO) {
                //デバッグ用強制メッセージ
                textDialog += "\n";
                textDialog += "\n" + "request=" + GetType().Name;
                textDialog += "\n" + "error=" + NetworkManager.exceptionText;
            }
            if (isNeedForceTimeCheck) {
                callbackDialog = (d)=>
                {
                    Callback_RetrySend(d);
                };
            }
            else {
                callbackDialog = (d)=>
                {
                    Callback_CaptionNormal(d);
                };
            }
            break;

        case MessageErrorType.Etc:
            //その他

            aptypeDialog = SystemDialog.AppearanceType.Error;
            textDialog   = MessageResultCodeUtility.MakeEtcErrorMessage(result, this, info);
            callbackDialog = (d)=>
            {
                Callback_CaptionLogin(d);
            };
            break;

        case MessageErrorType.Maintenance:
            //メンテナンス

            aptypeDialog = SystemDialog.AppearanceType.Information;
            // Maintenance is chosen only for these three codes in the switch above, and each code
            // picks its own text.
            switch (result) {
                default:
                    throw new Exception("wrong resultCode=" + result);

                case MessageResultCode.MAINTENANCE_ALL:
                case MessageResultCode.MAINTENANCE_ALL_EMERGENCY:
                    textDialog = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_MAINTENANCE");
                    break;
                    
                case MessageResultCode.COUR_PHASE_BEING_PREPARED:
                    textDialog = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_MAINTENANCE_PREPARED");
                    break;
            }
            callbackDialog = (d)=>
            {
                Callback_CaptionLogin(d);
            };
            break;

        case MessageErrorType.Session:
            //セッションエラー

            aptypeDialog = SystemDialog.AppearanceType.Information;
            textDialog   = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_SESSION");
            callbackDialog = (d)=>
            {
                Callback_CaptionLogin(d);
            };
            break;

        default:
            throw new Exception("wrong error-type=" + Property_Error);
        }
        // Finished is lowered while the dialog is open; the close handler raises it again through
        // Callback_DoErrorDialogCallback.
        Property_Finished = false;
        SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
        dialog.Setup(aptypeDialog, SystemDialog.ButtonType.Ok, textDialog);
        dialog.OnClose += callbackDialog;
        dialog.StartShow();
        return true;
    }

    /// <summary>
    /// Every close handler first runs the error dialog callback, which also marks the message
    /// finished; the normal handler does nothing more.
    /// </summary>
    private void Callback_CaptionNormal(Dialog dialog) {
        if (Callback_DoErrorDialogCallback()) {
            return;
        }
    }
    /// <summary>
    /// Unless the dialog callback claims the error, the whole send restarts, including
    /// Property_ClearState and a new hash.
    /// </summary>
    private void Callback_RetrySend(Dialog dialog) {
        if (Callback_DoErrorDialogCallback()) {
            return;
        }

        NetworkDefinition.Log("retry send message=" + this.GetType());
        Property_StartSend();
    }
    /// <summary>
    /// Unless the dialog callback claims the error, control goes to the login flow.
    /// </summary>
    private void Callback_CaptionLogin(Dialog dialog) {
        if (Callback_DoErrorDialogCallback()) {
            return;
        }

        GameManager.GotoLogin();
    }
    /// <summary>
    /// Finished is set before the callback runs, so the message counts as complete even if the
    /// callback starts more work; a throwing callback ends the app.
    /// </summary>
    private bool Callback_DoErrorDialogCallback() {
        Property_Finished = true;
        bool ret = false;
        if (cacheErrorDialogCallback != null) {
            try {
                ret = cacheErrorDialogCallback(this, Property_Error, Property_Result);
            }
            catch (Exception exception) {
                FatalError.Quit(ErrorCode.Message_Callback_Dialog, null, "type=" + GetType(), exception);
            }
        }
        return ret;
    }

    /// <summary>
    /// data may be null, for example after a decode failure or when the forced time check fails;
    /// the result decides whether success stands.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    protected virtual bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
    {
        return true;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    internal virtual void ReflectedGame() { }

    [System.Reflection.Obfuscation(Exclude = true)]
    internal virtual void ReflectedGameWhenReadingDynamicData(){}

    private static System.Func<string> __makeGetParam;

    /// <summary>
    /// One static provider supplies the last part of the hash input for every message.
    /// </summary>
    internal static System.Func<string> MakeGetParam
    {
        get { return __makeGetParam; }
        set { __makeGetParam = value; }
    }

    internal static string Property_ServerName()
    {
        return GameManager.RegistServerName;
    }

    /// <summary>
    /// Reads the static URL string on the concrete type and fills {0} with the server name and {1}
    /// with the platform; a result starting with "//" gets MASTER_SERVER put in front.
    /// </summary>
    internal string Property_MakeUrl() {
        string serverName = Property_ServerName();
        var field = Utility.SearchField(GetType(), "URL", false, typeof(string));
        if (field == null) {
            FatalError.Quit(ErrorCode.Message_Unknown, null, "not found URL type=" + this.GetType());
        }
        string url = (string)field.GetValue(null);
        url = string.Format(url, serverName, NetworkDefinition.Client_OSPlatformName);
        if (url.StartsWith("//")) {
            url = NetworkDefinition.MASTER_SERVER + url;
        }
        return url;
    }

    /// <summary>
    /// For example, client type 2, version "1.0" and user id 5 give
    /// "&lt;url&gt;?client_type=2&amp;client_version=1.0&amp;uid=5&amp;time_stamp=&lt;ticks&gt;";
    /// the ticks come from the local clock, so each call yields a different URL.
    /// </summary>
    internal string Property_MakeUrlWithStandardParam() {
        string url = Property_MakeUrl();
        string urlandparam = string.Format("{0}?client_type={1}&client_version={2}", 
            url, 
            (int)NetworkDefinition.Client_Type, 
            NetworkDefinition.Client_Version);

        var save = SaveDataManager.Property_MyUserData;
        if (save.userId.HasValue) {
            int userid = save.userId.Value;
            urlandparam += string.Format("&uid={0}", userid);
        }

        urlandparam += string.Format("&time_stamp={0}", DateTime.Now.Ticks);

        return urlandparam;
    }

	/// <summary>
	/// Returns the success flag of JsonUtility.JsonToObject for the value under key in dataRoot.
	/// </summary>
	internal static bool GetObject<T>(IDictionary dataRoot, object key, out T value) {
		return JsonUtility.JsonToObject(out value, true, dataRoot, key);
	}

    internal static void Property_DumpJson(IDictionary dataRoot) {
        JsonUtility.DumpJson(dataRoot);
    }

	/// <summary>
	/// Builds but does not send the check: a passing server time clears ForceTimeCheck and runs
	/// onSuccessed, while a failing one shows a dialog, then runs onClosedDialog and goes to login
	/// unless isFromContentManager.
	/// </summary>
	internal static Message Property_CreateTimeCheck(Action onSuccessed, Action onClosedDialog, bool isFromContentManager) {
        NetworkDefinition.Log("ForceTimeCheck START");
		return new MessageApplicationGetTime(
            (message)=>
                {
                    if (message.Property_Success) {
                        if (GameManager.CheckTime(message.Property_ServerTime)) {
                            //時刻チェックOK
                            NetworkDefinition.Log("ForceTimeCheck SUCCESS");
                            GameManager.ForceTimeCheck = false;
                            if (onSuccessed != null) {
                                onSuccessed();
                            }
                        }
                        else {
                            //時刻チェックNG
                            NetworkDefinition.Log("ForceTimeCheck FAIL");
                            SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
                            string text = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_TIMECHECK");
                            dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);
                            dialog.OnClose += (d)=>
                            {
                            	if (onClosedDialog != null) {
                                	onClosedDialog();
                            	}

                                if (!isFromContentManager) {
                                    //強制ログイン
                                    GameManager.GotoLogin();
                                }
                            };
                            dialog.StartShow();
                        }
                        return true;
                    }
                    // A failed request returns false, so the normal error dialog for the time
                    // check is shown.
                    return false;
                },
            (message, error, result)=>
                {
                    // Connection errors are left unclaimed, so the retry dialog resends the check;
                    // any other error runs onClosedDialog and may go to login.
                    if (error == MessageErrorType.Connect) {
                        return false;
                    }
                    NetworkDefinition.Log("ForceTimeCheck ERROR");
                    if (onClosedDialog != null) {
                        onClosedDialog();
                    }

                    if (!isFromContentManager) {
                        //強制ログイン
                        GameManager.GotoLogin();
                    }
                    return true;
                }
        ){ Property_NeedForceTimeCheck = true };
	}

    /// <summary>
    /// This and the following members only forward to the Property_ and Callback_ members above.
    /// </summary>
    internal void ClearState()
    {
        var _this = this;
        
        _this.Property_ClearState();
    }

    internal void StartSend()
    {
        var _this = this;
        
        _this.Property_StartSend();
    }

    [System.Diagnostics.DebuggerHidden]
    internal System.Collections.IEnumerator Send()
    {
        var _this = this;
        
        return (System.Collections.IEnumerator)_this.Property_SendRoutine();
    }

    /// <summary>
    /// Runs the inner coroutine directly, without ResidentRoot; busy counting and waiting on
    /// Finished still apply.
    /// </summary>
    [System.Diagnostics.DebuggerHidden]
    private System.Collections.IEnumerator SendProcess()
    {
        var _this = this;
        
        return (System.Collections.IEnumerator)_this.Property_SendActual();
    }

    private void ErrorDialogCallbackNormal(Dialog a)
    {
        var _this = this;
        
        _this.Callback_CaptionNormal(a);
    }

    private void ErrorDialogCallbackRetry(Dialog a)
    {
        var _this = this;
        
        _this.Callback_RetrySend(a);
    }

    private void ErrorDialogCallbackReturnLogin(Dialog a)
    {
        var _this = this;
        
        _this.Callback_CaptionLogin(a);
    }

    internal static string GetServerName()
    {
        return (string)Message.Property_ServerName();
    }

    internal string GetUrlWithApi()
    {
        var _this = this;
        
        return (string)_this.Property_MakeUrl();
    }

    internal string GetUrlWithStandardParam()
    {
        var _this = this;
        
        return (string)_this.Property_MakeUrlWithStandardParam();
    }

    internal static void DumpJson(System.Collections.IDictionary a)
    {
        Message.Property_DumpJson(a);
    }

    internal static Message CreateTimeCheck(System.Action a, System.Action b, bool c)
    {
        return (Message)Message.Property_CreateTimeCheck(a, b, c);
    }
}
