/*
 * Holds RaidJobData rows under the table name "raid_jobs" and adds two linear searches over
 * AllData. Each search returns the first matching job in AllData order, or null when nothing
 * matches.
 */
using System.IO;

internal sealed class RaidJobDatabase : Database<RaidJobDatabase, RaidJobData>
{
    internal RaidJobDatabase()
        : base("raid_jobs", 1)
    {
    }



    /// <summary>
    /// Returns the job record itself, not an id: the first one with abilityId in any of its three
    /// ability slots.
    /// </summary>
    internal static RaidJobData GetJobId(int abilityId)
    {
        RaidJobData result = null;

        foreach (var job in AllData)
        {
            if (job.ability_id_1 == abilityId || job.ability_id_2 == abilityId || job.ability_id_3 == abilityId)
            {
                result = job;
                break;
            }
        }
        return result;
    }

    internal static RaidJobData GetChangeJob(int itemId)
    {
        RaidJobData result = null;

        foreach (var job in AllData)
        {
            if (job.change_item_id_1 == itemId || job.change_item_id_2 == itemId)
            {
                result = job;
                break;
            }
        }
        return result;
    }



    internal override DatabaseData Create(BinaryReader reader)
    {
        RaidJobData spJobData = new RaidJobData();
        spJobData.Deserialize(reader);
        return spJobData;
    }
}
