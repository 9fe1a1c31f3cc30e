/*
 * Keeps all TutorialTipData records and returns the first one in AllData order whose condition
 * matches, or null when none does.
 */
using System.IO;

/// <summary>
/// チュートリアルでのTipのデータベース
/// </summary>
internal sealed class TutorialTipDatabase : Database<TutorialTipDatabase, TutorialTipData>
{
    internal TutorialTipDatabase()
        : base("tutorial_tips", 1)
    {
    }

    internal static TutorialTipData GetTip(TutorialTipCondition condition)
    {
        TutorialTipData result = null;
        foreach (TutorialTipData tip in AllData)
        {
            if (tip.condition == condition)
            {
                result = tip;
                // Stopping at the first match means later tips with the same condition are never
                // returned.
                break;
            }
        }

        return result;
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        var data = new TutorialTipData();
        data.Deserialize(reader);
        return data;
    }
}
