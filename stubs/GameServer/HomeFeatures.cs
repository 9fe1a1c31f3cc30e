// Part of the game server stand-in: the home menu's routes whose reply is worked out from the request, the
// user's record and the master data: the serial code, a collaboration's serial, the invitation, the login bonus, the
// present box, the home's badges, a friend's visit. Each sets the reply fields it owns; Replies.Fill fills the rest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

internal sealed class HomeFeatures
{
	// シリアルコード: サーバーが発行したコード → キャンペーン ID (サーバー側だけの表; クライアントは持たない)
	private static readonly Dictionary<string, int> SerialCodes = new Dictionary<string, int>
	{
		{ "20260001", 1 },
		{ "20261100", 1100 },
		{ "20261200", 1200 },
	};

	private readonly string masterDir;
	private readonly Assembly game;
	private readonly Replies replies;
	private readonly Users users;
	private readonly Features features;

	internal HomeFeatures(string masterDir, Replies replies, Users users, Features features)
	{
		this.users = users;
		this.features = features;
		this.masterDir = masterDir;
		this.replies = replies;
		this.game = replies.GameAssembly;
	}

	/// <summary>この要求の処理. 結果コードを返す (0 = 成功)</summary>
	internal int Answer(string route, JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		if (record == null)
		{
			return Program.RESULT_SUCCESS;
		}
		switch (route)
		{
		case "campaign/activate_serial":
			return ActivateSerial(posted, record, reply);
		case "user/receive_bonus":
			return ReceiveBonus(record, reply);
		case "delivery/receive_user_delivery_items":
			return ReceiveDeliveries(posted, record);
		case "invitation/check_invitation":
			return CheckInvitation(posted, record, reply);
		case "invitation/get_invitation_status":
			reply["invitation_count"] = Int(record, "invitation_count");
			reply["invited"] = record.ContainsKey("inviter_id");
			return Program.RESULT_SUCCESS;
		case "home/get_home_info":
			// 植えた NPC の訪問 (記録の zero_visit_event_id, zero_visit_message, zero_visit_voice, zero_visit_npc_id): 植えたとおり
			// 1 回だけ答える (記録から消す). NPC の状態はその NPC のもの (サーバーは NPC の絆を持たない); 訪問がなければ状態もない
			foreach (string key in new[] { "zero_visit_event_id", "zero_visit_message", "zero_visit_voice" })
			{
				JsonNode planted;
				if (record.Remove(key, out planted))
				{
					reply[key] = planted;
				}
			}
			JsonNode npc;
			record.Remove("zero_visit_npc_id", out npc);
			reply["zero_visit_user_npc_status"] = reply.ContainsKey("zero_visit_event_id") ? this.replies.Build(this.game.GetType("NpcStatusData"), new Dictionary<string, JsonNode> { ["npc_id"] = Int(npc) }) : null;
			// バッジ: 未読メール、受けたフレンド申請、プレゼントボックスの数
			reply["mail_cnt"] = Int(record, "unread_mail_count");
			reply["friend_request_cnt"] = List(record, "invited_ids").Count;
			reply["delivery_cnt"] = List(record, "user_delivery_items").Count;
			// 訪問を待つフレンド (記録の waiting_visitor_id) のプロフィール
			Dictionary<string, JsonNode> visitor = this.users.ById(Int(record, "waiting_visitor_id"));
			reply["waiting_visitors"] = visitor == null ? new JsonArray() : new JsonArray(this.features.Visitor(visitor, record));
			return Program.RESULT_SUCCESS;
		case "home/accept_visit":
			return AcceptVisit(posted, record, reply);
		case "collaboration/get_collabo_serials":
			// the serials of the collaborations the user cleared (planted collaboration_serials)
			reply["collaboration_serials"] = List(record, "collaboration_serials").DeepClone();
			return Program.RESULT_SUCCESS;
		case "collaboration/confirm_serial":
			return ConfirmCollaborationSerial(posted, record, reply);
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>シリアルコード: キャンペーンのコードなら、そのキャンペーンのアイテムをプレゼントボックスへ (1 ユーザー 1 回)</summary>
	private int ActivateSerial(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		int campaignId = Int(posted, "campaign_id");
		string serial = posted != null && posted["serial_id"] is JsonValue v && v.TryGetValue(out string s) ? s : null;
		Dictionary<string, string> campaign = Rows("campaigns").FirstOrDefault(c => c["id"] == campaignId.ToString());
		if (campaign == null)
		{
			return Code("MessageResultCode", "CAMPAIGN_NOT_FOUND");
		}
		int owner;
		if (serial == null || !SerialCodes.TryGetValue(serial, out owner) || owner != campaignId)
		{
			return Code("MessageResultCode", "SERIAL_NOT_FOUND");
		}
		JsonArray used = List(record, "activated_serials");
		if (used.Any(u => (string)u == serial))
		{
			return Code("MessageResultCode", "ALREADY_SERIAL");
		}
		used.Add(serial);

		var delivered = new JsonArray();
		foreach (Dictionary<string, string> row in Rows("campaign_items").Where(r => r["campaign_id"] == campaignId.ToString()))
		{
			delivered.Add(Deliver(record, int.Parse(row["item_id"]), "Compensation", campaign["name"], int.Parse(row["item_count"])));
		}
		reply["user_delivery_items"] = delivered;
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// A collaboration's serial seen: the planted serial of the asked collaboration, from then on not first (is_first 0),
	/// so the serial page's new-serial badge goes; with none planted (not cleared) none (null: its detail shows no serial);
	/// a collaboration that collaborations.csv does not hold: COLLABORATION_NOT_FOUND
	/// </summary>
	private int ConfirmCollaborationSerial(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		int collaborationId = Int(posted, "collaboration_id");
		if (!Rows("collaborations").Any(c => c["id"] == collaborationId.ToString()))
		{
			return Code("MessageResultCode", "COLLABORATION_NOT_FOUND");
		}
		JsonObject serial = List(record, "collaboration_serials").OfType<JsonObject>().FirstOrDefault(s => Int(s, "collaboration_id") == collaborationId);
		reply["collaboration_serial"] = serial?.DeepClone();
		if (serial != null)
		{
			serial["is_first"] = 0;
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// 招待 ID 入力: 学籍番号の持ち主 (自分でない) を招待者とし (1 ユーザー 1 回)、招待された人へのおくりもの
	/// (invites.csv の invite_type 0) を、招待者には招待人数がちょうど invite_num になったおくりもの (invite_type 1) を
	/// プレゼントボックスへ
	/// </summary>
	private int CheckInvitation(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		string key = posted != null && posted["identification_key"] is JsonValue v && v.TryGetValue(out string s) ? s : null;
		Dictionary<string, JsonNode> inviter = this.users.All.FirstOrDefault(u => (string)u["identification_key"] == key);
		if (inviter == null || inviter == record)
		{
			return Code("MessageResultCode", "UNKNOWN_INVITATION");
		}
		if (record.ContainsKey("inviter_id"))
		{
			return Code("MessageResultCode", "ALREADY_INVITE_ID");
		}
		record["inviter_id"] = Int(inviter, "id");
		int count = Int(inviter, "invitation_count") + 1;
		inviter["invitation_count"] = count;
		var delivered = new JsonArray();
		foreach (Dictionary<string, string> invite in Rows("invites"))
		{
			bool toInvited = invite["invite_type"] == "0";
			if (!toInvited && invite["invite_num"] != count.ToString())
			{
				continue;
			}
			foreach (Dictionary<string, string> row in Rows("invite_items").Where(r => r["invite_id"] == invite["id"]))
			{
				JsonObject item = Deliver(toInvited ? record : inviter, int.Parse(row["item_id"]), "InvitationAward", invite["name_ja"], int.Parse(row["quantity"]));
				if (toInvited)
				{
					delivered.Add(item);
				}
			}
		}
		reply["user_delivery_items"] = delivered;
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// ボーナス受け取り: その日 (UTC) 初めてなら出席日数を 1 進め、ユーザーの周期のその日数のログインボーナス
	/// (login_bonuses.csv) のアイテム (login_bonus_items.csv) をプレゼントボックスへ. クラス、総合成績、レイド、リセットの報酬は
	/// 植えたものだけ (期間ランキングの結果は Routes).
	/// </summary>
	private int ReceiveBonus(Dictionary<string, JsonNode> record, JsonObject reply)
	{
		var bonuses = new JsonArray();
		string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
		JsonNode last;
		if (!record.TryGetValue("login_bonus_received_on", out last) || (string)last != today)
		{
			record["login_bonus_received_on"] = today;
			int days = Int(record, "attendances_count") + 1;
			record["attendances_count"] = days;
			string cycle = Int(record, "login_bonus_cycle").ToString();
			foreach (Dictionary<string, string> bonus in Rows("login_bonuses").Where(r => r["cycle"] == cycle && r["running_days"] == days.ToString()))
			{
				var items = new JsonArray();
				foreach (Dictionary<string, string> row in Rows("login_bonus_items").Where(r => r["login_bonus_id"] == bonus["id"]))
				{
					items.Add(Deliver(record, int.Parse(row["item_id"]), "LoginBonus", bonus["name"]));
				}
				bonuses.Add(new JsonObject { ["login_bonus_id"] = int.Parse(bonus["id"]), ["user_delivery_items"] = items });
			}
		}
		reply["login_bonuses"] = bonuses;
		reply["cour_reset_awards"] = null;
		// 植えた報酬 (記録の class_awards, all_result_data, raid_awards, cour_reset_awards): 植えたとおり 1 回だけ答える (記録から消す).
		// その配布アイテム (item_id, 素材なら item_count を持つ所持データ 1 つ) は配布データにしてプレゼントボックスへ
		foreach (string key in new[] { "class_awards", "all_result_data", "raid_awards", "cour_reset_awards" })
		{
			JsonNode planted;
			if (!record.Remove(key, out planted) || planted == null)
			{
				continue;
			}
			string source = key == "raid_awards" ? "RaidAward" : "ClassAward";
			foreach (JsonObject award in planted is JsonArray list ? list.OfType<JsonObject>() : new[] { (JsonObject)planted })
			{
				foreach (JsonArray items in award.Select(p => p.Value).OfType<JsonArray>().ToList())
				{
					for (int i = 0; i < items.Count; i++)
					{
						JsonObject owned = items[i] is JsonObject item ? item.Select(p => p.Value).OfType<JsonObject>().FirstOrDefault() : null;
						if (owned != null)
						{
							string description = items[i]["description"] is JsonValue d ? (string)d : source == "RaidAward" ? "レイド報酬" : "クラス報酬";
							items[i] = Deliver(record, Int(owned, "item_id"), source, description, Math.Max(1, Int(owned, "item_count")));
						}
					}
				}
			}
			reply[key] = planted;
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>
	/// 訪問への応答: 迎えても断っても訪問の行動力 (visitor_action_point) を足し (最大まで; 返信はその足した分)、迎えれば訪問の
	/// クラスポイントと経験値 (visitor_class_point, visitor_exp) も; 迎えたフレンドは訪問者に. 訪問は終わる
	/// </summary>
	private int AcceptVisit(JsonObject posted, Dictionary<string, JsonNode> record, JsonObject reply)
	{
		Missions.RecoverActionPoint(record, this.game);
		int before = Int(record, "action_point");
		record["action_point"] = Math.Min(Int(record, "max_action_point"), before + Int(record, "visitor_action_point"));
		reply["visitor_action_point"] = Int(record, "action_point") - before;
		Dictionary<string, JsonNode> visitor = this.users.ById(Int(record, "waiting_visitor_id"));
		if (Int(posted, "accept_state") == 1 && visitor != null)
		{
			Missions.Earn(record, Int(record, "visitor_exp"), Int(record, "visitor_class_point"), this.masterDir);
			reply["visitor_class_point"] = Int(record, "visitor_class_point");
			reply["visitor_exp"] = Int(record, "visitor_exp");
			reply["visitors"] = new JsonArray(this.features.Visitor(visitor, record));
		}
		foreach (string key in new[] { "waiting_visitor_id", "visitor_action_point", "visitor_class_point", "visitor_exp" })
		{
			record.Remove(key);
		}
		return Program.RESULT_SUCCESS;
	}

	/// <summary>装備品かレシピ 1 つ (素材なら count 個) をユーザーのプレゼントボックスへ入れ、その配布データを返す</summary>
	private JsonObject Deliver(Dictionary<string, JsonNode> record, int itemId, string source, string description, int count = 1)
	{
		JsonArray box = List(record, "user_delivery_items");
		int category = int.Parse(Rows("items").First(r => r["id"] == itemId.ToString())["category_id"]);
		JsonObject item = this.replies.Blank("DeliveryItemData");
		// 配布の ID: 受け取って箱から消えた配布の ID も繰り返さない
		int id = Int(record, "last_delivery_item_id") + 1;
		record["last_delivery_item_id"] = id;
		item["id"] = id;
		item["category_id"] = category;
		item["source_id"] = Code("DeliveryItemSource", source);
		item["description"] = description;
		item["removed_at"] = null;
		// 中身: その分類の所持データ (装備品) だけ; ほかの分類の欄は空
		foreach (string key in item.Select(p => p.Key).Where(k => k.StartsWith("user_", StringComparison.Ordinal)).ToList())
		{
			item[key] = null;
		}
		JsonObject owned = this.replies.Blank("OwnedEquippableItemData");
		owned["id"] = id;
		owned["item_id"] = itemId;
		owned["level"] = 1;
		owned["ownedCategory"] = Code("OwnedCategory", "Item");
		owned["itemCategory"] = category;
		owned["removed_at"] = null;
		item["user_equippable_item"] = owned;
		if (category == Code("ItemCategory", "Material"))
		{
			item["user_equippable_item"] = null;
			owned = this.replies.Blank("OwnedMaterialItemData");
			owned["item_id"] = itemId;
			owned["item_count"] = count;
			owned["ownedCategory"] = Code("OwnedCategory", "Item");
			owned["itemCategory"] = category;
			item["user_material_item_stack"] = owned;
		}
		else if (category == Code("ItemCategory", "ItemSynthRecipe"))
		{
			// レシピ: 作り方の持ち物 (失敗回数 0)
			item["user_equippable_item"] = null;
			owned = this.replies.Blank("OwnedItemSynthRecipeData");
			owned["item_id"] = itemId;
			owned["failed_count"] = 0;
			owned["ownedCategory"] = Code("OwnedCategory", "Item");
			owned["itemCategory"] = category;
			owned["removed_at"] = null;
			item["user_item_synth_recipe"] = owned;
		}
		box.Add(item);
		return (JsonObject)item.DeepClone();
	}

	/// <summary>プレゼントボックス: 選ばれた配布の装備品・素材・レシピをユーザーの所持品へ移す (返信の所持品は記録から)</summary>
	private int ReceiveDeliveries(JsonObject posted, Dictionary<string, JsonNode> record)
	{
		JsonArray box = List(record, "user_delivery_items");
		JsonArray equippables = List(record, "user_equippable_items");
		JsonArray materials = List(record, "user_material_item_stacks");
		foreach (JsonNode id in posted != null && posted["ids"] is JsonArray ids ? ids : new JsonArray())
		{
			JsonObject item = box.OfType<JsonObject>().FirstOrDefault(d => (int)d["id"] == (int)id);
			if (item != null && item["user_material_item_stack"] is JsonObject stack)
			{
				// 素材: 同じ素材の所持数に足す
				JsonObject owned = materials.OfType<JsonObject>().FirstOrDefault(o => (int)o["item_id"] == (int)stack["item_id"]);
				if (owned == null)
				{
					owned = (JsonObject)stack.DeepClone();
					owned["id"] = Program.NextId(materials);
					owned["item_count"] = 0;
					materials.Add(owned);
				}
				owned["item_count"] = (int)owned["item_count"] + (int)stack["item_count"];
				box.Remove(item);
			}
			else if (item != null && item["user_item_synth_recipe"] is JsonObject recipe)
			{
				JsonArray recipes = List(record, "user_item_synth_recipes");
				JsonObject owned = (JsonObject)recipe.DeepClone();
				owned["id"] = Program.NextId(recipes);
				recipes.Add(owned);
				box.Remove(item);
			}
			else if (item != null)
			{
				JsonObject owned = (JsonObject)item["user_equippable_item"].DeepClone();
				owned["id"] = Program.NextId(equippables);
				equippables.Add(owned);
				box.Remove(item);
			}
		}
		return Program.RESULT_SUCCESS;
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

	private static int Int(JsonObject json, string key)
	{
		JsonNode node = null;
		return json == null || !json.TryGetPropertyValue(key, out node) ? 0 : Int(node);
	}

	private static int Int(Dictionary<string, JsonNode> record, string key)
	{
		JsonNode node;
		return record.TryGetValue(key, out node) ? Int(node) : 0;
	}

	private static int Int(JsonNode node)
	{
		if (!(node is JsonValue v))
		{
			return 0;
		}
		if (v.TryGetValue(out int n))
		{
			return n;
		}
		return v.TryGetValue(out string s) && int.TryParse(s, out n) ? n : 0;
	}

	/// <summary>マスターデータ &lt;name&gt;.csv の行 (見出しの名前 → 値)</summary>
	private List<Dictionary<string, string>> Rows(string name)
	{
		return Masters.Rows(this.masterDir, name);
	}
}
