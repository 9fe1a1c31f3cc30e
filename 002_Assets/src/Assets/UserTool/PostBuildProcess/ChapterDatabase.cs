/*
 * Stores ChapterData records, builds each one from a binary reader in Create, and finds a chapter
 * by its number rather than by its id.
 */
#pragma warning disable 1591

/// <summary>
/// 章情報を保持する Database です
/// </summary>
internal sealed class ChapterDatabase : Database<ChapterDatabase, ChapterData>
{
    internal ChapterDatabase()
        : base("chapters", 1)
    {
    }

    public override void AfterSetup()
    {
    }

    internal static ChapterData GetDataFromChapterNumber(int chapterNumber)
    {
        ChapterData ret = null;
        // The scan does not stop at a match, so with duplicate chapter numbers the last one in
        // AllData wins. No match returns null.
        foreach (ChapterData chapterData in AllData)
        {
            if (chapterData.chapter_number == chapterNumber)
            {
                ret = chapterData;
            }
        }
        return ret;
    }

    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        ChapterData ret = new ChapterData();
        ret.Deserialize(reader);
        return ret;
    }
}
