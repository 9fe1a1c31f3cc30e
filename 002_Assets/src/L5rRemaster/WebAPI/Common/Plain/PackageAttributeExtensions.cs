using System;

/// <summary>地域ごとのホスト名</summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
internal sealed class HostNameAttribute : Attribute
{
	internal HostNameAttribute(Region region, string hostName)
	{
		this.Region = region;
		this.HostName = hostName;
	}

	internal Region Region { get; private set; }

	internal string HostName { get; private set; }
}

/// <summary>本番系 (鍵が要る) サーバーか</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class IsKeyAttribute : BoolValueAttributeBase
{
	internal IsKeyAttribute(bool value)
		: base(value)
	{
	}
}

internal static class PackageAttributeExtensions
{
	/// <summary>
	/// 接続先ホスト名. 設定 (環境変数 GAME_SERVER_HOST) のホストを返す.
	/// </summary>
	internal static string GetHostName(Server server, object selector)
	{
		return NetworkDefinition.GameServerHost;
	}

	internal static string GetHostName(Server server)
	{
		return NetworkDefinition.GameServerHost;
	}

	internal static bool IsKey(Server server)
	{
		return BoolValueAttributeBase.Get<IsKeyAttribute>(server, true);
	}
}
