/*
 * Writes the class-change time into one label and, while server time is still before it, the time
 * remaining. One overload parses a string and the other takes a DateTime.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
sealed class RankingPeriodList : MonoBehaviour
{
	[SerializeField]
	private UILabel labelPeriod;

	public void setParam(string end_at)
	{
		var date = GameManager.ServerTime;
		// ParseExact throws FormatException unless the text matches this pattern exactly; the
		// result is treated as UTC.
		var endAt = System.DateTime.ParseExact(end_at,"yyyy/MM/dd HH:mm:ss",
                     System.Globalization.DateTimeFormatInfo.InvariantInfo,
                     System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
		
		string end_add_text = string.Empty;
		if (date < endAt)
		{
			var remainingTime = endAt - date;
			
			// TotalHours lets the hours run past 24. Example: 1 day 5 h 10 min shows 29 and 10.
			end_add_text = MenuUtility.GetText("C_MENU_RANKING_CLASSAFTER", (int)remainingTime.TotalHours, remainingTime.Minutes);
			
		}
		
		string text = MenuUtility.GetText("C_MENU_RANKING_CLASSCHANGE", 
		                                  endAt.Year,
                                          endAt.Month,
                                          endAt.Day,
                                          endAt.Hour,
                                          endAt.Minute);
		
		labelPeriod.text = text + end_add_text;
	}

//	各クラスランキング／クラス賞アイテムに表示される日付変更
	public void setParam(System.DateTime endAt)
	{
		var date = GameManager.ServerTime;
		

		string end_add_text = string.Empty;
		if (date < endAt)
		{
			var remainingTime = endAt - date;
			// ○日と表示するフラグ
			int		blDayHyoji = (int)remainingTime.TotalDays;
			if(blDayHyoji<1)
			{
				//クラス変動
				// 　変動まであと○時間と表示する
				//　変動まであと{0}時間{1}分
				end_add_text = MenuUtility.GetText("C_MENU_RANKING_CLASSAFTER", remainingTime.Hours, remainingTime.Minutes);
			}
			else
			{
				// 変動まであと○日と表示する
				// 変動まであと{0}日
				end_add_text = MenuUtility.GetText("C_MENU_RANKING_CLASSAFTER_DAY", blDayHyoji);
			}
		}

		//クラス変動
		//　{0}年{1}月{2}日　{3}時{4}分
		string text = MenuUtility.GetText("C_MENU_RANKING_CLASSCHANGE", 
		                                  endAt.Year,
		                                  endAt.Month,
		                                  endAt.Day,
		                                  endAt.Hour,
		                                  endAt.Minute);
		
		labelPeriod.text = text + end_add_text;
	}
	
	internal IEnumerator OnClickPanel()
	{
		yield break;
	}
}
