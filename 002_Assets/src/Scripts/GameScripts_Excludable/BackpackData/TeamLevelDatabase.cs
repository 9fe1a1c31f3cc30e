/*
 * Holds TeamLevelData rows under "team_levels" and finds one by level.
 */
using System.IO;

internal sealed class TeamLevelDatabase : Database<TeamLevelDatabase, TeamLevelData>
{
    internal TeamLevelDatabase()
        : base("team_levels", 1)
    {
    }

    /// <summary>
    /// Linear scan returning the first row with the given level, or null without logging, unlike
    /// RaidLevelDatabase.GetFromGroupLv.
    /// </summary>
    internal static TeamLevelData GetFromLv(int level)
    {
        TeamLevelData result = null;

        foreach (TeamLevelData data in TeamLevelDatabase.AllData)
        {
            if (data.level == level)
            {
                result = data;
                break;
            }
        }

        return result;
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        TeamLevelData tlData = new TeamLevelData();
        tlData.Deserialize(reader);
        return tlData;
    }
}
