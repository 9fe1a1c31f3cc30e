/// <summary>
/// 実サーバー情報についての規定クラス
/// </summary>
internal static class BuildDefinition
{
    /// <summary>
    /// BuildFlag1 to BuildFlag7 all hold false. Being static readonly rather than const, the
    /// branches that test them are still compiled and are checked at run time.
    /// </summary>
    public static readonly bool BuildFlag1 = false;

    internal static readonly bool BuildFlag2 = false;

    /// <summary>アプリケーション内で使用する通信先データベースの定義</summary>
    public static readonly Region TargetRegion = Region.ja;

    /// <summary>アプリケーション内で使用する通信先サーバーの定義</summary>
    public static readonly Server TargetServer = Server.Production;

    internal static readonly bool BuildFlag3 = false;

    internal static readonly bool BuildFlag4 = false;

    internal static readonly bool BuildFlag5 = false;

    internal static readonly bool BuildFlag6 = false;

    internal static readonly bool BuildFlag7 = false;

    /// <summary>デバッグビルドか</summary>
    internal static readonly bool isDebugBuild = GlobalDefinition.isDebugBuild;
}
