// GuildLogData, GuildRankingData, GuildBoardMessageData, GuildRecruitingMessageData (missing from the first commit,
// written from their callers): the lines of guild/get_log_histories ("histories"), guild/get_ranking ("guilds"),
// guild_board/get_messages ("messages") and guild/get_recruiting_messages ("guilds"). Only the fields the callers
// read or set are here (the guild screens' records that would read more are missing as well).
using System;

/// <summary>
/// ギルドのログ 1 件
/// </summary>
[Serializable]
internal class GuildLogData : DataBasis
{
}

/// <summary>
/// ギルドランキングの 1 行
/// </summary>
[Serializable]
internal class GuildRankingData : DataBasis
{
}

/// <summary>
/// ギルド掲示板のメッセージ（res_id: 返信なら 1）
/// </summary>
[Serializable]
internal class GuildBoardMessageData : DataBasis
{
	internal long id;
	internal int res_id;
	internal int user_id;
	internal string char_name;
	internal string message;
}

/// <summary>
/// ギルドの募集案内（募集掲示板の 1 件）
/// </summary>
[Serializable]
internal class GuildRecruitingMessageData : DataBasis
{
	internal int id;
}
