/*
 * One guild-invitation board entry. Once the id fields are filled, AfterSetup looks up the
 * category and policy records in their databases by id; these two fields are NonSerialized, so
 * they are rebuilt rather than stored.
 */
using System;

[Serializable]
internal class GuildInvitationBoardMessageData : DataBasis
{
	internal int id;
	internal int guild_id;
	internal string guild_name = string.Empty;
	internal int guild_level;
	internal string leader_char_name = string.Empty;
	internal int guild_member_num;
	internal int guild_category_id;
	internal int guild_policy_id;
	internal string message = string.Empty;
	internal UnixTimeForServer created_at = new UnixTimeForServer();
	[NonSerialized]
	internal GuildCategoryData categoryData;
	[NonSerialized]
	internal GuildPolicyData policyData;

	public GuildInvitationBoardMessageData()
	{
	}

	public override void AfterSetup()
	{
		this.categoryData = Database<GuildCategoryDatabase, GuildCategoryData>.Get(this.guild_category_id);
		this.policyData = Database<GuildPolicyDatabase, GuildPolicyData>.Get(this.guild_policy_id);
	}
}
