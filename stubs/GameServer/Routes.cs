// Part of the game server stand-in: the routes whose reply is worked out from the request and what the server
// keeps (the users' class points and the term rankings' results, the guilds, their members, info and log, the decision's period, item synthesis and reinforcement from the user's recipes and items (a failed synthesis's materials recovered once), items used, the item and ability boxes extended (by an item or crystals), items sold, the users' decks, the raid team's members and board, the events the user has seen, the quests reported with their rewards and history), not only from the caller's own record.
// Each fills the reply fields it knows; Replies fills the rest as for every message.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

internal sealed class Routes
{
	// GuildState (002_Assets): FreeRequest = 0, JoinIn = 4
	private const int GUILD_STATE_FREE_REQUEST = 0;
	private const int GUILD_STATE_JOIN_IN = 4;
	// 団長の肩書き (guild_titles の行, MenuRecordGuildMember が団長に出す)
	private const int LEADER_TITLE_ID = 1;
	// SystemItemDatabase.ID_GILL
	private const int GILL_ITEM_ID = 2;
	// 部を作るのに要るレベルとギル (GuildContent.GuildCreateNeedLv, GuildCreateNeedGil)
	private const int GUILD_CREATE_NEED_LV = 10;
	private const int GUILD_CREATE_NEED_GILL = 10000;
	// MessageResultCode (002_Assets): Guild_Not_Found = 902, Guild_Not_Exist_Guild_Manage = 912
	private const int GUILD_NOT_FOUND = 902;
	private const int GUILD_NOT_EXIST_GUILD_MANAGE = 912;
	// ItemCategory (002_Assets): Equippable = 3
	private const int ITEM_CATEGORY_EQUIPPABLE = 3;

	// QuestAcceptStatus (002_Assets): Completed = 4
	private const int QUEST_ACCEPT_STATUS_COMPLETED = 4;

	// DecisionState (002_Assets): OutsidePeriod = 1, Accept = 3
	private const int DECISION_STATE_OUTSIDE_PERIOD = 1;
	private const int DECISION_STATE_ACCEPT = 3;

	private readonly Users users;
	private readonly Replies replies;
	// マスターデータの行 (名前 -> 列名 -> 値)
	private readonly Func<string, List<Dictionary<string, string>>> rows;

	// ギルド: id -> フィールド
	private readonly Dictionary<int, Dictionary<string, JsonNode>> guilds = new Dictionary<int, Dictionary<string, JsonNode>>();
	// ユーザー id -> ギルドでの状態 (GuildMemberData のフィールド)
	private readonly Dictionary<int, Dictionary<string, JsonNode>> members = new Dictionary<int, Dictionary<string, JsonNode>>();
	private int lastGuildId;
	// ギルド id -> 活動ログ (古い順)
	private readonly Dictionary<int, List<Dictionary<string, JsonNode>>> guildLogs = new Dictionary<int, List<Dictionary<string, JsonNode>>>();
	// レイドの小隊番号 -> 掲示板の書き込み (古い順)
	private readonly Dictionary<long, List<Dictionary<string, JsonNode>>> teamBoards = new Dictionary<long, List<Dictionary<string, JsonNode>>>();
	private readonly Random random = new Random();

	internal Routes(Users users, Replies replies, Func<string, List<Dictionary<string, string>>> rows)
	{
		this.users = users;
		this.replies = replies;
		this.rows = rows;
	}

	/// <summary>この要求の処理. 結果コードを返す (0 = 成功)</summary>
	internal int Answer(string route, JsonObject posted, NameValueCollection query, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		if (record == null)
		{
			return Program.RESULT_SUCCESS;
		}
		int userId = (int)record["id"];
		switch (route)
		{
			case "quest/save_status":
				// 済んだ (見終えた) イベント: ユーザーのイベントの状態 (user_events) に残し、返答の user_event に
				if (Number(posted, "cleared_event_id") > 0)
				{
					JsonArray events = record.TryGetValue("user_events", out JsonNode kept) && kept is JsonArray list ? list : new JsonArray();
					record["user_events"] = events;
					var cleared = new JsonObject { ["event_id"] = Number(posted, "cleared_event_id"), ["cleared_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["result"] = Number(posted, "event_result") };
					events.Remove(events.OfType<JsonObject>().FirstOrDefault(e => Number(e, "event_id") == Number(cleared, "event_id")));
					events.Add(cleared);
					reply["user_event"] = cleared.DeepClone();
				}
				else
				{
					// no event cleared by this call: none sent (a blank one names event 0)
					reply["user_event"] = null;
				}
				// 受注・報告したクエスト: その状態をユーザーのクエスト (user_quests) に残し、返答の user_quest に
				if (posted?["update_quest"] is JsonObject quest)
				{
					JsonArray quests = record.TryGetValue("user_quests", out JsonNode had) && had is JsonArray held ? held : new JsonArray();
					record["user_quests"] = quests;
					quests.Remove(quests.OfType<JsonObject>().FirstOrDefault(q => Number(q, "quest_id") == Number(quest, "quest_id")));
					// 報告したクエストはクリア回数を 1 増やす
					bool reported = Number(quest, "accept_status") == QUEST_ACCEPT_STATUS_COMPLETED;
					quest["cleared_count"] = Number(quest, "cleared_count") + (reported ? 1 : 0);
					JsonObject status = this.replies.Build(this.replies.GameAssembly.GetType("QuestStatusDataForServer"), quest.ToDictionary(p => p.Key, p => p.Value));
					quests.Add(status);
					reply["user_quest"] = status.DeepClone();
					// (a history only for a reported quest)
					reply["user_quest_history"] = reported ? ReportQuest(route, status, record, reply) : null;
				}
				// no quest or NPC changed by this call: none sent (a blank one names quest/NPC 0, which no master holds)
				if (!(posted?["update_quest"] is JsonObject))
				{
					reply["user_quest"] = null;
					reply["user_quest_history"] = null;
				}
				if (Number(posted, "talked_npc_id") <= 0)
				{
					reply["user_npc_status"] = null;
				}
				break;
			case "class_point_ranking/get_total":
				reply["members"] = Page(RankedByClassPoint().Select((user, i) => RankingEntry(route, user, i + 1, Number(user, "class_point"))), query);
				break;
			case "class_point_ranking/get_rank":
				reply["rank"] = RankedByClassPoint().ToList().IndexOf(record) + 1;
				break;
			case "user/get_user_profile":
				// プロフィールのクラス順位: クラスポイントランキング (class_point_ranking/get_rank) でのその人の順位
				reply["user"]["class_point_rank"] = RankedByClassPoint().ToList().IndexOf(this.users.ById((int)Number((JsonObject)reply["user"], "id"))) + 1;
				break;
			case "term_ranking/get_rank":
				// 聞かれた (無ければいまの) 期間に得たクラスポイントの順位
				reply["rank"] = RankedInTerm(this.users.All, AskedTerm(query)).IndexOf(record) + 1;
				reply["members"] = Page(RankedInTerm(this.users.All, AskedTerm(query)).Select((user, i) => RankingEntry(route, user, i + 1, TermPoint(user, AskedTerm(query)))), query);
				break;
			case "term_ranking/get_team_rank":
				// 小隊の順位: 隊員がその期間に得たクラスポイントの合計
				reply["team_number"] = Number(record, "team_number");
				reply["rank"] = RankedTeams(AskedTerm(query)).IndexOf(Number(record, "team_number")) + 1;
				reply["teams"] = Page(RankedTeams(AskedTerm(query)).Select((team, i) => this.replies.Build(ElementType(route, "teams"), new Dictionary<string, JsonNode>
				{
					["rank"] = i + 1,
					["team_number"] = team,
					["class_point"] = this.users.All.Where(u => Number(u, "team_number") == team).Sum(u => TermPoint(u, AskedTerm(query))),
				})), query);
				break;
			case "term_ranking/get_rank_in_team":
				TeamRanking(route, record, query, reply);
				break;
			case "user/receive_bonus":
				reply["term_ranking_awards"] = TermRankingAwards(record);
				break;
			case "guild/create_guild":
				return CreateGuild(userId, posted, record, reply);
			case "guild/get_state":
				GetState(route, userId, reply);
				break;
			case "guild/get_members":
				GetMembers(route, userId, reply);
				break;
			case "guild/get_recruiting_messages":
				reply["guilds"] = Page(this.guilds.Values.Select(g => RecruitingMessage(route, g)), query);
				break;
			case "guild/propose":
				Propose(userId, posted);
				break;
			case "guild/update_guild_info":
				UpdateGuildInfo(route, userId, posted, reply);
				break;
			case "guild/supply_to_guild":
				return SupplyToGuild(route, userId, posted, record, reply);
			case "guild/accept":
			case "guild/decline":
				return AnswerProposal(route, userId, posted);
			case "guild/remove_member":
				return RemoveMember(userId, posted);
			case "guild/cancel":
				return Cancel(userId);
			case "guild/close_guild":
				return CloseGuild(userId);
			case "guild/change_user_title":
				return ChangeUserTitle(userId, posted);
			case "guild/get_log_histories":
				reply["histories"] = GuildLog(route, userId, query);
				break;
			case "synthesis/produce_item":
				return ProduceItem(route, posted, record, reply);
			case "synthesis/recover_material_items":
				return RecoverMaterialItems(route, posted, record, reply);
			case "reinforce/reinforce_item_exp":
				return ReinforceItemExp(route, posted, record, reply);
			case "recovery/recover_action_point":
				return RecoverActionPoint(route, posted, record, reply);
			case "item/extend_item_box":
				return ExtendBox(route, "ITEM", posted, record, reply);
			case "ability/extend_ability_box":
				return ExtendBox(route, "ABILITY", posted, record, reply);
			case "item/sell_item":
				SellItems(route, posted, record, reply);
				break;
			case "deck/save_user_deck":
				SaveDeck(posted, record);
				break;
			case "raid/get_status":
			case "raid/get_status_get_candidates":
			case "raid/get_members":
				if (route != "raid/get_members")
				{
					RaidInPeriod(reply, record);
					reply["messages"] = TeamBoard(route, record, posted, query);
				}
				// (battled_at: the member's last raid battle, none: null)
				reply["team_members"] = new JsonArray(TeamMembers(record).Select(u => (JsonNode)this.replies.Build(ElementType(route, "team_members"), new Dictionary<string, JsonNode>(u) { ["user_id"] = u["id"].DeepClone(), ["battled_at"] = u.GetValueOrDefault("battled_at")?.DeepClone() })).ToArray());
				break;
			case "raid/get_companies_profile_begin_transaction":
				// レイドの開始: 期間中のレイドを, 選んだ難易度 (difficulty 1..3) のユーザーのレベル (始めはレイドの start_level_*) で
				RaidInPeriod(reply, null);
				string level = new[] { "start_level_low", "start_level_middle", "start_level_high" }[Math.Max(1, Math.Min(3, (int)Number(posted, "difficulty"))) - 1];
				reply["raid_level"] = Cell(this.rows("raids").FirstOrDefault(r => r["id"] == reply["raid_id"]?.ToString()), level);
				break;
			case "team_board/get_messages":
				reply["messages"] = TeamBoard(route, record, posted, query);
				break;
			case "team_board/post_message":
				PostTeamBoard(record, posted);
				break;
			case "decision/get_status":
				// 受付中: 期間内の決断 (decisions) があるとき. 投票はまだ誰もしていない (投票を送る画面が無い)
				reply["decision_state"] = this.rows("decisions").Any(IsOpen) ? DECISION_STATE_ACCEPT : DECISION_STATE_OUTSIDE_PERIOD;
				reply["vote_counts"] = new JsonObject();
				break;
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>ゲームの MessageResultCode の名前の値</summary>
	private int Code(string name)
	{
		return Convert.ToInt32(Enum.Parse(this.replies.GameAssembly.GetType("MessageResultCode"), name));
	}

	/// <summary>
	/// 報告したクエストの報酬 (quest_awards の消費アイテム) を所持数に足して返答の user_consumable_item_stacks に入れ,
	/// クリアの履歴をユーザーの履歴 (user_quest_histories) に残して返す
	/// </summary>
	private JsonObject ReportQuest(string route, JsonObject quest, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		JsonArray owned = Owned(record, "user_consumable_item_stacks");
		var stacks = new JsonArray();
		foreach (Dictionary<string, string> award in this.rows("quest_awards").Where(r => r["quest_id"] == Number(quest, "quest_id").ToString()))
		{
			JsonObject stack = owned.OfType<JsonObject>().FirstOrDefault(s => Number(s, "item_id") == Cell(award, "item_id"));
			if (stack == null)
			{
				stack = this.replies.Build(ElementType(route, "user_consumable_item_stacks"), new Dictionary<string, JsonNode> { ["id"] = Program.NextId(owned), ["item_id"] = Cell(award, "item_id"), ["item_count"] = 0, ["removed_at"] = null, ["use_limit_at"] = null });
				owned.Add(stack);
			}
			stack["item_count"] = Number(stack, "item_count") + Cell(award, "amount");
			stacks.Add(stack.DeepClone());
		}
		reply["user_consumable_item_stacks"] = stacks;
		JsonArray histories = Owned(record, "user_quest_histories");
		JsonObject history = this.replies.Build(FieldType(route, "user_quest_history"), new Dictionary<string, JsonNode>
		{
			["id"] = histories.Count + 1,
			["quest_id"] = Number(quest, "quest_id"),
			["order_npc_id"] = Number(quest, "order_npc_id"),
			["cleared_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
		});
		histories.Add(history);
		return (JsonObject)history.DeepClone();
	}

	// ---- ranking ----

	private IEnumerable<Dictionary<string, JsonNode>> RankedByClassPoint()
	{
		return this.users.All.OrderByDescending(u => Number(u, "class_point")).ThenBy(u => Number(u, "id"));
	}

	private JsonObject RankingEntry(string route, Dictionary<string, JsonNode> user, int rank, long point)
	{
		Type entry = ElementType(route, "members");
		var values = new Dictionary<string, JsonNode>();
		values["rank"] = rank;
		values["class_point"] = point;
		JsonObject json = this.replies.Build(entry, values);
		json["user"] = this.replies.Build(entry.GetField("user", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FieldType, user);
		return json;
	}

	/// <summary>小隊 (team_number 1 以上) を隊員が期間ランキングの行 term の期間に得たクラスポイントの合計の多い順に</summary>
	private List<long> RankedTeams(Dictionary<string, string> term)
	{
		return this.users.All.Where(u => Number(u, "team_number") > 0).GroupBy(u => Number(u, "team_number"))
			.OrderByDescending(g => g.Sum(u => TermPoint(u, term))).ThenBy(g => g.Key).Select(g => g.Key).ToList();
	}

	/// <summary>期間ランキングの行: クエリの term_ranking_id のもの, 無ければいま期間中のもの</summary>
	private Dictionary<string, string> AskedTerm(NameValueCollection query)
	{
		return this.rows("term_rankings").FirstOrDefault(t => t["id"] == query["term_ranking_id"]) ?? this.rows("term_rankings").FirstOrDefault(t => !IsBefore(t["start_at"]) && IsBefore(t["end_at"]));
	}

	/// <summary>ユーザーが期間ランキングの行 term の期間 (start_at から end_at まで) に得たクラスポイント (Missions.cs の class_point_history)</summary>
	internal static long TermPoint(Dictionary<string, JsonNode> user, Dictionary<string, string> term)
	{
		JsonNode node;
		return (user.TryGetValue("class_point_history", out node) && node is JsonArray history ? history : new JsonArray()).OfType<JsonObject>()
			.Where(h => Number(h, "at") >= UnixTime(term["start_at"]) && Number(h, "at") < UnixTime(term["end_at"])).Sum(h => Number(h, "point"));
	}

	/// <summary>期間ランキングの順位 (期間ランキングのルート, その結果, ミッションとレイドの結果の順位): 期間に得たクラスポイント (TermPoint) の多い順, 同じなら id 順; record のは less を引いて数える</summary>
	internal static List<Dictionary<string, JsonNode>> RankedInTerm(IEnumerable<Dictionary<string, JsonNode>> users, Dictionary<string, string> term, Dictionary<string, JsonNode> record = null, long less = 0)
	{
		return users.OrderByDescending(u => TermPoint(u, term) - (u == record ? less : 0)).ThenBy(u => Number(u, "id")).ToList();
	}

	/// <summary>小隊内の順位 (team_number の指定が無ければ自分の小隊); 小隊に入っていなければ TEAM_NOT_JOINED</summary>
	private void TeamRanking(string route, Dictionary<string, JsonNode> record, NameValueCollection query, JsonObject reply)
	{
		long team;
		if (!long.TryParse(query["team_number"], out team))
		{
			team = Number(record, "team_number");
		}
		if (team <= 0)
		{
			reply["result_code"] = Convert.ToInt32(Enum.Parse(this.replies.ReceiveType(route).Assembly.GetType("MessageResultCode"), "TEAM_NOT_JOINED"));
			return;
		}
		Type entry = ElementType(route, "members");
		reply["team_number"] = team;
		reply["members"] = new JsonArray(RankedInTerm(this.users.All, AskedTerm(query)).Where(u => Number(u, "team_number") == team).Select((user, i) =>
		{
			JsonObject json = this.replies.Build(entry, new Dictionary<string, JsonNode> { ["rank_in_team"] = i + 1, ["class_point"] = TermPoint(user, AskedTerm(query)) });
			json["user"] = this.replies.Build(entry.GetField("user", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FieldType, user);
			return (JsonNode)json;
		}).ToArray());
	}

	/// <summary>
	/// 終わった期間ランキング (term_rankings の end_at 過ぎ) の結果: その期間にクラスポイントを得た (参加した) ユーザーに 1 回だけ、
	/// その期間に得たクラスポイント、順位 (全体、小隊内) と小隊の順位 (小隊のクラスポイント合計).
	/// </summary>
	private JsonArray TermRankingAwards(Dictionary<string, JsonNode> record)
	{
		var awards = new JsonArray();
		JsonNode node;
		JsonArray given = record.TryGetValue("term_rankings_awarded", out node) && node is JsonArray list ? list : new JsonArray();
		record["term_rankings_awarded"] = given;
		long team = Number(record, "team_number");
		foreach (Dictionary<string, string> term in this.rows("term_rankings").Where(t => !IsBefore(t["end_at"])))
		{
			int id = int.Parse(term["id"]);
			// その期間 (start_at から end_at まで) に得たクラスポイント
			long points = TermPoint(record, term);
			if (points <= 0 || given.Any(g => (int)g == id))
			{
				continue;
			}
			given.Add(id);
			awards.Add(new JsonObject
			{
				["term_ranking_id"] = id,
				["class_point"] = points,
				["rank"] = RankedInTerm(this.users.All, term).IndexOf(record) + 1,
				["team_number"] = team,
				["team_rank"] = RankedTeams(term).IndexOf(team) + 1,
				["rank_in_team"] = RankedInTerm(this.users.All, term).Where(u => Number(u, "team_number") == team).ToList().IndexOf(record) + 1,
				["rank_award_flag"] = false,
				["team_rank_award_flag"] = false,
				["rank_in_team_award_flag"] = false,
			});
		}
		return awards;
	}

	// ---- guild ----

	/// <summary>部を作る: レベル GUILD_CREATE_NEED_LV 以上のユーザーから GUILD_CREATE_NEED_GILL を取る</summary>
	private int CreateGuild(int userId, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		if (Number(record, "level") < GUILD_CREATE_NEED_LV)
		{
			return Code("GUILD_CREATTION_NOT_ENOUGH_USER_LEVEL");
		}
		if (Number(record, "gill") < GUILD_CREATE_NEED_GILL)
		{
			return Code("SHORTAGE_GILL");
		}
		record["gill"] = Number(record, "gill") - GUILD_CREATE_NEED_GILL;
		int id = ++this.lastGuildId;
		var guild = new Dictionary<string, JsonNode>();
		guild["id"] = id;
		guild["name"] = Text(posted, "name");
		guild["category_id"] = Number(posted, "category_id");
		guild["policy_id"] = Number(posted, "policy_id");
		guild["guild_level"] = 1;
		guild["member_count"] = 1;
		guild["introduction_comment"] = Text(posted, "introduction_comment");
		guild["principal_comment"] = Text(posted, "principal_comment");
		this.guilds[id] = guild;

		var member = new Dictionary<string, JsonNode>();
		member["user_id"] = userId;
		member["guild_id"] = id;
		member["guild_title_id"] = LEADER_TITLE_ID;
		member["state"] = GUILD_STATE_JOIN_IN;
		member["leader"] = 1;
		member["proposed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		this.members[userId] = member;
		reply["guild"] = this.replies.Build(FieldType("guild/create_guild", "guild"), guild);
		AddGuildLog(id, "「" + Text(posted, "name") + "」部ができました");
		return Program.RESULT_SUCCESS;
	}

	/// <summary>団長が自分の部への入部申請に答える: accept でその人は部員に (最大人数まで), decline で申請を消す</summary>
	private int AnswerProposal(string route, int userId, JsonObject posted)
	{
		Dictionary<string, JsonNode> mine;
		Dictionary<string, JsonNode> proposer;
		int proposerId = (int)Number(posted, "user_id");
		if (!this.members.TryGetValue(userId, out mine) || Number(mine, "state") != GUILD_STATE_JOIN_IN || Number(mine, "leader") != 1)
		{
			return Code("MISSING_GUILD_RIGHT");
		}
		if (!this.members.TryGetValue(proposerId, out proposer) || Number(proposer, "guild_id") != Number(mine, "guild_id") || Number(proposer, "state") != GUILD_STATE_FREE_REQUEST)
		{
			return Code("NOT_PROPOSING_GUILD");
		}
		Dictionary<string, JsonNode> guild = this.guilds[(int)Number(mine, "guild_id")];
		if (route == "guild/decline")
		{
			this.members.Remove(proposerId);
			return Program.RESULT_SUCCESS;
		}
		if (Number(guild, "member_count") >= MemberMax(guild))
		{
			return Code("GUILD_MAX_MEMBER_COUNT_EXCEEDED");
		}
		proposer["state"] = GUILD_STATE_JOIN_IN;
		guild["member_count"] = Number(guild, "member_count") + 1;
		JsonNode name;
		this.users.ById(proposerId).TryGetValue("char_name", out name);
		AddGuildLog((int)Number(guild, "id"), "「" + name + "」が入部しました");
		return Program.RESULT_SUCCESS;
	}

	/// <summary>団長が部員を除名する: その人は部に入っていない状態に戻り, 部員数が一人減る</summary>
	private int RemoveMember(int userId, JsonObject posted)
	{
		Dictionary<string, JsonNode> mine;
		Dictionary<string, JsonNode> member;
		int memberId = (int)Number(posted, "user_id");
		if (!this.members.TryGetValue(userId, out mine) || Number(mine, "state") != GUILD_STATE_JOIN_IN || Number(mine, "leader") != 1)
		{
			return Code("MISSING_GUILD_RIGHT");
		}
		if (!this.members.TryGetValue(memberId, out member) || Number(member, "guild_id") != Number(mine, "guild_id") || Number(member, "state") != GUILD_STATE_JOIN_IN)
		{
			return Code("NOT_JOINED_GUILD");
		}
		return Leave(memberId, member);
	}

	/// <summary>部員が自分で退部する (団長は退部できない)</summary>
	private int Cancel(int userId)
	{
		Dictionary<string, JsonNode> mine;
		if (!this.members.TryGetValue(userId, out mine) || Number(mine, "state") != GUILD_STATE_JOIN_IN)
		{
			return Code("NOT_JOINED_GUILD");
		}
		if (Number(mine, "leader") == 1)
		{
			return Code("LEADER_NOT_ALLOWED_LEAVE_GUILD");
		}
		return Leave(userId, mine);
	}

	/// <summary>部員がその部を抜ける: 部に入っていない状態に戻り, 部員数が一人減り, 部のログに残る</summary>
	private int Leave(int memberId, Dictionary<string, JsonNode> member)
	{
		this.members.Remove(memberId);
		Dictionary<string, JsonNode> guild = this.guilds[(int)Number(member, "guild_id")];
		guild["member_count"] = Number(guild, "member_count") - 1;
		JsonNode name;
		this.users.ById(memberId).TryGetValue("char_name", out name);
		AddGuildLog((int)Number(guild, "id"), "「" + name + "」が退部しました");
		return Program.RESULT_SUCCESS;
	}

	/// <summary>団長が部を廃部にする: 部員も入部を申し込んだ人も部に入っていない状態に戻り, 部は一覧から消える</summary>
	private int CloseGuild(int userId)
	{
		Dictionary<string, JsonNode> mine;
		if (!this.members.TryGetValue(userId, out mine) || Number(mine, "state") != GUILD_STATE_JOIN_IN || Number(mine, "leader") != 1)
		{
			return Code("MISSING_GUILD_RIGHT");
		}
		int guildId = (int)Number(mine, "guild_id");
		foreach (int memberId in this.members.Where(m => Number(m.Value, "guild_id") == guildId).Select(m => m.Key).ToList())
		{
			this.members.Remove(memberId);
		}
		this.guilds.Remove(guildId);
		this.guildLogs.Remove(guildId);
		return Program.RESULT_SUCCESS;
	}

	/// <summary>団長が自分の部の部員の肩書きを変える (GuildMemberData.title_id: 書かれた肩書き)</summary>
	private int ChangeUserTitle(int userId, JsonObject posted)
	{
		Dictionary<string, JsonNode> mine;
		Dictionary<string, JsonNode> member;
		if (!this.members.TryGetValue(userId, out mine) || Number(mine, "state") != GUILD_STATE_JOIN_IN || Number(mine, "leader") != 1)
		{
			return Code("MISSING_GUILD_RIGHT");
		}
		if (!this.members.TryGetValue((int)Number(posted, "user_id"), out member) || Number(member, "guild_id") != Number(mine, "guild_id") || Number(member, "state") != GUILD_STATE_JOIN_IN)
		{
			return Code("NOT_JOINED_GUILD");
		}
		member["title_id"] = Text(posted, "title_id");
		return Program.RESULT_SUCCESS;
	}

	/// <summary>部の最大人数: その部のレベルを超える最初の guild_levels の行 (GuildLevelDatabase.GetDataFromLevel)</summary>
	private long MemberMax(Dictionary<string, JsonNode> guild)
	{
		return Cell(this.rows("guild_levels").First(l => Number(guild, "guild_level") < Cell(l, "level")), "max_member_num");
	}

	/// <summary>団長はギルドの名前・分野・方針・紹介文・心得を変え、誰でも自分の肩書きを変える</summary>
	private void UpdateGuildInfo(string route, int userId, JsonObject posted, JsonObject reply)
	{
		Dictionary<string, JsonNode> member;
		Dictionary<string, JsonNode> guild;
		if (!this.members.TryGetValue(userId, out member) || Number(member, "state") != GUILD_STATE_JOIN_IN
			|| !this.guilds.TryGetValue((int)Number(member, "guild_id"), out guild))
		{
			reply["update_guild_info_result_code"] = GUILD_NOT_FOUND;
			reply["change_user_title_result_code"] = GUILD_NOT_FOUND;
			return;
		}
		if (Number(member, "leader") == 1)
		{
			foreach (string key in new[] { "name", "introduction_comment", "principal_comment" })
			{
				guild[key] = Text(posted, key);
			}
			guild["category_id"] = Number(posted, "category_id");
			guild["policy_id"] = Number(posted, "policy_id");
			AddGuildLog((int)Number(guild, "id"), "部の情報が「" + Text(posted, "name") + "」に変わりました");
		}
		else
		{
			reply["update_guild_info_result_code"] = GUILD_NOT_EXIST_GUILD_MANAGE;
		}
		member["title_id"] = Text(posted, "title");
		reply["guild"] = this.replies.Build(FieldType(route, "guild"), guild);
	}

	/// <summary>
	/// 部への寄贈: ギル (システムアイテム 2) か持ち物を count だけ引き, guild_points の行の 1 つあたりの分を部のポイントと資金 (と寄贈者の貢献) に足す;
	/// 部のレベルはポイントの届く guild_levels の行
	/// </summary>
	private int SupplyToGuild(string route, int userId, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		reply["user_consumable_item_stack"] = null;
		reply["user_material_item_stack"] = null;
		long itemId = Number(posted, "item_id");
		long count = Number(posted, "count");
		Dictionary<string, JsonNode> member;
		Dictionary<string, JsonNode> guild = null;
		Dictionary<string, string> row = this.rows("guild_points").FirstOrDefault(r => r["item_id"] == itemId.ToString());
		if (!this.members.TryGetValue(userId, out member) || !this.guilds.TryGetValue((int)Number(member, "guild_id"), out guild))
		{
			return Code("NOT_JOINED_GUILD");
		}
		if (row == null || count <= 0)
		{
			return Code("INVALID_ITEM_TO_SUPPLY");
		}
		if (itemId == GILL_ITEM_ID)
		{
			if (Number(record, "gill") < count)
			{
				return Code("SHORTAGE_GILL");
			}
			record["gill"] = Number(record, "gill") - count;
		}
		else
		{
			string list = new[] { "user_consumable_item_stack", "user_material_item_stack" }.FirstOrDefault(l => Owned(record, l + "s").OfType<JsonObject>().Any(s => Number(s, "item_id") == itemId && Number(s, "item_count") >= count));
			if (list == null)
			{
				return Code("ITEM_NOT_ENOUGH");
			}
			JsonObject stack = Owned(record, list + "s").OfType<JsonObject>().First(s => Number(s, "item_id") == itemId && Number(s, "item_count") >= count);
			stack["item_count"] = Number(stack, "item_count") - count;
			reply[list] = this.replies.Build(FieldType(route, list), stack.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.DeepClone()));
		}
		guild["guild_point"] = Number(guild, "guild_point") + Cell(row, "guild_point") * count;
		guild["guild_money"] = Number(guild, "guild_money") + Cell(row, "guild_money") * count;
		long level = Number(guild, "guild_level");
		guild["guild_level"] = this.rows("guild_levels").Where(l => Cell(l, "guild_point") <= Number(guild, "guild_point")).Max(l => Cell(l, "level"));
		if (Number(guild, "guild_level") > level)
		{
			AddGuildLog((int)Number(guild, "id"), "部がレベル" + Number(guild, "guild_level") + "になりました");
		}
		member["total_guild_point"] = Number(member, "total_guild_point") + Cell(row, "guild_point") * count;
		reply["guild"] = this.replies.Build(FieldType(route, "guild"), guild);
		reply["user_guild"] = this.replies.Build(FieldType(route, "user_guild"), member);
		return Program.RESULT_SUCCESS;
	}

	private void AddGuildLog(int guildId, string message)
	{
		List<Dictionary<string, JsonNode>> log;
		if (!this.guildLogs.TryGetValue(guildId, out log))
		{
			this.guildLogs[guildId] = log = new List<Dictionary<string, JsonNode>>();
		}
		log.Add(new Dictionary<string, JsonNode> { ["id"] = log.Count + 1, ["message"] = message, ["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
	}

	/// <summary>自分のギルドの活動ログ (新しい順)</summary>
	private JsonArray GuildLog(string route, int userId, NameValueCollection query)
	{
		Dictionary<string, JsonNode> member;
		List<Dictionary<string, JsonNode>> log;
		if (!this.members.TryGetValue(userId, out member) || Number(member, "state") != GUILD_STATE_JOIN_IN
			|| !this.guildLogs.TryGetValue((int)Number(member, "guild_id"), out log))
		{
			return new JsonArray();
		}
		return Page(Enumerable.Reverse(log).Select(entry => this.replies.Build(ElementType(route, "histories"), entry)), query);
	}

	private void GetState(string route, int userId, JsonObject reply)
	{
		Dictionary<string, JsonNode> member;
		if (!this.members.TryGetValue(userId, out member))
		{
			// in no guild and asking none
			reply["user_guild"] = null;
			reply["guild"] = null;
			return;
		}
		reply["user_guild"] = this.replies.Build(FieldType(route, "user_guild"), member);
		Dictionary<string, JsonNode> guild;
		if (this.guilds.TryGetValue((int)Number(member, "guild_id"), out guild))
		{
			reply["guild"] = this.replies.Build(FieldType(route, "guild"), guild);
		}
	}

	private void GetMembers(string route, int userId, JsonObject reply)
	{
		Dictionary<string, JsonNode> mine;
		var list = new JsonArray();
		if (this.members.TryGetValue(userId, out mine) && Number(mine, "state") == GUILD_STATE_JOIN_IN)
		{
			Type entry = ElementType(route, "members");
			foreach (var pair in this.members.Where(m => Number(m.Value, "guild_id") == Number(mine, "guild_id")))
			{
				var json = new JsonObject();
				json["userListData"] = this.replies.Build(entry.GetField("userListData", BindingFlags.Instance | BindingFlags.NonPublic).FieldType, this.users.ById(pair.Key));
				json["memberData"] = this.replies.Build(entry.GetField("memberData", BindingFlags.Instance | BindingFlags.NonPublic).FieldType, pair.Value);
				list.Add(json);
			}
		}
		reply["members"] = list;
	}

	private JsonObject RecruitingMessage(string route, Dictionary<string, JsonNode> guild)
	{
		var values = new Dictionary<string, JsonNode>(guild);
		int id = (int)Number(guild, "id");
		values["member_count"] = this.members.Values.Count(m => Number(m, "guild_id") == id && Number(m, "state") == GUILD_STATE_JOIN_IN);
		values["member_max"] = MemberMax(guild);
		var leader = this.members.FirstOrDefault(m => Number(m.Value, "guild_id") == id && Number(m.Value, "leader") == 1);
		Dictionary<string, JsonNode> leaderUser = leader.Value == null ? null : this.users.ById(leader.Key);
		values["leader_name"] = leaderUser != null && leaderUser.ContainsKey("char_name") ? leaderUser["char_name"].DeepClone() : string.Empty;
		values["message"] = guild["introduction_comment"] == null ? null : guild["introduction_comment"].DeepClone();
		return this.replies.Build(ElementType(route, "guilds"), values);
	}

	private void Propose(int userId, JsonObject posted)
	{
		var member = new Dictionary<string, JsonNode>();
		member["user_id"] = userId;
		member["guild_id"] = Number(posted, "guild_id");
		member["state"] = GUILD_STATE_FREE_REQUEST;
		member["proposed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		this.members[userId] = member;
	}

	// ---- item synthesis ----

	/// <summary>
	/// レシピで作る: 素材 (item1..6) と費用 (ギル) を払い、成功率 (probability % と確率アップのアイテムの分) で生成物を袋に入れる.
	/// 持ち物の一覧は記録の user_* に置き、返答はそこから埋まる.
	/// </summary>
	private int ProduceItem(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		JsonObject owned = Owned(record, "user_item_synth_recipes").OfType<JsonObject>().FirstOrDefault(r => Number(r, "id") == Number(posted, "user_item_synth_recipe_id"));
		Dictionary<string, string> recipe = owned == null ? null : this.rows("item_synth_recipes").FirstOrDefault(r => r["id"] == Number(owned, "item_id").ToString());
		if (recipe == null)
		{
			return Code("ITEM_NOT_OWNED");
		}
		int cost = int.Parse(recipe["cost"]);
		if (Number(record, "gill") < cost)
		{
			return Code("SHORTAGE_GILL");
		}
		JsonArray stacks = Owned(record, "user_material_item_stacks");
		var needs = new List<KeyValuePair<JsonObject, int>>();
		for (int i = 1; i <= 6; i++)
		{
			int itemId = int.Parse(recipe["item" + i + "_id"]);
			int count = int.Parse(recipe["item" + i + "_count"]);
			if (itemId == 0 || count == 0)
			{
				continue;
			}
			JsonObject stack = stacks.OfType<JsonObject>().FirstOrDefault(m => Number(m, "item_id") == itemId && Number(m, "item_count") >= count);
			if (stack == null)
			{
				return Code("SYNTHESIS_INVALID_MATERIAL");
			}
			needs.Add(new KeyValuePair<JsonObject, int>(stack, count));
		}
		// 合成確率アップのアイテム (送られた持ち物のスタック): 1 つ使い, その effect_value (%) を成功率に足す
		long rateUp = 0;
		if (Number(posted, "user_consumable_item_stack_id") > 0)
		{
			JsonObject stack = Owned(record, "user_consumable_item_stacks").OfType<JsonObject>().FirstOrDefault(s => Number(s, "id") == Number(posted, "user_consumable_item_stack_id") && Number(s, "item_count") > 0);
			if (stack == null)
			{
				return Code("ITEM_NOT_OWNED");
			}
			stack["item_count"] = Number(stack, "item_count") - 1;
			rateUp = Cell(this.rows("consumable_items").First(r => r["id"] == Number(stack, "item_id").ToString()), "effect_value");
		}
		foreach (var need in needs)
		{
			need.Key["item_count"] = Number(need.Key, "item_count") - need.Value;
		}
		record["gill"] = Number(record, "gill") - cost;
		// 使い切った素材と確率アップの束は記録を離れる
		AnswerAndDropUsedUp(route, record, reply);

		// 成功率 (%): probability / (probability + probability_failure), 確率アップの分を足す (画面の成功率と同じ)
		long sum = Cell(recipe, "probability") + Cell(recipe, "probability_failure");
		bool success = this.random.Next(100) < (sum == 0 ? 0 : Cell(recipe, "probability") * 100 / sum) + rateUp;
		reply["success"] = success ? 1 : 0;
		if (!success)
		{
			owned["failed_count"] = Number(owned, "failed_count") + 1;
			// 失った素材はログに残す (synthesis/recover_material_items で一度だけ戻る)
			JsonArray logs = Owned(record, "synthesis_logs");
			reply["synthesis_log_id"] = logs.Count + 1;
			logs.Add(new JsonObject { ["id"] = logs.Count + 1, ["recovered"] = false, ["materials"] = new JsonArray(needs.Select(n => (JsonNode)new JsonObject { ["item_id"] = Number(n.Key, "item_id"), ["item_count"] = n.Value }).ToArray()) });
			return Program.RESULT_SUCCESS;
		}
		int productId = int.Parse(recipe["product_item_id"]);
		var product = new Dictionary<string, JsonNode>();
		product["id"] = Program.NextId(Owned(record, "user_equippable_items"));
		product["item_id"] = productId;
		product["removed_at"] = null;
		// 生成物の種類 (items.category_id) の持ち物一覧へ (装備品)
		int category = int.Parse(this.rows("items").First(r => r["id"] == productId.ToString())["category_id"]);
		string list = category == ITEM_CATEGORY_EQUIPPABLE ? "user_equippable_items" : null;
		if (list != null)
		{
			// 作りたての装備品はマスターの初期レベル
			product["level"] = int.Parse(this.rows("equippable_items").First(r => r["id"] == productId.ToString())["init_level"]);
			Owned(record, list).Add(this.replies.Build(ElementType(route, list), product));
		}
		reply["product_item_category"] = category;
		reply["product_user_item_id"] = product["id"].DeepClone();
		reply["product_item_count"] = int.Parse(recipe["product_item_count"]);
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// 失敗した合成の素材を戻す (ログ 1 つにつき一度): クリスタルで (method_id 1) CRYSTAL_FOR_MATERIAL_ITEM_RECOVERY 個 (無償分から),
	/// アイテムで (method_id 2) その 1 つを払う. 返答の持ち物とユーザーは記録から (使い切った束は離れる)
	/// </summary>
	private int RecoverMaterialItems(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		JsonObject log = Owned(record, "synthesis_logs").OfType<JsonObject>().FirstOrDefault(l => Number(l, "id") == Number(posted, "synthesis_log_id"));
		if (log == null)
		{
			return Code("SYNTHESIS_LOG_NOT_FOUND");
		}
		if ((bool)log["recovered"])
		{
			return Code("INVALID_SYNTHESIS_LOG_STATUS");
		}
		if (Number(posted, "method_id") == 1)
		{
			if (!PayCrystal(record, "CRYSTAL_FOR_MATERIAL_ITEM_RECOVERY"))
			{
				return Code("SHORTAGE_CRYSTAL");
			}
		}
		else
		{
			JsonObject stack = Owned(record, "user_consumable_item_stacks").OfType<JsonObject>().FirstOrDefault(s => Number(s, "item_id") == Number(posted, "item_id") && Number(s, "item_count") > 0);
			if (stack == null)
			{
				return Code("ITEM_NOT_OWNED");
			}
			stack["item_count"] = Number(stack, "item_count") - 1;
		}
		JsonArray stacks = Owned(record, "user_material_item_stacks");
		foreach (JsonObject material in ((JsonArray)log["materials"]).OfType<JsonObject>())
		{
			JsonObject stack = stacks.OfType<JsonObject>().FirstOrDefault(m => Number(m, "item_id") == Number(material, "item_id"));
			if (stack == null)
			{
				stack = new JsonObject { ["id"] = Program.NextId(stacks), ["item_id"] = Number(material, "item_id"), ["item_count"] = 0 };
				stacks.Add(stack);
			}
			stack["item_count"] = Number(stack, "item_count") + Number(material, "item_count");
		}
		log["recovered"] = true;
		AnswerAndDropUsedUp(route, record, reply);
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// 強化: 素材 (同じ種類の持ち物) を消し, 強化費 (reinforcement_cost × 素材数) を払い, 素材の経験値
	/// (マスターの reinforce_exp × 素材のレベルの exp_factor, 同じ種類ならその倍率) を足してレベルを強化表から決める.
	/// </summary>
	private int ReinforceItemExp(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		bool equip = Number(posted, "base_user_item_category_id") == ITEM_CATEGORY_EQUIPPABLE;
		string list = equip ? "user_equippable_items" : "user_abilities";
		string master = equip ? "equippable_items" : "abilities";
		string levels = equip ? "reinforce_equippable_items" : "reinforce_abilities";
		JsonArray owned = Owned(record, list);
		JsonObject item = owned.OfType<JsonObject>().FirstOrDefault(o => Number(o, "id") == Number(posted, "base_user_item_id"));
		List<JsonObject> materials = ((posted["material_user_item_ids"] as JsonArray) ?? new JsonArray()).Select(id => owned.OfType<JsonObject>().FirstOrDefault(o => o != item && Number(o, "id") == (long)id)).ToList();
		if (item == null || materials.Count == 0 || materials.Contains(null))
		{
			return Code("REINFORCE_INVALID_MATERIAL");
		}
		Func<JsonObject, Dictionary<string, string>> row = o => this.rows(master).First(r => r["id"] == Number(o, "item_id").ToString());
		Dictionary<string, string> baseRow = row(item);
		long cost = Cell(baseRow, "reinforcement_cost") * materials.Count;
		if (Number(record, "gill") < cost)
		{
			return Code("SHORTAGE_GILL");
		}
		record["gill"] = Number(record, "gill") - cost;
		var exps = new JsonArray();
		long exp = Number(item, "exp");
		// 素材の種類: 武器どうし・防具どうし・アビリティどうしは SYNTH_<種類>_TYPE_FACTOR 倍 (OwnedReinforceItemData.ReinforceExp と同じ)
		Type categories = this.replies.GameAssembly.GetType("EquippableItemCategory");
		Func<JsonObject, string> kind = o =>
		{
			string name = equip ? Enum.GetName(categories, (int)Cell(row(o), "category_id")) : "ABILITY";
			return name == "Weapon" || name == "WeaponMaterial" ? "WEAPON" : new[] { "Clothes", "Hat", "Glasses", "Mask", "Ring", "Pendant", "ClothesMaterial" }.Contains(name) ? "ARMOR" : name;
		};
		foreach (JsonObject material in materials)
		{
			Dictionary<string, string> levelRow = this.rows(levels).FirstOrDefault(r => Cell(r, "reinforcement_group_id") == Cell(row(material), "reinforcement_group_id") && Cell(r, "level") == Number(material, "level"));
			double factor = levelRow == null ? 1 : double.Parse(levelRow["exp_factor"], System.Globalization.CultureInfo.InvariantCulture);
			if (kind(material) != null && kind(material) == kind(item) && this.rows("game_constants").Any(r => r["name"] == "SYNTH_" + kind(item) + "_TYPE_FACTOR"))
			{
				factor *= double.Parse(this.rows("game_constants").First(r => r["name"] == "SYNTH_" + kind(item) + "_TYPE_FACTOR")["value"], System.Globalization.CultureInfo.InvariantCulture);
			}
			int gained = (int)Math.Ceiling(Cell(row(material), "reinforce_exp") * factor);
			exps.Add(gained);
			exp += gained;
			owned.Remove(material);
			material["removed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
		item["exp"] = exp;
		item["level"] = Math.Min(Cell(baseRow, "max_level"), this.rows(levels).Where(r => Cell(r, "reinforcement_group_id") == Cell(baseRow, "reinforcement_group_id") && Cell(r, "require_exp") <= exp).Select(r => Cell(r, "level")).DefaultIfEmpty(Number(item, "level")).Max());
		// 強化成功レベル Rank1 (ReinforceSuccessType), 倍率 1
		reply["succeeded_level"] = 1;
		reply["succeeded_factor"] = 1;
		reply["exps"] = exps;
		reply[list] = new JsonArray(new[] { item }.Concat(materials).Select(o => (JsonNode)this.replies.Build(ElementType(route, list), o.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.DeepClone()))).ToArray());
		reply["job_lv"] = Number(record, "job_level");
		// 絆の NPC は絆アビリティの強化だけ
		reply["npc_bond"] = null;
		return Program.RESULT_SUCCESS;
	}

	private static long Cell(Dictionary<string, string> row, string column)
	{
		string text;
		long value;
		return row != null && row.TryGetValue(column, out text) && long.TryParse(text, out value) ? value : 0;
	}

	// ---- raid ----

	/// <summary>レイドの小隊員: 記録の team_number が同じユーザー (小隊が無ければ自分だけ)</summary>
	private IEnumerable<Dictionary<string, JsonNode>> TeamMembers(Dictionary<string, JsonNode> record)
	{
		long team = Number(record, "team_number");
		return team == 0 ? new[] { record } : this.users.All.Where(u => Number(u, "team_number") == team);
	}

	/// <summary>小隊の掲示板: 新しい順に offset から count 件 (送信データかクエリ)</summary>
	private JsonArray TeamBoard(string route, Dictionary<string, JsonNode> record, JsonObject posted, NameValueCollection query)
	{
		List<Dictionary<string, JsonNode>> board;
		if (!this.teamBoards.TryGetValue(Number(record, "team_number"), out board))
		{
			board = new List<Dictionary<string, JsonNode>>();
		}
		var paging = new NameValueCollection(query);
		foreach (string key in new[] { "offset", "count" })
		{
			if (Number(posted, key) > 0)
			{
				paging[key] = Number(posted, key).ToString();
			}
		}
		Type type = ElementType(route, "messages");
		return Page(Enumerable.Reverse(board).Select(m => this.replies.Build(type, m)), paging);
	}

	/// <summary>
	/// 期間 (set_up_at から post_end_at) 内の小隊レイド (raids, 日時のあるもの) とその状態, 敵の HP.
	/// 小隊の無いユーザー (record) はそのレイドの小隊 1 に入り, 難易度ごとの挑戦レベルはレイドの始めのレベル (max_level を超えるものは 0: RaidContent.cs:976)
	/// </summary>
	private void RaidInPeriod(JsonObject reply, Dictionary<string, JsonNode> record)
	{
		Dictionary<string, string> raid = this.rows("raids").FirstOrDefault(r => r.GetValueOrDefault("set_up_at", string.Empty) != string.Empty && !IsBefore(r["set_up_at"]) && IsBefore(r["post_end_at"]));
		if (raid == null)
		{
			return;
		}
		if (record != null && Number(record, "team_number") == 0)
		{
			record["team_number"] = 1;
			foreach (string difficulty in new[] { "low", "middle", "high", "overtop" })
			{
				long start = Cell(raid, "start_level_" + difficulty);
				record[difficulty == "low" ? "raid_level" : "raid_level_" + difficulty] = start <= Cell(raid, "max_level") ? start : 0;
			}
		}
		reply["raid_id"] = int.Parse(raid["id"]);
		// RaidState (002_Assets): NoticeBegins = 2, BeforeStart, DuringPeriod, PeriodEnd
		reply["raid_state"] = 2 + new[] { "pre_start_at", "start_at", "end_at" }.Count(at => !IsBefore(raid[at]));
		// (the platoon's damage so far: its members' raid_damage_<raid id>, Missions.cs)
		reply["raid_enemy_hp"] = Math.Max(0, Cell(raid, "raid_enemy_hp") - (record == null ? 0 : TeamMembers(record).Sum(u => Number(u, "raid_damage_" + raid["id"]))));
	}

	private void PostTeamBoard(Dictionary<string, JsonNode> record, JsonObject posted)
	{
		long team = Number(record, "team_number");
		List<Dictionary<string, JsonNode>> board;
		if (!this.teamBoards.TryGetValue(team, out board))
		{
			board = this.teamBoards[team] = new List<Dictionary<string, JsonNode>>();
		}
		var message = new Dictionary<string, JsonNode>();
		message["id"] = this.teamBoards.Values.Sum(b => b.Count) + 1;
		message["user_id"] = record["id"].DeepClone();
		JsonNode name;
		message["char_name"] = record.TryGetValue("char_name", out name) && name != null ? name.DeepClone() : string.Empty;
		message["message"] = Text(posted, "message");
		message["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		board.Add(message);
	}

	// ---- item box ----

	/// <summary>
	/// 行動力回復アイテムを 1 つ使う: 所持数を減らし, 行動力を最大の effect_value % (切り上げ, MenuDialogItem と同じ) だけ (最大まで) 戻す;
	/// クリスタルで (method_id 1): CRYSTAL_FOR_ACTION_POINT_RECOVERY 個 (無償分から) を払い, 最大まで戻す (回復ダイアログがそう言う)
	/// </summary>
	private int RecoverActionPoint(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		if (Number(posted, "method_id") == 1)
		{
			if (!PayCrystal(record, "CRYSTAL_FOR_ACTION_POINT_RECOVERY"))
			{
				return Code("SHORTAGE_CRYSTAL");
			}
			Missions.RecoverActionPoint(record, this.replies.GameAssembly);
			record["action_point"] = Number(record, "max_action_point");
			reply["user_consumable_item_stack"] = null;
			return Program.RESULT_SUCCESS;
		}
		long itemId = Number(posted, "item_id");
		JsonObject stack = Owned(record, "user_consumable_item_stacks").OfType<JsonObject>().FirstOrDefault(s => Number(s, "item_id") == itemId && Number(s, "item_count") > 0);
		Dictionary<string, string> item = this.rows("consumable_items").FirstOrDefault(r => r["id"] == itemId.ToString());
		if (stack == null || item == null)
		{
			return Code("ITEM_NOT_OWNED");
		}
		stack["item_count"] = Number(stack, "item_count") - 1;
		Missions.RecoverActionPoint(record, this.replies.GameAssembly);
		long max = Number(record, "max_action_point");
		record["action_point"] = Math.Min(max, Number(record, "action_point") + (long)Math.Ceiling(max * int.Parse(item["effect_value"]) / 100.0));
		reply["user_consumable_item_stack"] = this.replies.Build(FieldType(route, "user_consumable_item_stack"), stack.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.DeepClone()));
		DropUsedUp(record, stack);
		return Program.RESULT_SUCCESS;
	}

	/// <summary>game_constants の name 個のクリスタルを (無償分から) 払う. 足りなければ何も取らずに false</summary>
	private bool PayCrystal(Dictionary<string, JsonNode> record, string name)
	{
		long price = Cell(this.rows("game_constants").First(r => r["name"] == name), "value");
		long free = Number(record, "free_crystal");
		long paid = Number(record, "paid_crystal");
		if (free + paid < price)
		{
			return false;
		}
		record["free_crystal"] = free - Math.Min(free, price);
		record["paid_crystal"] = paid - (price - Math.Min(free, price));
		return true;
	}

	/// <summary>
	/// ボックス (kind: ITEM, ABILITY) の拡張: クリスタルで (method_id 1) CRYSTAL_FOR_<kind>_BOX_EXTENSION 個 (無償分から) を払い,
	/// アイテムで (method_id 2) 拡張アイテムを 1 つ使い, 容量を <kind>_BOX_EXTENSION_BY_CRYSTAL だけ (MAX_<kind>_BOX_NUM まで) 増やす
	/// </summary>
	private int ExtendBox(string route, string kind, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		JsonObject stack = null;
		if (Number(posted, "method_id") == 1)
		{
			if (!PayCrystal(record, "CRYSTAL_FOR_" + kind + "_BOX_EXTENSION"))
			{
				return Code("SHORTAGE_CRYSTAL");
			}
		}
		else
		{
			long itemId = Number(posted, "item_id");
			stack = Owned(record, "user_consumable_item_stacks").OfType<JsonObject>().FirstOrDefault(s => Number(s, "item_id") == itemId && Number(s, "item_count") > 0);
			if (stack == null || !this.rows("consumable_items").Any(r => r["id"] == itemId.ToString()))
			{
				return Code("ITEM_NOT_OWNED");
			}
			stack["item_count"] = Number(stack, "item_count") - 1;
		}
		Func<string, long> constant = name => Cell(this.rows("game_constants").First(r => r["name"] == name), "value");
		string box = kind.ToLowerInvariant() + "_box_num";
		record[box] = Math.Min(constant("MAX_" + kind + "_BOX_NUM"), Number(record, box) + constant(kind + "_BOX_EXTENSION_BY_CRYSTAL"));
		// クリスタルで払ったときは使ったアイテムなし
		reply["user_consumable_item_stack"] = stack == null ? null : this.replies.Build(FieldType(route, "user_consumable_item_stack"), stack.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.DeepClone()));
		if (stack != null)
		{
			DropUsedUp(record, stack);
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>A stack used up or sold whole (count 0) leaves the record, as the client drops it (OwnedData.IsDeleted)</summary>
	private static void DropUsedUp(Dictionary<string, JsonNode> record, JsonObject stack, string list = "user_consumable_item_stacks")
	{
		if (Number(stack, "item_count") == 0)
		{
			Owned(record, list).Remove(stack);
		}
	}

	/// <summary>売る: 持ち物の数を減らし (数の無い物は除き), マスターの sell_price × 数のギルを足す</summary>
	private void SellItems(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		foreach (JsonObject sell in ((posted["sell_items"] as JsonArray) ?? new JsonArray()).OfType<JsonObject>())
		{
			string list;
			string master;
			switch (Number(sell, "category_id"))
			{
				case 2: list = "user_consumable_item_stacks"; master = "consumable_items"; break;
				case 3: list = "user_equippable_items"; master = "equippable_items"; break;
				case 7: list = "user_material_item_stacks"; master = "material_items"; break;
				case 8: list = "user_item_synth_recipes"; master = "item_synth_recipes"; break;
				default: continue;
			}
			JsonArray owned = Owned(record, list);
			JsonObject item = owned.OfType<JsonObject>().FirstOrDefault(o => Number(o, "id") == Number(sell, "id"));
			long count = Math.Max(1, Number(sell, "item_count"));
			if (item == null || (item.ContainsKey("item_count") && Number(item, "item_count") < count))
			{
				continue;
			}
			Dictionary<string, string> row = this.rows(master).First(r => r["id"] == Number(item, "item_id").ToString());
			if (item.ContainsKey("item_count"))
			{
				item["item_count"] = Number(item, "item_count") - count;
			}
			else
			{
				// 数の無い物 (装備品, レシピ) は removed_at 付きで返し, クライアントも除く
				owned.Remove(item);
				item["removed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				reply[list] ??= new JsonArray();
				((JsonArray)reply[list]).Add(this.replies.Build(ElementType(route, list), item.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.DeepClone())));
			}
			record["gill"] = Number(record, "gill") + int.Parse(row["sell_price"]) * count;
		}
		// 売り切った束も記録を離れる (使い切った束と同じ)
		AnswerAndDropUsedUp(route, record, reply);
	}

	/// <summary>返答の一覧はその 0 個の束を持ち (クライアントも除く), 記録からは 0 個の束を除く</summary>
	private void AnswerAndDropUsedUp(string route, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		foreach (string list in new[] { "user_consumable_item_stacks", "user_material_item_stacks" })
		{
			reply[list] = new JsonArray(Owned(record, list).OfType<JsonObject>().Select(o => (JsonNode)this.replies.Build(ElementType(route, list), o.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.DeepClone()))).ToArray());
			Owned(record, list).OfType<JsonObject>().ToList().ForEach(stack => DropUsedUp(record, stack, list));
		}
	}

	/// <summary>記録の持ち物一覧 (無ければ空で作る)</summary>
	// デッキの保存: 送られたデッキ (DeckData) が同じ deck_id の保存済みを置き換える; deck/get_user_decks は decks を返す
	private static void SaveDeck(JsonObject posted, Dictionary<string, JsonNode> record)
	{
		JsonArray decks = Owned(record, "decks");
		JsonNode kept = decks.OfType<JsonObject>().FirstOrDefault(d => Number(d, "deck_id") == Number(posted, "deck_id"));
		if (kept != null)
		{
			decks.Remove(kept);
		}
		decks.Add(posted.DeepClone());
	}

	private static JsonArray Owned(Dictionary<string, JsonNode> record, string list)
	{
		JsonNode node;
		if (!record.TryGetValue(list, out node) || !(node is JsonArray))
		{
			node = new JsonArray();
			record[list] = node;
		}
		return (JsonArray)node;
	}

	// ---- decision ----

	private static bool IsOpen(Dictionary<string, string> decision)
	{
		return !IsBefore(decision["start_at"]) && IsBefore(decision["end_at"]);
	}

	/// <summary>マスターの日時 (UTC) がまだ来ていないか</summary>
	private static bool IsBefore(string at)
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds() < UnixTime(at);
	}

	/// <summary>マスターの時刻 (yyyy/MM/dd HH:mm:ss, UTC) の Unix 秒</summary>
	private static long UnixTime(string at)
	{
		var styles = System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal;
		return new DateTimeOffset(DateTime.ParseExact(at, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, styles)).ToUnixTimeSeconds();
	}

	// ---- helpers ----

	/// <summary>offset/count (クエリ) の分だけ</summary>
	private static JsonArray Page(IEnumerable<JsonObject> items, NameValueCollection query)
	{
		int offset;
		int count;
		if (!int.TryParse(query["offset"], out offset))
		{
			offset = 0;
		}
		if (!int.TryParse(query["count"], out count))
		{
			count = int.MaxValue;
		}
		var array = new JsonArray();
		foreach (JsonObject item in items.Skip(offset).Take(count))
		{
			array.Add(item);
		}
		return array;
	}

	private Type FieldType(string route, string field)
	{
		return this.replies.ReceiveType(route).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FieldType;
	}

	private Type ElementType(string route, string listField)
	{
		return FieldType(route, listField).GetGenericArguments()[0];
	}

	private static long Number(IDictionary<string, JsonNode> values, string key)
	{
		JsonNode node;
		if (values != null && values.TryGetValue(key, out node) && node is JsonValue value && value.GetValueKind() == System.Text.Json.JsonValueKind.Number)
		{
			return (long)double.Parse(value.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
		}
		return 0;
	}

	private static long Number(JsonObject json, string key)
	{
		return json == null ? 0 : Number((IDictionary<string, JsonNode>)json, key);
	}

	private static string Text(JsonObject json, string key)
	{
		JsonNode node;
		if (json != null && json.TryGetPropertyValue(key, out node) && node is JsonValue value && value.TryGetValue(out string text))
		{
			return text;
		}
		return string.Empty;
	}
}
