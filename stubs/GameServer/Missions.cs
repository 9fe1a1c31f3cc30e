// Part of the game server stand-in: a mission's start and end, worked out from the master data files.
// mission/get_companies_profile_begin_transaction (and the raid's) opens a transaction (a mission takes its action points) and answers the mission's waves (the
// mission_waves rows of the mission from its first wave along next_wave_id, each with the enemies of one of its
// mission_enemy_popups rows drawn by their weights) and the companions' profiles; mission/save_transaction
// (and the result screen's save_transaction_get_rank) closes it and gives the user the waves' experience (his level raised as pc_level_exps says) and gill and the mission's class points, and answers his term ranks before and after them; mission/save_transaction_failed drops it;
// each counts the user's success or failure in the mission's status (mission_statuses) and answers it.
// raid/continue_play takes the crystals as mission/continue_play does; raid/save_transaction_get_rank closes the raid's
// transaction, records the member's battle (battled_at) and his damage to the raid's boss (the platoon's HP goes down) and answers his raid term's ranks.
// mission/get_candidates (and the raid's raid/get_status_get_candidates) answers the users the server holds who made their character as companions: friends, the team's members, guests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

internal sealed class Missions
{
	private sealed class Transaction
	{
		internal int userId;
		internal int missionId;
		internal int exp;
		internal int gill;
		internal int raidId;
	}

	private readonly string folder;
	private readonly Assembly game;
	private readonly Type messageResultCode;
	private readonly Dictionary<string, Transaction> transactions = new Dictionary<string, Transaction>();
	private readonly Random random = new Random();

	internal Missions(string folder, Assembly game)
	{
		this.folder = folder;
		this.game = game;
		this.messageResultCode = game.GetType("MessageResultCode");
	}

	/// <summary>ミッションの API なら返答を仕上げる</summary>
	internal void Answer(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply, Users users, Replies replies)
	{
		if (route == "mission/get_companies_profile_begin_transaction" || route == "raid/get_companies_profile_begin_transaction")
		{
			int missionId = Number(posted, "mission_id");
			if (route == "mission/get_companies_profile_begin_transaction")
			{
				// 行動力: 時間で戻った分を入れてから, ミッションの action_point を払う
				RecoverActionPoint(record, this.game);
				int cost = Field(Rows("missions").FirstOrDefault(r => Field(r, "id") == missionId), "action_point");
				if (Number(record, "action_point") < cost)
				{
					reply["result_code"] = (int)Enum.Parse(this.messageResultCode, "SHORTAGE_ACTION_POINT");
					return;
				}
				record["action_point"] = Number(record, "action_point") - cost;
				reply["user"] = replies.Make("UserData", record);
			}
			var transaction = new Transaction { userId = Number(record, "id"), missionId = missionId, raidId = Number(reply, "raid_id") };
			var waves = new JsonArray();
			foreach (Dictionary<string, string> wave in Waves(missionId))
			{
				waves.Add(Wave(wave, transaction));
			}
			string id = Guid.NewGuid().ToString("N");
			this.transactions[id] = transaction;
			reply["transaction_id"] = id;
			reply["mission_waves"] = waves;
			reply["user1"] = Companion(Number(posted, "user_id1"), users, replies);
			reply["user2"] = Companion(Number(posted, "user_id2"), users, replies);
		}
		else if (route == "mission/get_candidates" || route == "raid/get_status_get_candidates")
		{
			// 同行の候補: フレンド (friends_ids), 同じ小隊の仲間 (team_number), ほかのユーザー (ゲスト)
			Type type = replies.ReceiveType(route);
			var friends = new JsonArray();
			var team = new JsonArray();
			var guests = new JsonArray();
			List<int> friendIds = record.TryGetValue("friends_ids", out JsonNode ids) && ids is JsonArray list ? list.Select(n => (int)n).ToList() : new List<int>();
			// デッキのスロットの種類: デッキのスロット数 (DECK_SLOT_CAPACITY) だけ, アビリティの種類の決まっていないもの (Null)
			int slots = int.Parse(Rows("game_constants").First(r => r["name"] == "DECK_SLOT_CAPACITY")["value"]);
			// (キャラクターを作っていない (装備のない) ユーザーは除く)
			foreach (Dictionary<string, JsonNode> user in users.All.Where(u => Number(u, "id") != Number(record, "id") && u.ContainsKey("equipment")))
			{
				bool isFriend = friendIds.Contains(Number(user, "id"));
				bool isTeam = !isFriend && Number(record, "team_number") != 0 && Number(user, "team_number") == Number(record, "team_number");
				string field = isFriend ? "friend" : isTeam ? "team" : "guest";
				JsonObject candidate = replies.Build(type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetGenericArguments()[0], user);
				candidate["deck_slot_kinds"] = new JsonArray(Enumerable.Repeat(0, slots).Select(k => (JsonNode)k).ToArray());
				candidate["weapon_id"] = WeaponId(user);
				(isFriend ? friends : isTeam ? team : guests).Add(candidate);
			}
			reply["friend"] = friends;
			reply["team"] = team;
			reply["guest"] = guests;
		}
		else if (route == "mission/continue_play" || route == "raid/continue_play")
		{
			// ゲームオーバーからの復帰: 進行中のミッションで, クリスタル CRYSTAL_FOR_GAMEOVER_RECOVERY 個 (無償分から) を払う
			string id = posted == null ? null : (string)posted["transaction_id"];
			Transaction transaction;
			int price = int.Parse(Rows("game_constants").First(r => r["name"] == "CRYSTAL_FOR_GAMEOVER_RECOVERY")["value"]);
			int free = Number(record, "free_crystal");
			int paid = Number(record, "paid_crystal");
			if (id == null || !this.transactions.TryGetValue(id, out transaction) || transaction.userId != Number(record, "id"))
			{
				reply["result_code"] = (int)Enum.Parse(this.messageResultCode, "TRANSACTION_NOT_FOUND");
				return;
			}
			if (Number(posted, "method_id") != 1 || free + paid < price)
			{
				// (復帰アイテムで払う道はここにない)
				reply["result_code"] = (int)Enum.Parse(this.messageResultCode, "SHORTAGE_CRYSTAL");
				return;
			}
			record["free_crystal"] = free - Math.Min(free, price);
			record["paid_crystal"] = paid - (price - Math.Min(free, price));
			reply["continue_count"] = Number(posted, "continue_count") + 1;
			reply["user"] = replies.Make("UserData", record);
			reply["user_consumable_item_stack"] = null;
		}
		else if (route == "raid/save_transaction_get_rank")
		{
			// レイドの終わり: 取引を閉じ, 隊員の戦った時刻 (battled_at) と与えたダメージ (そのレイドの raid_damage_<id>, 小隊の敵 HP から引く) を記録する
			string id = posted == null ? null : (string)posted["transaction_id"];
			Transaction transaction;
			if (id == null || !this.transactions.TryGetValue(id, out transaction) || transaction.userId != Number(record, "id"))
			{
				reply["result_code"] = (int)Enum.Parse(this.messageResultCode, "TRANSACTION_NOT_FOUND");
				return;
			}
			this.transactions.Remove(id);
			record["battled_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			string damage = "raid_damage_" + transaction.raidId;
			record[damage] = Number(record, damage) + Number(posted, "raid_enemy_damage");
			Dictionary<string, string> raid = Rows("raids").FirstOrDefault(r => Field(r, "id") == transaction.raidId);
			long hp = Math.Max(0, Field(raid, "raid_enemy_hp") - users.All.Where(u => Number(u, "team_number") == Number(record, "team_number")).Sum(u => Number(u, damage)));
			reply["raid_enemy_hp"] = hp;
			reply["raid_enemy_beaten"] = hp == 0;
			reply["term_ranking"] = TermRanking(record, users, "Raid", 0);
		}
		else if (route == "mission/save_transaction" || route == "mission/save_transaction_get_rank" || route == "mission/save_transaction_failed")
		{
			string id = posted == null ? null : (string)posted["transaction_id"];
			Transaction transaction;
			if (id == null || !this.transactions.TryGetValue(id, out transaction) || transaction.userId != Number(record, "id"))
			{
				reply["result_code"] = (int)Enum.Parse(this.messageResultCode, "TRANSACTION_NOT_FOUND");
				return;
			}
			this.transactions.Remove(id);
			if (route != "mission/save_transaction_failed")
			{
				record["gill"] = Number(record, "gill") + transaction.gill;
				// ミッションのクラスポイント (base_sender_class_point)
				int classPoint = Field(Rows("missions").FirstOrDefault(r => Field(r, "id") == transaction.missionId), "base_sender_class_point");
				Earn(record, transaction.exp, classPoint, this.folder);
				reply["user"] = replies.Make("UserData", record);
				reply["term_ranking"] = TermRanking(record, users, "Nomal", classPoint);
			}
			// the user's status of the mission (kept in mission_statuses): played, one more success or failure
			JsonArray statuses = record.TryGetValue("mission_statuses", out JsonNode kept) && kept is JsonArray list ? list : new JsonArray();
			record["mission_statuses"] = statuses;
			JsonObject status = statuses.OfType<JsonObject>().FirstOrDefault(o => Number(o, "mission_id") == transaction.missionId);
			if (status == null)
			{
				status = (JsonObject)replies.Make("MissionStatusDataForServer", null);
				status["mission_id"] = transaction.missionId;
				statuses.Add(status);
			}
			string count = route == "mission/save_transaction_failed" ? "failed_count" : "succeeded_count";
			status[count] = Number(status, count) + 1;
			status["is_played"] = true;
			reply["mission_status"] = status.DeepClone();
		}
	}

	/// <summary>
	/// 得た経験値とクラスポイントを記録に入れる: レベルの経験値 (level_exp) がそのレベルの pc_level_exps の exp に届くたびにレベルを上げ,
	/// 超えた分を次のレベルへ (MAX_PC_LEVEL まで); レベルアップで行動力は最大まで戻る (レベルアップのダイアログがそう言う);
	/// クラスポイントは得た時刻とともに (期間ランキングの結果はその期間に得た分)
	/// </summary>
	internal static void Earn(Dictionary<string, JsonNode> record, int exp, int classPoint, string folder)
	{
		record["exp"] = Number(record, "exp") + exp;
		record["cumulative_exp"] = Number(record, "cumulative_exp") + exp;
		record["level_exp"] = Number(record, "level_exp") + exp;
		int maxLevel = int.Parse(Masters.Rows(folder, "game_constants").First(r => r["name"] == "MAX_PC_LEVEL")["value"]);
		for (int next; Number(record, "level") < maxLevel && (next = Field(Masters.Rows(folder, "pc_level_exps").FirstOrDefault(r => Field(r, "level") == Number(record, "level")), "exp")) > 0 && Number(record, "level_exp") >= next; )
		{
			record["level_exp"] = Number(record, "level_exp") - next;
			record["level"] = Number(record, "level") + 1;
			record["action_point"] = Math.Max(Number(record, "action_point"), Number(record, "max_action_point"));
		}
		foreach (string point in new[] { "class_point", "class_point_phase", "cumulative_class_point" })
		{
			record[point] = Number(record, point) + classPoint;
		}
		(record.TryGetValue("class_point_history", out JsonNode history) && history is JsonArray earned ? earned : (JsonArray)(record["class_point_history"] = new JsonArray()))
			.Add(new JsonObject { ["at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["point"] = classPoint });
	}

	/// <summary>
	/// 時間で戻った行動力を記録に入れる (UserData.UpdateStatus と同じ: action_point_recovers_at から ACTION_POINT_RECOVER_SECONDS ごとに 1, 最大まで);
	/// 最大のあいだ次の 1 はいまから数える
	/// </summary>
	internal static void RecoverActionPoint(Dictionary<string, JsonNode> record, Assembly game)
	{
		int seconds = (int)game.GetType("UserData").GetField("ACTION_POINT_RECOVER_SECONDS", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		long at = record.TryGetValue("action_point_recovers_at", out JsonNode node) && node is JsonValue value && value.TryGetValue(out long time) ? time : now + seconds;
		int point = Number(record, "action_point");
		while (point < Number(record, "max_action_point") && at <= now)
		{
			point++;
			at += seconds;
		}
		record["action_point"] = point;
		record["action_point_recovers_at"] = point < Number(record, "max_action_point") ? at : now + seconds;
	}

	/// <summary>ミッションのウェーブ: 最初のウェーブ (どのウェーブの次でもないもの) から next_wave_id をたどる</summary>
	private List<Dictionary<string, string>> Waves(int missionId)
	{
		List<Dictionary<string, string>> rows = Rows("mission_waves").Where(r => Field(r, "mission_id") == missionId).ToList();
		var waves = new List<Dictionary<string, string>>();
		Dictionary<string, string> wave = rows.FirstOrDefault(r => !rows.Any(o => Field(o, "next_wave_id") == Field(r, "id")));
		while (wave != null && !waves.Contains(wave))
		{
			waves.Add(wave);
			wave = rows.FirstOrDefault(r => Field(r, "id") == Field(wave, "next_wave_id"));
		}
		return waves;
	}

	private JsonObject Wave(Dictionary<string, string> wave, Transaction transaction)
	{
		Dictionary<string, string> popup = Popup(wave);
		var json = new JsonObject();
		json["wave_id"] = Field(wave, "id");
		json["g_model"] = Field(wave, "g_model");
		json["g_effect"] = Field(wave, "g_effect");
		json["bgm"] = Text(wave, "bgm");
		json["drop_items"] = new JsonArray();
		json["exp"] = Field(popup, "exp");
		json["gill"] = Field(popup, "gill");
		json["repop_num"] = Field(popup, "repop_num");
		json["reinforcement_num"] = Field(popup, "reinforcement_num");
		json["remain_num"] = Field(popup, "remain_num");
		var enemies = new JsonArray();
		for (int i = 1; popup != null && popup.ContainsKey("enemy_id_" + i); i++)
		{
			int enemyId = Field(popup, "enemy_id_" + i);
			if (enemyId > 0)
			{
				var enemy = new JsonObject();
				enemy["id"] = enemyId;
				enemy["pop_point"] = Field(popup, "enemy_id_" + i + "_pop_point");
				enemy["repop_flag"] = Field(popup, "enemy_id_" + i + "_repop_flag");
				enemies.Add(enemy);
			}
		}
		json["enemies"] = enemies;
		transaction.exp += Field(popup, "exp");
		transaction.gill += Field(popup, "gill");
		return json;
	}

	/// <summary>ウェーブの出現パターン: mission_enemy_popup_id_N をその重み _N_p で引く</summary>
	private Dictionary<string, string> Popup(Dictionary<string, string> wave)
	{
		var choices = new List<KeyValuePair<int, int>>();
		for (int i = 1; wave.ContainsKey("mission_enemy_popup_id_" + i); i++)
		{
			int id = Field(wave, "mission_enemy_popup_id_" + i);
			int weight = Field(wave, "mission_enemy_popup_id_" + i + "_p");
			if (id > 0 && weight > 0)
			{
				choices.Add(new KeyValuePair<int, int>(id, weight));
			}
		}
		int popupId = 0;
		int draw = this.random.Next(Math.Max(1, choices.Sum(c => c.Value)));
		foreach (var choice in choices)
		{
			if (draw < choice.Value)
			{
				popupId = choice.Key;
				break;
			}
			draw -= choice.Value;
		}
		return Rows("mission_enemy_popups").FirstOrDefault(r => Field(r, "id") == popupId);
	}

	/// <summary>同行者のプロフィール (知らないユーザーなら null)</summary>
	private static JsonNode Companion(int userId, Users users, Replies replies)
	{
		Dictionary<string, JsonNode> companion = users.ById(userId);
		if (companion == null)
		{
			return null;
		}
		JsonObject profile = (JsonObject)replies.Make("MessageMissionGetCompaniesProfileBeginTransaction+MessageRecieveUserProfileData", companion);
		// the companion's own profile (name, level...) from the user's record, with his weapon as get_candidates answers it
		JsonObject user = (JsonObject)replies.Make("UserProfileData", companion);
		user["weapon_id"] = WeaponId(companion);
		profile["user"] = user;
		// its owned items, which the profile's figure and equipment name by owned id (the profile's own lists are looked up as soon as it is read)
		foreach (string[] owned in new[] { new[] { "user_equippable_items", "equippableItems" }, new[] { "user_figure_items", "figureItems" } })
		{
			if (companion.ContainsKey(owned[0]))
			{
				profile[owned[0]] = companion[owned[0]]?.DeepClone();
				user[owned[1]] = companion[owned[0]]?.DeepClone();
			}
		}
		return profile;
	}

	/// <summary>装備している武器 (equipment.weapon_item_id の持ち物) のアイテム</summary>
	private static int WeaponId(Dictionary<string, JsonNode> user)
	{
		int weapon = user.TryGetValue("equipment", out JsonNode equipment) ? Number(equipment as JsonObject, "weapon_item_id") : 0;
		JsonObject owned = user.TryGetValue("user_equippable_items", out JsonNode items) && items is JsonArray array ? array.OfType<JsonObject>().FirstOrDefault(o => Number(o, "id") == weapon) : null;
		return Number(owned, "item_id");
	}

	/// <summary>
	/// 期間ランキングの順位の前後 (いま期間中の category (TermRankingCategory) の term_rankings の行の; 無ければ null).
	/// 順位は term_ranking のルートと同じ (Routes.RankedInTerm: その期間に得たクラスポイントの多い順), 全体と小隊 (team_number) の中;
	/// 前は今回のクラスポイント added を引いて数える
	/// </summary>
	private JsonObject TermRanking(Dictionary<string, JsonNode> record, Users users, string category, int added)
	{
		var styles = System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal;
		Func<string, DateTime> at = text => DateTime.ParseExact(text, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, styles);
		int categoryId = (int)Enum.Parse(this.game.GetType("TermRankingCategory"), category);
		Dictionary<string, string> term = Rows("term_rankings").FirstOrDefault(t => Field(t, "category_id") == categoryId && at(t["start_at"]) <= DateTime.UtcNow && DateTime.UtcNow < at(t["end_at"]));
		if (term == null)
		{
			return null;
		}
		Func<int, JsonObject> ranks = less =>
		{
			List<Dictionary<string, JsonNode>> ranked = Routes.RankedInTerm(users.All, term, record, less);
			int team = Number(record, "team_number");
			var rank = new JsonObject();
			rank["user_rank"] = ranked.IndexOf(record) + 1;
			rank["rank_in_team"] = team > 0 ? ranked.Where(u => Number(u, "team_number") == team).ToList().IndexOf(record) + 1 : null;
			return rank;
		};
		var json = new JsonObject();
		json["term_ranking_id"] = Field(term, "id");
		json["ranking_before"] = ranks(added);
		json["ranking_after"] = ranks(0);
		return json;
	}

	/// <summary>マスターの行 (見出し "#" の列名 → 値)</summary>
	private List<Dictionary<string, string>> Rows(string master)
	{
		return Masters.Rows(this.folder, master);
	}

	private static int Field(Dictionary<string, string> row, string name)
	{
		string text;
		int value;
		return row != null && row.TryGetValue(name, out text) && int.TryParse(text, out value) ? value : 0;
	}

	private static string Text(Dictionary<string, string> row, string name)
	{
		string text;
		return row != null && row.TryGetValue(name, out text) ? text : string.Empty;
	}

	private static int Number(JsonObject json, string name)
	{
		JsonNode node;
		return json != null && json.TryGetPropertyValue(name, out node) && node is JsonValue value && value.TryGetValue(out int number) ? number : 0;
	}

	private static int Number(Dictionary<string, JsonNode> record, string name)
	{
		JsonNode node;
		if (record == null || !record.TryGetValue(name, out node) || !(node is JsonValue value))
		{
			return 0;
		}
		// (Routes keeps counts and gill as long)
		return value.TryGetValue(out int number) ? number : value.TryGetValue(out long wide) ? (int)wide : 0;
	}
}
