// Part of the game server stand-in: the routes whose reply is worked out from the request and the master data
// (not only kept values): the gacha draw, the shop purchase and sale, profiles, friends (search, propose, accept, decline,
// withdraw, unfriend, like), mail
// (send, receive, delete), the name change time. Each sets the reply fields it owns; Replies.Fill fills the rest.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

internal sealed class Features
{
	private readonly string masterDir;
	private readonly Users users;
	private readonly Assembly game;
	private readonly Random random = new Random();
	private int lastMailId;

	private readonly Replies replies;

	internal Features(string masterDir, Users users, Replies replies)
	{
		this.replies = replies;
		Assembly game = replies.GameAssembly;
		this.game = game;
		this.masterDir = masterDir;
		this.users = users;
	}

	/// <summary>この要求の処理. 結果コードを返す (0 = 成功)</summary>
	internal int Answer(string route, JsonObject posted, NameValueCollection query, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		if (record == null)
		{
			return Program.RESULT_SUCCESS;
		}
		switch (route)
		{
		case "gacha/get_gacha_info":
			reply["active_gachas"] = new JsonArray(Rows("gachas").Where(g => g["display_flag"] != "0")
				.Select(g => { JsonObject active = this.replies.Blank("ActiveGacha"); active["id"] = int.Parse(g["id"]); return (JsonNode)active; }).ToArray());
			reply["gacha_infos"] = List(record, "gacha_infos").DeepClone();
			break;
		case "gacha/play_gachas":
			return PlayGacha(posted, record, reply);
		case "user/get_user_profile":
		{
			Dictionary<string, JsonNode> target = this.users.ById(QueryInt(query, "user_id"));
			if (target == null)
			{
				return Code("USER_NOT_FOUND");
			}
			reply["user"] = Profile("UserProfileData", target, record);
			reply["bond_point"] = Bond(record, target);
			break;
		}
		case "friend/get_friendships":
			foreach (string list in new[] { "friends", "inviting", "invited", "ban" })
			{
				reply[list] = new JsonArray(Ids(record, list).Select(id => (JsonNode)FriendStatus(this.users.ById(id), record)).ToArray());
			}
			break;
		case "friend/search":
			reply["candidates"] = new JsonArray(Search(query, record).Select(other => (JsonNode)Profile("UserListData", other, record)).ToArray());
			break;
		case "friend/propose":
		{
			// 申請: 自分の「申請中」と相手の「申請を受けた」に入れる
			Dictionary<string, JsonNode> target = this.users.ById(Int(posted, "target_user_id"));
			if (target == null || target == record)
			{
				return Code("USER_NOT_FOUND");
			}
			AddId(record, "inviting", Int(target, "id"));
			AddId(target, "invited", Int(record, "id"));
			break;
		}
		case "friend/accept":
		{
			// 承認: 申請を受けていた相手ごとに、双方の申請を消してフレンドにする
			var results = new JsonObject();
			foreach (JsonNode node in posted?["target_user_ids"] as JsonArray ?? new JsonArray())
			{
				int id = (int)node;
				Dictionary<string, JsonNode> other = this.users.ById(id);
				if (other == null || !Ids(record, "invited").Contains(id))
				{
					results[id.ToString()] = Code("USER_NOT_FOUND");
					continue;
				}
				RemoveId(record, "invited", id);
				RemoveId(other, "inviting", Int(record, "id"));
				AddId(record, "friends", id);
				AddId(other, "friends", Int(record, "id"));
				results[id.ToString()] = Program.RESULT_SUCCESS;
			}
			reply["results"] = results;
			break;
		}
		case "friend/decline":
		case "friend/cancel":
		{
			// 断る (受けた申請を消す) / フレンド解除 (双方のフレンドから消す)
			Dictionary<string, JsonNode> other = this.users.ById(Int(posted, "target_user_id"));
			string mine = route == "friend/decline" ? "invited" : "friends";
			if (other == null || !Ids(record, mine).Contains(Int(other, "id")))
			{
				return Code("FRIENDSHIP_NOT_FOUND");
			}
			RemoveId(record, mine, Int(other, "id"));
			RemoveId(other, route == "friend/decline" ? "inviting" : "friends", Int(record, "id"));
			break;
		}
		case "friend/withdraw":
		{
			// 申請の取り消し: 相手ごとに、自分の「申請中」と相手の「申請を受けた」から消す
			var results = new JsonObject();
			foreach (JsonNode node in posted?["target_user_ids"] as JsonArray ?? new JsonArray())
			{
				int id = (int)node;
				Dictionary<string, JsonNode> other = this.users.ById(id);
				if (other == null || !Ids(record, "inviting").Contains(id))
				{
					results[id.ToString()] = Code("FRIENDSHIP_NOT_PROPOSING");
					continue;
				}
				RemoveId(record, "inviting", id);
				RemoveId(other, "invited", Int(record, "id"));
				results[id.ToString()] = Program.RESULT_SUCCESS;
			}
			reply["results"] = results;
			break;
		}
		case "user/get_point_histories":
			// the sent (type 1) or received (type 2) history: the record keeps the likes the user sent
			reply["point_histories"] = new JsonArray(List(record, "point_histories").Where(h => Int((JsonObject)h, "type") == QueryInt(query, "type")).Select(h => h.DeepClone()).ToArray());
			break;
		case "friend/like":
			return Like(posted, record, reply);
		case "mail/send":
		{
			// メール: 相手の受信箱と自分の送信済みに同じ ID で入れる
			Dictionary<string, JsonNode> to = this.users.ById(Int(posted, "user_id"));
			if (to == null)
			{
				return Code("USER_NOT_FOUND");
			}
			int mailId = ++this.lastMailId;
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			JsonObject received = this.replies.Blank("MailSendData");
			received["id"] = mailId;
			received["type"] = Int(posted, "type");
			received["message"] = Text(posted, "message");
			received["created_at"] = now;
			received["from_user_id"] = Int(record, "id");
			received["from_user_name"] = Text(record, "char_name");
			List(to, "received_mails").Insert(0, received);
			to["unread_mail_count"] = Int(to, "unread_mail_count") + 1;
			JsonObject sent = this.replies.Blank("MailRecipientData");
			sent["id"] = mailId;
			sent["type"] = Int(posted, "type");
			sent["message"] = Text(posted, "message");
			sent["created_at"] = now;
			sent["to_user_id"] = Int(to, "id");
			sent["to_user_name"] = Text(to, "char_name");
			List(record, "sent_mails").Insert(0, sent);
			break;
		}
		case "mail/receive":
			record["unread_mail_count"] = 0;
			reply["mails"] = Page(List(record, "received_mails"), QueryInt(query, "offset"), QueryInt(query, "count"));
			break;
		case "mail/receive_sent":
			reply["mails"] = Page(List(record, "sent_mails"), QueryInt(query, "offset"), QueryInt(query, "count"));
			break;
		case "mail/receive_both_ways":
		{
			int target = QueryInt(query, "target_user_id");
			reply["sent_mails"] = new JsonArray(List(record, "sent_mails").OfType<JsonObject>().Where(m => (int)m["to_user_id"] == target).Select(m => (JsonNode)m.DeepClone()).ToArray());
			reply["receive_mails"] = new JsonArray(List(record, "received_mails").OfType<JsonObject>().Where(m => (int)m["from_user_id"] == target).Select(m => (JsonNode)m.DeepClone()).ToArray());
			break;
		}
		case "mail/delete_sent":
		{
			JsonArray sentMails = List(record, "sent_mails");
			foreach (JsonNode mail in sentMails.OfType<JsonObject>().Where(m => (int)m["id"] == Int(posted, "mail_id")).ToList())
			{
				sentMails.Remove(mail);
			}
			break;
		}
		case "user/make_char":
			MakeChar(posted, record);
			break;
		case "user/change_char_name":
			// 名前 (送られた値は覚えてある) を変えた時刻: 次に変えられるまでの日数はここから
			record["char_name_changed_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			break;
		case "shop/purchase":
			return Purchase(posted, record, reply);
		case "shop/get_discount_item_list":
		{
			// 特売: 特売品 (sale_status 2) の行を期限のない 1 つの予定で、それぞれユーザーがその日に買った数と
			JsonObject sale = this.replies.Blank("DiscountShopData");
			JsonObject bought = DayCounts(record);
			sale["start_at"] = string.Empty;
			sale["end_at"] = string.Empty;
			sale["schedule"] = 1;
			sale["schedule_id"] = 1;
			sale["items"] = new JsonArray(Rows("shop_items").Where(r => r["sale_status"] == "2")
				.Select(r => (JsonNode)new JsonObject { ["id"] = int.Parse(r["id"]), ["discount_original_id"] = int.Parse(r["discount_original_id"]), ["user_day_count"] = bought[r["id"]] == null ? 0 : (int)bought[r["id"]] }).ToArray());
			reply["discount_items_array"] = new JsonArray(sale);
			break;
		}
		case "gacha/get_gacha_item_histories":
			reply["gacha_histories"] = List(record, "gacha_histories").DeepClone();
			break;
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>ガチャ: 値段を払い、アイテムセットを重みで選び、中身をユーザーに渡す</summary>
	private int PlayGacha(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		int gachaId = Int(posted, "gacha_id");
		int playNum = Math.Max(1, Int(posted, "play_num"));
		Dictionary<string, string> gacha = Rows("gachas").FirstOrDefault(g => g["id"] == gachaId.ToString());
		if (gacha == null)
		{
			return Code("GACHA_NOT_ACCEPTED");
		}
		// 値段: これまでの回数 + 1 回目以下で一番近い回の値段
		JsonObject info = List(record, "gacha_infos").OfType<JsonObject>().FirstOrDefault(i => (int)i["gacha_id"] == gachaId);
		int played = info == null ? 0 : (int)info["count"];
		var prices = Rows("gacha_prices").Where(p => p["gacha_id"] == gachaId.ToString()).OrderBy(p => int.Parse(p["time"])).ToList();
		int price = 0;
		for (int n = 0; n < playNum; n++)
		{
			var row = prices.LastOrDefault(p => int.Parse(p["time"]) <= played + n + 1) ?? prices.FirstOrDefault();
			price += row == null ? 0 : int.Parse(row["price"]);
		}
		// 支払い (クリスタルは無償分から)
		string category = gacha["price_category"];
		if (category == "2")
		{
			int free = Int(record, "free_crystal");
			int paid = Int(record, "paid_crystal");
			if (free + paid < price)
			{
				return Code("SHORTAGE_CRYSTAL");
			}
			int fromFree = Math.Min(free, price);
			record["free_crystal"] = free - fromFree;
			record["paid_crystal"] = paid - (price - fromFree);
		}
		else if (category == "1")
		{
			int point = Int(record, "friend_point");
			if (point < price)
			{
				return Code("SHORTAGE_FRIEND_POINT");
			}
			record["friend_point"] = point - price;
		}
		// 抽選
		var sets = Rows("gacha_item_sets").Where(s => s["gacha_id"] == gachaId.ToString()).ToList();
		int total = sets.Sum(s => int.Parse(s["weight"]));
		var drawn = new JsonArray();
		JsonArray histories = List(record, "gacha_histories");
		for (int n = 0; n < playNum && total > 0; n++)
		{
			int pick = this.random.Next(total);
			Dictionary<string, string> set = sets.First(s => (pick -= int.Parse(s["weight"])) < 0);
			drawn.Add(int.Parse(set["id"]));
			for (int i = 1; i <= 10; i++)
			{
				int itemId = int.Parse(set["item_id_" + i]);
				if (itemId == 0)
				{
					continue;
				}
				// アビリティはユーザーのアビリティ一覧へ、ほかは装備品一覧へ
				int itemCategory = int.Parse(Rows("items").First(r => r["id"] == itemId.ToString())["category_id"]);
				bool ability = itemCategory == Code("ItemCategory", "Ability");
				JsonArray list = List(record, ability ? "user_abilities" : "user_equippable_items");
				for (int c = 0; c < int.Parse(set["item_count_" + i]); c++)
				{
					JsonObject owned = this.replies.Blank(ability ? "OwnedAbilityData" : "OwnedEquippableItemData");
					owned["id"] = Program.NextId(list);
					owned["item_id"] = itemId;
					owned["level"] = int.Parse(set["item_level_" + i]);
					owned["ownedCategory"] = Code("OwnedCategory", "Item");
					owned["itemCategory"] = itemCategory;
					owned["removed_at"] = null;
					list.Add(owned);
				}
			}
			JsonObject history = this.replies.Blank("GachaItemHistoryData");
			history["gacha_id"] = gachaId;
			history["item_set_id"] = int.Parse(set["id"]);
			history["consumed_item_id"] = Int(posted, "item_id");
			history["price"] = price;
			history["multi_play_num"] = playNum > 1 ? playNum : 0;
			histories.Insert(0, history);
		}
		if (info == null)
		{
			info = this.replies.Blank("GachaInfo");
			info["gacha_id"] = gachaId;
			List(record, "gacha_infos").Add(info);
		}
		info["count"] = played + playNum;
		reply["gacha_item_set_ids"] = drawn;
		reply[category == "1" ? "friend_counts" : "crystal_counts"] = List(record, "gacha_infos").DeepClone();
		reply["consumed_item_id"] = Int(posted, "item_id");
		reply["consumed_num"] = price;
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// いいね: フレンドに 1 日 (INTERVAL_LIKE 秒) 1 回. 双方にフレンドポイント (LIKE_FRIEND_POINT)、
	/// 二人の絆ポイントに LIKE_BOND_POINT
	/// </summary>
	private int Like(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		Dictionary<string, JsonNode> other = this.users.ById(Int(posted, "user_id"));
		if (other == null || !Ids(record, "friends").Contains(Int(other, "id")))
		{
			return Code("FRIENDSHIP_NOT_FOUND");
		}
		string otherId = Int(other, "id").ToString();
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		JsonObject likedAt = Object(record, "liked_at");
		long last = likedAt[otherId] == null ? 0 : (long)likedAt[otherId];
		if (last > 0 && now < last + Constant("INTERVAL_LIKE"))
		{
			reply["liked_result_code"] = Code("LIKE_TO_SAME_USER_IN_INTERVAL");
			reply["liked_at"] = last;
			return Program.RESULT_SUCCESS;
		}
		likedAt[otherId] = now;
		int friendPoint = Constant("LIKE_FRIEND_POINT");
		int bondPoint = Constant("LIKE_BOND_POINT");
		foreach (Dictionary<string, JsonNode> user in new[] { record, other })
		{
			user["friend_point"] = Int(user, "friend_point") + friendPoint;
			JsonObject bonds = Object(user, "bond_points");
			string with = (user == record ? other : record)["id"].ToString();
			bonds[with] = (bonds[with] == null ? 0 : (int)bonds[with]) + bondPoint;
		}
		foreach (string key in new[] { "detail", "target_detail" })
		{
			JsonObject detail = this.replies.Blank("FriendLikePointDetailData");
			detail["base_friend_point"] = friendPoint;
			detail["base_bond_point"] = bondPoint;
			reply[key] = detail;
		}
		// the like's history entry (sent: type 1): its own id, the user liked, the points; the client keeps it by id in LikeGrantHistories
		JsonArray histories = List(record, "point_histories");
		JsonObject history = this.replies.Blank("PointHistoryData");
		history["id"] = histories.Count + 1;
		history["type"] = 1;
		history["target_user_name"] = Text(other, "char_name");
		history["target_user_id"] = Int(other, "id");
		history["target_user_class_id"] = Int(other, "class_id");
		history["target_user_level"] = Int(other, "level");
		history["action_type"] = Code("PointHistoryType", "Like");
		history["point_detail"] = new JsonObject { ["cp"] = 0, ["fp"] = friendPoint, ["bond"] = bondPoint };
		history["created_at"] = now;
		histories.Insert(0, history);
		reply["liked_result_code"] = Program.RESULT_SUCCESS;
		reply["liked_at"] = now;
		reply["point_history"] = history.DeepClone();
		return Program.RESULT_SUCCESS;
	}

	/// <summary>game_constants.csv の値 (name の行)</summary>
	private int Constant(string name)
	{
		return int.Parse(Rows("game_constants").First(r => r["name"] == name)["value"]);
	}

	private static JsonObject Object(Dictionary<string, JsonNode> record, string key)
	{
		JsonNode node;
		if (!record.TryGetValue(key, out node) || !(node is JsonObject))
		{
			node = new JsonObject();
			record[key] = node;
		}
		return (JsonObject)node;
	}

	/// <summary>キャラクター作成: 選ばれた見た目と装備 (マスター ID) をユーザーの持ち物にして身に着ける (user.figure, user.equipment は持ち物の ID)</summary>
	private void MakeChar(JsonObject posted, Dictionary<string, JsonNode> record)
	{
		var equipment = new JsonObject();
		foreach (string part in new[] { "weapon", "clothes", "hat", "glasses", "mask", "accessory1", "accessory2" })
		{
			equipment[part + "_item_id"] = Own(record, "user_equippable_items", "OwnedEquippableItemData", Int(posted, part + "_item_id"));
		}
		var figure = new JsonObject();
		foreach (string part in new[] { "skin_color", "hair_color", "face_item", "hair_item" })
		{
			figure[part.Replace("_item", "") + "_item_id"] = Own(record, "user_figure_items", "OwnedFigureItemData", Int(posted, part + "_id"));
		}
		record["equipment"] = equipment;
		record["figure"] = figure;
	}

	/// <summary>マスター ID のアイテム 1 つをユーザーの持ち物 (list) に加え、その持ち物の ID を返す (0 はなし)</summary>
	private int Own(Dictionary<string, JsonNode> record, string list, string type, int itemId)
	{
		if (itemId == 0)
		{
			return 0;
		}
		JsonArray owned = List(record, list);
		JsonObject item = this.replies.Blank(type);
		item["id"] = Program.NextId(owned);
		item["item_id"] = itemId;
		item["level"] = 1;
		item["ownedCategory"] = Code("OwnedCategory", "Item");
		item["itemCategory"] = int.Parse(Rows("items").First(r => r["id"] == itemId.ToString())["category_id"]);
		item["removed_at"] = null;
		owned.Add(item);
		return (int)item["id"];
	}

	/// <summary>ショップ: 品の値段を選ばれた支払い方法で払い、品をユーザーに渡す</summary>
	private int Purchase(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		Dictionary<string, string> item = Rows("shop_items").FirstOrDefault(r => r["id"] == Int(posted, "shop_item_id").ToString());
		if (item == null)
		{
			return Code("ERROR_COMMON_SHOP_PURCHASE_MIN");
		}
		int count = Math.Max(1, Int(posted, "count"));
		// 1 日の購入制限 (limit_day_cnt): その日に買った数と合わせて超える分は買えない
		JsonObject bought = DayCounts(record);
		int boughtToday = bought[item["id"]] == null ? 0 : (int)bought[item["id"]];
		int dayLimit = int.Parse(item["limit_day_cnt"]);
		if (dayLimit > 0 && boughtToday + count > dayLimit)
		{
			return Code("INVALID_DICOUNT_SHOP_BUY_MAX_COUNT");
		}
		// 支払い方法 (PaymentMethodType) の名前 → 値段の列とユーザーの値
		string method = Enum.GetName(this.game.GetType("PaymentMethodType"), Int(posted, "payment_method"));
		var columns = new Dictionary<string, string>
		{
			{ "Crystal", "crystal" }, { "Gill", "gill" }, { "FriendPoint", "friend_point" }, { "Exp", "exp" },
			{ "SilverSymbol", "silver_symbol" }, { "GoldSymbol", "gold_symbol" }, { "PlatinumSymbol", "platinum_symbol" }, { "AgitoSymbol", "agito_symbol" },
		};
		string column;
		if (method == null || !columns.TryGetValue(method, out column) || int.Parse(item[column]) <= 0)
		{
			return Code("ERROR_COMMON_SHOP_PURCHASE_MIN");
		}
		// クリスタルの特売品は特売価格
		bool discount = method == "Crystal" && item["sale_crystal"] == "1" && int.Parse(item["crystal_discount"]) > 0;
		int price = int.Parse(item[discount ? "crystal_discount" : column]) * count;
		if (method == "Crystal")
		{
			int free = Int(record, "free_crystal");
			int paid = Int(record, "paid_crystal");
			if (free + paid < price)
			{
				return Code("SHORTAGE_CRYSTAL");
			}
			int fromFree = Math.Min(free, price);
			record["free_crystal"] = free - fromFree;
			record["paid_crystal"] = paid - (price - fromFree);
			// 購入経験値: 払ったクリスタルの数
			record["purchase_exp"] = Int(record, "purchase_exp") + price;
		}
		else if (method.EndsWith("Symbol", StringComparison.Ordinal))
		{
			// シンボル: 素材 (MaterialItemDatabase.ID_〜_SYMBOL) の所持数から払う
			string field = "ID_" + column.ToUpperInvariant();
			int symbolId = (int)this.game.GetType("MaterialItemDatabase").GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			JsonObject symbols = List(record, "user_material_item_stacks").OfType<JsonObject>().FirstOrDefault(o => (int)o["item_id"] == symbolId);
			if (symbols == null || (int)symbols["item_count"] < price)
			{
				return Code("ERROR_COMMON_SHOP_PURCHASE_MIN");
			}
			symbols["item_count"] = (int)symbols["item_count"] - price;
		}
		else
		{
			// 経験値は購入経験値から
			string field = method == "Exp" ? "purchase_exp" : column;
			if (Int(record, field) < price)
			{
				return Code(method == "Gill" ? "SHORTAGE_GILL" : "ERROR_COMMON_SHOP_PURCHASE_MIN");
			}
			record[field] = Int(record, field) - price;
		}
		// 品: 消費アイテムは所持数に足す
		int itemId = int.Parse(item["item_id"]);
		int num = Math.Max(1, int.Parse(item["quantity"])) * count;
		JsonArray stacks = List(record, "user_consumable_item_stacks");
		JsonObject stack = stacks.OfType<JsonObject>().FirstOrDefault(o => (int)o["item_id"] == itemId);
		if (stack == null)
		{
			stack = this.replies.Blank("OwnedConsumableItemData");
			stack["id"] = Program.NextId(stacks);
			stack["item_id"] = itemId;
			stack["item_count"] = 0;
			stack["ownedCategory"] = Code("OwnedCategory", "Item");
			stack["itemCategory"] = Code("ItemCategory", "Consumable");
			stack["use_limit_at"] = null;
			stacks.Add(stack);
		}
		stack["item_count"] = Int(stack, "item_count") + num;
		reply["user_consumable_item_stacks"] = new JsonArray(stack.DeepClone());
		bought[item["id"]] = boughtToday + count;
		// 通算の個数制限の記録は無い; 1 日の制限のある品はその日に買った数
		reply["shop_limit_item_count"] = null;
		reply["shop_day_limit_item_count"] = dayLimit > 0 ? new JsonObject { ["shop_item_id"] = int.Parse(item["id"]), ["item_cnt"] = boughtToday + count } : null;
		return Program.RESULT_SUCCESS;
	}

	/// <summary>ユーザーが今日 (サーバーの日付) ショップで買った数 (品 ID → 数). 日が変われば 0 から</summary>
	private static JsonObject DayCounts(Dictionary<string, JsonNode> record)
	{
		string today = DateTime.Now.ToString("yyyy/MM/dd");
		if (Text(record, "shop_bought_on") != today)
		{
			record["shop_bought_on"] = today;
			record["shop_bought_today"] = new JsonObject();
		}
		return Object(record, "shop_bought_today");
	}

	/// <summary>フレンド検索 (FriendSearchType: レベル, クラス, 名前, ID, 学籍番号). 自分は出さない</summary>
	private IEnumerable<Dictionary<string, JsonNode>> Search(NameValueCollection query, Dictionary<string, JsonNode> record)
	{
		string type = Enum.GetName(this.game.GetType("FriendSearchType"), QueryInt(query, "type"));
		string value = query["value"] ?? string.Empty;
		foreach (Dictionary<string, JsonNode> other in this.users.All)
		{
			if (other == record)
			{
				continue;
			}
			bool hit = false;
			switch (type)
			{
			case "Id":		hit = Int(other, "id").ToString() == value; break;
			case "IdentificationKey":	hit = Text(other, "identification_key") == value; break;
			case "Name":	hit = value.Length > 0 && Text(other, "char_name").Contains(value); break;
			case "Level":	hit = Int(other, "level").ToString() == value; break;
			case "Class":	hit = Int(other, "class_id").ToString() == value; break;
			}
			if (hit)
			{
				yield return other;
			}
		}
	}

	/// <summary>ユーザー other を見る人 viewer に見せるデータ (型 typeName: UserProfileData, UserListData): 同じ名前の値を写す</summary>
	private JsonObject Profile(string typeName, Dictionary<string, JsonNode> other, Dictionary<string, JsonNode> viewer)
	{
		JsonObject profile = this.replies.Blank(typeName);
		foreach (string key in profile.Select(pair => pair.Key).ToList())
		{
			JsonNode kept;
			if (other.TryGetValue(key, out kept) && kept is JsonValue && profile[key] is JsonValue)
			{
				profile[key] = kept.DeepClone();
			}
		}
		if (profile.ContainsKey("status"))
		{
			string status = other == viewer ? "Self" : Ids(viewer, "friends").Contains(Int(other, "id")) ? "Friend" : "Guest";
			profile["status"] = Code("UserStatus", status);
		}
		if (profile.ContainsKey("friend_count"))
		{
			// フレンド数、見た目と装備 (持ち物の ID) とその持ち物
			profile["friend_count"] = Ids(other, "friends").Count;
			foreach (string key in new[] { "figure", "equipment" })
			{
				JsonNode worn;
				if (other.TryGetValue(key, out worn) && worn is JsonObject)
				{
					profile[key] = worn.DeepClone();
				}
			}
			profile["figureItems"] = List(other, "user_figure_items").DeepClone();
			profile["equippableItems"] = List(other, "user_equippable_items").DeepClone();
		}
		return profile;
	}

	private JsonObject FriendStatus(Dictionary<string, JsonNode> other, Dictionary<string, JsonNode> viewer)
	{
		JsonObject status = this.replies.Blank("FriendStatusData");
		status["user"] = Profile("UserProfileData", other, viewer);
		status["bond_point"] = Bond(viewer, other);
		return status;
	}

	/// <summary>viewer のホームを訪れるフレンド other: そのプロフィール、二人の絆、other が viewer にいいねした時刻</summary>
	internal JsonObject Visitor(Dictionary<string, JsonNode> other, Dictionary<string, JsonNode> viewer)
	{
		JsonObject visitor = this.replies.Blank("UserProfileSetDataVisitor");
		visitor["user"] = Profile("UserProfileData", other, viewer);
		visitor["bond_point"] = Bond(viewer, other);
		visitor["liked_at"] = other.TryGetValue("liked_at", out JsonNode likes) && likes is JsonObject && likes[Int(viewer, "id").ToString()] is JsonNode at ? at.DeepClone() : 0;
		visitor["companied_at"] = 0;
		return visitor;
	}

	/// <summary>viewer と other の絆ポイント</summary>
	private static int Bond(Dictionary<string, JsonNode> viewer, Dictionary<string, JsonNode> other)
	{
		JsonNode bond = Object(viewer, "bond_points")[Int(other, "id").ToString()];
		return bond == null ? 0 : (int)bond;
	}

	private static List<int> Ids(Dictionary<string, JsonNode> record, string key)
	{
		return List(record, key + "_ids").Select(n => (int)n).ToList();
	}

	private static void AddId(Dictionary<string, JsonNode> record, string key, int id)
	{
		if (!Ids(record, key).Contains(id))
		{
			List(record, key + "_ids").Add(id);
		}
	}

	private static void RemoveId(Dictionary<string, JsonNode> record, string key, int id)
	{
		JsonArray ids = List(record, key + "_ids");
		foreach (JsonNode node in ids.Where(n => (int)n == id).ToList())
		{
			ids.Remove(node);
		}
	}

	private static JsonArray Page(JsonArray list, int offset, int count)
	{
		IEnumerable<JsonNode> page = list.Skip(Math.Max(0, offset));
		if (count > 0)
		{
			page = page.Take(count);
		}
		return new JsonArray(page.Select(m => m.DeepClone()).ToArray());
	}

	private static string Text(JsonObject json, string key)
	{
		JsonNode node;
		return json != null && json.TryGetPropertyValue(key, out node) && node is JsonValue v && v.TryGetValue(out string s) ? s : string.Empty;
	}

	private static string Text(Dictionary<string, JsonNode> record, string key)
	{
		JsonNode node;
		return record.TryGetValue(key, out node) && node is JsonValue v && v.TryGetValue(out string s) ? s : string.Empty;
	}

	private static int QueryInt(NameValueCollection query, string key)
	{
		int n;
		return int.TryParse(query[key], out n) ? n : 0;
	}

	/// <summary>The game's MessageResultCode value of a name.</summary>
	private int Code(string name)
	{
		return Code("MessageResultCode", name);
	}

	/// <summary>The value of a name of one of the game's enums.</summary>
	private int Code(string enumName, string name)
	{
		return Convert.ToInt32(Enum.Parse(this.game.GetType(enumName), name));
	}

	private static JsonArray List(Dictionary<string, JsonNode> record, string key)
	{
		JsonNode node;
		if (!record.TryGetValue(key, out node) || !(node is JsonArray))
		{
			node = new JsonArray();
			record[key] = node;
		}
		return (JsonArray)node;
	}

	private static int Int(Dictionary<string, JsonNode> record, string key)
	{
		JsonNode node;
		if (!record.TryGetValue(key, out node) || !(node is JsonValue v))
		{
			return 0;
		}
		// (Routes keeps counts and gill as long)
		return v.TryGetValue(out int n) ? n : v.TryGetValue(out long l) ? (int)l : 0;
	}

	private static int Int(JsonObject json, string key)
	{
		JsonNode node;
		if (json == null || !json.TryGetPropertyValue(key, out node) || !(node is JsonValue v))
		{
			return 0;
		}
		if (v.TryGetValue(out int n))
		{
			return n;
		}
		if (v.TryGetValue(out long l))
		{
			return (int)l;
		}
		return v.TryGetValue(out string s) && int.TryParse(s, out n) ? n : 0;
	}

	/// <summary>マスターデータ &lt;name&gt;.csv の行 (見出しの名前 → 値)</summary>
	internal List<Dictionary<string, string>> Rows(string name)
	{
		return Masters.Rows(this.masterDir, name);
	}
}
