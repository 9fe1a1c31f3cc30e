/*
 * Registers campaign rows under the table name login_bonus_campaigns and builds each row through
 * the binary Deserialize. GetData walks AllData in order and returns the first row whose id
 * matches, or null when none does.
 */
using UnityEngine;


sealed class LoginBonusCampaignDatabase : Database<LoginBonusCampaignDatabase, LoginBonusCampaignData>
{
	internal LoginBonusCampaignDatabase() : base(
		"login_bonus_campaigns", 1)
	{
	}

	static internal LoginBonusCampaignData GetData(int campaign_id)
	{
		foreach(var data in LoginBonusCampaignDatabase.AllData)
		{
			if(data.id == campaign_id)
			{
				return data;
			}
		}
		return null;
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var master = new LoginBonusCampaignData();
		master.Deserialize(reader);
		return master;
	}
}
