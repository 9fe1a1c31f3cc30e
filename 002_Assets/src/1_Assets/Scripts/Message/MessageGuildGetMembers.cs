/*
 * Fetches guild members and ranks the joined ones by contribution. It keeps the members whose
 * state reports joined and sorts them by total_guild_point from high to low. It then writes a
 * dense rank into each kept member's contributeRank. Members who are not joined get no rank here.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageGuildGetMembers : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/get_members";

	internal MessageGuildGetMembers(FinishedCallback onFinished)
		: base(onFinished)
	{
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
		_Log.W("MessageGuildGetMembers.ReflectedGame() S");

		MessageRecieveData recvData = this.RecieveData as MessageRecieveData;

		// 所属メンバーのみ抽出
		List<GuildUserData> joinMembers = new List<GuildUserData>();
		foreach(GuildUserData userData in recvData.members)
		{
			if(userData.memberData.state.IsJoin())
			{
				joinMembers.Add(userData);
			}
		}

		// ギルドの寄与度で降順ソート
		joinMembers.Sort(
			(GuildUserData userData1, GuildUserData userData2) => 
			{
				// Equal totals return 0. List.Sort is not stable, so tied members may come out in
				// any order.
				int ret = 0;
				long value1 = userData1.memberData.total_guild_point;
				long value2 = userData2.memberData.total_guild_point;
				
				if(value1 < value2) ret = 1;		// 寄与度が小さい方を後ろに
				else if(value1 > value2) ret = -1;	// 寄与度が大きい方を前に
				
				return ret;
			});

		// 寄与度の順位付け
		// 寄与度が同じ場合同じ順位にし、次の寄与度と差が付いた場合加算する。
		int rank = 0;
		// Starting below any non-negative total makes the first member open rank 1. Equal totals
		// share a rank, and each lower total adds one: totals 500, 300, 300, 100 give ranks 1, 2,
		// 2, 3.
		long beforeContribute = -1L;
		foreach(GuildUserData guildUserData in joinMembers)
		{
			if(beforeContribute != guildUserData.memberData.total_guild_point)
			{
				beforeContribute = guildUserData.memberData.total_guild_point;
				rank++;
			}
			guildUserData.memberData.contributeRank = rank;
		}

		_Log.W("MessageGuildGetMembers.ReflectedGame() E");
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	List<GuildUserData> members;
	}
}
