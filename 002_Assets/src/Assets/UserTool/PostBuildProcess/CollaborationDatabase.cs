/*
 * Holds every collaboration, checks once all databases are loaded that no two shown collaborations
 * have overlapping quest periods, and supplies lists for the home screen. MakeList keeps the
 * entries whose IsValid holds and sorts them newest start first. GetHomeDisplayed walks that list.
 */
using System.Linq;

/// <summary>
/// コラボレーション情報を保持する Database です
/// </summary>
internal sealed class CollaborationDatabase : Database<CollaborationDatabase, CollaborationData>
{
    internal CollaborationDatabase()
        : base("collaborations", 1)
    {
    }

    public override void ProcessAfterAllDatabasesCreated()
    {
        base.ProcessAfterAllDatabasesCreated();

        var infoArray = AllDataToArray;
        // The outer loop stops one short because the inner loop starts at i + 1, so each pair is
        // compared once.
        for (int i = 0; i < infoArray.Length - 1; i++)
        {
            var data = infoArray[i];
            if (!data.valid.GetSystemBool()) continue;
            if (!data.displayed.GetSystemBool()) continue;

            for (int k = i + 1; k < infoArray.Length; k++)
            {
                var check = infoArray[k];
                if (!check.valid.GetSystemBool()) continue;
                if (!check.displayed.GetSystemBool()) continue;
                // Two periods count as apart only if one ends strictly before the other starts.
                // When one ends at the same instant the other starts, the pair overlaps and
                // throws.
                if (check.QuestData.limitPeriodEnd < data.QuestData.limitPeriodStart || data.QuestData.limitPeriodEnd < check.QuestData.limitPeriodStart) continue;
                throw new System.Exception("コラボレーションのホーム画面バナー表示の期間が重なっています. data=[" + data.id + ":" + data.name + "] " + data.QuestData.limit_period_start + " - " + data.QuestData.limit_period_end + ". check=[" + check.id + ":" + check.name + "] " + check.QuestData.limit_period_start + " - " + check.QuestData.limit_period_end);
            }
        }
    }

    internal static CollaborationData[] MakeList()
    {
        var list = new System.Collections.Generic.List<CollaborationData>();
        foreach (var collaboration in AllData)
        {
            if (!collaboration.IsValid) continue;

            list.Add(collaboration);
        }

        // Descending order puts the latest startAt first, which GetHomeDisplayed relies on to pick
        // the newest entry.
        var orderBy = list.OrderByDescending(data => data.startAt);
        return orderBy.ToArray();
    }

    /// <summary>
    /// 表示対象のコラボレーションのうち配布中のもの.
    /// 存在しなければ null.
    /// 複数あれば開始日が新しいもの.
    /// </summary>
    internal static CollaborationData GetHomeDisplayed()
    {
        CollaborationData result = null;
        var list = MakeList();
        foreach (var data in list)
        {
            if (!data.displayed.GetSystemBool()) continue;
            // The first entry that is displayed and whose quest is inside its limit period wins,
            // and break ends the search.
            if (!data.QuestData.IsWithinLimitPeriod) continue;
            result = data;
            break;
        }
        return result;
    }

    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        CollaborationData ret = new CollaborationData();
        ret.Deserialize(reader);
        return ret;
    }
}
