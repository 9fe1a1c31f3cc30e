/*
 * Defines a raid schedule row and its table. Each RaidData is filled either from a binary stream,
 * whose layout Serialize and Deserialize must share, or from text columns. AfterSetup then parses
 * the timestamp strings into UTC DateTime values and links map, BGM, phase and award rows from
 * other databases. It also throws on any inconsistent row. Rows in the MissionRaid category skip
 * the date parsing, the phase and award lookups and the schedule checks, but still get map and BGM
 * links and the start-level ordering check. RaidDatabase finally checks that consecutive timed
 * raids in AllData order do not overlap.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Globalization;

[Serializable]
internal sealed class RaidData : DatabaseData
{
	/// <summary>
	/// Fields marked NonSerialized are never written by Serialize. AfterSetup rebuilds them from
	/// g_model, bgm, setUpAt and id.
	/// </summary>
	[NonSerialized]
	internal FieldMapData mapData;
	    [LocalizationField]
	internal string name; //名称

	internal int id; //ID
	internal int raid_enemy_id; //敵ID
	internal int group_id; //グループID
	internal RaidCategory category_id; //カテゴリID
	    [LocalizationField]
	internal string description; //説明
	internal int g_model; //背景ID
	internal int g_effect; //エフェクトID
	internal string bgm; //BGMキー
	internal string icon; //アイコン
	    [LocalizationField]
	internal string raid_enemy_name; //敵キャラ画像名
	    [LocalizationField]
	internal string raid_enemy_description; //敵紹介文
	internal string event_icon; //イベントアイコン(WebViewバナー)
	internal string event_web_view_url; //WebViewURLl
	internal int crystal_gacha_id;
	internal int event_gacha_id;
	internal long raid_enemy_hp; //敵HP
	internal int battle_time; //秒単位
	internal int raid_level_group_id; //討伐Lv算出式グループ
	internal int start_level_low; //LOW人数
	internal int start_level_middle; //MIDDLE人数
	internal int start_level_high; //HIGH人数
	internal int start_level_overtop; //OVERTOP人数
	internal int max_level; //最大討伐Lv
	/// <summary>
	/// Each DateTime here is parsed in AfterSetup from the string field declared just after it. For
	/// MissionRaid rows AfterSetup leaves them at default(DateTime).
	/// </summary>
	[NonSerialized]
	internal DateTime setUpAt;
	internal string set_up_at; //セットアップ開始時刻
	[NonSerialized]
	internal DateTime preStartAt;
	internal string pre_start_at; //待機開始時刻
	[NonSerialized]
	internal DateTime startAt;
	internal string start_at; //討伐開始時刻
	[NonSerialized]
	internal DateTime earlyDownAt1;
	internal string early_down_at_1; //早期討伐1開始時刻
	[NonSerialized]
	internal DateTime earlyDownAt2;
	internal string early_down_at_2; //早期討伐2開始時刻
	[NonSerialized]
	internal DateTime earlyDownAt3;
	internal string early_down_at_3; //早期討伐3開始時刻
	[NonSerialized]
	internal DateTime endAt;
	internal string end_at; //討伐終了時刻
	[NonSerialized]
	internal DateTime postEndAt;
	internal string post_end_at; //翌日開始猶予時刻
	internal int start_event_id;
	internal int end_event_id;
	    [LocalizationField]
	internal string raid_success; //全員討伐成功時の文言
	    [LocalizationField]
	internal string raid_early_success_1; //早期討伐1成功時の文言
	    [LocalizationField]
	internal string raid_early_success_2; //早期討伐2成功時の文言
	    [LocalizationField]
	internal string raid_early_success_3; //早期討伐3成功時の文言
	    [LocalizationField]
	internal string raid_failure; //討伐戦討伐失敗時の文言
	[NonSerialized]
	internal BgmData bgmData;
    /// <summary>
    /// AfterSetup fills the six award lists from RaidAwardDatabase by id and award category, and
    /// only for rows that are not MissionRaid.
    /// </summary>
    [NonSerialized]
    internal List< RaidAwardData > awardsPartake;
    [NonSerialized]
    internal List< RaidAwardData > awardsEarly1; //早期討伐1報酬
    [NonSerialized]
    internal List< RaidAwardData > awardsEarly2; //早期討伐2報酬
    [NonSerialized]
    internal List< RaidAwardData > awardsEarly3; //早期討伐3報酬
    [NonSerialized]
    internal List< RaidAwardData > awardsFinisher; //交代報酬
    [NonSerialized]
    internal List< RaidAwardData > awardsFailure;
	/// <summary>
	/// Chosen by PhaseDatabase from setUpAt in AfterSetup; it is not assigned for MissionRaid rows.
	/// </summary>
	[NonSerialized]
	internal PhaseData phaseData;
	internal int act_factor; //行動係数
	internal int drop_num_factor; //ドロップ数係数
	internal float exp_factor; //経験値係数
	internal float class_point_factor; //クラスポイント係数
	internal float gill_factor; //育成基金係数
	internal int add_level; //敵レベル補正
	internal int control_type; //コントロールタイプ
	internal int control_target_hp_rate; //コントロール目標HP割合
	internal string control_begin_at; //コントロール開始時刻
	internal string control_end_at; //コントロール終了時刻
	internal string control_live_at; //コントロール活性時刻
	internal int origin_id; //引継ぎ先ID
	internal int term_no; //期
	/// <summary>
	/// Reads through phaseData, so it can be used only once AfterSetup has set phaseData for a row
	/// that is not MissionRaid.
	/// </summary>
	internal int phase_id
	{
		get { return phaseData.id; }
    }

	internal RaidData() : base()
	{
	}

	private RaidData( SerializationInfo info, StreamingContext context )
	{
		SerializeUtility.Constructor( this, info, context );
	}
	/// <summary>
	/// The order of steps matters: dates are parsed before the phase lookup because that lookup
	/// uses setUpAt, and award lists are loaded before the checks that count them. Every failed
	/// check throws an Exception whose message carries id and name.
	/// </summary>
	public override void AfterSetup()
	{
		if ( category_id != RaidCategory.MissionRaid )
		{
			//日付を変換します。
			const string DATETIME_FORMAT = "yyyy/MM/dd HH:mm:ss"; //日時の書式
			// Invariant culture with AssumeUniversal and AdjustToUniversal: each string is read as
			// UTC and the result stays UTC. The text must match year/month/day hour:minute:second
			// on a 24-hour clock exactly. Any other form makes ParseExact throw a FormatException,
			// and a null string throws an ArgumentNullException.
			DateTimeFormatInfo dateTimeFormatInfo = DateTimeFormatInfo.InvariantInfo;
			DateTimeStyles dateTimeStyles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
			this.setUpAt = DateTime.ParseExact( set_up_at , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.preStartAt = DateTime.ParseExact( pre_start_at , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.startAt = DateTime.ParseExact( start_at , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.earlyDownAt1 = DateTime.ParseExact( early_down_at_1 , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.earlyDownAt2 = DateTime.ParseExact( early_down_at_2 , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.earlyDownAt3 = DateTime.ParseExact( early_down_at_3 , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.endAt = DateTime.ParseExact( end_at , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
			this.postEndAt = DateTime.ParseExact( post_end_at , DATETIME_FORMAT , dateTimeFormatInfo , dateTimeStyles );
		}

		// Map and BGM links are made for every category, MissionRaid included.
		this.mapData = FieldMapDatabase.Get( g_model );
		this.bgmData = BgmDatabase.GetFromKey( bgm );
		if ( category_id != RaidCategory.MissionRaid )
		{
			// The phase is picked by set-up time, so a raid belongs to the phase in effect when it
			// is set up.
			this.phaseData = PhaseDatabase.GetDataFromTime( this.setUpAt );
		}


		// The start levels must rise strictly: low at least 1, middle above low and high above
		// middle. For example 1, 2, 3 passes, while 1, 1, 3 fails on middle. start_level_overtop
		// is not checked.
		if ( start_level_low < 1 )
		{
			throw new Exception( "start_level_low( " + start_level_low + " )は1以上必要です. id=" + id + " name=[" + name + "]" );
		}

		if ( start_level_middle <= start_level_low )
		{
			throw new Exception( "start_level_middle( " + start_level_middle + " )はstart_level_low+1以上必要です. id=" + id + " name=[" + name + "]" );
		}

		if ( start_level_high <= start_level_middle )
		{
			throw new Exception( "start_level_high( " + start_level_high + " )はstart_level_middle+1以上必要です. id=" + id + " name=[" + name + "]" );
		}

		if ( category_id != RaidCategory.MissionRaid )
		{
			// One list for each award category, looked up by this raid's id.
			this.awardsPartake = RaidAwardDatabase.GetList(id, RaidAwardCategory.Partake);
			this.awardsEarly1 = RaidAwardDatabase.GetList(id, RaidAwardCategory.Early1);
			this.awardsEarly2 = RaidAwardDatabase.GetList(id, RaidAwardCategory.Early2);
			this.awardsEarly3 = RaidAwardDatabase.GetList(id, RaidAwardCategory.Early3);
			this.awardsFinisher = RaidAwardDatabase.GetList(id, RaidAwardCategory.Finisher);
			this.awardsFailure = RaidAwardDatabase.GetList(id, RaidAwardCategory.Failure);
		}


		if ( category_id != RaidCategory.MissionRaid )
		{
			// Enemy HP and battle_time, in seconds, must both be at least 1.
			if ( raid_enemy_hp < 1 )
			{
				throw new Exception( "raid_enemy_hp( " + raid_enemy_hp + " )は1以上必要です. id=" + id + " name=[" + name + "]" );
			}

			if ( battle_time < 1 )
			{
				throw new Exception( "battle_time( " + battle_time + " )は1以上必要です. id=" + id + " name=[" + name + "]" );
			}

			// These checks enforce setUpAt <= preStartAt <= startAt <= earlyDownAt1 <=
			// earlyDownAt2 <= earlyDownAt3 <= endAt <= postEndAt. Only a later-than-next value
			// throws, so two equal times pass.
			if ( setUpAt > preStartAt )
			{
				throw new Exception( "指定の前後関係がおかしい. setUpAt=[" + setUpAt + "] preStartAt=[" + preStartAt + "]. id=" + id + " name=[" + name + "]" );
			}

			if ( preStartAt > startAt )
			{
				throw new Exception( "指定の前後関係がおかしい. preStartAt=[" + preStartAt + "] startAt=[" + startAt + "]. id=" + id + " name=[" + name + "]" );
			}

			if ( startAt > earlyDownAt1 )
			{
				throw new Exception( "指定の前後関係がおかしい. startAt=[" + startAt + "] earlyDownAt1=[" + earlyDownAt1 + "]. id=" + id + " name=[" + name + "]" );
			}

			if ( earlyDownAt1 > earlyDownAt2 )
			{
				throw new Exception( "指定の前後関係がおかしい. earlyDownAt1=[" + earlyDownAt1 + "] earlyDownAt2=[" + earlyDownAt2 + "]. id=" + id + " name=[" + name + "]" );
			}

			if ( earlyDownAt2 > earlyDownAt3 )
			{
				throw new Exception( "指定の前後関係がおかしい. earlyDownAt2=[" + earlyDownAt2 + "] earlyDownAt3=[" + earlyDownAt3 + "]. id=" + id + " name=[" + name + "]" );
			}

			if ( earlyDownAt3 > endAt )
			{
				throw new Exception( "指定の前後関係がおかしい. earlyDownAt3=[" + earlyDownAt3 + "] endAt=[" + endAt + "]. id=" + id + " name=[" + name + "]" );
			}

			if ( endAt > postEndAt )
			{
				throw new Exception( "指定の前後関係がおかしい. endAt=[" + endAt + "] postEndAt=[" + postEndAt + "]. id=" + id + " name=[" + name + "]" );
			}

			// Participation and failure awards must exist; the early, finisher lists may be empty.
			if ( awardsPartake == null || awardsPartake.Count <= 0 )
			{
				throw new Exception( "raid_awardに参加報酬が必要です. id=" + id + " name=[" + name + "]" );
			}

			if ( awardsFailure == null || awardsFailure.Count <= 0 )
			{
				throw new Exception( "raid_awardに討伐失敗報酬が必要です. id=" + id + " name=[" + name + "]" );
			}
			{
				// ORs together every participation award to require at least one with
				// min_raid_level <= 1, so a reward exists at the lowest raid level. If all of them
				// start at level 2 or higher, setup throws.
				bool enables = false;
				foreach ( RaidAwardData d in this.awardsPartake )
				{
					enables |= d.min_raid_level <= 1;
				}
				if( enables == false )
				{
					throw new Exception( "raid_awardの参加報酬が設定不正です。　討伐レベル１以上で貰える参加報酬が１つ以上必要です。 id=" + id + " name=[" + name + "]" );
				}
			}

			{
				// The same minimum-level rule applied to the failure awards.
				bool enables = false;
				foreach ( RaidAwardData d in this.awardsFailure )
				{
					enables |= d.min_raid_level <= 1;
				}
				if( enables == false )
				{
					throw new Exception( "raid_awardの討伐失敗報酬が設定不正です。　討伐レベル１以上で貰える参加報酬が１つ以上必要です。 id=" + id + " name=[" + name + "]" );
				}
			}

			//指定が章の範囲をを超えていないか
			if( this.phaseData.startAt != null )
			{
				// The raid window must fit inside its phase: set-up may not come before the phase
				// start. A phase with no start (null) skips this check.
				if ( setUpAt < this.phaseData.startAt.Value )
				{
					throw new Exception( "指定が章の範囲を超えている. phase_id=" + phase_id + " set_up_at=[" + setUpAt + "] phaseData.start_at=[" + phaseData.startAt + "]. id=" + id + " name=[" + name + "]" );
				}
			}

			if( this.phaseData.endAt != null )
			{
				// Likewise the final end time may not pass the phase end, and a phase with no end
				// skips the check.
				if ( postEndAt > this.phaseData.endAt.Value )
				{
					throw new Exception( "指定が章の範囲を超えている. phase_id=" + phase_id + " post_end_at=[" + postEndAt + "] phaseData.end_at=[" + phaseData.endAt + "]. id=" + id + " name=[" + name + "]" );
				}
			}
		}

	}

	/// <summary>
	/// Writes base fields first unless isDeclaredOnly is set, then returns early if baseClassType
	/// names another class. The statement order below is the binary layout that Deserialize reads,
	/// so adding or moving a field means changing both methods. category_id is written as Int32,
	/// and strings go through writeStringWithNull. NonSerialized links and parsed dates are not
	/// written.
	/// </summary>
	internal override void Serialize( BinaryWriter writer , bool isDeclaredOnly = false , Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if( isDeclaredOnly == false )
		{
			base.Serialize( writer , isDeclaredOnly , baseClassType );
		}

		if ( baseClassType != null )
		{
			return;
		}

		writer.Write( id );
		writer.Write( raid_enemy_id );
		writer.Write( group_id );
		writer.Write( (Int32)((System.Object)category_id) );
		writeStringWithNull( writer , name );
		writeStringWithNull( writer , description );
		writer.Write( g_model );
		writer.Write( g_effect );
		writeStringWithNull( writer , bgm );
		writeStringWithNull( writer , icon );
		writeStringWithNull( writer , raid_enemy_name );
		writeStringWithNull( writer , raid_enemy_description );
		writeStringWithNull( writer , event_icon );
		writeStringWithNull( writer , event_web_view_url );
		writer.Write( crystal_gacha_id );
		writer.Write( event_gacha_id );
		writer.Write( raid_enemy_hp );
		writer.Write( battle_time );
		writer.Write( raid_level_group_id );
		writer.Write( start_level_low );
		writer.Write( start_level_middle );
		writer.Write( start_level_high );
		writer.Write( start_level_overtop );
		writer.Write( max_level );
		writeStringWithNull( writer , set_up_at );
		writeStringWithNull( writer , pre_start_at );
		writeStringWithNull( writer , start_at );
		writeStringWithNull( writer , early_down_at_1 );
		writeStringWithNull( writer , early_down_at_2 );
		writeStringWithNull( writer , early_down_at_3 );
		writeStringWithNull( writer , end_at );
		writeStringWithNull( writer , post_end_at );
		writer.Write( start_event_id );
		writer.Write( end_event_id );
		writeStringWithNull( writer , raid_success );
		writeStringWithNull( writer , raid_early_success_1 );
		writeStringWithNull( writer , raid_early_success_2 );
		writeStringWithNull( writer , raid_early_success_3 );
		writeStringWithNull( writer , raid_failure );
		writer.Write( act_factor );
		writer.Write( drop_num_factor );
		writer.Write( exp_factor );
		writer.Write( class_point_factor );
		writer.Write( gill_factor );
		writer.Write( add_level );
		writer.Write( control_type );
		writer.Write( control_target_hp_rate );
		writeStringWithNull( writer , control_begin_at );
		writeStringWithNull( writer , control_end_at );
		writeStringWithNull( writer , control_live_at );
		writer.Write( origin_id );
		writer.Write( term_no );

	}

	/// <summary>
	/// Clears a baseClassType equal to RaidData so that a call aimed at this exact class still
	/// handles its own fields.
	/// </summary>
	private static void checkBaseClassType( ref Type baseClassType )
	{
		if ( baseClassType != null )
		{
			if ( typeof( RaidData ) == baseClassType )
			{
				baseClassType = null;
			}
		}
	}

	/// <summary>
	/// Reads the same layout Serialize writes: raid_enemy_hp as Int64, the three float factors as
	/// Single, category as an Int32 cast to RaidCategory. Derived fields stay unset until
	/// AfterSetup runs.
	/// </summary>
	internal override void Deserialize( BinaryReader reader , bool isDeclaredOnly = false , Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if( isDeclaredOnly == false )
		{
			base.Deserialize( reader , isDeclaredOnly , baseClassType );
		}

		if ( baseClassType != null )
		{
			return;
		}

		id = reader.ReadInt32();
		raid_enemy_id = reader.ReadInt32();
		group_id = reader.ReadInt32();
		category_id = (RaidCategory)reader.ReadInt32();
		name = readStringWithNull( reader );
		description = readStringWithNull( reader );
		g_model = reader.ReadInt32();
		g_effect = reader.ReadInt32();
		bgm = readStringWithNull( reader );
		icon = readStringWithNull( reader );
		raid_enemy_name = readStringWithNull( reader );
		raid_enemy_description = readStringWithNull( reader );
		event_icon = readStringWithNull( reader );
		event_web_view_url = readStringWithNull( reader );
		crystal_gacha_id = reader.ReadInt32();
		event_gacha_id = reader.ReadInt32();
		raid_enemy_hp = reader.ReadInt64();
		battle_time = reader.ReadInt32();
		raid_level_group_id = reader.ReadInt32();
		start_level_low = reader.ReadInt32();
		start_level_middle = reader.ReadInt32();
		start_level_high = reader.ReadInt32();
		start_level_overtop = reader.ReadInt32();
		max_level = reader.ReadInt32();
		set_up_at = readStringWithNull( reader );
		pre_start_at = readStringWithNull( reader );
		start_at = readStringWithNull( reader );
		early_down_at_1 = readStringWithNull( reader );
		early_down_at_2 = readStringWithNull( reader );
		early_down_at_3 = readStringWithNull( reader );
		end_at = readStringWithNull( reader );
		post_end_at = readStringWithNull( reader );
		start_event_id = reader.ReadInt32();
		end_event_id = reader.ReadInt32();
		raid_success = readStringWithNull( reader );
		raid_early_success_1 = readStringWithNull( reader );
		raid_early_success_2 = readStringWithNull( reader );
		raid_early_success_3 = readStringWithNull( reader );
		raid_failure = readStringWithNull( reader );
		act_factor = reader.ReadInt32();
		drop_num_factor = reader.ReadInt32();
		exp_factor = reader.ReadSingle();
		class_point_factor = reader.ReadSingle();
		gill_factor = reader.ReadSingle();
		add_level = reader.ReadInt32();
		control_type = reader.ReadInt32();
		control_target_hp_rate = reader.ReadInt32();
		control_begin_at = readStringWithNull( reader );
		control_end_at = readStringWithNull( reader );
		control_live_at = readStringWithNull( reader );
		origin_id = reader.ReadInt32();
		term_no = reader.ReadInt32();
	}
	/// <summary>
	/// Maps text columns to fields. Localized strings pass a three-entry index array, -1 followed
	/// by two consecutive columns, so each takes two columns: name uses 5 and 6, description 7 and
	/// 8, which puts g_model at 9. A change to that pattern shifts every later index.
	/// </summary>
	internal override void Deserialize( List<string> columns )
	{
		int tempInt32 = 0;
		tryParse( columns , ref id , field_name: "id" , index: 1 );
		tryParse( columns , ref raid_enemy_id , field_name: "raid_enemy_id" , index: 2 );
		tryParse( columns , ref group_id , field_name: "group_id" , index: 3 );
		// The category is read as an int into tempInt32 and then cast. The cast accepts any int,
		// even one no RaidCategory member has.
		tryParse( columns , ref tempInt32 , field_name: "tempInt32" , index: 4 );
		category_id = (RaidCategory)tempInt32;
		tryParse( columns , ref name , field_name: "name" , indices: new int[]{ -1, 5, 6 } );
		tryParse( columns , ref description , field_name: "description" , indices: new int[]{ -1, 7, 8 } );
		tryParse( columns , ref g_model , field_name: "g_model" , index: 9 );
		tryParse( columns , ref g_effect , field_name: "g_effect" , index: 10 );
		tryParse( columns , ref bgm , field_name: "bgm" , index: 11 );
		tryParse( columns , ref icon , field_name: "icon" , index: 12 );
		tryParse( columns , ref raid_enemy_name , field_name: "raid_enemy_name" , indices: new int[]{ -1, 13, 14 } );
		tryParse( columns , ref raid_enemy_description , field_name: "raid_enemy_description" , indices: new int[]{ -1, 15, 16 } );
		tryParse( columns , ref event_icon , field_name: "event_icon" , index: 17 );
		tryParse( columns , ref event_web_view_url , field_name: "event_web_view_url" , index: 18 );
		tryParse( columns , ref crystal_gacha_id , field_name: "crystal_gacha_id" , index: 19 );
		tryParse( columns , ref event_gacha_id , field_name: "event_gacha_id" , index: 20 );
		tryParse( columns , ref raid_enemy_hp , field_name: "raid_enemy_hp" , index: 21 );
		tryParse( columns , ref battle_time , field_name: "battle_time" , index: 22 );
		tryParse( columns , ref raid_level_group_id , field_name: "raid_level_group_id" , index: 23 );
		tryParse( columns , ref start_level_low , field_name: "start_level_low" , index: 24 );
		tryParse( columns , ref start_level_middle , field_name: "start_level_middle" , index: 25 );
		tryParse( columns , ref start_level_high , field_name: "start_level_high" , index: 26 );
		tryParse( columns , ref start_level_overtop , field_name: "start_level_overtop" , index: 27 );
		tryParse( columns , ref max_level , field_name: "max_level" , index: 28 );
		tryParse( columns , ref set_up_at , field_name: "set_up_at" , index: 29 );
		tryParse( columns , ref pre_start_at , field_name: "pre_start_at" , index: 30 );
		tryParse( columns , ref start_at , field_name: "start_at" , index: 31 );
		tryParse( columns , ref early_down_at_1 , field_name: "early_down_at_1" , index: 32 );
		tryParse( columns , ref early_down_at_2 , field_name: "early_down_at_2" , index: 33 );
		tryParse( columns , ref early_down_at_3 , field_name: "early_down_at_3" , index: 34 );
		tryParse( columns , ref end_at , field_name: "end_at" , index: 35 );
		tryParse( columns , ref post_end_at , field_name: "post_end_at" , index: 36 );
		tryParse( columns , ref start_event_id , field_name: "start_event_id" , index: 37 );
		tryParse( columns , ref end_event_id , field_name: "end_event_id" , index: 38 );
		tryParse( columns , ref raid_success , field_name: "raid_success" , indices: new int[]{ -1, 39, 40 } );
		tryParse( columns , ref raid_early_success_1 , field_name: "raid_early_success_1" , indices: new int[]{ -1, 41, 42 } );
		tryParse( columns , ref raid_early_success_2 , field_name: "raid_early_success_2" , indices: new int[]{ -1, 43, 44 } );
		tryParse( columns , ref raid_early_success_3 , field_name: "raid_early_success_3" , indices: new int[]{ -1, 45, 46 } );
		tryParse( columns , ref raid_failure , field_name: "raid_failure" , indices: new int[]{ -1, 47, 48 } );
		tryParse( columns , ref act_factor , field_name: "act_factor" , index: 49 );
		tryParse( columns , ref drop_num_factor , field_name: "drop_num_factor" , index: 50 );
		tryParse( columns , ref exp_factor , field_name: "exp_factor" , index: 51 );
		tryParse( columns , ref class_point_factor , field_name: "class_point_factor" , index: 52 );
		tryParse( columns , ref gill_factor , field_name: "gill_factor" , index: 53 );
		tryParse( columns , ref add_level , field_name: "add_level" , index: 54 );
		tryParse( columns , ref control_type , field_name: "control_type" , index: 55 );
		tryParse( columns , ref control_target_hp_rate , field_name: "control_target_hp_rate" , index: 56 );
		tryParse( columns , ref control_begin_at , field_name: "control_begin_at" , index: 57 );
		tryParse( columns , ref control_end_at , field_name: "control_end_at" , index: 58 );
		tryParse( columns , ref control_live_at , field_name: "control_live_at" , index: 59 );
		tryParse( columns , ref origin_id , field_name: "origin_id" , index: 60 );
		tryParse( columns , ref term_no , field_name: "term_no" , index: 61 );
	}
}

internal sealed class RaidDatabase : Database< RaidDatabase , RaidData >
{
    /// <summary>
    /// Binds the table to the name raids at version 1.
    /// </summary>
    internal RaidDatabase() : base( "raids" ,  version : 1  )
    {
    }

	/// <summary>
	/// After the base setup, walks AllData in its enumeration order and compares each row with the
	/// one before it. When both are not MissionRaid, the earlier postEndAt may not be after the
	/// later setUpAt. For example, an earlier end at 12:00 with a later set-up at 11:00 throws, and
	/// equal times pass. prevData also moves onto MissionRaid rows, so two timed raids with a
	/// mission row between them are not compared.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();

		RaidData prevData = null;
		foreach ( RaidData data in Database<RaidDatabase,RaidData>.AllData )
		{
			if ( prevData != null && prevData.category_id != RaidCategory.MissionRaid && data.category_id != RaidCategory.MissionRaid && prevData.postEndAt > data.setUpAt )
			{
				throw new Exception( "討伐戦期間開始時刻が前データの全終了時刻より後ろになっていない. prevData=[" + prevData + "] checkData=[" + data + "]. id=" + data.id + " name=[" + data.name + "]" );
			}

			prevData = data;
		}
	}

	internal override DatabaseData Create( BinaryReader reader )
	{
		// Builds an empty row and fills it from the reader with default arguments, base fields
		// included. AfterSetup is not called here.
		var data = new RaidData();
		data.Deserialize( reader );
		return data;
	}
}
