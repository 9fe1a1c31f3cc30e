/*
 * Keeps all TipData records and picks one at random for a condition. Only tips whose episode_id is
 * at most the user's current episode are eligible. MakeList filters the whole table and logs an
 * error when nothing matches, and GetTip turns that empty case into a null return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Tipのデータベース
/// </summary>
internal sealed class TipDatabase : Database<TipDatabase, TipData>
{
    internal TipDatabase()
        : base("tips", 1)
    {
    }

    /// <summary>
    /// condition と ユーザーのエピソード進行を条件に該当するTipを集める
    /// </summary>
    /// <param name="condition">表示条件</param>
    /// <param name="episode_id">ユーザーのエピソード</param>
    private static List<TipData> MakeList(TipCondition condition, int episode_id)
    {
        var result = new List<TipData>();

        foreach (TipData tip in AllData)
        {
            if (tip.condition == condition)
            {
                // A tip qualifies once the user has reached its episode; for example, a tip with
                // episode_id 5 is offered to a user on episode 5 or later.
                if (tip.episode_id <= episode_id)
                {
                    result.Add(tip);
                }
            }
        }

        if (result.Count <= 0)
        {
            HDebug.LogError("TipDatabase.MakeList not found condition=" + condition + " episode_id=" + episode_id);
        }

        return result;
    }

    /// <summary>
    /// Tipのランダムで取ってくる
    /// </summary>
    internal static TipData GetTip(TipCondition condition)
    {
        UserData user_data = GameManager.UserData.ReferenceValue;

        List<TipData> tip_list = MakeList(condition, user_data.episode_id);

        if (tip_list.Count <= 0)
        {
            return null;
        }

        // The int overload of Range excludes its upper bound, so with 3 matches the index is 0, 1
        // or 2, each equally likely.
        int random_index = UnityEngine.Random.Range(0, tip_list.Count);

        return tip_list[random_index];
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        var data = new TipData();
        data.Deserialize(reader);
        return data;
    }
}
