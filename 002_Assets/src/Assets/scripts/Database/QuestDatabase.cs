/*
 * Defines one quest row of a quest master table and its integrity checks. Raw fields come in
 * either from a column list or from a binary stream, whose field order Serialize and Deserialize
 * must keep identical. AfterSetup then parses the limit-period strings and builds the three
 * requirement objects. It also resolves linked achievement, collaboration and event rows,
 * registering this quest on them. CheckParam must run after AfterSetup, because it reads those
 * derived values while enforcing rules between issue type, flags, periods, events and
 * completed-accept links, throwing on the first broken rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Runtime.Serialization;
using System.IO;

/// <summary>
/// クエストデータ
/// </summary>
[Serializable]
sealed class QuestData : DatabaseData
{
	/// <summary>
	/// Primary key of the quest; it appears in every validation message and is compared against the
	/// back-reference on achievement and collaboration rows to detect a second quest claiming the
	/// same row.
	/// </summary>
	internal int id;
	/// <summary>
	/// When not GlobalDefinition.INVALID_ID, the quest is an achievement quest, which makes
	/// IsSpecial true and puts it under the special-quest rules in CheckParam.
	/// </summary>
	internal int achievement_id;
	/// <summary>
	/// When not INVALID_ID, the quest is a collaboration quest; CheckParam forbids setting this
	/// together with achievement_id.
	/// </summary>
	internal int collaboration_id;
	/// <summary>
	/// A valid group_id makes a non-special quest list-issued (IsIssueByList); INVALID_ID makes it
	/// event-issued. Special quests must leave it INVALID_ID.
	/// </summary>
	internal int group_id;
	/// <summary>
	/// Marked for localization, like the other text fields carrying this attribute; in the column
	/// format these fields are read with a different set of column indices.
	/// </summary>
	[LocalizationFieldAttribute]
	internal string name;
	[LocalizationFieldAttribute]
	internal string description;
	[LocalizationFieldAttribute]
	internal string description_short;
	/// <summary>
	/// Read and written verbatim; no logic in this class uses it.
	/// </summary>
	internal int recommend_lv;
	/// <summary>
	/// Any true value is rejected outright by CheckParam, so valid data always has it false.
	/// </summary>
	internal Bool cour_clear_flag;
	/// <summary>
	/// Valid only on event-issued quests, and rejected on special quests.
	/// </summary>
	internal Bool force_accept_flag;
	/// <summary>
	/// Required to be true for non-special quests with a limit period, and required to be false for
	/// special quests.
	/// </summary>
	internal Bool cancel_flag;
	/// <summary>
	/// When true, max_clear_count must be at least 2. It is forbidden together with in-script
	/// requirements and on special quests, but required when the quest lists itself as its
	/// completed-accept source.
	/// </summary>
	internal Bool repeat_flag;
	/// <summary>
	/// Must be at least 1 for every quest, repeatable or not.
	/// </summary>
	internal int max_clear_count;
	/// <summary>
	/// Id of another quest in the same database. When set, this quest must be list-issued and must
	/// not be special, and the target must exist with cour_clear_flag false.
	/// </summary>
	internal int unlock_quest_id;
	/// <summary>
	/// The five accept_episode_id_* fields are checked together by
	/// RequirementCommonData.CheckConditionEpisodeId. The now_match_start, now_mismatch, old_match
	/// and old_mismatch fields are additionally restricted to list-issued, non-special,
	/// non-completed-accept quests.
	/// </summary>
	internal int accept_episode_id_now_match_start;
	internal int accept_episode_id_now_match_end;
	internal int accept_episode_id_now_mismatch;
	internal int accept_episode_id_old_match;
	internal int accept_episode_id_old_mismatch;
	/// <summary>
	/// Text in the form yyyy/MM/dd HH:mm, parsed into limitPeriodStart by SetupWork; null or empty
	/// means no period. Start and end must both be set or both be empty.
	/// </summary>
	internal string limit_period_start;
	internal string limit_period_end;
	/// <summary>
	/// Event id resolved into metEventData; it is held as long, unlike the int ids above.
	/// </summary>
	internal long met_event_id;
	internal long completed_event_id;
	/// <summary>
	/// The four alert flags are constrained by issue type. For example, a list-issued quest cannot
	/// hide the accepted alert, and a special quest must hide the accepted and met alerts but show
	/// the completed and award alerts.
	/// </summary>
	internal Bool accepted_alert_flag;
	internal Bool met_alert_flag;
	internal Bool completed_alert_flag;
	internal Bool award_alert_flag;
	/// <summary>
	/// Three parallel groups of category, target, number and delete flag, each folded into one
	/// QuestRequirementData by SetupWork and fetched by GetRequirementData using numbers 1 to 3.
	/// </summary>
	internal QuestRequirementCategory requirement_category_1;
	internal long requirement_target_1;
	internal int requirement_number_1;
	internal Bool requirement_delete_1;
	internal QuestRequirementCategory requirement_category_2;
	internal long requirement_target_2;
	internal int requirement_number_2;
	internal Bool requirement_delete_2;
	internal QuestRequirementCategory requirement_category_3;
	internal long requirement_target_3;
	internal int requirement_number_3;
	internal Bool requirement_delete_3;
	[LocalizationFieldAttribute]
	internal string requirement_text;
	[LocalizationFieldAttribute]
	internal string quest_area;
	internal int order;
	internal int icon_npc_id;
	/// <summary>
	/// Up to four ids of quests chained to this one on completion; any value other than INVALID_ID
	/// makes IsAcceptCompleted true.
	/// </summary>
	internal int completed_accept_quest_id_1;
	internal int completed_accept_quest_id_2;
	internal int completed_accept_quest_id_3;
	internal int completed_accept_quest_id_4;

	/// <summary>
	/// Derived in SetupWork and not persisted; stays null when achievement_id is INVALID_ID.
	/// </summary>
	[NonSerialized]internal AchievementData achievementData;
	[NonSerialized]internal CollaborationData collaborationData;
	/// <summary>
	/// Resolved from met_event_id in SetupWork; CheckParam uses null here to mean no met event was
	/// set.
	/// </summary>
	[NonSerialized]internal EventData metEventData;
	[NonSerialized]internal EventData completedEventData;
	/// <summary>
	/// Always three entries after SetupWork, in the order of the requirement_*_1 to _3 fields.
	/// </summary>
	[NonSerialized]private QuestRequirementData[] requirementData;
	/// <summary>
	/// Four-element copy of completed_accept_quest_id_1 to _4, built in SetupWork and including
	/// INVALID_ID entries as they are.
	/// </summary>
	[NonSerialized]internal int[] completedAcceptQuestIds;

	/// <summary>
	/// for Serialization
	/// </summary>
	internal QuestData()
	{
	}
	
	/// <summary>
	/// for Deserialization
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	private QuestData(SerializationInfo info, StreamingContext context)
	{
		// Delegates field restoration to SerializeUtility; this path does not call AfterSetup, so
		// derived members are only filled once that is invoked.
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// 開始日時
	/// </summary>
	/// <remarks>
	/// available at client
	/// </remarks>
	internal DateTime? limitPeriodStart{ get; private set; }

	/// <summary>
	/// 終了日時
	/// </summary>
	/// <remarks>
	/// available at client
	/// </remarks>
	internal DateTime? limitPeriodEnd{ get; private set; }

	/// <summary>
	/// コンストラクタ直後に呼ばれるメソッド
	/// </summary>
	/// <remarks>
	/// available at client
	/// </remarks>
	public override void AfterSetup()
	{
		// All derived, non-serialized members are built here, so anything reading them
		// (CheckParam, GetRequirementData, IsWithinLimitPeriod) must run after this call.
		SetupWork();
	}
	/// <summary>
	/// Builds derived state from the raw fields. Lookups go through the Database&lt;,&gt;
	/// accessors, so the achievement, collaboration and event tables must already be loaded.
	/// </summary>
	private void SetupWork()
	{
		if( !string.IsNullOrEmpty( limit_period_start ) )
		{
			// AssumeUniversal together with AdjustToUniversal treats the text as UTC and returns a
			// UTC DateTime, so the period is compared in UTC. Text that does not match the exact
			// format makes ParseExact throw.
			limitPeriodStart = DateTime.ParseExact( limit_period_start, "yyyy/MM/dd HH:mm", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal );
		}
		
		if( !string.IsNullOrEmpty( limit_period_end ) )
		{
			limitPeriodEnd = DateTime.ParseExact( limit_period_end, "yyyy/MM/dd HH:mm", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal );
		}
		
		// Each requirement slot is always built, even when its category fields are left empty, so
		// index access in GetRequirementData never meets a null slot.
		requirementData = new QuestRequirementData[ 3 ];
		requirementData[ 0 ] = new QuestRequirementData( requirement_category_1, requirement_target_1, requirement_number_1, requirement_delete_1 );
		requirementData[ 1 ] = new QuestRequirementData( requirement_category_2, requirement_target_2, requirement_number_2, requirement_delete_2 );
		requirementData[ 2 ] = new QuestRequirementData( requirement_category_3, requirement_target_3, requirement_number_3, requirement_delete_3 );

		if( achievement_id != GlobalDefinition.INVALID_ID )
		{
			achievementData = Database<AchievementDatabase, AchievementData>.Get( achievement_id );
			// Registers this quest on the achievement row so each achievement knows its quest. A
			// second quest with a different id pointing to the same achievement throws, while the
			// same quest being set up again passes.
			if( achievementData.QuestData == null )
			{
				achievementData.QuestData = this;
			}
			else
			if( achievementData.QuestData.id != id )
			{
				throw new Exception( "同じアチーブメントに複数のクエストが設定されています. achievement=[" + achievementData.id + ":" + achievementData.name + "] quest=[" + achievementData.QuestData.id + ":" + achievementData.QuestData.name + "] quest=[" + id + ":" + name + "]" );
			}
		}

		// Same one-quest-per-row registration as for achievements, applied to the collaboration
		// row.
		if( collaboration_id != GlobalDefinition.INVALID_ID )
		{
			collaborationData = Database<CollaborationDatabase, CollaborationData>.Get( collaboration_id );
			if( collaborationData.QuestData == null )
			{
				collaborationData.QuestData = this;
			}
			else
			if( collaborationData.QuestData.id != id )
			{
				throw new Exception( "同じコラボレーションに複数のクエストが設定されています. collaboration=[" + collaborationData.id + ":" + collaborationData.name + "] quest=[" + collaborationData.QuestData.id + ":" + collaborationData.QuestData.name + "] quest=[" + id + ":" + name + "]" );
			}
		}

		if( met_event_id != GlobalDefinition.INVALID_ID )
		{
			metEventData = Database<EventDatabase, EventData>.Get( met_event_id );

			// Flags the shared event row as used by a quest; the same is done for
			// completed_event_id, so an event referenced by any quest carries the flag.
			metEventData.IsQuestSpacialEvent = true;
		}
		
		if( completed_event_id != GlobalDefinition.INVALID_ID )
		{
			completedEventData = Database<EventDatabase, EventData>.Get( completed_event_id );

			completedEventData.IsQuestSpacialEvent = true;
		}

		completedAcceptQuestIds = new int[]
		{
			completed_accept_quest_id_1,
			completed_accept_quest_id_2,
			completed_accept_quest_id_3,
			completed_accept_quest_id_4
		};

		// True when at least one of the four chained ids is valid. For example, the values 7,
		// INVALID_ID, INVALID_ID and INVALID_ID give a count of 1 and so true.
		IsAcceptCompleted = ( completedAcceptQuestIds.Where( val => ( val != GlobalDefinition.INVALID_ID ) ).Count() != 0 );
	}

	/// <summary>
	/// パラメータ整合性チェック
	/// </summary>
	/// <remarks>
	/// Available at 'DataCheckWindow'.
	/// </remarks>
	internal void CheckParam()
	{
		// Integrity check for the data-check tool. It reads derived state from SetupWork and
		// throws a descriptive Exception at the first violated rule, so later rules are not
		// reported until earlier ones pass.
		if( cour_clear_flag.GetSystemBool() )
		{
			throw new Exception( "cour_clear_flagは未対応なので指定できません. id=" + id + " name=[" + name + "]" );
		}

		// IsIssueByEvent is false for special quests too, so this also rejects force_accept_flag
		// on achievement and collaboration quests.
		if( force_accept_flag.GetSystemBool() && !IsIssueByEvent )
		{
			throw new Exception( "force_accept_flagはイベント発給型のみ有効. id=" + id + " name=[" + name + "]" );
		}

		if( max_clear_count < 1 )
		{
			throw new Exception( "リピート可否問わずmax_clear_countは１以上必須. max_clear_count=[" + max_clear_count + "]. id=" + id + " name=[" + name + "]" );
		}

		// A repeatable quest needs room for at least two clears; with repeat_flag true and
		// max_clear_count 1, the check above passes but this one throws.
		if( repeat_flag.GetSystemBool() && max_clear_count < 2 )
		{
			throw new Exception( "リピート可ならmax_clear_countは２以上なはず. max_clear_count=[" + max_clear_count + "]. id=" + id + " name=[" + name + "]" );
		}

		if( unlock_quest_id != GlobalDefinition.INVALID_ID )
		{
			if( unlock_quest_id != GlobalDefinition.INVALID_ID )
			{
				if( !IsIssueByList )
				{
					throw new Exception( "unlock_quest_idはリスト発給型のみ有効. id=" + id + " name=[" + name + "]" );
				}
			}

			// The target must exist before it is dereferenced on the next check, so this order
			// keeps Get from being called with an unknown id.
			if( !Database<QuestDatabase, QuestData>.ContainsId( unlock_quest_id ) )
			{
				throw new Exception( "指定IDのクエストはありません. unlock_quest_id=" + unlock_quest_id + " id=" + id + " name=[" + name + "]" );
			}

			// Rejects a quest without cour_clear_flag unlocking from one that has it set. For
			// example, a target with cour_clear_flag true throws here for any quest whose own flag
			// is false.
			if( !cour_clear_flag.GetSystemBool() && Database<QuestDatabase, QuestData>.Get( unlock_quest_id ).cour_clear_flag.GetSystemBool() )
			{
				throw new Exception( "クールクリアされないクエストのunlock_quest_idには、同様にクールクリアされないものしか指定できません. unlock_quest_id=" + unlock_quest_id + " id=" + id + " name=[" + name + "]" );
			}
		}

		// Shared validation of the five episode conditions, passing field names plus quest id and
		// name so messages identify the offending column.
		RequirementCommonData.CheckConditionEpisodeId( accept_episode_id_now_match_start, accept_episode_id_now_match_end, accept_episode_id_now_mismatch, accept_episode_id_old_match, accept_episode_id_old_mismatch,
													   "accept_episode_id_now_match_start", "accept_episode_id_now_match_end", "accept_episode_id_now_mismatch", "accept_episode_id_old_match", "accept_episode_id_old_mismatch",
													   id,
													   name );
		
		if( accept_episode_id_now_match_start != GlobalDefinition.INVALID_ID )
		{
			if( !IsIssueByList )
			{
				throw new Exception( "accept_episode_id_now_match_startはリスト発給型のみ有効. id=" + id + " name=[" + name + "]" );
			}
		}
		
		if( accept_episode_id_now_mismatch != GlobalDefinition.INVALID_ID )
		{
			if( !IsIssueByList )
			{
				throw new Exception( "accept_episode_id_now_mismatchはリスト発給型のみ有効. id=" + id + " name=[" + name + "]" );
			}
		}
		
		if( accept_episode_id_old_match != GlobalDefinition.INVALID_ID )
		{
			if( !IsIssueByList )
			{
				throw new Exception( "accept_episode_id_old_matchはリスト発給型のみ有効. id=" + id + " name=[" + name + "]" );
			}
		}
		
		if( accept_episode_id_old_mismatch != GlobalDefinition.INVALID_ID )
		{
			if( !IsIssueByList )
			{
				throw new Exception( "accept_episode_id_old_mismatchはリスト発給型のみ有効. id=" + id + " name=[" + name + "]" );
			}
		}

		// The period must be complete (both ends or neither) and ordered, with start not after
		// end; equal start and end are accepted.
		if( limitPeriodStart != null )
		{
			if( limitPeriodEnd == null )
			{
				throw new Exception( "limit_period_startとlimit_period_endの片方しか指定されていない. id=" + id + " name=[" + name + "]" );
			}

			if( limitPeriodStart > limitPeriodEnd )
			{
				throw new Exception( "指定の前後関係がおかしい. limit_period_start=[" + limitPeriodStart + "] limit_period_end=[" + limitPeriodEnd + "]. id=" + id + " name=[" + name + "]" );
			}

			// A limited-period, non-special quest must be cancellable. Special quests are exempt
			// here but have their own period rules further down.
			if( !cancel_flag.GetSystemBool() )
			{
				if( !IsSpecial )
				{
					throw new Exception( "制限期間があるクエストはキャンセルできないと消せなくなるのでキャンセル可能が必須. id=" + id + " name=[" + name + "]" );
				}
			}
		}
		else
		if( limitPeriodEnd != null )
		{
			throw new Exception( "limit_period_startとlimit_period_endの片方しか指定されていない. id=" + id + " name=[" + name + "]" );
		}

		// A met event is allowed only on event-issued quests. Its event must have an empty
		// content_id, no bond fluctuation values and no obtained items.
		if( metEventData != null )
		{
			if( !IsIssueByEvent )
			{
				throw new Exception( "met_event_idはイベント発給型のみ有効. id=" + id + " name=[" + name + "]" );
			}

			if( !string.IsNullOrEmpty( metEventData.content_id ) )
			{
				throw new Exception( "met_event_idにはコンテンツが限定されないイベントしか指定できません. event=[" + metEventData.id + ":" + metEventData.name + "] content=[" + metEventData.content_id + "]. id=" + id + " name=[" + name + "]" );
			}

			if( metEventData.HaveBondFluctuationValue )
			{
				throw new Exception( "起動NPCのない条件達成時イベントに絆変動値が設定されたイベントは指定できません. event=[" + metEventData.id + ":" + metEventData.name + "]. id=" + id + " name=[" + name + "]" );
			}

			if( metEventData.HaveGetItems )
			{
				throw new Exception( "クエスト報酬と紛らわしいので取得アイテムのあるイベントは指定できません. event=[" + metEventData.id + ":" + metEventData.name + "]. id=" + id + " name=[" + name + "]" );
			}
		}

		// The completed event has the same content, bond and item limits as the met event, but no
		// issue-type restriction.
		if( completedEventData != null )
		{
			if( !string.IsNullOrEmpty( completedEventData.content_id ) )
			{
				throw new Exception( "completed_event_idにはコンテンツが限定されないイベントしか指定できません. event=[" + completedEventData.id + ":" + completedEventData.name + "] content=[" + completedEventData.content_id + "]. id=" + id + " name=[" + name + "]" );
			}

			if( completedEventData.HaveBondFluctuationValue )
			{
				throw new Exception( "起動NPCのない完了時イベントに絆変動値が設定されたイベントは指定できません. event=[" + completedEventData.id + ":" + completedEventData.name + "]. id=" + id + " name=[" + name + "]" );
			}

			if( completedEventData.HaveGetItems )
			{
				throw new Exception( "クエスト報酬と紛らわしいので取得アイテムのあるイベントは指定できません. event=[" + completedEventData.id + ":" + completedEventData.name + "]. id=" + id + " name=[" + name + "]" );
			}
		}
		
		if( !accepted_alert_flag.GetSystemBool() )
		{
			if( IsIssueByList )
			{
				throw new Exception( "リスト発給型にはaccepted_alert_flagの非表示指定はできません. id=" + id + " name=[" + name + "]" );
			}
		}
		
		// Hiding the met alert is allowed only for event-issued or special quests, so a
		// list-issued quest with met_alert_flag false throws.
		if( !met_alert_flag.GetSystemBool() )
		{
			if( !IsIssueByEvent )
			{
				if( !IsSpecial )
				{
					throw new Exception( "met_alert_flagの非表示指定はイベント発給型のみ有効. id=" + id + " name=[" + name + "]" );
				}
			}
		}

		// Showing the met alert and having a met event are mutually exclusive.
		if( met_alert_flag.GetSystemBool() )
		{
			if( metEventData != null )
			{
				throw new Exception( "met_event_idが指定されている時にはmet_alert_flagの表示指定はできません. id=" + id + " name=[" + name + "]" );
			}
		}
		
		// Each requirement's CheckParam may set the shared flag to true through the ref argument.
		// The result is stored in IsSetRequirementChangeInEvent, so that property is false until
		// CheckParam has run.
		var isSetRequirementChangeInEvent = false;
		for( var i = 0; i < requirementData.Length; i++ )
		{
			var p = requirementData[ i ];
			var no = i + 1;

			p.CheckParam( this, no, ref isSetRequirementChangeInEvent );
		}

		IsSetRequirementChangeInEvent = isSetRequirementChangeInEvent;
		// In-script requirements exclude repeat_flag, any limit period and a shown met alert.
		if( IsSetRequirementChangeInEvent )
		{
			if( repeat_flag.GetSystemBool() )
			{
				throw new Exception( "スクリプト内達成条件とrepeat_flagは同時設定禁止. id=" + id + " name=[" + name + "]" );
			}

			if( limitPeriodStart != null )
			{
				throw new Exception( "スクリプト内達成条件と制限期間は同時設定禁止. id=" + id + " name=[" + name + "]" );
			}

			if( met_alert_flag.GetSystemBool() )
			{
				throw new Exception( "スクリプト内達成条件時はmet_alert_flagの表示指定はできません. id=" + id + " name=[" + name + "]" );
			}
		}
		
		// A quest that chains others on completion must keep its completed alert shown.
		if( IsAcceptCompleted )
		{
			if( !completed_alert_flag.GetSystemBool() )
			{
				throw new Exception( "完了時受託の完了側クエストには非表示指定できません. completed_alert_flag=[" + completed_alert_flag + "]. id=" + id + " name=[" + name + "]" );
			}
		}

		// Rules for a quest reached by completed-accept: it must be list-issued and must show the
		// accepted alert. It must not use the four episode fields listed below. from is this quest
		// itself when only the self flag is set.
		if( IsCompletedAccept )
		{
			var from = AcceptCompletedQuestData;
			var fromNotSelf = AcceptCompletedNotSelfQuestData;

			if( !IsIssueByList )
			{
				throw new Exception( "完了時受託の受託側クエストはリスト発給型のみ有効. from=[" + from.id + ":" + from.name + "] id=" + id + " name=[" + name + "]" );
			}

			// A quest chaining to itself must be repeatable so it can be accepted again.
			if( IsCompletedAcceptSelf )
			{
				if( !repeat_flag.GetSystemBool() )
				{
					throw new Exception( "自身を完了時受託に指定しているのにリピートクエストではありません. repeat_flag=[" + repeat_flag + "] from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
				}
			}

			// When chained from another quest, unlock_quest_id must name that same quest. For
			// example, with the source quest id 12, unlock_quest_id must be 12.
			if( fromNotSelf != null )
			{
				if( fromNotSelf.id != unlock_quest_id )
				{
					throw new Exception( "自身以外からの完了時受託の受託側クエストのアンロック条件には、完了側のクエストの指定が必須です. unlock_quest_id=[" + unlock_quest_id + "] from=[" + fromNotSelf.id + ":" + fromNotSelf.name + "]. id=" + id + " name=[" + name + "]" );
				}
			}

			if( accept_episode_id_now_match_start != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "完了時受託の受託側クエストには指定できません. accept_episode_id_now_match_start=[" + accept_episode_id_now_match_start + "] from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
			}

			if( accept_episode_id_now_mismatch != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "完了時受託の受託側クエストには指定できません. accept_episode_id_now_mismatch=[" + accept_episode_id_now_mismatch + "] from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
			}

			if( accept_episode_id_old_match != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "完了時受託の受託側クエストには指定できません. accept_episode_id_old_match=[" + accept_episode_id_old_match + "] from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
			}

			if( accept_episode_id_old_mismatch != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "完了時受託の受託側クエストには指定できません. accept_episode_id_old_mismatch=[" + accept_episode_id_old_mismatch + "] from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
			}

			if( !accepted_alert_flag.GetSystemBool() )
			{
				throw new Exception( "完了時受託の受託側クエストには非表示指定できません. accepted_alert_flag=[" + accepted_alert_flag + "] from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
			}
		}

		// A quest can be an achievement or a collaboration, never both, which keeps IsSpecial tied
		// to exactly one linked row.
		if( IsAchievement )
		{
			if( IsCollaboration )
			{
				throw new Exception( "アチーブメントとコラボレーションは同時に指定できません. achievement_id=[" + achievement_id + "] collaboration_id=[" + collaboration_id + "]. id=" + id + " name=[" + name + "]" );
			}
		}

		// Special quests may not use group, cour clear, force accept, cancel, repeat, unlock, the
		// four episode fields, met or completed events, or either completed-accept role. Their
		// alert flags are fixed as well.
		if( IsSpecial )
		{
			if( group_id != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. group_id=[" + group_id + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( cour_clear_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストはクールまたぎでクリアできません. cour_clear_flag=[" + cour_clear_flag + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( force_accept_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストには指定できません. force_accept_flag=[" + force_accept_flag + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( cancel_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストはキャンセルできません. cancel_flag=[" + cancel_flag + "]. id=" + id + " name=[" + name + "]" );
			}

			if( repeat_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストはリピートできません. repeat_flag=[" + repeat_flag + "]. id=" + id + " name=[" + name + "]" );
			}

			if( unlock_quest_id != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. unlock_quest_id=[" + unlock_quest_id + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( accept_episode_id_now_match_start != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. accept_episode_id_now_match_start=[" + accept_episode_id_now_match_start + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( accept_episode_id_now_mismatch != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. accept_episode_id_now_mismatch=[" + accept_episode_id_now_mismatch + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( accept_episode_id_old_match != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. accept_episode_id_old_match=[" + accept_episode_id_old_match + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( accept_episode_id_old_mismatch != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. accept_episode_id_old_mismatch=[" + accept_episode_id_old_mismatch + "]. id=" + id + " name=[" + name + "]" );
			}

			// Achievement quests must have no limit period. Collaboration quests must have one
			// whose start equals the collaboration's startAt exactly and whose end does not pass
			// its endAt.
			if( IsAchievement )
			{
				if( limitPeriodStart != null )
				{
					throw new Exception( "アチーブメントには指定できません. limit_period_start=[" + limit_period_start + "]. id=" + id + " name=[" + name + "]" );
				}
			}
			else
			if( IsCollaboration )
			{
				if( limitPeriodStart == null )
				{
					throw new Exception( "コラボレーションは制限期間なしにはできません. id=" + id + " name=[" + name + "]" );
				}

				if( limitPeriodStart != collaborationData.startAt )
				{
					throw new Exception( "コラボレーションで指定されている表示開始期間と一致していません. quest-limit_period_start=[" + limit_period_start + "] collaboration-start_at=[" + collaborationData.start_at + "].id=" + id + " name=[" + name + "]" );
				}

				if( limitPeriodEnd > collaborationData.endAt )
				{
					throw new Exception( "コラボレーションで指定されている表示終了期間内に収まっていません. quest-limit_period_end=[" + limit_period_end + "] collaboration-end_at=[" + collaborationData.end_at + "].id=" + id + " name=[" + name + "]" );
				}
			}

			if( met_event_id != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. met_event_id=[" + met_event_id + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( completed_event_id != GlobalDefinition.INVALID_ID )
			{
				throw new Exception( "特殊クエストには指定できません. completed_event_id=[" + completed_event_id + "]. id=" + id + " name=[" + name + "]" );
			}

			if( accepted_alert_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストには表示指定できません. accepted_alert_flag=[" + accepted_alert_flag + "]. id=" + id + " name=[" + name + "]" );
			}

			if( met_alert_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストには表示指定できません. met_alert_flag=[" + met_alert_flag + "]. id=" + id + " name=[" + name + "]" );
			}
			
			if( !completed_alert_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストには非表示指定できません. completed_alert_flag=[" + completed_alert_flag + "]. id=" + id + " name=[" + name + "]" );
			}

			if( !award_alert_flag.GetSystemBool() )
			{
				throw new Exception( "特殊クエストには非表示指定できません. award_alert_flag=[" + award_alert_flag + "]. id=" + id + " name=[" + name + "]" );
			}

			if( IsAcceptCompleted )
			{
				throw new Exception( "特殊クエストは完了時受託の完了側クエストにはできません. id=" + id + " name=[" + name + "]" );
			}

			if( IsCompletedAccept )
			{
				var from = AcceptCompletedQuestData;
				throw new Exception( "特殊クエストは完了時受託の受託側クエストにはできません. from=[" + from.id + ":" + from.name + "]. id=" + id + " name=[" + name + "]" );
			}

			// Special quests add per-requirement checks through CheckParamForSpecial, numbered 1
			// to 3 like GetRequirementData.
			for( var i = 0; i < requirementData.Length; i++ )
			{
				var p = requirementData[ i ];
				var no = i + 1;

				p.CheckParamForSpecial( this, no );
			}
		}
	}
	
	/// <summary>
	/// アチーブメントか？
	/// </summary>
	internal bool IsAchievement{ get{ return ( achievement_id != GlobalDefinition.INVALID_ID ); } }

	/// <summary>
	/// コラボレーションか？
	/// </summary>
	internal bool IsCollaboration{ get{ return ( collaboration_id != GlobalDefinition.INVALID_ID ); } }

	/// <summary>
	/// 特殊クエストか？
	/// </summary>
	internal bool IsSpecial{ get{ return ( IsAchievement || IsCollaboration ); } }

	/// <summary>
	/// リスト発給型か？
	/// </summary>
	internal bool IsIssueByList
	{
		// Special quests are neither list- nor event-issued. Every other quest is list-issued
		// exactly when group_id is valid.
		get
		{
			if( IsSpecial )
			{
				return false;
			}

			return ( group_id != GlobalDefinition.INVALID_ID );
		}
	}

	/// <summary>
	/// イベント発給型か？
	/// </summary>
	internal bool IsIssueByEvent
	{
		// For non-special quests this is the exact opposite of IsIssueByList, so each such quest
		// is one or the other.
		get
		{
			if( IsSpecial )
			{
				return false;
			}

			return !IsIssueByList;
		}
	}

	/// <summary>
	/// 完了時受託の完了側クエストか？
	/// </summary>
	internal bool IsAcceptCompleted{ get; private set; }

	/// <summary>
	/// 完了時受託の受託側クエストか？
	/// </summary>
	internal bool IsCompletedAccept{ get{ return ( AcceptCompletedQuestData != null ); } }

	/// <summary>
	/// 完了時受託の受託側が自身か？
	/// </summary>
	internal bool IsCompletedAcceptSelf{ get; set; }

	/// <summary>
	/// 完了時受託の受託側の自身以外か？
	/// </summary>
	internal QuestData AcceptCompletedNotSelfQuestData{ get; set; }

	/// <summary>
	/// 完了時受託の受託側か否か関わらずクエストデータ
	/// </summary>
	private QuestData AcceptCompletedQuestData
	{
		// Resolves the source of the completed-accept link. Another quest takes precedence over
		// the self flag, and null means this quest is not chained; IsCompletedAccept is built on
		// this result. Nothing in this class assigns the two inputs.
		get
		{
			QuestData ret;
			if( AcceptCompletedNotSelfQuestData != null )
			{
				ret = AcceptCompletedNotSelfQuestData;
			}
			else
			if( IsCompletedAcceptSelf )
			{
				ret = this;
			}
			else
			{
				ret = null;
			}

			return ret;
		}
	}

	/// <summary>
	/// スクリプト内達成条件あるか？
	/// </summary>
	internal bool IsSetRequirementChangeInEvent{ get; private set; }

	/// <summary>
	/// 指定の番号のクエスト達成条件を取得します.
	/// </summary>
	internal QuestRequirementData GetRequirementData( int no )
	{
		// Maps the one-based numbers 1, 2 and 3 to array indices 0, 1 and 2; for example, 2
		// returns the object built from requirement_*_2.
		switch( no )
		{
			case 1:
			case 2:
			case 3:
				return requirementData[ no - 1 ];
		}
		
		// Any other number is reported through Debug.Assert and yields null, so callers must pass
		// 1 to 3.
		Debug.Assert( "不正なクエスト達成条件の番号=" + no );
		return null;
	}
	
	/// <summary>
	/// 制限期間内か？
	/// </summary>
	internal bool IsWithinLimitPeriod
	{
		get
		{
			DateTime serverTime;
			// Picks GameManager.ServerTime when GameManager.ExecuteGame is false, otherwise
			// QuestManager.EventServerTime. It relies on SetupWork having parsed the period
			// fields.
			if( !GameManager.ExecuteGame )
			{
				serverTime = GameManager.ServerTime;
			}
			else
			{
				serverTime = QuestManager.EventServerTime;
			}

			return ( CheckWithinLimitPeriod( serverTime ) );
		}
	}

	/// <summary>
	/// 制限期間内かを確認
	/// </summary>
	/// <returns><c>true</c>, if within limit period was checked, <c>false</c> otherwise.</returns>
	/// <param name="time">Time.</param>
	private bool CheckWithinLimitPeriod( DateTime time )
	{
		// A quest without a start is always within its period. Otherwise both bounds are
		// inclusive, and a missing end yields false. For example, a time equal to limitPeriodEnd
		// is still inside.
		if( limitPeriodStart == null )
		{
			return true;
		}

		return ( limitPeriodStart != null &&
			     limitPeriodStart <= time &&
			     limitPeriodEnd != null &&
			     time <= limitPeriodEnd );
	}

	/// <summary>
	/// Writes the binary form. Field order and widths must match Deserialize(BinaryReader) exactly:
	/// ids as Int32, event and requirement targets as Int64, Bool and enum values as Int32.
	/// </summary>
	internal override void Serialize( BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		// A baseClassType naming QuestData itself is cleared, so this class writes its own fields.
		// Any other non-null type stops after the base call without writing them.
		checkBaseClassType( ref baseClassType );

		if( !isDeclaredOnly )
		{
			base.Serialize( writer, isDeclaredOnly, baseClassType );
		}
		if( baseClassType != null )
		{
			return;
		}
		
		writer.Write( id );
		writer.Write( achievement_id );
		writer.Write( collaboration_id );
		writer.Write( group_id );
		writeStringWithNull( writer, name );
		writeStringWithNull( writer, description );
		writeStringWithNull( writer, description_short );
		writer.Write( recommend_lv );
		writer.Write( (Int32)Convert.ChangeType( cour_clear_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( force_accept_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( cancel_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( repeat_flag, typeof( Int32 ) ) );
		writer.Write( max_clear_count );
		writer.Write( unlock_quest_id );
		writer.Write( accept_episode_id_now_match_start );
		writer.Write( accept_episode_id_now_match_end );
		writer.Write( accept_episode_id_now_mismatch );
		writer.Write( accept_episode_id_old_match );
		writer.Write( accept_episode_id_old_mismatch );
		writeStringWithNull( writer, limit_period_start );
		writeStringWithNull( writer, limit_period_end );
		writer.Write( met_event_id );
		writer.Write( completed_event_id );
		writer.Write( (Int32)Convert.ChangeType( accepted_alert_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( met_alert_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( completed_alert_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( award_alert_flag, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( requirement_category_1, typeof( Int32 ) ) );
		writer.Write( requirement_target_1 );
		writer.Write( requirement_number_1 );
		writer.Write( (Int32)Convert.ChangeType( requirement_delete_1, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( requirement_category_2, typeof( Int32 ) ) );
		writer.Write( requirement_target_2 );
		writer.Write( requirement_number_2 );
		writer.Write( (Int32)Convert.ChangeType( requirement_delete_2, typeof( Int32 ) ) );
		writer.Write( (Int32)Convert.ChangeType( requirement_category_3, typeof( Int32 ) ) );
		writer.Write( requirement_target_3 );
		writer.Write( requirement_number_3 );
		writer.Write( (Int32)Convert.ChangeType( requirement_delete_3, typeof( Int32 ) ) );
		writeStringWithNull( writer, requirement_text );
		writeStringWithNull( writer, quest_area );
		writer.Write( order );
		writer.Write( icon_npc_id );
		writer.Write( completed_accept_quest_id_1 );
		writer.Write( completed_accept_quest_id_2 );
		writer.Write( completed_accept_quest_id_3 );
		writer.Write( completed_accept_quest_id_4 );
	}
	/// <summary>
	/// Normalizes the base-class argument shared by Serialize and Deserialize, so both stop at the
	/// same level of the hierarchy.
	/// </summary>
	private static void checkBaseClassType( ref Type baseClassType )
	{
		if( baseClassType != null && typeof( QuestData ) == baseClassType )
		{
			baseClassType = null;
		}
	}
	
	/// <summary>
	/// Mirror of Serialize; reordering or retyping a field in one method without the other
	/// misaligns every later read.
	/// </summary>
	internal override void Deserialize( BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if( !isDeclaredOnly )
		{
			base.Deserialize( reader, isDeclaredOnly, baseClassType );
		}
		if( baseClassType != null )
		{
			return;
		}
		
		id = reader.ReadInt32();
		achievement_id = reader.ReadInt32();
		collaboration_id = reader.ReadInt32();
		group_id = reader.ReadInt32();
		name = readStringWithNull( reader );
		description = readStringWithNull( reader );
		description_short = readStringWithNull( reader );
		recommend_lv = reader.ReadInt32();
		cour_clear_flag = (Bool)reader.ReadInt32();
		force_accept_flag = (Bool)reader.ReadInt32();
		cancel_flag = (Bool)reader.ReadInt32();
		repeat_flag = (Bool)reader.ReadInt32();
		max_clear_count = reader.ReadInt32();
		unlock_quest_id = reader.ReadInt32();
		accept_episode_id_now_match_start = reader.ReadInt32();
		accept_episode_id_now_match_end = reader.ReadInt32();
		accept_episode_id_now_mismatch = reader.ReadInt32();
		accept_episode_id_old_match = reader.ReadInt32();
		accept_episode_id_old_mismatch = reader.ReadInt32();
		limit_period_start = readStringWithNull( reader );
		limit_period_end = readStringWithNull( reader );
		met_event_id = reader.ReadInt64();
		completed_event_id = reader.ReadInt64();
		accepted_alert_flag = (Bool)reader.ReadInt32();
		met_alert_flag = (Bool)reader.ReadInt32();
		completed_alert_flag = (Bool)reader.ReadInt32();
		award_alert_flag = (Bool)reader.ReadInt32();
		requirement_category_1 = (QuestRequirementCategory)reader.ReadInt32();
		requirement_target_1 = reader.ReadInt64();
		requirement_number_1 = reader.ReadInt32();
		requirement_delete_1 = (Bool)reader.ReadInt32();
		requirement_category_2 = (QuestRequirementCategory)reader.ReadInt32();
		requirement_target_2 = reader.ReadInt64();
		requirement_number_2 = reader.ReadInt32();
		requirement_delete_2 = (Bool)reader.ReadInt32();
		requirement_category_3 = (QuestRequirementCategory)reader.ReadInt32();
		requirement_target_3 = reader.ReadInt64();
		requirement_number_3 = reader.ReadInt32();
		requirement_delete_3 = (Bool)reader.ReadInt32();
		requirement_text = readStringWithNull( reader );
		quest_area = readStringWithNull( reader );
		order = reader.ReadInt32();
		icon_npc_id = reader.ReadInt32();
		completed_accept_quest_id_1 = reader.ReadInt32();
		completed_accept_quest_id_2 = reader.ReadInt32();
		completed_accept_quest_id_3 = reader.ReadInt32();
		completed_accept_quest_id_4 = reader.ReadInt32();
	}
	
	/// <summary>
	/// Fills fields from a column list, passing each field's column position to tryParse. Localized
	/// text fields pass a different set of indices from the single-index numeric fields.
	/// </summary>
	internal override void Deserialize( List<String> columns )
	{
		// Scratch integer reused for each Bool and enum column, which is read as Int32 and then
		// cast to the field's type.
		var temporary = 0;

		tryParse( columns, ref id, "id", 1, null );
		tryParse( columns, ref achievement_id, "achievement_id", 2, null );
		tryParse( columns, ref collaboration_id, "collaboration_id", 3, null );
		tryParse( columns, ref group_id, "group_id", 4, null );
		tryParse( columns, ref name, "name", -1, -1, 5, 8 );
		tryParse( columns, ref description, "description", -1, -1, 6, 9 );
		tryParse( columns, ref description_short, "description_short", -1, -1, 7, 10 );
		tryParse( columns, ref recommend_lv, "recommend_lv", 11, null );
		// Columns 12 to 15 hold the cour clear, force accept, cancel and repeat flags, read
		// through the shared scratch value.
		tryParse( columns, ref temporary, "tempInt32", 12, null );
		cour_clear_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 13, null );
		force_accept_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 14, null );
		cancel_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 15, null );
		repeat_flag = (Bool)temporary;
		tryParse( columns, ref max_clear_count, "max_clear_count", 16, null );
		tryParse( columns, ref unlock_quest_id, "unlock_quest_id", 17, null );
		tryParse( columns, ref accept_episode_id_now_match_start, "accept_episode_id_now_match_start", 18, null );
		tryParse( columns, ref accept_episode_id_now_match_end, "accept_episode_id_now_match_end", 19, null );
		tryParse( columns, ref accept_episode_id_now_mismatch, "accept_episode_id_now_mismatch", 20, null );
		tryParse( columns, ref accept_episode_id_old_match, "accept_episode_id_old_match", 21, null );
		tryParse( columns, ref accept_episode_id_old_mismatch, "accept_episode_id_old_mismatch", 22, null );
		tryParse( columns, ref limit_period_start, "limit_period_start", 23, null );
		tryParse( columns, ref limit_period_end, "limit_period_end", 24, null );
		tryParse( columns, ref met_event_id, "met_event_id", 25, null );
		tryParse( columns, ref completed_event_id, "completed_event_id", 26, null );
		// Columns 27 to 30 are the four alert flags, then each requirement group takes four
		// columns in the order category, target, number, delete flag.
		tryParse( columns, ref temporary, "tempInt32", 27, null );
		accepted_alert_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 28, null );
		met_alert_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 29, null );
		completed_alert_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 30, null );
		award_alert_flag = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 31, null );
		requirement_category_1 = (QuestRequirementCategory)temporary;
		tryParse( columns, ref requirement_target_1, "requirement_target_1", 32, null );
		tryParse( columns, ref requirement_number_1, "requirement_number_1", 33, null );
		tryParse( columns, ref temporary, "tempInt32", 34, null );
		requirement_delete_1 = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 35, null );
		requirement_category_2 = (QuestRequirementCategory)temporary;
		tryParse( columns, ref requirement_target_2, "requirement_target_2", 36, null );
		tryParse( columns, ref requirement_number_2, "requirement_number_2", 37, null );
		tryParse( columns, ref temporary, "tempInt32", 38, null );
		requirement_delete_2 = (Bool)temporary;
		tryParse( columns, ref temporary, "tempInt32", 39, null );
		requirement_category_3 = (QuestRequirementCategory)temporary;
		tryParse( columns, ref requirement_target_3, "requirement_target_3", 40, null );
		tryParse( columns, ref requirement_number_3, "requirement_number_3", 41, null );
		tryParse( columns, ref temporary, "tempInt32", 42, null );
		requirement_delete_3 = (Bool)temporary;
		tryParse( columns, ref requirement_text, "requirement_text", -1, -1, 43, 44 );
		tryParse( columns, ref quest_area, "quest_area", -1, -1, 45, 46 );
		tryParse( columns, ref order, "order", 47, null );
		tryParse( columns, ref icon_npc_id, "icon_npc_id", 48, null );
		// The last four columns, 49 to 52, are the completed-accept chain ids; derived members
		// stay unset until AfterSetup runs.
		tryParse( columns, ref completed_accept_quest_id_1, "completed_accept_quest_id_1", 49, null );
		tryParse( columns, ref completed_accept_quest_id_2, "completed_accept_quest_id_2", 50, null );
		tryParse( columns, ref completed_accept_quest_id_3, "completed_accept_quest_id_3", 51, null );
		tryParse( columns, ref completed_accept_quest_id_4, "completed_accept_quest_id_4", 52, null );
	}
}
