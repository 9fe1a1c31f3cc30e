/*
 * Keeps EpisodeData records and, once every database exists, looks up the mission each episode
 * requires.
 */
#pragma warning disable 1591

using System.IO;

/// <summary>
/// エピソードを管理する Database です
/// A database class to maintain "Episode"
/// </summary>
internal sealed class EpisodeDatabase : Database<EpisodeDatabase, EpisodeData>
{
    internal EpisodeDatabase()
        : base("episodes", 1, "current_episode_id")
    {
    }

    public override void AfterSetup()
    {
    }

    public override void ProcessAfterAllDatabasesCreated()
    {
        base.ProcessAfterAllDatabasesCreated();

        foreach (EpisodeData episodeData in AllData)
        {
            // Episodes whose require_mission_id equals INVALID_ID need no mission and are skipped.
            // The result of Get is not kept; only the lookup is made.
            if (episodeData.require_mission_id != GlobalDefinition.INVALID_ID)
            {
                MissionDatabase.Get(episodeData.require_mission_id);
            }
        }
    }

    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        EpisodeData ret = new EpisodeData();
        ret.Deserialize(reader);
        return ret;
    }
}
