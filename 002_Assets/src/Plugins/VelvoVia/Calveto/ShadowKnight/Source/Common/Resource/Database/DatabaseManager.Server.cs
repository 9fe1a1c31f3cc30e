/// <summary>
/// DatabaseManager の接続先の地域 (サーバーのホスト名を選ぶのに使う).
/// <para>Written from its callers (NetworkManager, GameManager.OnInitialize, MessageApplicationGetApplicationStatus):
/// under these three names they pass the region the data is read for to PackageAttributeExtensions.GetHostName.</para>
/// </summary>
internal partial class DatabaseManager
{
	internal static Region serverRegion
	{
		get { return CurrentRegion; }
	}

	internal static Region ActiveServer
	{
		get { return CurrentRegion; }
	}

	internal static Region DbgDetailMode
	{
		get { return CurrentRegion; }
	}
}
