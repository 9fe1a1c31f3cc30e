/*
 * Holds one row of the mission table, along with the logic that checks the row and turns play
 * results into a rank. A row is filled either from a binary stream by Deserialize(BinaryReader) or
 * from split text columns by Deserialize(List<string>), and Serialize writes the fields in the
 * order the binary reader expects. After filling, AfterSetup looks up the referenced area, events,
 * raid, items and, for episode missions, the episode, parses the start time as UTC, keeps the area
 * and entry item records, and throws on the first inconsistent field combination.
 * GetClearTimeScore and GetAbilityKillScore turn a clear time in milliseconds and ability kill
 * points into scores, GetRank maps a score onto the S, A and B thresholds, and three getters read
 * the per-rank columns.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 任務データベースのデータクラス.
/// </summary>
[Serializable]
internal sealed class MissionData : DatabaseData
{
	/// <summary>
	/// 任務が機能停止中かのフラグ.
	/// </summary>
	internal MissionWorkingFlag working_id;
	/// <summary>
	/// ID.
	/// </summary>
	internal int id;
	/// <summary>
	/// エリアID (エリアの所属するストーリーと通常任務は必須).
	/// </summary>
	internal int area_id;
	/// <summary>
	/// 内部管理フェーズ.
	/// </summary>
	internal int phase;
	/// <summary>
	/// 表示フェーズ.
	/// </summary>
	internal int display_phase;
	/// <summary>
	/// 種別ID.
	/// </summary>
	internal MissionCategory category;
	/// <summary>
	/// 紐付くエピソードID (0は未指定なので、章専用出撃用の任務でしか使用できません).
	/// </summary>
	internal int current_episode_id;
	/// <summary>
	/// 任務完了時に到達するエピソードID (0は未指定なので、*_first_story系のストーリー専用任務でのみ使用できます).
	/// </summary>
	internal int end_episode_id;
	/// <summary>
	/// 任務IDをクリア済みにしなければ出撃できないようにロックする任務ID (0はロック無し).
	/// </summary>
	internal int unlock_mission_id;
	/// <summary>
	/// 任務名.
	/// </summary>
	[LocalizationField]
	internal string name;
	/// <summary>
	/// 任務説明.
	/// </summary>
	[LocalizationField]
	internal string description;
	/// <summary>
	/// 推奨レベル.
	/// </summary>
	internal int recommend_lv;
	/// <summary>
	/// 消費AP (無くても救助要請は出ます).
	/// </summary>
	internal int action_point;
	/// <summary>
	/// 救助ポイント (マイナスは無理です).
	/// </summary>
	internal int rescue_point;
	/// <summary>
	/// 救助ポイント倍率 (マイナスは無理です).
	/// </summary>
	internal float rescue_factor;
	/// <summary>
	/// 任務クリアに要する時間 (マイナスは無理です).
	/// </summary>
	internal int clear_time;
	/// <summary>
	/// 任務終了してもHOMEへ帰投する前に使用する特殊能力可能時間 (マイナスは無理です).
	/// </summary>
	internal int ability_used_time_max;
	/// <summary>
	/// 任務終了してもHOMEへ帰投する前に使用する目標捕捉可能時間 (マイナスは無理です).
	/// </summary>
	internal int sight_used_time_max;
	/// <summary>
	/// 任務終了する前に使用する絆特殊能力のボーナス.
	/// </summary>
	internal int bond_ability_used_bonus;
	/// <summary>
	/// リピート任務かのフラグ.
	/// </summary>
	internal Bool repeat_flag;
	/// <summary>
	/// 任務実行前に再生する演出スクリプトのイベントID (0は再生無し).
	/// </summary>
	internal long pre_event_id;
	/// <summary>
	/// 任務完了後に再生する演出スクリプトのイベントID (0は再生無し).
	/// </summary>
	internal long post_event_id;
	/// <summary>
	/// 救助班交代にかかるコストの充足割合.
	/// </summary>
	internal int base_sender_class_point;
	/// <summary>
	/// 救助班交代されにいくコストの充足割合.
	/// </summary>
	internal int base_receiver_class_point;
	/// <summary>
	/// 救助班交代にかかるコスト (フレンド報酬用) の充足割合.
	/// </summary>
	internal int friend_sender_class_point;
	/// <summary>
	/// 救助班交代されにいくコスト (フレンド報酬用) の充足割合.
	/// </summary>
	internal int friend_receiver_class_point;
	/// <summary>
	/// 救助班交代にかかるコスト (チーム報酬用) の充足割合.
	/// </summary>
	internal int team_sender_class_point;
	/// <summary>
	/// 救助班交代されにいくコスト (チーム報酬用) の充足割合.
	/// </summary>
	internal int team_receiver_class_point;
	/// <summary>
	/// 救助班交代にかかるコスト (レベル差分補正ポイント) の充足割合.
	/// </summary>
	internal int lv_gap_sender_class_point;
	/// <summary>
	/// 救助班交代されにいくコスト (レベル差分補正ポイント) の充足割合.
	/// </summary>
	internal int lv_gap_receiver_class_point;
	/// <summary>
	/// 救助班交代にかかるコストの絆Pt.
	/// </summary>
	internal int base_sender_friend_point;
	/// <summary>
	/// 救助班交代されにいくコストの絆Pt.
	/// </summary>
	internal int base_receiver_friend_point;
	/// <summary>
	/// 救助班交代にかかるコスト (フレンド報酬用) の絆Pt.
	/// </summary>
	internal int friend_sender_friend_point;
	/// <summary>
	/// 救助班交代されにいくコスト (フレンド報酬用) の絆Pt.
	/// </summary>
	internal int friend_receiver_friend_point;
	/// <summary>
	/// 救助班交代にかかるコスト (チーム報酬用) の絆Pt.
	/// </summary>
	internal int team_sender_friend_point;
	/// <summary>
	/// 救助班交代されにいくコスト (チーム報酬用) の絆Pt.
	/// </summary>
	internal int team_receiver_friend_point;
	/// <summary>
	/// 救助班交代にかかるコスト (レベル差分補正ポイント) の絆Pt.
	/// </summary>
	internal int lv_gap_sender_friend_point;
	/// <summary>
	/// 救助班交代されにいくコスト (レベル差分補正ポイント) の絆Pt.
	/// </summary>
	internal int lv_gap_receiver_friend_point;
	/// <summary>
	/// 救助班交代にかかるコストのBond経験値.
	/// </summary>
	internal int base_sender_bond_point;
	/// <summary>
	/// 救助班交代されにいくコストのBond経験値.
	/// </summary>
	internal int base_receiver_bond_point;
	/// <summary>
	/// 救助班交代にかかるコスト (フレンド報酬用) のBond経験値.
	/// </summary>
	internal int friend_sender_bond_point;
	/// <summary>
	/// 救助班交代されにいくコスト (フレンド報酬用) のBond経験値.
	/// </summary>
	internal int friend_receiver_bond_point;
	/// <summary>
	/// 救助班交代にかかるコスト (チーム報酬用) のBond経験値.
	/// </summary>
	internal int team_sender_bond_point;
	/// <summary>
	/// 救助班交代されにいくコスト (チーム報酬用) のBond経験値.
	/// </summary>
	internal int team_receiver_bond_point;
	/// <summary>
	/// 救助班交代にかかるコスト (レベル差分補正ポイント) のBond経験値.
	/// </summary>
	internal int lv_gap_sender_bond_point;
	/// <summary>
	/// 救助班交代されにいくコスト (レベル差分補正ポイント) のBond経験値.
	/// </summary>
	internal int lv_gap_receiver_bond_point;
	/// <summary>
	/// 救助ロボットから報酬が届くまでの最小秒数.
	/// </summary>
	internal int drop_time_min;
	/// <summary>
	/// 救助ロボットから報酬が届くまでの最大秒数.
	/// </summary>
	internal int drop_time_max;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 1 (0は無し).
	/// </summary>
	internal int rescue_drop_item_1_id;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 1 の重み.
	/// </summary>
	internal int rescue_drop_item_1_id_p;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 2 (0は無し).
	/// </summary>
	internal int rescue_drop_item_2_id;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 2 の重み.
	/// </summary>
	internal int rescue_drop_item_2_id_p;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 3 (0は無し).
	/// </summary>
	internal int rescue_drop_item_3_id;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 3 の重み.
	/// </summary>
	internal int rescue_drop_item_3_id_p;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 4 (0は無し).
	/// </summary>
	internal int rescue_drop_item_4_id;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 4 の重み.
	/// </summary>
	internal int rescue_drop_item_4_id_p;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 5 (0は無し).
	/// </summary>
	internal int rescue_drop_item_5_id;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 5 の重み.
	/// </summary>
	internal int rescue_drop_item_5_id_p;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 6 (0は無し).
	/// </summary>
	internal int rescue_drop_item_6_id;
	/// <summary>
	/// 救助報酬にもらえるアイテムID 6 の重み.
	/// </summary>
	internal int rescue_drop_item_6_id_p;
	/// <summary>
	/// Thirteen integer slots that AfterSetup does not check; they are read from consecutive text
	/// columns and written and read in index order in the binary layout, between the rescue item
	/// weights and event_raid_id.
	/// </summary>
	internal int decision_option_0;
	internal int decision_option_1;
	internal int decision_option_2;
	internal int decision_option_3;
	internal int decision_option_4;
	internal int decision_option_5;
	internal int decision_option_6;
	internal int decision_option_7;
	internal int decision_option_8;
	internal int decision_option_9;
	internal int decision_option_10;
	internal int decision_option_11;
	internal int decision_option_12;
	/// <summary>
	/// 発生するレイドID (0は発生無し).
	/// </summary>
	internal int event_raid_id;
	/// <summary>
	/// 発生するレイドのレベル (0はデータ内容通りのレベル).
	/// レベル補正.
	/// </summary>
	internal int event_raid_level;
	/// <summary>
	/// 発生するレイドのモンスターパーティーID (0はデータ内容通りの出現ID).
	/// エネミー固定差し替え.
	/// </summary>
	internal int event_raid_enemy;
	/// <summary>
	/// 必要なアイテムID (0はアイテム不要).
	/// </summary>
	internal int entry_item_id;
	/// <summary>
	/// 必要なアイテム所持数.
	/// </summary>
	internal int entry_item_num;
	/// <summary>
	/// 入場時にアイテムを消費するのかのフラグ.
	/// </summary>
	internal Bool entry_item_use_flag;
	/// <summary>
	/// 任務でこのアイテムを入手できるのかのフラグ.
	/// </summary>
	internal Bool entry_item_can_get_flag;
	/// <summary>
	/// 任務開放日時.
	/// </summary>
	internal string start_at;
	/// <summary>
	/// Sランク必要スコア.
	/// </summary>
	internal int rank_s_score;
	/// <summary>
	/// Sランク到達時の報酬アイテムID (0は報酬無し).
	/// </summary>
	internal int rank_s_item_id;
	/// <summary>
	/// Sランク到達時の報酬アイテムの個数.
	/// </summary>
	internal int rank_s_item_num;
	/// <summary>
	/// Aランク必要スコア.
	/// </summary>
	internal int rank_a_score;
	/// <summary>
	/// Aランク到達時の報酬アイテムID (0は報酬無し).
	/// </summary>
	internal int rank_a_item_id;
	/// <summary>
	/// Aランク到達時の報酬アイテムの個数.
	/// </summary>
	internal int rank_a_item_num;
	/// <summary>
	/// Bランク必要スコア.
	/// </summary>
	internal int rank_b_score;
	/// <summary>
	/// Bランク到達時の報酬アイテムID (0は報酬無し).
	/// </summary>
	internal int rank_b_item_id;
	/// <summary>
	/// Bランク到達時の報酬アイテムの個数.
	/// </summary>
	internal int rank_b_item_num;
	/// <summary>
	/// クリアタイムスコアの境界値 (基準秒数をミリ秒に変換してシステム管理するので注意).
	/// </summary>
	internal int clear_time_score_border;
	/// <summary>
	/// クリアタイムスコアの倍率 (10なら1秒毎に加点 ※ミリ秒で計算します).
	/// </summary>
	internal float clear_time_score_factor;
	/// <summary>
	/// 能力討伐スコアの境界値 (基準能力討伐ポイント).
	/// </summary>
	internal int ability_kill_score_border;
	/// <summary>
	/// 能力討伐スコアの倍率 (10なら能力討伐ポイント毎に10加点).
	/// </summary>
	internal float ability_kill_score_factor;
	/// <summary>
	/// グレーアウト時のタップ時メッセージ (日本語).
	/// </summary>
	internal string gray_out_message_ja;
	/// <summary>
	/// グレーアウト時のタップ時メッセージ (英語).
	/// </summary>
	internal string gray_out_message_en;
	/// <summary>
	/// エリアデータ (バイナリ変換からは除外).
	/// </summary>
	[NonSerialized]
	internal MissionAreaData missionAreaData;
	/// <summary>
	/// Item record resolved from entry_item_id in AfterSetup; it is absent from both the runtime
	/// and the binary serialization, so it stays null until AfterSetup runs, and stays null when
	/// entry_item_id is the unused id.
	/// </summary>
	[NonSerialized]
	internal ItemData entryItemData;
	/// <summary>
	/// UTC form of start_at, filled by AfterSetup; null when start_at is null or empty, and rebuilt
	/// after loading rather than stored.
	/// </summary>
	[NonSerialized]
	internal DateTime? startAt;
	/// <summary>
	/// Leaves every field at its default; a row becomes meaningful only after one of the
	/// Deserialize overloads fills it and AfterSetup derives the linked records.
	/// </summary>
	internal MissionData()
	{
	}
	/// <summary>
	/// Constructor with the signature that .NET formatter-based deserialization calls; filling the
	/// instance is handed entirely to SerializeUtility.Constructor.
	/// </summary>
	private MissionData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
	/// <summary>
	/// Resolves linked records and enforces cross-field rules for one loaded row, throwing an
	/// Exception whose message carries id and name at the first broken rule. Steps run in a fixed
	/// order: area, events, start time, rescue items, category rules, raid, entry item, rank items.
	/// Every call adds one to the area's missionDataNum, so the count matches the number of
	/// missions only if each row runs this once.
	/// </summary>
	public override void AfterSetup()
	{
		// エリア情報取得
		if (this.area_id != global::GlobalDefinition.UNUSED_ID)
		{
			// The area record is kept on the mission; rows without an area keep missionAreaData
			// null, and Normal and Episode rows in that state are rejected later by the category
			// switch.
			this.missionAreaData = Database<MissionAreaDatabase, MissionAreaData>.Get(this.area_id);
			// Each mission with an area adds one to that area's counter, so after all rows run
			// AfterSetup the counter holds the number of missions referencing the area.
			this.missionAreaData.missionDataNum++;
		}
		// 演出イベント取得
		if (this.pre_event_id != global::GlobalDefinition.UNUSED_ID)
		{
			// The returned event is discarded; the call only looks up pre_event_id, so whatever
			// Get does for an id absent from EventDatabase happens during setup rather than at
			// playback.
			Database<EventDatabase, EventData>.Get(this.pre_event_id);
		}
		if (this.post_event_id != global::GlobalDefinition.UNUSED_ID)
		{
			// Same lookup-only step for the post-mission event id.
			Database<EventDatabase, EventData>.Get(this.post_event_id);
		}
		// 開放日時
		const string FORMAT = "yyyy/MM/dd HH:mm:ss";
		// Invariant culture keeps parsing independent of the device's regional settings, so the
		// separators in FORMAT are matched the same way everywhere.
		System.Globalization.DateTimeFormatInfo DATETIME_FORMAT_INFO = System.Globalization.DateTimeFormatInfo.InvariantInfo;
		// AssumeUniversal reads a string with no zone as UTC, and AdjustToUniversal returns it
		// with Kind Utc instead of converting it to local time.
		const System.Globalization.DateTimeStyles DATETIME_STYLE = System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal;
		if (!string.IsNullOrEmpty(this.start_at))
		{
			// ParseExact throws FormatException unless the text matches FORMAT exactly, including
			// two-digit month and day and a 24-hour clock, so a malformed start_at stops setup.
			this.startAt = DateTime.ParseExact(this.start_at, FORMAT, DATETIME_FORMAT_INFO, DATETIME_STYLE);
		}
		// アイテムの整合性チェック
		int[] rescueItemIds = {
			this.rescue_drop_item_1_id,
			this.rescue_drop_item_2_id,
			this.rescue_drop_item_3_id,
			this.rescue_drop_item_4_id,
			this.rescue_drop_item_5_id,
			this.rescue_drop_item_6_id
		};
		// Weights line up with the ids by index, with slot 1 at position 0.
		int[] rescueItemWeights = {
			this.rescue_drop_item_1_id_p,
			this.rescue_drop_item_2_id_p,
			this.rescue_drop_item_3_id_p,
			this.rescue_drop_item_4_id_p,
			this.rescue_drop_item_5_id_p,
			this.rescue_drop_item_6_id_p
		};
		// Each of the six slots must be either fully set or fully empty: a used id needs a
		// positive weight, and an unused id must have a weight of zero or less. For example, an id
		// with weight 0 throws the first message, and an unused id with weight 5 throws the
		// second.
		for (int i = 0; i < rescueItemIds.Length; ++i)
		{
			// One-based slot number, so messages name the real column; for example, i = 2 reports
			// rescue_drop_item_3_id_p.
			int indexNo = i + 1;
			int rescueItemId = rescueItemIds[i];
			int rescueItemWeight = rescueItemWeights[i];
			if (rescueItemId != global::GlobalDefinition.UNUSED_ID)
			{
				// Each used slot is looked up in ItemDatabase before validation; the record itself
				// is not kept.
				ItemData item = Database<ItemDatabase, ItemData>.Get(rescueItemId);
				// The column name, mission id and name are passed so a failing item check can
				// report where the bad reference came from; rescue items use the DisableAll
				// option, while rank items below use EnableOnlyFreeCrystal.
				item.CheckInvalidSystem("rescue_drop_item_" + indexNo + "_id", this.id, this.name, ItemData.CheckInvalidSystemOption.DisableAll);
				item.CheckInvalidADayLimit("rescue_drop_item_" + indexNo + "_id", this.id, this.name);
				if (rescueItemWeight <= 0)
				{
					throw new Exception("報酬アイテムが指定されているのに重みが指定されていません. " +
					                    "rescue_drop_item_" + indexNo + "_id_p=[" + rescueItemWeight + "] " +
					                    "id=" + this.id + " name=[" + this.name + "]");
				}
			}
			else
			{
				if (rescueItemWeight > 0)
				{
					throw new Exception("報酬アイテムが指定されていないのに重みが指定されています. " +
					                    "rescue_drop_item_" + indexNo + "_id_p=[" + rescueItemWeight + "] " +
					                    "id=" + this.id + " name=[" + this.name + "]");
				}
			}
		}
		// カテゴリ別に整合性チェック
		switch (this.category)
		{
		// Normal missions must have an area and must not name an episode; the area check runs
		// first, so a row breaking both rules reports only the missing area.
		case MissionCategory.Normal:
			if (this.area_id == global::GlobalDefinition.UNUSED_ID)
			{
				throw new Exception("通常任務なのにエリアが指定されていません. id=" + this.id + " name=[" + this.name + "]");
			}
			else if (this.current_episode_id != global::GlobalDefinition.UNUSED_ID)
			{
				throw new Exception("通常任務にエピソードIDは指定できません. id=" + this.id + " name=[" + this.name + "]");
			}
			break;
		// Chapter missions must have no area; episode ids are not checked for this category.
		case MissionCategory.Chapter:
			if (this.area_id != global::GlobalDefinition.UNUSED_ID)
			{
				throw new Exception("章紐付け任務にエリアは指定できません. id=" + this.id + " name=[" + this.name + "]");
			}
			break;
		// Tutorial missions pass without any category-specific rule.
		case MissionCategory.Tutorial:
			break;
		// Episode missions need an area; current_episode_id is optional and is looked up only when
		// set.
		case MissionCategory.Episode:
			if (this.area_id == global::GlobalDefinition.UNUSED_ID)
			{
				throw new Exception("エピソード任務なのにエリアが指定されていません. id=" + this.id + " name=[" + this.name + "]");
			}
			if (this.current_episode_id != global::GlobalDefinition.UNUSED_ID)
			{
				Database<EpisodeDatabase, EpisodeData>.Get(this.current_episode_id);
			}
			break;
		default:
			// Any category value without a case here, including an integer cast from a column that
			// matches no enum member, stops setup, so a new MissionCategory member needs its own
			// case.
			throw new Exception("値が不正. category=["+this.category+"] id=" + this.id + " name=[" + this.name + "]");
		}
		// レイド情報取得
		if (this.event_raid_id != global::GlobalDefinition.UNUSED_ID)
		{
			// Lookup only; the raid record is not stored, and event_raid_level and
			// event_raid_enemy are not checked.
			Database<RaidDatabase, RaidData>.Get(this.event_raid_id);
		}
		// キーアイテムを使用する・アイテムが存在すること
		if (this.entry_item_id != global::GlobalDefinition.UNUSED_ID)
		{
			// With an entry item, the record is kept and checked; CheckInvalidDelete runs only
			// when entering consumes the item, and the daily-limit check runs either way.
			this.entryItemData = Database<ItemDatabase, ItemData>.Get(this.entry_item_id);
			this.entryItemData.CheckInvalidSystem("entry_item_id", this.id, this.name, ItemData.CheckInvalidSystemOption.DisableAll);
			if (this.entry_item_use_flag == Bool.True)
			{
				this.entryItemData.CheckInvalidDelete("entry_item_id", this.id, this.name, ItemData.CheckInvalidDeleteOption.StandardAndDisableItemSynthRecipe);
			}
			this.entryItemData.CheckInvalidADayLimit("entry_item_id", this.id, this.name);
		}
		// 任務の入場キーアイテムが設定されていないなら、メインテーブルに任務制限項目が設定されていないこと
		else
		{
			// Without an entry item, the count must be zero or less and neither flag may be True,
			// so stray values in these columns cannot take effect without a key item.
			if (this.entry_item_num > 0)
			{
				throw new Exception("限定任務入場キーアイテムが設定されていないので個数を指定できません. " +
				                    "id=" + this.id + " name=[" + this.name + "]");
			}
			if (this.entry_item_use_flag == Bool.True)
			{
				throw new Exception("限定任務入場キーアイテムが設定されていないので消費フラグを指定できません. " +
				                    "id=" + this.id + " name=[" + this.name + "]");
			}
			if (this.entry_item_can_get_flag == Bool.True)
			{
				throw new Exception("限定任務入場キーアイテムが設定されていないので入手可否フラグを指定できません. " +
				                    "id=" + this.id + " name=[" + this.name + "]");
			}
		}
		// ランク別の報酬アイテムの整合性チェック
		string[] rankTypes = { "s", "a", "b" };
		// Rank ids line up with rankTypes by index, so position 0 builds the column name
		// rank_s_item_id for messages.
		int[] rankItemIds = { rank_s_item_id, rank_a_item_id, rank_b_item_id };
		for (int i = 0; i < rankItemIds.Length; ++i)
		{
			string rankType = rankTypes[i];
			int rankItemId = rankItemIds[i];
			if (rankItemId != global::GlobalDefinition.UNUSED_ID)
			{
				ItemData item = Database<ItemDatabase, ItemData>.Get(rankItemId);
				// Rank reward items get the EnableOnlyFreeCrystal option, unlike rescue and entry
				// items; an unused rank id skips both checks.
				item.CheckInvalidSystem("rank_" + rankType + "_item_id", this.id, this.name, ItemData.CheckInvalidSystemOption.EnableOnlyFreeCrystal);
				item.CheckInvalidADayLimit("rank_" + rankType + "_item_id", this.id, this.name);
			}
		}
	}
	/// <summary>
	/// 任務ランク種別.
	/// </summary>
	internal enum Rank
	{
		/// <summary>
		/// Cランク.
		/// </summary>
		RankC,
		/// <summary>
		/// Bランク.
		/// </summary>
		RankB,
		/// <summary>
		/// Aランク.
		/// </summary>
		RankA,
		/// <summary>
		/// Sランク.
		/// </summary>
		RankS,
	}
	/// <summary>
	/// ランクを決定する項目の種類.
	/// </summary>
	internal enum ScoreType
	{
		/// <summary>
		/// クリアタイム.
		/// </summary>
		ClearTime,
		/// <summary>
		/// 能力討伐ポイント.
		/// </summary>
		AbilityKill,
	}
	/// <summary>
	/// クリアタイム得点を返します.
	/// </summary>
	/// <param name="clearTimeMSec">クリアタイム.</param>
	/// <returns>クリアタイム得点.</returns>
	internal int GetClearTimeScore(int clearTimeMSec)
	{
		// diff is how many milliseconds under clear_time_score_border the run finished; it is
		// computed before the guards but used only when both pass.
		int diff = this.clear_time_score_border - clearTimeMSec;
		// クリアタイム評価
		if (clearTimeMSec <= 0)
		{
			// A non-positive time scores 0; this guard comes first, so a zero time never reaches
			// the border comparison even though its diff would be positive.
			return 0;
		}
		if (diff <= 0 || this.clear_time_score_factor <= 0)
		{
			// Finishing at or after the border, or having a factor of zero or less, still gives 1
			// rather than 0.
			return 1;
		}
		// スコア計算時の秒単位をミリ秒換算してスコア化するので注意.
		diff *= (int)(this.clear_time_score_factor * 100);
		// Dividing by 100000 undoes both the ×100 scaling and the 1000 ms per second, and any
		// remainder rounds up. Example: border 60000, time 50000 and factor 10 give diff 10000,
		// times 1000 is 10000000, so the result is 100, i.e. 10 points per second; time 59999
		// gives 1000, the remainder is positive, and the result is 1.
		if (diff % 100000 > 0)
		{
			return (diff / 100000) + 1;
		}
		return diff / 100000;
	}
	/// <summary>
	/// 能力討伐得点を返します.
	/// </summary>
	/// <param name="abilityKill">能力討伐ポイント.</param>
	/// <returns>能力討伐得点.</returns>
	internal int GetAbilityKillScore(int abilityKill)
	{
		// diff is how far abilityKill exceeds ability_kill_score_border; reaching the border
		// exactly or falling short scores 0, unlike the clear-time score, which floors at 1.
		int diff = abilityKill - this.ability_kill_score_border;
		// 能力討伐評価
		if (diff <= 0)
		{
			return 0;
		}
		// Same ×100 truncation as the clear-time score, but with no guard on the factor here, so a
		// factor of 0 yields a score of 0.
		diff *= (int)(this.ability_kill_score_factor * 100);
		// Division by 100 removes the scaling, and a remainder rounds up. Example: border 5, kill
		// 8 and factor 10 give 3 × 1000 = 3000, so the result is 30; factor 0.25 gives 3 × 25 =
		// 75, so the result is 1.
		if (diff % 100 > 0)
		{
			return (diff / 100) + 1;
		}
		return diff / 100;
	}
	/// <summary>
	/// 獲得したスコアからランクを返します.
	/// </summary>
	/// <param name="score">スコア.</param>
	internal Rank GetRank(int score)
	{
		// Thresholds are tested from S down and the first one reached wins, so they only make
		// sense in descending order. With s 1000, a 500 and b 100, a score of 600 gives RankA and
		// 50 gives RankC; if all three are 0, any score of 0 or more gives RankS.
		if (rank_s_score <= score) return Rank.RankS;
		if (rank_a_score <= score) return Rank.RankA;
		if (rank_b_score <= score) return Rank.RankB;
		return Rank.RankC;
	}
	/// <summary>
	/// ランク別の必要スコアを取得します.
	/// </summary>
	internal int GetRankScore(Rank rank)
	{
		// RankC and any value outside the enum have no threshold and return 0, the same as an
		// unset rank score.
		switch (rank)
		{
		case Rank.RankS:
			return this.rank_s_score;
		case Rank.RankA:
			return this.rank_a_score;
		case Rank.RankB:
			return this.rank_b_score;
		default:
			return 0;
		}
	}
	/// <summary>
	/// ランク別の報酬アイテムIDを取得します.
	/// </summary>
	internal int GetRankItemId(Rank rank)
	{
		// RankC carries no reward and returns the unused id, so callers can test the result the
		// same way as an empty rank_*_item_id.
		switch (rank)
		{
		case Rank.RankS:
			return this.rank_s_item_id;
		case Rank.RankA:
			return this.rank_a_item_id;
		case Rank.RankB:
			return this.rank_b_item_id;
		default:
			return global::GlobalDefinition.UNUSED_ID;
		}
	}
	/// <summary>
	/// ランク別の報酬アイテムの個数を取得します.
	/// </summary>
	internal int GetRankItemNum(Rank rank)
	{
		// RankC and unknown ranks return a count of 0.
		switch (rank)
		{
		case Rank.RankS:
			return this.rank_s_item_num;
		case Rank.RankA:
			return this.rank_a_item_num;
		case Rank.RankB:
			return this.rank_b_item_num;
		default:
			return 0;
		}
	}

	#region Serialize

	/// <summary>
	/// シリアライズを行います.
	/// </summary>
	/// <param name="writer">バイナリライター.</param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = (System.Type)null)
	{
		// Clears baseClassType when it names MissionData itself, so a call targeting this class
		// writes its own fields instead of returning early below.
		checkBaseClassType(ref baseClassType);
		// With isDeclaredOnly false, the base class writes first, so its data precedes this
		// class's fields in the stream, matching the read order in Deserialize.
		if (isDeclaredOnly == false)
		{
			// 親クラスのシリアライズ
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 派生先のクラスでシリアライズする
		if (baseClassType != null) return;

		// シリアライズ
		writer.Write((Int32)Convert.ChangeType(this.working_id, typeof(Int32)));
		// Fields are written in exactly the order the BinaryReader overload reads them; adding,
		// removing or moving one entry needs the same change there, or every later field is
		// misread. Enums and Bool go out as Int32, event ids as Int64 and factors as Single.
		writer.Write(this.id);
		writer.Write(this.area_id);
		writer.Write(this.phase);
		writer.Write(this.display_phase);
		writer.Write((Int32)Convert.ChangeType(this.category, typeof(Int32)));
		writer.Write(this.current_episode_id);
		writer.Write(this.end_episode_id);
		writer.Write(this.unlock_mission_id);
		// Strings use writeStringWithNull, which is paired with readStringWithNull at the same
		// position on the read side.
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.description);
		writer.Write(this.recommend_lv);
		writer.Write(this.action_point);
		writer.Write(this.rescue_point);
		writer.Write(this.rescue_factor);
		writer.Write(this.clear_time);
		writer.Write(this.ability_used_time_max);
		writer.Write(this.sight_used_time_max);
		writer.Write(this.bond_ability_used_bonus);
		writer.Write((Int32)Convert.ChangeType(this.repeat_flag, typeof(Int32)));
		// The two event ids are long and take eight bytes each, unlike the surrounding four-byte
		// ints.
		writer.Write(this.pre_event_id);
		writer.Write(this.post_event_id);
		writer.Write(this.base_sender_class_point);
		writer.Write(this.base_receiver_class_point);
		writer.Write(this.friend_sender_class_point);
		writer.Write(this.friend_receiver_class_point);
		writer.Write(this.team_sender_class_point);
		writer.Write(this.team_receiver_class_point);
		writer.Write(this.lv_gap_sender_class_point);
		writer.Write(this.lv_gap_receiver_class_point);
		writer.Write(this.base_sender_friend_point);
		writer.Write(this.base_receiver_friend_point);
		writer.Write(this.friend_sender_friend_point);
		writer.Write(this.friend_receiver_friend_point);
		writer.Write(this.team_sender_friend_point);
		writer.Write(this.team_receiver_friend_point);
		writer.Write(this.lv_gap_sender_friend_point);
		writer.Write(this.lv_gap_receiver_friend_point);
		writer.Write(this.base_sender_bond_point);
		writer.Write(this.base_receiver_bond_point);
		writer.Write(this.friend_sender_bond_point);
		writer.Write(this.friend_receiver_bond_point);
		writer.Write(this.team_sender_bond_point);
		writer.Write(this.team_receiver_bond_point);
		writer.Write(this.lv_gap_sender_bond_point);
		writer.Write(this.lv_gap_receiver_bond_point);
		writer.Write(this.drop_time_min);
		writer.Write(this.drop_time_max);
		writer.Write(this.rescue_drop_item_1_id);
		writer.Write(this.rescue_drop_item_1_id_p);
		writer.Write(this.rescue_drop_item_2_id);
		writer.Write(this.rescue_drop_item_2_id_p);
		writer.Write(this.rescue_drop_item_3_id);
		writer.Write(this.rescue_drop_item_3_id_p);
		writer.Write(this.rescue_drop_item_4_id);
		writer.Write(this.rescue_drop_item_4_id_p);
		writer.Write(this.rescue_drop_item_5_id);
		writer.Write(this.rescue_drop_item_5_id_p);
		writer.Write(this.rescue_drop_item_6_id);
		writer.Write(this.rescue_drop_item_6_id_p);
		// The decision_option slots keep their index order between the rescue weights and
		// event_raid_id.
		writer.Write(this.decision_option_0);
		writer.Write(this.decision_option_1);
		writer.Write(this.decision_option_2);
		writer.Write(this.decision_option_3);
		writer.Write(this.decision_option_4);
		writer.Write(this.decision_option_5);
		writer.Write(this.decision_option_6);
		writer.Write(this.decision_option_7);
		writer.Write(this.decision_option_8);
		writer.Write(this.decision_option_9);
		writer.Write(this.decision_option_10);
		writer.Write(this.decision_option_11);
		writer.Write(this.decision_option_12);
		writer.Write(this.event_raid_id);
		writer.Write(this.event_raid_level);
		writer.Write(this.event_raid_enemy);
		writer.Write(this.entry_item_id);
		writer.Write(this.entry_item_num);
		writer.Write((Int32)Convert.ChangeType(this.entry_item_use_flag, typeof(Int32)));
		writer.Write((Int32)Convert.ChangeType(this.entry_item_can_get_flag, typeof(Int32)));
		// start_at is stored as raw text; the parsed startAt is not written and is rebuilt by
		// AfterSetup after loading.
		writeStringWithNull(writer, this.start_at);
		writer.Write(this.rank_s_score);
		writer.Write(this.rank_s_item_id);
		writer.Write(this.rank_s_item_num);
		writer.Write(this.rank_a_score);
		writer.Write(this.rank_a_item_id);
		writer.Write(this.rank_a_item_num);
		writer.Write(this.rank_b_score);
		writer.Write(this.rank_b_item_id);
		writer.Write(this.rank_b_item_num);
		writer.Write(this.clear_time_score_border);
		// Factor fields are floats and must be read back with ReadSingle, not ReadInt32, to keep
		// the stream aligned.
		writer.Write(this.clear_time_score_factor);
		writer.Write(this.ability_kill_score_border);
		writer.Write(this.ability_kill_score_factor);
		writeStringWithNull(writer, this.gray_out_message_ja);
		writeStringWithNull(writer, this.gray_out_message_en);
	}

	/// <summary>
	/// 親側のクラスのシリアライズはスキップして問題ないかどうかのチェック
	/// </summary>
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		// 「親側」のデータベースクラスは、直下の派生クラスの情報を取っているからスキップして問題ない
		if (baseClassType != null && typeof(MissionData) == baseClassType)
		{
			// Only the exact MissionData type is cleared; any other non-null type is left as is,
			// so the derived-class early return still applies.
			baseClassType = null;
		}
	}

	/// <summary>
	/// デシリアライズを行います.
	/// </summary>
	/// <param name="reader">バイナリリーダー.</param>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = (System.Type)null)
	{
		// Same base-class handling as Serialize, so both directions start the MissionData block at
		// the same stream position.
		checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false)
		{
			// 親クラスのデシリアライズ
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		// 派生先のクラスでデシリアライズする
		if (baseClassType != null) return;

		// デシリアライズ
		this.working_id = (MissionWorkingFlag)reader.ReadInt32();
		// Each read mirrors the write at the same position in Serialize; enum and Bool casts take
		// the Int32 as is, so an unknown category value is caught only later by AfterSetup's
		// switch.
		this.id = reader.ReadInt32();
		this.area_id = reader.ReadInt32();
		this.phase = reader.ReadInt32();
		this.display_phase = reader.ReadInt32();
		this.category = (MissionCategory)reader.ReadInt32();
		this.current_episode_id = reader.ReadInt32();
		this.end_episode_id = reader.ReadInt32();
		this.unlock_mission_id = reader.ReadInt32();
		this.name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
		this.recommend_lv = reader.ReadInt32();
		this.action_point = reader.ReadInt32();
		this.rescue_point = reader.ReadInt32();
		this.rescue_factor = reader.ReadSingle();
		this.clear_time = reader.ReadInt32();
		this.ability_used_time_max = reader.ReadInt32();
		this.sight_used_time_max = reader.ReadInt32();
		this.bond_ability_used_bonus = reader.ReadInt32();
		this.repeat_flag = (Bool)reader.ReadInt32();
		// ReadInt64 matches the eight-byte event ids written by Serialize.
		this.pre_event_id = reader.ReadInt64();
		this.post_event_id = reader.ReadInt64();
		this.base_sender_class_point = reader.ReadInt32();
		this.base_receiver_class_point = reader.ReadInt32();
		this.friend_sender_class_point = reader.ReadInt32();
		this.friend_receiver_class_point = reader.ReadInt32();
		this.team_sender_class_point = reader.ReadInt32();
		this.team_receiver_class_point = reader.ReadInt32();
		this.lv_gap_sender_class_point = reader.ReadInt32();
		this.lv_gap_receiver_class_point = reader.ReadInt32();
		this.base_sender_friend_point = reader.ReadInt32();
		this.base_receiver_friend_point = reader.ReadInt32();
		this.friend_sender_friend_point = reader.ReadInt32();
		this.friend_receiver_friend_point = reader.ReadInt32();
		this.team_sender_friend_point = reader.ReadInt32();
		this.team_receiver_friend_point = reader.ReadInt32();
		this.lv_gap_sender_friend_point = reader.ReadInt32();
		this.lv_gap_receiver_friend_point = reader.ReadInt32();
		this.base_sender_bond_point = reader.ReadInt32();
		this.base_receiver_bond_point = reader.ReadInt32();
		this.friend_sender_bond_point = reader.ReadInt32();
		this.friend_receiver_bond_point = reader.ReadInt32();
		this.team_sender_bond_point = reader.ReadInt32();
		this.team_receiver_bond_point = reader.ReadInt32();
		this.lv_gap_sender_bond_point = reader.ReadInt32();
		this.lv_gap_receiver_bond_point = reader.ReadInt32();
		this.drop_time_min = reader.ReadInt32();
		this.drop_time_max = reader.ReadInt32();
		this.rescue_drop_item_1_id = reader.ReadInt32();
		this.rescue_drop_item_1_id_p = reader.ReadInt32();
		this.rescue_drop_item_2_id = reader.ReadInt32();
		this.rescue_drop_item_2_id_p = reader.ReadInt32();
		this.rescue_drop_item_3_id = reader.ReadInt32();
		this.rescue_drop_item_3_id_p = reader.ReadInt32();
		this.rescue_drop_item_4_id = reader.ReadInt32();
		this.rescue_drop_item_4_id_p = reader.ReadInt32();
		this.rescue_drop_item_5_id = reader.ReadInt32();
		this.rescue_drop_item_5_id_p = reader.ReadInt32();
		this.rescue_drop_item_6_id = reader.ReadInt32();
		this.rescue_drop_item_6_id_p = reader.ReadInt32();
		this.decision_option_0 = reader.ReadInt32();
		this.decision_option_1 = reader.ReadInt32();
		this.decision_option_2 = reader.ReadInt32();
		this.decision_option_3 = reader.ReadInt32();
		this.decision_option_4 = reader.ReadInt32();
		this.decision_option_5 = reader.ReadInt32();
		this.decision_option_6 = reader.ReadInt32();
		this.decision_option_7 = reader.ReadInt32();
		this.decision_option_8 = reader.ReadInt32();
		this.decision_option_9 = reader.ReadInt32();
		this.decision_option_10 = reader.ReadInt32();
		this.decision_option_11 = reader.ReadInt32();
		this.decision_option_12 = reader.ReadInt32();
		this.event_raid_id = reader.ReadInt32();
		this.event_raid_level = reader.ReadInt32();
		this.event_raid_enemy = reader.ReadInt32();
		this.entry_item_id = reader.ReadInt32();
		this.entry_item_num = reader.ReadInt32();
		this.entry_item_use_flag = (Bool)reader.ReadInt32();
		this.entry_item_can_get_flag = (Bool)reader.ReadInt32();
		// start_at is read as text only; on a new instance startAt stays null until AfterSetup
		// parses it.
		this.start_at = readStringWithNull(reader);
		this.rank_s_score = reader.ReadInt32();
		this.rank_s_item_id = reader.ReadInt32();
		this.rank_s_item_num = reader.ReadInt32();
		this.rank_a_score = reader.ReadInt32();
		this.rank_a_item_id = reader.ReadInt32();
		this.rank_a_item_num = reader.ReadInt32();
		this.rank_b_score = reader.ReadInt32();
		this.rank_b_item_id = reader.ReadInt32();
		this.rank_b_item_num = reader.ReadInt32();
		this.clear_time_score_border = reader.ReadInt32();
		this.clear_time_score_factor = reader.ReadSingle();
		this.ability_kill_score_border = reader.ReadInt32();
		this.ability_kill_score_factor = reader.ReadSingle();
		this.gray_out_message_ja = readStringWithNull(reader);
		this.gray_out_message_en = readStringWithNull(reader);
	}

	/// <summary>
	/// 指定されたカラム分割文字列リストからデシリアライズを行います.
	/// </summary>
	/// <param name="columns">カラム分割文字列リスト.</param>
	internal override void Deserialize(List<string> columns)
	{
		// 読み込み
		Int32 tempInt32 = 0;

		// Column numbers start at 1, with the working flag first; enum and Bool columns are parsed
		// into the shared tempInt32 and then cast, so one temporary serves every such field.
		tryParse(columns, ref tempInt32, "tempInt32", 1);
		this.working_id = (MissionWorkingFlag)tempInt32;
		tryParse(columns, ref this.id, "id", 2);
		tryParse(columns, ref this.area_id, "area_id", 3);
		tryParse(columns, ref this.phase, "phase", 4);
		tryParse(columns, ref this.display_phase, "display_phase", 5);
		tryParse(columns, ref tempInt32, "tempInt32", 6);
		this.category = (MissionCategory)tempInt32;
		tryParse(columns, ref this.current_episode_id, "current_episode_id", 7);
		tryParse(columns, ref this.end_episode_id, "end_episode_id", 8);
		tryParse(columns, ref this.unlock_mission_id, "unlock_mission_id", 9);
		// Name and description use the overload that takes an index array instead of a single
		// column, with columns 10 and 11 for name and 12 and 13 for description, which is why
		// recommend_lv resumes at 14.
		this.tryParse(columns, ref this.name, "name", -1, new int[] { -1, 10, 11 });
		this.tryParse(columns, ref this.description, "description", -1, new int[] { -1, 12, 13 });
		tryParse(columns, ref this.recommend_lv, "recommend_lv", 14);
		tryParse(columns, ref this.action_point, "action_point", 15);
		tryParse(columns, ref this.rescue_point, "rescue_point", 16);
		tryParse(columns, ref this.rescue_factor, "rescue_factor", 17);
		tryParse(columns, ref this.clear_time, "clear_time", 18);
		tryParse(columns, ref this.ability_used_time_max, "ability_used_time_max", 19);
		// Columns 20 and 22 are skipped: sight_used_time_max reads 21 and bond_ability_used_bonus
		// reads 23, so these numbers must track the source column layout, not the field order.
		tryParse(columns, ref this.sight_used_time_max, "sight_used_time_max", 21);
		tryParse(columns, ref this.bond_ability_used_bonus, "bond_ability_used_bonus", 23);
		tryParse(columns, ref tempInt32, "tempInt32", 24);
		this.repeat_flag = (Bool)tempInt32;
		tryParse(columns, ref this.pre_event_id, "pre_event_id", 25);
		tryParse(columns, ref this.post_event_id, "post_event_id", 26);
		tryParse(columns, ref this.base_sender_class_point, "base_sender_class_point", 27);
		tryParse(columns, ref this.base_receiver_class_point, "base_receiver_class_point", 28);
		tryParse(columns, ref this.friend_sender_class_point, "friend_sender_class_point", 29);
		tryParse(columns, ref this.friend_receiver_class_point, "friend_receiver_class_point", 30);
		tryParse(columns, ref this.team_sender_class_point, "team_sender_class_point", 31);
		tryParse(columns, ref this.team_receiver_class_point, "team_receiver_class_point", 32);
		tryParse(columns, ref this.lv_gap_sender_class_point, "lv_gap_sender_class_point", 33);
		tryParse(columns, ref this.lv_gap_receiver_class_point, "lv_gap_receiver_class_point", 34);
		tryParse(columns, ref this.base_sender_friend_point, "base_sender_friend_point", 35);
		tryParse(columns, ref this.base_receiver_friend_point, "base_receiver_friend_point", 36);
		tryParse(columns, ref this.friend_sender_friend_point, "friend_sender_friend_point", 37);
		tryParse(columns, ref this.friend_receiver_friend_point, "friend_receiver_friend_point", 38);
		tryParse(columns, ref this.team_sender_friend_point, "team_sender_friend_point", 39);
		tryParse(columns, ref this.team_receiver_friend_point, "team_receiver_friend_point", 40);
		tryParse(columns, ref this.lv_gap_sender_friend_point, "lv_gap_sender_friend_point", 41);
		tryParse(columns, ref this.lv_gap_receiver_friend_point, "lv_gap_receiver_friend_point", 42);
		tryParse(columns, ref this.base_sender_bond_point, "base_sender_bond_point", 43);
		tryParse(columns, ref this.base_receiver_bond_point, "base_receiver_bond_point", 44);
		tryParse(columns, ref this.friend_sender_bond_point, "friend_sender_bond_point", 45);
		tryParse(columns, ref this.friend_receiver_bond_point, "friend_receiver_bond_point", 46);
		tryParse(columns, ref this.team_sender_bond_point, "team_sender_bond_point", 47);
		tryParse(columns, ref this.team_receiver_bond_point, "team_receiver_bond_point", 48);
		tryParse(columns, ref this.lv_gap_sender_bond_point, "lv_gap_sender_bond_point", 49);
		tryParse(columns, ref this.lv_gap_receiver_bond_point, "lv_gap_receiver_bond_point", 50);
		tryParse(columns, ref this.drop_time_min, "drop_time_min", 51);
		tryParse(columns, ref this.drop_time_max, "drop_time_max", 52);
		tryParse(columns, ref this.rescue_drop_item_1_id, "rescue_drop_item_1_id", 53);
		tryParse(columns, ref this.rescue_drop_item_1_id_p, "rescue_drop_item_1_id_p", 54);
		tryParse(columns, ref this.rescue_drop_item_2_id, "rescue_drop_item_2_id", 55);
		tryParse(columns, ref this.rescue_drop_item_2_id_p, "rescue_drop_item_2_id_p", 56);
		tryParse(columns, ref this.rescue_drop_item_3_id, "rescue_drop_item_3_id", 57);
		tryParse(columns, ref this.rescue_drop_item_3_id_p, "rescue_drop_item_3_id_p", 58);
		tryParse(columns, ref this.rescue_drop_item_4_id, "rescue_drop_item_4_id", 59);
		tryParse(columns, ref this.rescue_drop_item_4_id_p, "rescue_drop_item_4_id_p", 60);
		tryParse(columns, ref this.rescue_drop_item_5_id, "rescue_drop_item_5_id", 61);
		tryParse(columns, ref this.rescue_drop_item_5_id_p, "rescue_drop_item_5_id_p", 62);
		tryParse(columns, ref this.rescue_drop_item_6_id, "rescue_drop_item_6_id", 63);
		tryParse(columns, ref this.rescue_drop_item_6_id_p, "rescue_drop_item_6_id_p", 64);
		// The thirteen decision_option slots take consecutive columns 65 to 77.
		tryParse(columns, ref this.decision_option_0, "decision_option_0", 65);
		tryParse(columns, ref this.decision_option_1, "decision_option_1", 66);
		tryParse(columns, ref this.decision_option_2, "decision_option_2", 67);
		tryParse(columns, ref this.decision_option_3, "decision_option_3", 68);
		tryParse(columns, ref this.decision_option_4, "decision_option_4", 69);
		tryParse(columns, ref this.decision_option_5, "decision_option_5", 70);
		tryParse(columns, ref this.decision_option_6, "decision_option_6", 71);
		tryParse(columns, ref this.decision_option_7, "decision_option_7", 72);
		tryParse(columns, ref this.decision_option_8, "decision_option_8", 73);
		tryParse(columns, ref this.decision_option_9, "decision_option_9", 74);
		tryParse(columns, ref this.decision_option_10, "decision_option_10", 75);
		tryParse(columns, ref this.decision_option_11, "decision_option_11", 76);
		tryParse(columns, ref this.decision_option_12, "decision_option_12", 77);
		// Raid columns 78 to 80 feed event_raid_id, event_raid_level and event_raid_enemy; only
		// the id is looked up in AfterSetup.
		tryParse(columns, ref this.event_raid_id, "event_raid_id", 78);
		tryParse(columns, ref this.event_raid_level, "event_raid_level", 79);
		tryParse(columns, ref this.event_raid_enemy, "event_raid_enemy", 80);
		tryParse(columns, ref this.entry_item_id, "entry_item_id", 81);
		tryParse(columns, ref this.entry_item_num, "entry_item_num", 82);
		// Both entry-item flags go through tempInt32 into Bool; AfterSetup rejects True values
		// when entry_item_id is the unused id.
		tryParse(columns, ref tempInt32, "tempInt32", 83);
		this.entry_item_use_flag = (Bool)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 84);
		this.entry_item_can_get_flag = (Bool)tempInt32;
		// start_at is kept as text here; AfterSetup requires it to match yyyy/MM/dd HH:mm:ss when
		// it is non-empty.
		tryParse(columns, ref this.start_at, "start_at", 85);
		tryParse(columns, ref this.rank_s_score, "rank_s_score", 86);
		tryParse(columns, ref this.rank_s_item_id, "rank_s_item_id", 87);
		tryParse(columns, ref this.rank_s_item_num, "rank_s_item_num", 88);
		tryParse(columns, ref this.rank_a_score, "rank_a_score", 89);
		tryParse(columns, ref this.rank_a_item_id, "rank_a_item_id", 90);
		tryParse(columns, ref this.rank_a_item_num, "rank_a_item_num", 91);
		tryParse(columns, ref this.rank_b_score, "rank_b_score", 92);
		tryParse(columns, ref this.rank_b_item_id, "rank_b_item_id", 93);
		tryParse(columns, ref this.rank_b_item_num, "rank_b_item_num", 94);
		tryParse(columns, ref this.clear_time_score_border, "clear_time_score_border", 95);
		// Factors parse into float fields, which GetClearTimeScore and GetAbilityKillScore later
		// scale by 100 and truncate.
		tryParse(columns, ref this.clear_time_score_factor, "clear_time_score_factor", 96);
		tryParse(columns, ref this.ability_kill_score_border, "ability_kill_score_border", 97);
		tryParse(columns, ref this.ability_kill_score_factor, "ability_kill_score_factor", 98);
		tryParse(columns, ref this.gray_out_message_ja, "gray_out_message_ja", 99);
		// Column 100 is the last one this overload reads; any later columns are not consulted.
		tryParse(columns, ref this.gray_out_message_en, "gray_out_message_en", 100);
	}

	#endregion Serialize
};
