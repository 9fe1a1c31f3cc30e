/*
 * Holds the NPC placement and function columns shared by NPC-bound requirement rows, validates
 * them after setup, and reads and writes them in a fixed binary order. Subclasses call
 * CheckPopupNpc and CheckFunctionNpc from their AfterSetup, passing a flag that says whether an
 * NPC or a function is mandatory. Each check throws on the first rule broken, and the message
 * names the row's id and name. Serialize and Deserialize first delegate to the base class and then
 * handle the six fields declared here. Both must keep the same field order so that a written row
 * reads back unchanged.
 */
using System;
using System.IO;
using Miscellaneous;

[System.Serializable]
abstract class RequirementCommonNpcData : RequirementCommonData
{
	/// <summary>
	/// npc_id acts as the switch for the next three fields: when it equals GlobalDefinition.DISABLE
	/// they must all be DISABLE too, and when it is set they must all be set (see CheckPopupNpc).
	/// </summary>
	internal int npc_id;
	internal int npc_motion_id;
	internal int popup_point_id;
	internal NpcPopupIcon popup_icon_id;
	/// <summary>
	/// This constructor does not fill it, and CheckFunctionNpc treats a value of 0 as unset.
	/// </summary>
	internal NpcFunctionType function_id;
	/// <summary>
	/// Must be set exactly when function_id is QuestIssue; RequirementFunctionNpcDatabase groups
	/// quest-issuing rows by this value.
	/// </summary>
	internal int quest_group_id;

	protected RequirementCommonNpcData(RequirementCategory category)
		: base(category)
	{
	}

	/// <summary>
	/// Copies the four NPC display fields from talkData; function_id and quest_group_id keep their
	/// default values.
	/// </summary>
	protected RequirementCommonNpcData(int idnt, long eventId, int conditionTimeslotId, bool isRepeat, long conditionEventId, RequirementTalkEventData talkData)
		: base(idnt, eventId, conditionTimeslotId, isRepeat, conditionEventId, talkData)
	{
		this.npc_id = talkData.npc_id;
		this.npc_motion_id = talkData.npc_motion_id;
		this.popup_point_id = talkData.popup_point_id;
		this.popup_icon_id = talkData.popup_icon_id;
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
	}


	protected void CheckPopupNpc(bool isRequired)
	{
		// A true isRequired makes npc_id mandatory and a false one makes it forbidden, so the same
		// check serves both kinds of caller.
		if (isRequired && this.npc_id == GlobalDefinition.DISABLE)
		{
			throw new System.Exception("npc_idは必須. id=" + this.id + " name=[" + this.name + "]");
		}
		if (!isRequired && this.npc_id != GlobalDefinition.DISABLE)
		{
			throw new System.Exception(string.Concat(new object[] { "npc_idは指定できません. npc_id=", this.npc_id, ". id=", this.id, " name=[", this.name, "]" }));
		}
		if (this.npc_id != GlobalDefinition.DISABLE && !Database<NpcDatabase, NpcData>.ContainsId(this.npc_id))
		{
			throw new System.Exception(string.Concat(new object[] { "指定IDのNPCはありません. npc_id=", this.npc_id, ". id=", this.id, " name=[", this.name, "]" }));
		}
		// All-or-nothing rule: a set npc_id needs motion, point and icon, and the next check
		// rejects any of them set without an npc_id.
		if (this.npc_id != GlobalDefinition.DISABLE && (this.npc_motion_id == GlobalDefinition.DISABLE || this.popup_point_id == GlobalDefinition.DISABLE || (int)this.popup_icon_id == GlobalDefinition.DISABLE))
		{
			throw new System.Exception(string.Concat(new object[] { "npc_idが指定されているのにパラメータに未設定があります. id=", this.id, " name=[", this.name, "]" }));
		}
		if (this.npc_id == GlobalDefinition.DISABLE && (this.npc_motion_id != GlobalDefinition.DISABLE || this.popup_point_id != GlobalDefinition.DISABLE || (int)this.popup_icon_id != GlobalDefinition.DISABLE))
		{
			throw new System.Exception(string.Concat(new object[] { "npc_idが指定されているのにパラメータが空でありません. id=", this.id, " name=[", this.name, "]" }));
		}

		bool isServerCondition;
		NpcPopupIcon needPopupIcon;
		// Chooses the icon the row must show. A target-quest condition wins over a plain quest
		// condition, and only when neither is set does function_id decide. The two quest branches
		// mark the row as a server condition, which loosens the comparison below.
		if (this.condition_target_quest_id != GlobalDefinition.DISABLE)
		{
			isServerCondition = true;
			switch (this.condition_target_quest_status)
			{
			case RequirementQuestAcceptStatus.NotAccept:
				needPopupIcon = NpcPopupIcon.OrderQuest;
				break;
			case RequirementQuestAcceptStatus.Accepted:
				needPopupIcon = NpcPopupIcon.AchieveQuest;
				break;
			case RequirementQuestAcceptStatus.Met:
				needPopupIcon = NpcPopupIcon.CompleteQuest;
				break;
			default:
				throw new System.Exception("NpcPopupIcon Check: 不正なcondition_target_quest_status=" + this.condition_target_quest_status
					+ ". id=" + this.id + " name=[" + this.name + "]");
			}
		}
		else if (this.condition_quest_id != GlobalDefinition.DISABLE)
		{
			isServerCondition = true;
			switch (this.condition_quest_status)
			{
			case RequirementQuestAcceptStatus.NotAccept: // 未受注
				needPopupIcon = NpcPopupIcon.BeforeOrderingQuest;
				break;
			case RequirementQuestAcceptStatus.Accepted: // 受注済み
				needPopupIcon = NpcPopupIcon.QuestInOrder;
				break;
			case RequirementQuestAcceptStatus.Met: // 達成済み
				needPopupIcon = NpcPopupIcon.QuestHasAchieved;
				break;
			case RequirementQuestAcceptStatus.AlreadyCleared: // クリア済み
				needPopupIcon = NpcPopupIcon.AfterCompletingQuest;
				break;
			case RequirementQuestAcceptStatus.NotClear: // 未クリア
				needPopupIcon = NpcPopupIcon.Regular;
				break;
			default:
				throw new System.Exception("NpcPopupIcon Check: 不正なcondition_quest_status=" + this.condition_quest_status
					+ ". id=" + this.id + " name=[" + this.name + "]");
			}
		}
		else
		{
			isServerCondition = false;
			switch (this.function_id)
			{
			case NpcFunctionType.Non:
				// Non-function NPCs in a honey-sight event must show Bond. Elsewhere Bond is
				// refused, and the icon only has to lie between 1 and 6.
				if (this.eventData != null && eventData.IsHoneySight)
				{
					needPopupIcon = NpcPopupIcon.Bond;
				}
				else
				{
					// ハニーサイトイベントでないとBondは指定できない
					if (this.popup_icon_id == NpcPopupIcon.Bond)
					{
						throw new System.Exception(
							"NpcPopupIcon Check: 指定されたpopup_icon_id(" + this.popup_icon_id
							+ ")はハニーサイトイベントにしか指定できません. id=" + this.id + " name=[" + this.name
							+ "] data=" + this);
					}
					else if ((int)this.popup_icon_id < 1
						|| 6 < (int)this.popup_icon_id)
					{
						throw new System.Exception(
							"NpcPopupIcon Check: 指定されたpopup_icon_id(" + this.popup_icon_id
							+ ")は標準なものではありません. id=" + this.id + " name=[" + this.name
							+ "] data=" + this);
					}

					// 0 means no icon is required, so the comparison below is skipped for this
					// case.
					needPopupIcon = 0; // チェックを外す
				}
				break;
			case NpcFunctionType.QuestIssue:
				needPopupIcon = NpcPopupIcon.QuestIssueByList;
				break;
			case NpcFunctionType.Decision:
				needPopupIcon = NpcPopupIcon.Decision;
				break;
			case NpcFunctionType.Shop:
				needPopupIcon = NpcPopupIcon.Shop;
				break;
			case NpcFunctionType.Synthesis:
				needPopupIcon = NpcPopupIcon.Synthesis;
				break;
			case NpcFunctionType.Gachapon:
				needPopupIcon = NpcPopupIcon.Gachapon;
				break;
			default:
				throw new System.Exception(
					"NpcPopupIcon Check: 不正なfunction_id=" + this.function_id + ". id=" + this.id + " name=[" + this.name + "]");
			}
		}

		// 指定IDが合っているかチェック
		if (needPopupIcon != 0
			&& !(isServerCondition && 1 <= (int)this.popup_icon_id && (int)this.popup_icon_id <= 6 && this.popup_icon_id != NpcPopupIcon.Regular))
		{
			// The enclosing condition lets a server-condition row keep any icon from 1 to 6 other
			// than Regular. Example: condition_quest_id set with status Accepted needs
			// QuestInOrder, yet an icon value of 3 that is not Regular passes. A value of 7, or
			// Regular, must equal QuestInOrder, or this throws.
			if (this.popup_icon_id != needPopupIcon)
			{
				throw new System.Exception(
					"NpcPopupIcon Check: 指定されたpopup_icon_id(" + this.popup_icon_id
					+ ")が要求される(" + needPopupIcon + ")ではありません.\nid=" + this.id
					+ " name=[" + this.name + "]\ndata=" + this);
			}
		}

		// サブイベントの場合は重要イベントアイコンしか指定できない
		if (this.IsSubEvent && this.popup_icon_id != NpcPopupIcon.Importance)
		{
			// Applied last and independently of the icon chosen above, so a sub-event row fails
			// here unless its icon is Importance.
			throw new System.Exception(
				"NpcPopupIcon Check: サブイベントは重要イベントアイコン以外を指定できません. popup_icon_id(" + this.popup_icon_id
				+ ")\nid=" + this.id + " name=[" + this.name + "]\ndata=" + this);
		}
	}

	protected void CheckFunctionNpc(bool isRequired)
	{
		// function_id is compared with 0, not with GlobalDefinition.DISABLE, as its unset value.
		if (isRequired && this.function_id == 0)
		{
			throw new System.Exception("function_idは必須. id=" + this.id + " name=[" + this.name + "]");
		}
		if (!isRequired && this.function_id != 0)
		{
			throw new System.Exception(string.Concat(new object[] { "function_idは指定できません. function_id=", this.function_id, ". id=", this.id, " name=[", this.name, "]" }));
		}
		// クエスト発行NPCデータに報告先データがあるかチェック
		if (this.function_id == NpcFunctionType.QuestIssue && FieldMapDatabase.GetFromContentId(this.condition_content_id) == null)
		{
			// A quest-issuing NPC needs a FieldMapDatabase entry for its condition_content_id;
			// GetFromContentId returning null means there is none.
			throw new System.Exception(string.Concat(new object[] { "クエスト発給NPCのいる場所には報告先(=", typeof(FieldMapDatabase).Name, ")への表示名定義が必要です. condition_content_id=",
				this.condition_content_id, " id=", this.id, " name=[", this.name, "]" }));
		}
		// quest_group_id is required for QuestIssue and forbidden otherwise, which keeps the
		// grouping in RequirementFunctionNpcDatabase limited to quest issuers.
		if (this.function_id == NpcFunctionType.QuestIssue)
		{
			// クエスト発給NPCなのにquest_group_idがない場合はエラー
			if (this.quest_group_id == GlobalDefinition.DISABLE)
			{
				throw new System.Exception("クエスト発給NPCなのにquest_group_idの指定がありません. id=" + this.id + " name=[" + this.name + "]");
			}
		}
		else
		{
			// クエスト発給NPC以外にはquest_group_idがあったらエラー
			if (this.quest_group_id != GlobalDefinition.DISABLE)
			{
				throw new System.Exception("クエスト発給NPC以外はquest_group_idを指定できません. id=" + this.id + " name=[" + this.name + "]");
			}
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// isDeclaredOnly skips the base fields. A baseClassType naming this class is cleared, so
		// writing goes on to include this level, while any other non-null type returns after
		// delegating.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// The order must match Deserialize: three ints, then the two enums as Int32, then
		// quest_group_id.
		writer.Write(npc_id);
		writer.Write(npc_motion_id);
		writer.Write(popup_point_id);
		writer.Write((int)System.Convert.ChangeType(popup_icon_id, typeof(int)));
		writer.Write((int)System.Convert.ChangeType(function_id, typeof(int)));
		writer.Write(quest_group_id);
	}

	/// <summary>
	/// Clears baseClassType only when it names exactly this class; null or any other type passes
	/// through unchanged.
	/// </summary>
	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(RequirementCommonNpcData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Mirrors Serialize, with the same base-first order and the same stopping rule.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		npc_id = reader.ReadInt32();
		npc_motion_id = reader.ReadInt32();
		popup_point_id = reader.ReadInt32();
		// Enum values are cast back from Int32 with no range check here.
		popup_icon_id = (NpcPopupIcon)reader.ReadInt32();
		function_id = (NpcFunctionType)reader.ReadInt32();
		quest_group_id = reader.ReadInt32();
	}
}
