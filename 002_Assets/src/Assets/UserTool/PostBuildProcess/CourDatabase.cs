/*
 * Keeps CourData records under the name "cours" and builds each one from a binary reader.
 * AfterSetup adds no checks of its own.
 */
using System.IO;

#pragma warning disable 1591

/// <summary>
/// クール情報を保持する Database です
/// </summary>
internal sealed class CourDatabase : Database<CourDatabase, CourData>
{
    internal CourDatabase()
        : base("cours", 1)
    {
    }

    public override void AfterSetup()
    {
    }

    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        CourData ret = new CourData();
        ret.Deserialize(reader);
        return ret;
    }
}
