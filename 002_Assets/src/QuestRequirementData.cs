/// <summary>
/// クエスト達成条件情報
/// </summary>
[System.Serializable]
internal sealed class QuestRequirementData : DataBasis
{
	/// <summary>
	/// The category decides which of target, number and isDelete are used. CheckParam requires the
	/// unused ones to stay at NONE_ID, 0 and Bool.False.
	/// </summary>
	internal QuestRequirementCategory category;
	/// <summary>
	/// Holds an ID in another table (event, enemy, item, NPC, raid or mission) or a
	/// GachaPriceCategory value. Wherever it is narrowed with checked((int)...), a value beyond int
	/// range throws OverflowException.
	/// </summary>
	internal long target;
	/// <summary>
	/// The threshold that IsConditionValid compares against GetConditionCount. For NpcBond it is a
	/// bond value, and for SchoolClass it is the class itself.
	/// </summary>
	internal int number;
	/// <summary>
	/// Only the Item category accepts a non-False value here, and that value sends the item through
	/// CheckInvalidDelete.
	/// </summary>
	internal Bool isDelete;

	private QuestRequirementData() { }

	internal QuestRequirementData(QuestRequirementCategory category, long target, int number, Bool isDelete)
	{
		this.category = category;
		this.target = target;
		this.number = number;
		this.isDelete = isDelete;
	}

	/// <summary>
	/// Validates one requirement slot. no is the slot's 1-based number. The caller passes the same
	/// bool by ref for every slot of a quest, in ascending no. The flag is set only when slot 1 is
	/// ChangeInEvent, and from then on every later non-Non category throws. Non never reads the
	/// flag, so empty slots may follow ChangeInEvent.
	/// </summary>
	internal void CheckParam(QuestData questData, int no, ref bool isSetRequirementChangeInEvent)
	{
		switch (this.category)
		{
			case QuestRequirementCategory.Non:
				// An empty slot must carry no data at all.
				if (target != GlobalDefinition.NONE_ID || number != 0 || isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.ChangeInEvent:
				// ChangeInEvent is allowed only in slot 1, and the flag is raised before its own
				// fields are checked.
				if (no != 1)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件は初めにしか定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				isSetRequirementChangeInEvent = true;

				if (target != GlobalDefinition.NONE_ID || number != 0 || isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.Event:
				// For Event, target is an event ID. Daily events and events flagged
				// IsQuestSpacialEvent are rejected, and both number and isDelete must be empty.
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!EventDatabase.ContainsId(target))
					throw new System.Exception("指定IDのイベントはありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				EventData eventData = EventDatabase.Get(target);
				if (eventData.daily_flag == Bool.True)
					throw new System.Exception("デイリーイベントは指定できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (eventData.IsQuestSpacialEvent)
					throw new System.Exception("クエストで特別に使用されるイベントを参照するならクエスト自体の状態を条件にしてください. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (number != 0 || isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.Enemy:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!EnemyDatabase.ContainsId(target))
					throw new System.Exception("指定IDのエネミーはありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.Item:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!ItemDatabase.ContainsId(target))
					throw new System.Exception("指定IDのアイテムはありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				// Item requirements use the strictest system option, DisableAll, plus the per-day
				// limit check. isDelete is allowed here, and when set the item must also pass the
				// Standard delete check.
				const ItemData.CheckInvalidSystemOption option = ItemData.CheckInvalidSystemOption.DisableAll;
				ItemData checkItem = ItemDatabase.Get(target);
				checkItem.CheckInvalidSystem("no=" + no + " requirementData.target", questData.id, questData.name, option);
				checkItem.CheckInvalidADayLimit("no=" + no + " requirementData.target", questData.id, questData.name);
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
				{
					const ItemData.CheckInvalidDeleteOption deleteOption = ItemData.CheckInvalidDeleteOption.Standard;
					checkItem.CheckInvalidDelete("no=" + no + " requirementData.target", questData.id, questData.name, deleteOption);
				}
				break;

			case QuestRequirementCategory.ItemLevel:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!ItemDatabase.ContainsId(target))
					throw new System.Exception("指定IDのアイテムはありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				// The variable declared here is reused by the ReinforceBy... cases below. C# gives
				// all switch sections one scope, so those cases assign it without redeclaring it.
				ItemData data = ItemDatabase.Get(target);
				// Only Equippable and Ability items can have a level, so any other category
				// throws.
				switch (data.category_id)
				{
					case ItemCategory.Equippable:
					case ItemCategory.Ability:
						break;

					default:
						throw new System.Exception("このカテゴリのアイテムは強化(=レベル指定)できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				}
				data.CheckInvalidADayLimit("no=" + no + " requirementData.target", questData.id, questData.name);
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			// These counters have no target object, so target must be NONE_ID, and number must be
			// at least 1.
			case QuestRequirementCategory.UserLevel:
			case QuestRequirementCategory.Rescue:
			case QuestRequirementCategory.Friend:
			case QuestRequirementCategory.Like:
			case QuestRequirementCategory.SightKill:
			case QuestRequirementCategory.AbilityKill:
			case QuestRequirementCategory.ChangeEquipment:
			case QuestRequirementCategory.EditStyle:
			case QuestRequirementCategory.PostTeamBoardMessage:
			case QuestRequirementCategory.Reinforce:
			case QuestRequirementCategory.ReinforceLimitOver:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (target != GlobalDefinition.NONE_ID || isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			// Validated the same way as ItemLevel: the item must exist, must be Equippable or
			// Ability, must pass the daily limit check, needs number ≥ 1 and must not set
			// isDelete.
			case QuestRequirementCategory.ReinforceBySpecifiedItems:
			case QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!ItemDatabase.ContainsId(target))
					throw new System.Exception("指定IDのアイテムはありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				data = ItemDatabase.Get(target);
				switch (data.category_id)
				{
					case ItemCategory.Equippable:
					case ItemCategory.Ability:
						break;

					default:
						throw new System.Exception("このカテゴリのアイテムは強化(=レベル指定)できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				}
				data.CheckInvalidADayLimit("no=" + no + " requirementData.target", questData.id, questData.name);
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.NpcBond:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!NpcDatabase.ContainsId(target))
					throw new System.Exception("指定IDのNPCはいません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				// number must lie in the inclusive range read from the game constants. With limits
				// 0 and 100, for example, 100 passes and 101 throws.
				int minNpcBond = GameConstantDatabase.Get("NPC_PARAMETER_MIN").IntValue;
				int maxNpcBond = GameConstantDatabase.Get("NPC_PARAMETER_MAX").IntValue;
				if (number < minNpcBond || maxNpcBond < number)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.UserRaidLevel:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!RaidDatabase.ContainsId(target))
					throw new System.Exception("指定IDの討伐戦はありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.MissionSucceeded:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (!MissionDatabase.ContainsId(target))
					throw new System.Exception("指定IDの任務はありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.Gacha:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				// The checked cast throws OverflowException for targets beyond int range before
				// the enum check runs. Among defined values, only FriendPoint, Crystal and Event
				// get past the switch below.
				if (!Utility.IsEnumDefined(typeof(GachaPriceCategory), checked((int)target)))
					throw new System.Exception("指定のガチャ消費ポイントカテゴリはありません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				switch ((GachaPriceCategory)target)
				{
					case GachaPriceCategory.FriendPoint:
					case GachaPriceCategory.Crystal:
					case GachaPriceCategory.Event:
						break;

					case GachaPriceCategory.Ticket:
						throw new System.Exception("このガチャ消費ポイントカテゴリは処理用のものなのでクエストの対象には指定できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");

					case GachaPriceCategory.FirstGacha:
						throw new System.Exception("このガチャ消費ポイントカテゴリはクエストの対象には指定できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");

					default:
						throw new System.Exception("このガチャ消費ポイントカテゴリの処理が実装されていません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				}
				if (number < 1)
					throw new System.Exception("numberが範囲外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				if (isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			case QuestRequirementCategory.SchoolClass:
				if (isSetRequirementChangeInEvent)
					throw new System.Exception(QuestRequirementCategory.ChangeInEvent + "達成条件と一緒には定義できない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				// For SchoolClass the class goes in number, not target. It must be a defined value
				// and one of Class0 to Class12.
				if (!Utility.IsEnumDefined(typeof(SchoolClass), number))
					throw new System.Exception("numberがSchoolClass定義外です. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				switch ((SchoolClass)number)
				{
					case SchoolClass.Class0:
					case SchoolClass.Class1:
					case SchoolClass.Class2:
					case SchoolClass.Class3:
					case SchoolClass.Class4:
					case SchoolClass.Class5:
					case SchoolClass.Class6:
					case SchoolClass.Class7:
					case SchoolClass.Class8:
					case SchoolClass.Class9:
					case SchoolClass.Class10:
					case SchoolClass.Class11:
					case SchoolClass.Class12:
						break;
					default:
						throw new System.Exception("numberに指定できないSchoolClassです. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				}
				if (target != GlobalDefinition.NONE_ID || isDelete != Bool.False)
					throw new System.Exception("未使用パラメータが空でない. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				break;

			// Any category not handled above fails validation.
			default:
				throw new System.Exception("不正な達成条件category. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
		}
	}

	/// <summary>
	/// A whitelist for special quests. The categories rejected besides ChangeInEvent are exactly
	/// those whose progress GetConditionCount reads from statusData.GetRequirementCount. The
	/// allowed ones are read from live game state or need no count. This method checks no field
	/// values.
	/// </summary>
	internal void CheckParamForSpecial(QuestData questData, int no)
	{
		switch (this.category)
		{
			case QuestRequirementCategory.Non:
			case QuestRequirementCategory.Event:
			case QuestRequirementCategory.Item:
			case QuestRequirementCategory.ItemLevel:
			case QuestRequirementCategory.UserLevel:
			case QuestRequirementCategory.Friend:
			case QuestRequirementCategory.NpcBond:
			case QuestRequirementCategory.UserRaidLevel:
			case QuestRequirementCategory.MissionSucceeded:
			case QuestRequirementCategory.SchoolClass:
				break;

			case QuestRequirementCategory.ChangeInEvent:
				throw new System.Exception(this.category + "達成条件は特殊クエストで利用できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");

			case QuestRequirementCategory.Enemy:
			case QuestRequirementCategory.Rescue:
			case QuestRequirementCategory.Like:
			case QuestRequirementCategory.SightKill:
			case QuestRequirementCategory.AbilityKill:
			case QuestRequirementCategory.Gacha:
			case QuestRequirementCategory.ChangeEquipment:
			case QuestRequirementCategory.EditStyle:
			case QuestRequirementCategory.PostTeamBoardMessage:
			case QuestRequirementCategory.Reinforce:
			case QuestRequirementCategory.ReinforceBySpecifiedItems:
			case QuestRequirementCategory.ReinforceLimitOver:
			case QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems:
				throw new System.Exception(this.category + "達成条件は特殊クエストで利用できません. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");

			default:
				throw new System.Exception("不正な達成条件category. no=" + no + " requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
		}
	}

	internal bool IsConditionValid(QuestStatusData statusData, int no)
	{
		QuestData questData = statusData.questData;
		// The count is computed for every category, including those that ignore it below, so
		// GetConditionCount's lookups run each time.
		int count = this.GetConditionCount(statusData, no);

		switch (this.category)
		{
			case QuestRequirementCategory.Non:
				return true;

			case QuestRequirementCategory.ChangeInEvent:
				// ChangeInEvent passes only when the status's client_accept_status is Met.
				return statusData.client_accept_status == QuestAcceptStatus.Met;

			case QuestRequirementCategory.Event:
				// Passes once the event status found for target reports IsCleared.
				return GameManager.EventStatuses.GetListItemAtType(this.target).IsCleared;

			case QuestRequirementCategory.Enemy:
			case QuestRequirementCategory.Item:
			case QuestRequirementCategory.ItemLevel:
			case QuestRequirementCategory.UserLevel:
			case QuestRequirementCategory.Rescue:
			case QuestRequirementCategory.Friend:
			case QuestRequirementCategory.Like:
			case QuestRequirementCategory.NpcBond:
			case QuestRequirementCategory.UserRaidLevel:
			case QuestRequirementCategory.MissionSucceeded:
			case QuestRequirementCategory.SightKill:
			case QuestRequirementCategory.AbilityKill:
			case QuestRequirementCategory.Gacha:
			case QuestRequirementCategory.ChangeEquipment:
			case QuestRequirementCategory.EditStyle:
			case QuestRequirementCategory.PostTeamBoardMessage:
			case QuestRequirementCategory.Reinforce:
			case QuestRequirementCategory.ReinforceBySpecifiedItems:
			case QuestRequirementCategory.ReinforceLimitOver:
			case QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems:
				// Reaching the threshold passes. For example, Enemy with number 5 fails at a count
				// of 4 and passes at 5.
				return count >= this.number;

			case QuestRequirementCategory.SchoolClass:
				// Fails unless the class was confirmed in the current game phase. After that it
				// passes when the assigned class's int value is at most number, e.g. number 3
				// accepts 2 and rejects 4.
				if (GameManager.UserData.ReferenceValue.class_confirmed_phase_id != GameManager.GamePhaseId)
					return false;
				var userClass = (int)(GameManager.UserData.ReferenceValue.AssignedSchoolClass);
				return userClass <= this.number;

			default:
				// An unknown category is logged and treated as unmet instead of throwing at
				// runtime.
				Debug.LogError("不正な達成条件カテゴリ. requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				return false;
		}
	}

	/// <summary>
	/// Returns the progress value that IsConditionValid compares with number. Action counters come
	/// from the status's per-slot count for slot no. Inventory, levels, friends, bond, raid,
	/// mission and class are read live from GameManager. Non, ChangeInEvent and Event have no count
	/// and return 0.
	/// </summary>
	internal int GetConditionCount(QuestStatusData statusData, int no)
	{
		QuestData questData = statusData.questData;

		switch (this.category)
		{
			case QuestRequirementCategory.Non:
			case QuestRequirementCategory.ChangeInEvent:
			case QuestRequirementCategory.Event:
				return 0;

			case QuestRequirementCategory.Enemy:
			case QuestRequirementCategory.Rescue:
			case QuestRequirementCategory.Like:
			case QuestRequirementCategory.SightKill:
			case QuestRequirementCategory.AbilityKill:
			case QuestRequirementCategory.Gacha:
			case QuestRequirementCategory.ChangeEquipment:
			case QuestRequirementCategory.EditStyle:
			case QuestRequirementCategory.PostTeamBoardMessage:
			case QuestRequirementCategory.Reinforce:
			case QuestRequirementCategory.ReinforceBySpecifiedItems:
			case QuestRequirementCategory.ReinforceLimitOver:
			case QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems:
				return statusData.GetRequirementCount(no);

			case QuestRequirementCategory.Item:
				// Same checked narrowing of target as in CheckParam's Gacha case.
				return GameManager.GetItemCount(checked((int)this.target));

			case QuestRequirementCategory.ItemLevel:
				return GameManager.GetItemLevel(checked((int)this.target));

			case QuestRequirementCategory.UserLevel:
				UserData user = GameManager.UserData.ReferenceValue;
				return user.level;

			case QuestRequirementCategory.Friend:
				return GameManager.FriendCount;

			case QuestRequirementCategory.NpcBond:
				NpcStatusData npcStatusData = GameManager.NpcStatuses.ReferenceListItemAtType(this.target);
				return npcStatusData.bond;

			case QuestRequirementCategory.UserRaidLevel:
				// Raid level counts only while the home's current raid is the target raid.
				// Otherwise the result is 0, which fails any number ≥ 1.
				if (GameManager.HomeInfoData.ReferenceValue.raid_id != this.target)
					return 0;
				return GameManager.RaidStatusData.ReferenceValue.user_raid.raid_level;

			case QuestRequirementCategory.MissionSucceeded:
				MissionStatusData missionStatusData = GameManager.MissionStatuses.ReferenceListItemAtType(this.target);
				return missionStatusData.succeeded_count;

			case QuestRequirementCategory.SchoolClass:
				UserData userData = GameManager.UserData.ReferenceValue;
				// Unlike IsConditionValid, this does not check the confirmation phase.
				return (int)userData.AssignedSchoolClass;

			default:
				Debug.LogError("不正な達成条件カテゴリ. requirementData=" + this + ". id=" + questData.id + " name=[" + questData.name + "]");
				return 0;
		}
	}
}
