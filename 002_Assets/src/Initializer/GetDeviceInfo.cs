using System;

using UnityEngine;

/// <summary>
/// 端末情報の取得
/// </summary>
internal static class GetDeviceInfo
{
	/// <summary>
	/// アプリケーションのバンドル ID
	/// </summary>
	internal static string BundleID()
	{
		return Application.identifier;
	}

	/// <summary>
	/// ストア照会用のバンドル ID（開発用の接尾辞を除いたもの）
	/// </summary>
	internal static string GetReplacedBundleID()
	{
		string bundleID = BundleID() ?? string.Empty;
		int index = bundleID.IndexOf(".dev", StringComparison.Ordinal);
		return (index >= 0) ? bundleID.Substring(0, index) : bundleID;
	}

	/// <summary>
	/// 端末の名前（通信の User-Agent にも使う）
	/// </summary>
	internal static string Name()
	{
		return Environment.MachineName;
	}

	/// <summary>
	/// 端末の機種名（端末別設定の検索キー）
	/// </summary>
	internal static string GetDeviceName()
	{
		return Environment.OSVersion.Platform + "/" + Environment.MachineName;
	}

	/// <summary>
	/// 端末の利用者名
	/// </summary>
	internal static string GetDeviceUser()
	{
		return Environment.UserName;
	}

	/// <summary>
	/// プッシュ通知のデバイストークン（通知サービスが無いので空）
	/// </summary>
	internal static string GetDeviceToken()
	{
		return string.Empty;
	}

	/// <summary>
	/// アプリケーションのバージョンコード
	/// </summary>
	internal static string GetVersionCode()
	{
		return Application.version;
	}

	/// <summary>
	/// 保存先のフォルダ
	/// </summary>
	internal static string GetAndroidSavePath()
	{
		return Application.persistentDataPath;
	}
}
