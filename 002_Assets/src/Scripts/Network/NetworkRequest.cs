/*
 * Sends HTTP requests through Unity's WWW in a coroutine on the resident NetworkManager singleton,
 * reports the outcome to a callback, and shows a shared dialog when needed. StartSend copies the
 * request into a ReqWork and starts Process. Process increments a static in-flight counter, adds
 * default headers, polls the WWW each frame against a client-side timeout, decodes the body as
 * UTF-8 and records any error. The counter and ContentManager's connecting state are released
 * before the callback runs. In test mode the network is skipped and an empty body comes back after
 * a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;
using System.Diagnostics;

/// <summary>
/// 通信管理クラス.
/// </summary>
internal sealed partial class NetworkManager : SingletonMonoBehaviour<NetworkManager>
{
	//============================================================
	// public:
	//============================================================

	internal delegate bool FinishCallback(object idnt, bool success, string html);

	/// <summary>
	/// Inspector debug switches; the forced connect and timeout errors only hit requests whose
	/// identifier string contains debugForceErrorLimitIdnt.
	/// </summary>
	[SerializeField]
	internal bool		debugForceErrorConnect = false;		//!< [デバッグ] 強制的に通信エラーを発生させる
	[SerializeField]
	internal bool		debugForceErrorTimeout = false;		//!< [デバッグ] 強制的に通信タイムアウトを発生させる
	[SerializeField]
	internal MessageResultCode	debugForceErrorServer = MessageResultCode.Non;	//!< [デバッグ] 強制的にサーバー応答エラーを発生させる
	[SerializeField]
	internal string		debugForceErrorLimitIdnt = string.Empty;		//!< [デバッグ] 強制的に通信エラーが発生するリクエストを一部に限定させる（部分一致検索）

	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal NetworkManager() : base(true)
	{
	}

	//============================================================
	// internal:
	//============================================================
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void OnInitialize()
	{
		ResidentRoot.Add(SingletonMonoBehaviour<NetworkManager>.Instance);
		s_reqCount = 0;
		NetworkDefinition.DebugWriteLine("NetworkManager IS_TEST=[" + NetworkDefinition.isTest + "]");
		NetworkDefinition.DebugWriteLine("NetworkManager SERVER_TYPE=[" + NetworkDefinition.serverType + "]");
		NetworkDefinition.DebugWriteLine("NetworkManager SERVER_NAME=[" + PackageAttributeExtensions.GetHostName(NetworkDefinition.serverType, DatabaseManager.serverRegion) + "]");
		NetworkDefinition.DebugWriteLine("NetworkManager API_VERSION_URL=[" + NetworkDefinition.apiVersionUrl + "]");
		NetworkDefinition.DebugWriteLine("NetworkManager CLIENT_TYPE=[" + NetworkDefinition.clientType + "]");
		NetworkDefinition.DebugWriteLine("NetworkManager CLIENT_VERSION=[" + NetworkDefinition.clientVersion + "]");
		NetworkDefinition.DebugWriteLine("NetworkManager HOMEPAGE_URL=[" + NetworkDefinition.GetHomepageUrl(null) + "]");
	}

	/// <summary>
	/// リクエスト中か取得
	/// </summary>
	internal static bool isRequestBusy
	{
		get{
			// Counts from Process's increment until its decrement just before the callback;
			// StartCoroutine runs Process up to its first yield at once, so the count already
			// rises before StartSend returns.
			return s_reqCount > 0;
		}
	}



	internal static string debugErrorMessage
	{
		get{
			// Error string of the most recently finished request, null when it succeeded; written
			// once per request just before the callback.
			return s_hdugErr;
		}
		private set{
			s_hdugErr = value;
		}
	}

	//============================================================
	// private :
	//============================================================

	/// <summary>
	/// リクエスト情報
	/// </summary>
	private class ReqWork {
		internal object idnt;
		internal FinishCallback onFinish;
		internal string url;

		internal Dictionary<string, string> headers;

		internal byte[] postData; 
		internal string contentType;

		internal WWW www;

		internal Stopwatch timer;

		internal string error;
		internal string html;

		/// <summary>
		/// Copies the headers and post bytes, so later changes by the caller don't reach the
		/// request and the headers Process adds go into this copy, not the caller's dictionary.
		/// </summary>
		internal ReqWork(object idnt, FinishCallback onFinish, string url, Dictionary<string, string> headers, byte[] postData, string contentType) {
			this.idnt = idnt;
			this.onFinish = onFinish;
			this.url = url;
			if(headers != null) {
				this.headers = new Dictionary<string, string>(headers);
			}
			if(postData != null) {
				this.postData = postData.Clone() as byte[];
			}
			this.contentType = contentType;
		}
	}

	/// <summary>
	/// リクエスト送信
	/// </summary>
	/// <param name="idnt">リクエスト識別子</param>
	/// <param name="onFinish">応答処理</param>
	/// <param name="url">URL</param>
	internal static void StartSend(object idnt, FinishCallback onFinish, string url)
	{
		StartSend(idnt, onFinish, url, null, null, null);
	}

	private static string s_hdugErr = null;
	/// <summary>
	/// リクエスト送信
	/// </summary>
	/// <param name="idnt">リクエスト識別子</param>
	/// <param name="onFinish">応答処理</param>
	/// <param name="url">URL</param>
	internal static void StartSend(object idnt, FinishCallback onFinish, string url, Dictionary<string, string> headers, byte[] postData, string contentType)
	{
		NetworkManager.GetInstance();		// 未生成であれば生成＆レジデント指定

		ReqWork work = new ReqWork(idnt, onFinish, url, headers, postData, contentType);

		// The coroutine runs on the singleton, so every request shares its lifetime and the same
		// static counter.
		SingletonMonoBehaviour<NetworkManager>.Instance.StartCoroutine(SingletonMonoBehaviour<NetworkManager>.Instance.Process(work));
	}


	private static int s_reqCount = 0;

	/// <summary>
	/// 送受信処理
	/// </summary>
	private IEnumerator Process(ReqWork reqWork) {
		NetworkDefinition.DebugWriteLine("NetworkManager request idnt="+reqWork.idnt+" url=["+(reqWork.url)+"] time=["+DateTime.Now+"]");

		// Only one request is expected at a time; an overlapping one reports NetworkManager_Busy
		// with its identifier.
		if(s_reqCount > 0){
			FatalError.Make(ErrorCode.NetworkManager_Busy, id: "idnt="+reqWork.idnt);
		}

		s_reqCount++;
		ContentManager.AddBusyForConnecting();

		// Waiting one frame keeps the callback from ever running inside StartSend itself.
		yield return 0;		// 応答を遅延させる
		if(NetworkDefinition.isTest == true) {
			// Test mode never touches the network: after one second it succeeds with an empty
			// body.
			yield return new WaitForSeconds(1.0f);
			reqWork.html = string.Empty;
		}
		else {

			try{
				if(debugForceErrorConnect && reqWork.idnt.ToString().IndexOf(debugForceErrorLimitIdnt) >= 0){
					throw new System.Exception("DEBUG FORCE ERROR - CONNECT");
				}

				// The timer starts before the WWW is built, so construction time counts toward the
				// timeout.
				reqWork.timer = new Stopwatch();
				reqWork.timer.Reset();
				reqWork.timer.Start();

				// User-Agent and Keep-Alive are added only when the caller didn't set them.
				var headers = reqWork.headers ?? new Dictionary<string, string>();
				if(headers.ContainsKey("User-Agent") == false) {
					var name = GetDeviceInfo.Name();
					headers.Add("User-Agent", name);
				}
				if(headers.ContainsKey("Connection") == false) {
					headers.Add("Connection", "Keep-Alive");
				}

				var url = reqWork.url;

				WWW www = null;
				// A null body means GET; the WWW GET constructor takes no headers, so the gathered
				// headers are not sent and the warning is logged for every GET, since headers
				// always holds a dictionary here.
				if(reqWork.postData == null) {
					if(headers == null) {
						www = new WWW(url);
					}
					else {
						NetworkDefinition.DebugWarning("WWW's GET-Request does not support additional header");
						www = new WWW(url);
					}
				}
				else {
					// For POST the content type comes from the headers, else the contentType
					// argument, else application/x-www-form-urlencoded.
					if(headers.ContainsKey("Content-Type") == false) {
						var contentType = reqWork.contentType ?? "application/x-www-form-urlencoded";
						headers.Add("Content-Type", contentType);
					}

					if(headers == null) {
						www = new WWW(url, reqWork.postData);
					}
					else {
						www = new WWW(url, reqWork.postData, headers);
					}
				}
				reqWork.www = www;
			}
			catch(System.Exception e) {
				NetworkDefinition.DebugWarning("NetworkManager request fail url=[" + (reqWork.url) + "] time=[" + DateTime.Now + "] e=" + e);
				reqWork.error = e.ToString();
			}

			if(reqWork.error == null) {
				if(reqWork.www != null) {
					var www = reqWork.www;
					var timer = reqWork.timer;
					while(www.isDone == false) {
						// The limit is the configured timeout truncated to whole seconds, e.g.
						// 10.9 becomes 10; the forced-timeout switch sets it to 0 so the first
						// poll times out.
						int lim = (int)(NetworkDefinition.timeout);
						if(debugForceErrorTimeout && reqWork.idnt.ToString().IndexOf(debugForceErrorLimitIdnt) >= 0) {
							NetworkDefinition.DebugWriteLine("DEBUG FORCE ERROR - TIMEOUT. time=["+DateTime.Now+"]");
							lim = 0;
						}
						if(timer.Elapsed.TotalSeconds >= lim) {
							NetworkDefinition.DebugWarning("NetworkManager client request timeout. time=[" + DateTime.Now + "]");
							reqWork.error = "CLIENT REQUEST TIMEOUT";
							// The disposed WWW is cleared so the code below treats the request as
							// failed and neither reads nor disposes it again.
							www.Dispose();
							reqWork.www = null;
							www = null;
							break;
						}
						yield return 0;
					}

					timer.Stop();

					if(www != null && www.error != null) {
						NetworkDefinition.DebugWarning("NetworkManager request fail url=[" + (reqWork.url) + "] error=[" + (www.error) + "] time=[" + DateTime.Now + "]");
						reqWork.error = www.error;
					}
				}
				
				if(reqWork.error == null && reqWork.www != null){
					try{
						if(reqWork.error == null && reqWork.www != null) {
							// A response with no bytes counts as a failure.
							if(reqWork.www.bytes != null) {
								reqWork.html = System.Text.Encoding.UTF8.GetString(reqWork.www.bytes);
							}
							else {
								reqWork.error = "NON RESPONSE";
							}
						}
					}
					catch(System.Exception e) {
						NetworkDefinition.DebugWarning("NetworkManager request fail url=[" + (reqWork.url) + "] time=[" + DateTime.Now + "] e=" + e);
						reqWork.error = e.ToString();
					}
				}
			}
		}

		var success = reqWork.error == null;
		NetworkManager.debugErrorMessage = reqWork.error;

		if(success == true) {
			// In test mode there is no WWW, so the logged size is 0.
			NetworkDefinition.DebugWriteLine("NetworkManager request success url=[" + (reqWork.url) + "] response=" + (reqWork.www != null ? reqWork.www.bytes.Length : 0)+"bytes time=[" + DateTime.Now + "]");
		}

		if(reqWork.www != null) {
			reqWork.www.Dispose();
			reqWork.www = null;
		}

		// Releasing the counter before the callback lets it start a follow-up request without
		// hitting the busy check.
		s_reqCount--;
		ContentManager.SubBusyForConnecting();

		// 応答処理
		if(reqWork.onFinish != null) {
			try{
				// A true return ends the coroutine with no dialog; false, or an exception reported
				// as NetworkManager_Callback, falls through to the common dialog.
				if(reqWork.onFinish(reqWork.idnt, success, reqWork.html)){
					yield break;		// 再リトライ指示があったのでここで終了
				}
			}
			catch(System.Exception e){
				FatalError.Make(ErrorCode.NetworkManager_Callback, id: "idnt="+reqWork.idnt, e: e);
			}
		}

		// 共通のエラーモーダル
		string message;
		if(success == true) {
			// A successful request without a callback ends silently.
			if(reqWork.onFinish == null) {
				// 応答処理がないときは「リクエストを待つ」にならないようにエラーメッセージを画面に出さない
				yield break;
			}

			// A success whose callback returned false still gets an error dialog, built from
			// NetworkManagerError and the request identifier.
			message = MessageResultCodeUtility.MakeEtcErrorMessage(MessageResultCode.NetworkManagerError, message: null, info: reqWork.idnt);
		}
		else {
			// Failures show the connection error text; debug builds append the identifier and the
			// error string.
			message = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_CONNECT");

			if(GlobalDefinition.isDebugBuild == true) {
				message = message + "\n";
				message = message + "\nrequest=" + (reqWork.idnt);
				message = message + "\nerror=" + (NetworkManager.debugErrorMessage);
			}
		}

		var dialog = ApplicationDialog<SystemDialog>.Create();
		dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, message);
		// The coroutine ends only after the dialog's Show coroutine finishes.
		yield return StartCoroutine(dialog.Show());
	}
}
