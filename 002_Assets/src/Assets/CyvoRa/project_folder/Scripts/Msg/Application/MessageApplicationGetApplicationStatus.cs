/*
 * Sends the platform and the saved user id, then checks the server's reply against the host and
 * version this client uses. The outcome is left in ResultCategory for whoever handles the finished
 * callback. ResultCategory starts as Non in the constructor and is changed only in
 * OnNetworkFinishedContent, which checks the host before the version.
 */
using System;
using UnityEngine;

/// <summary>
/// バージョン情報取得メッセージです.
/// 更新のあるなしを確認します.
/// また、URLなども取得します。
/// </summary>
[Serializable]
sealed class MessageApplicationGetApplicationStatus : Message
{
	[System.Reflection.Obfuscation( Exclude = true )] internal static readonly string URL = "//{0}/{1}/application/get_application_status";
	/// <summary>
	/// As a static readonly field, this string is built once when the type initializes, from the
	/// version and active server at that moment; its version field equals
	/// NetworkDefinition.Version, so the version check below passes for it.
	/// </summary>
	[System.Reflection.Obfuscation( Exclude = true )]
	internal static readonly string TEST_RESPONSE = "{\"newest_client_version\":\"" +
		NetworkDefinition.Version +
		"\",\"client_update_location\":\"http://www.google.co.jp/\",\"hostname\":\"" +
		PackageAttributeExtensions.GetHostName(NetworkDefinition.HostKind, DatabaseManager.ActiveServer) +
		"\",\"external_resources_hostname\":\"" +
		PackageAttributeExtensions.GetHostName(NetworkDefinition.HostKind, DatabaseManager.ActiveServer) + "\",}";

	// 送信専用データ
	[Serializable]
	class MessageSendData : DataBasis
	{
		internal ClientType platform;
		internal int? uid;	// uidは未設定になることがあるので、Nullableにしている。

		internal MessageSendData()
		{
			this.platform = NetworkDefinition.ClientType;
			var saveData = SaveDataManager.SaveData;
			this.uid	 = saveData.userId;
		}
	}
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal string newest_client_version;
		internal string client_update_location;
		internal string hostname;
		internal string external_resources_hostname;
	}

	internal enum MessageResultCategory
	{
		/// <summary>
		/// 不正
		/// </summary>
		Non,

		/// <summary>
		/// クライアント、ホストとも問題なし
		/// </summary>
		Success,
		
		/// <summary>
		/// ネットワーク先の接続ホストが一致しない
		/// </summary>
		ErrorAccessHost,
		
		/// <summary>
		/// バージョンが一致しない
		/// </summary>
		ErrorVersion,

		Kind,
	}

	internal MessageResultCategory ResultCategory { get; private set; }

	/// <summary>
	/// Constructor.
	/// </summary>
	internal MessageApplicationGetApplicationStatus(
		FinishedCallback onFinished ) : base( onFinished )
	{
		_sendData = new MessageSendData();
		this.ResultCategory = MessageResultCategory.Non;
	}

	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, System.Collections.IDictionary data)
	{
		// A failed request returns false without touching ResultCategory, so it stays Non.
		if (!success)
		{
			return false;
		}

		MessageRecieveData result = _receiveData as MessageRecieveData;
		
		string hostname = GetHostName();
		Debug.Log("MessageApplicationGetApplicationStatus hostname new=" + result.hostname + " now=" + hostname);
		// A host mismatch returns at once, so ErrorAccessHost hides any version mismatch in the
		// same reply.
		if (hostname != result.hostname)
		{
			this.ResultCategory = MessageResultCategory.ErrorAccessHost;
			return true;
		}

		Debug.Log("MessageApplicationGetApplicationStatus version new=" + result.newest_client_version + " now=" + NetworkDefinition.Version);
		Debug.Log("MessageApplicationGetApplicationStatus UpdateLocation=" + result.client_update_location);
		// This is plain string equality, so a server value of 1.2.0 against a local 1.2 counts as
		// ErrorVersion, whether the server's version is newer or older.
		if (NetworkDefinition.Version != result.newest_client_version)
		{
			this.ResultCategory = MessageResultCategory.ErrorVersion;
			return true;
		}

		this.ResultCategory = MessageResultCategory.Success;
		return true;
	}
}
