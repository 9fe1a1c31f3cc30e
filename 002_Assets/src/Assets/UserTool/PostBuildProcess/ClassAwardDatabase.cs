/*
 * Keeps ClassAwardData entries and builds each one from a binary reader by creating an empty
 * record and reading its fields into it.
 */
using System.IO;

#pragma warning disable 1591

/// <summary>
/// クラスで使用する称号
/// </summary>
internal sealed class ClassAwardDatabase : Database<ClassAwardDatabase, ClassAwardData>
{
    internal ClassAwardDatabase()
        : base("class_awards", 1)
    {
    }

    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        ClassAwardData ret = new ClassAwardData();
        ret.Deserialize(reader);
        return ret;
    }
}
