/*
 * Handles if, which takes a scope id and a condition and rewrites the script's linked list so that
 * execution skips the branch not taken. A block is written as if id cond, then-lines, if id else,
 * else-lines, if id end, and the else and end lines do nothing when reached. The condition is read
 * from game state first. Then the list is searched forward for the else and end markers with the
 * same id, and a next link is redirected.
 */
using System.Linq;
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// if文コマンド
/// </summary>
sealed class AdventureCommandIf : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "if";
	/// <summary>
	/// このクラスのコマンド名
	/// </summary>
	public override string command
	{
		get
		{
			return COMMAND;
		}
	}

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel">AdventurePanelのインスタンス</param>
	/// <param name="script">実行中のスクリプト</param>
	/// <returns>コマンドが次フレーム以降も継続するか</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		const int argsCount = 2;

		// With fewer than two arguments the command warns and returns without touching the list,
		// so every following line runs.
		if (script.GetArgmentCount() < argsCount)
		{
			Debug.LogWarning(COMMAND + "argが足らない");
			return false;
		}

		bool IsIf = false;

		if (script.GetArgmentCount() >= argsCount)
		{
			switch (script.GetArgment(1))
			{
			case "classselectmax": // 最大クラス指定ができるかどうか
				IsIf = (GameManager.SelectMaxClassFlag);
				break;
			case "bottomclass": // 現在自分が最下位クラスである
				IsIf = (GameManager.UserData.Value.class_id == SchoolClass.Class12);
				break;
			case "finis": // フィニスーが実行されたかどうか
				IsIf = (GameManager.CheckFinis());
				break;
			case "raidpractice": // 実習イベントだったかどうか
				{
					// Counts as a practice when there is no award list, when the list is empty,
					// when the first entry's raid has no data, or when its category is Practice.
					if (GameManager.LastReceiveRaidAwardItemList == null ||
						GameManager.LastReceiveRaidAwardItemList.Count <= 0)
					{
						IsIf = true;
					}
					else
					{
						RaidData data =
							Database<RaidDatabase, RaidData>.Get(GameManager.LastReceiveRaidAwardItemList[0].raid_id);

						if (data == null)
						{
							IsIf = true;
						}
						else
						{
							IsIf = (data.category_id == RaidCategory.Practice);
						}
					}
				}
				break;
			case "newgame":
                // True whenever the current GameCour differs from CreatedCour in the user data.
                IsIf = !(GameManager.GameCour == GameManager.UserData.ReferenceValue.CreatedCour);
				break;
			case "userafterfinis":
				IsIf = false;
				break;
			case "ending":
				// $1 の絆キャラクターが全部埋まったかどうか
				if (script.GetArgmentCount() >= 3)
				{
					// Argument 2 is compared as an int with GetEndingKizunaCharacter(), and
					// int.Parse throws if it is not a number.
					IsIf = (GameManager.GetEndingKizunaCharacter() == int.Parse(script.GetArgment(2)));
				}
				else
				{
					Debug.LogWarning(COMMAND + "endingのnpcidが設定されていません。");
					IsIf = false;
				}
				break;
			case "time":
				if (script.GetArgmentCount() >= 3)
				{
					TimeSlotData timeSlot = TimeSlotDatabase.GetTimeSlot(GameManager.GameTime);
					// Argument 2 is compared with the integer value of the current time slot's
					// time_division.
					IsIf = ((int)timeSlot.time_division == int.Parse(script.GetArgment(2)));
				}
				else
				{
					Debug.LogWarning(COMMAND + "endingのnpcidが設定されていません。");
					IsIf = false;
				}
				break;
			case "event":
				if (script.GetArgmentCount() >= 4)
				{
					// For "event N R" the result is true when the stored LastResult for event N
					// equals R. An id equal to INVALID_ID is refused with a warning.
					int eventId = int.Parse(script.GetArgment(2));
					int resultVal = int.Parse(script.GetArgment(3));
					if (eventId != GlobalDefinition.INVALID_ID)
					{
						if (GameManager.EventStatuses.ReferenceListItemAtType(eventId).LastResult == resultVal)
						{
							IsIf = true;
						}
						else
						{
							IsIf = false;
						}
					}
					else
					{
						Debug.LogWarning(COMMAND + "eventのイベントIDが不正です。");
						IsIf = false;
					}
				}
				else
				{
					Debug.LogWarning(COMMAND + "eventのイベントID・結果値が設定されていません。");
					IsIf = false;
				}
				break;
			// Marker lines reached during normal flow return at once and change nothing.
			case "else":
				return false;
			case "end":
				return false;
			default:
				Debug.LogWarning(COMMAND + "state=" + script.GetArgment(1) + "は設定されていません。");
				IsIf = false;
				break;
			}
		}

		AdventureManager.Script.Data elseData = null;
		AdventureManager.Script.Data endData = null;
		string scopeId = script.GetArgment(0);
		AdventureManager.Script.Data nowData = script.Get().next;
		// Only markers with this scope id count, so nested blocks with other ids are passed over.
		// A later else with the same id replaces an earlier one, and the first matching end stops
		// the scan.
		while (null != nowData)
		{
			if (nowData.command == COMMAND && nowData.argment.Count >= 2 && nowData.argment[0] == scopeId)
			{
				if (nowData.argment[1] == "else")
				{
					elseData = nowData;
				}
				else if (nowData.argment[1] == "end")
				{
					endData = nowData;
					break;
				}
			}
			nowData = nowData.next;
		}
		// Without an end marker the list is left unchanged, so both branches run.
		if (null == nowData)
		{
			Debug.LogWarning(COMMAND + " tag:" + scopeId + "endのスコープが設定されていません。");
			return false;
		}

		if (IsIf)
		{
			// True branch: the last then-line is linked past the end marker. For if A cond / x /
			// if A else / y / if A end / z, this runs x and then z.
			if (null != elseData)
			{
				// スコープ最後部リンクの修正
				elseData.prev.next = endData.next;
			}
		}
		else
		{
			// False branch: the if node links straight to the first else-line, or past the end
			// marker when there is no else. In the example, this runs y, then the end marker, then
			// z.
			if (null != elseData)
			{
				script.Get().next = elseData.next;
			}
			else
			{
				script.Get().next = endData.next;
			}
		}
		
		return false;
	}
}
