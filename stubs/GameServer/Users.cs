// Part of the game server stand-in: the users it knows, each a flat record of field name -> JSON value.
// What a user posts is kept in the record, so a value sent by one call comes back in the next
// (a name posted by a change-name call shows in the next reply's "user"); his id, student id, balances
// (gill, crystals, points) and the other values the server computes only the server's routes change.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

internal sealed class Users
{
	private readonly Dictionary<int, Dictionary<string, JsonNode>> byId = new Dictionary<int, Dictionary<string, JsonNode>>();
	private readonly Dictionary<string, int> bySession = new Dictionary<string, int>();
	private int lastId = 100000;

	/// <summary>知っているユーザーすべて (登録順)</summary>
	internal IEnumerable<Dictionary<string, JsonNode>> All
	{
		get { return this.byId.Values; }
	}

	/// <summary>ID のユーザー (いなければ null)</summary>
	internal Dictionary<string, JsonNode> ById(int id)
	{
		Dictionary<string, JsonNode> record;
		return this.byId.TryGetValue(id, out record) ? record : null;
	}

	/// <summary>新規登録: ID、ユーザー名、パスワード、セッションを作る</summary>
	internal Dictionary<string, JsonNode> SignUp()
	{
		int id = ++this.lastId;
		var record = new Dictionary<string, JsonNode>();
		record["id"] = id;
		record["user_id"] = id;
		record["username"] = "user" + id;
		// 人に見せる ID (学籍番号)
		record["identification_key"] = id.ToString("D9");
		record["password"] = Guid.NewGuid().ToString("N").Substring(0, 12);
		// 新規ユーザーの初期値
		record["level"] = 1;
		record["free_crystal"] = 50;
		record["gill"] = 1000;
		record["char_name_changed_at"] = 0;
		record["job_level"] = 1;
		record["job_id"] = 1;
		record["action_point"] = 50;
		record["max_action_point"] = 50;
		record["item_box_num"] = 100;
		record["ability_box_num"] = 100;
		record["house_box_num"] = 100;
		record["deck_num"] = 1;
		record["deck_id"] = 1;
		// the user's one deck (deck_num), its slots empty (DeckData.AfterSetup fills them)
		record["decks"] = new JsonArray(new JsonObject { ["deck_id"] = 1, ["name"] = "Style 1", ["strength"] = 0, ["slots"] = new JsonArray() });
		// ログインボーナス: 第1周期 (login_bonuses.csv の cycle)
		record["login_bonus_cycle"] = 1;
		// ゲーム進行: 第1クール第1フェーズ (phases.csv)
		record["cour"] = 1;
		record["phase"] = 1;
		record["created_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		this.byId[id] = record;
		NewSession(record);
		return record;
	}

	/// <summary>ログイン: ユーザー名とパスワードが合えば新しいセッション</summary>
	internal Dictionary<string, JsonNode> LogIn(string username, string password)
	{
		foreach (var record in this.byId.Values)
		{
			if ((string)record["username"] == username && (string)record["password"] == password)
			{
				record["logged_in_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				NewSession(record);
				return record;
			}
		}
		return null;
	}

	/// <summary>引継ぎ ID (16 文字の英数字) をまだ持たないユーザーに作る</summary>
	internal void MakeSuccessionKey(Dictionary<string, JsonNode> record)
	{
		if (!record.ContainsKey("succession_key"))
		{
			record["succession_key"] = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
		}
	}

	/// <summary>引継ぎ: 引継ぎ ID とパスワードが合うユーザー</summary>
	internal Dictionary<string, JsonNode> CheckPassword(string successionKey, string password)
	{
		foreach (var record in this.byId.Values)
		{
			JsonNode key;
			if (successionKey != null && record.TryGetValue("succession_key", out key) && (string)key == successionKey && (string)record["password"] == password)
			{
				return record;
			}
		}
		return null;
	}

	/// <summary>セッション ID (なければ uid) のユーザー</summary>
	internal Dictionary<string, JsonNode> Find(string sessionId, string uid)
	{
		int id;
		if (sessionId != null && this.bySession.TryGetValue(sessionId, out id))
		{
			return this.byId[id];
		}
		Dictionary<string, JsonNode> record;
		if (uid != null && int.TryParse(uid, out id) && this.byId.TryGetValue(id, out record))
		{
			return record;
		}
		return null;
	}

	// サーバーが決める値 (学籍番号、残高、行動力、未読メール数、招待、訪問): 送られても覚えない
	private static readonly HashSet<string> Computed = new HashSet<string>
	{
		"identification_key", "gill", "free_crystal", "paid_crystal", "friend_point", "class_point", "cumulative_class_point", "bond_point",
		"purchase_exp", "action_point", "action_point_recovers_at", "class_point_phase", "unread_mail_count", "inviter_id", "invitation_count",
		"waiting_visitor_id",
	};

	/// <summary>送られた値を覚える (入れ子のオブジェクトはその中身も; サーバーが決める値は除く)</summary>
	internal void Keep(Dictionary<string, JsonNode> record, JsonObject posted, bool planted = false)
	{
		foreach (var pair in posted)
		{
			if (pair.Key == "id" || pair.Key == "user_id" || pair.Key == "username" || pair.Key == "password" || pair.Key == "session_id" || (Computed.Contains(pair.Key) && !planted))
			{
				continue;
			}
			if (pair.Value is JsonObject inner)
			{
				// 植えたオブジェクト (cour_reset_awards など) の中身はユーザーの値ではない
				if (!planted)
				{
					Keep(record, inner, planted);
				}
				JsonNode kept;
				if (record.TryGetValue(pair.Key, out kept) && kept is JsonObject keptObject)
				{
					// 辞書 (tutorial_states など) は送られた項目だけ書き換える
					foreach (var item in inner)
					{
						keptObject[item.Key] = item.Value == null ? null : item.Value.DeepClone();
					}
					continue;
				}
			}
			record[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
		}
	}

	private void NewSession(Dictionary<string, JsonNode> record)
	{
		string session = Guid.NewGuid().ToString("N");
		record["session_id"] = session;
		this.bySession[session] = (int)record["id"];
	}
}
