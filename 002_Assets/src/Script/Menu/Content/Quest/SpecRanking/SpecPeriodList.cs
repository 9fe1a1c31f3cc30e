/*
 * A ranking-period row fills its period and name labels from a TermRankingData and hides itself
 * when given null.
 */
using System;
using System.Globalization;
using UnityEngine;

[System.Serializable]
internal sealed class SpecPeriodList : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------

	[SerializeField]
	private UISprite		spriteBg = null;
	[SerializeField]
	private UILabel			labelPeriod = null;
	[SerializeField]
	private UILabel			labelName = null;

	public void Start(
		)
	{
	}

	//--------------------------------------------------------------------------
	// このオブジェクトの選択が変更された時
	//--------------------------------------------------------------------------
	public void OnSelect(
		bool				selected			// フォーカスを得た場合に true
		)
	{
	}



	public void setParam(TermRankingData data)
	{
		// Null data hides the background and both labels, leaving the row blank.
		if (data == null)
		{
			spriteBg.gameObject.SetActive( false );
			labelPeriod.gameObject.SetActive( false );
			labelName.gameObject.SetActive( false );

			return;
		}

		spriteBg.gameObject.SetActive( true );
		labelPeriod.gameObject.SetActive( true );
		labelName.gameObject.SetActive( true );

		// Parsed with an exact pattern and the invariant culture, taken as UTC and kept UTC, so
		// the month, day, hour and minute shown are UTC values. ParseExact throws FormatException
		// if the string does not match.
		DateTime start_at = DateTime.ParseExact(data.start_at, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		// Raid rankings show only the start time and never parse end_at; all other categories show
		// start and end.
		if( data.category_id != TermRankingCategory.Raid )
		{
			DateTime end_at = DateTime.ParseExact(data.end_at, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

			labelPeriod.text = MenuUtility.GetText("C_MENU_SPECRANKING_PERIOD", new object[] { start_at.Month, start_at.Day, start_at.Hour, start_at.Minute,
					end_at.Month, end_at.Day, end_at.Hour, end_at.Minute });
		}
		else
		{
			labelPeriod.text = MenuUtility.GetText("C_MENU_SPECRANKING_PERIOD_RAID", new object[] { start_at.Month, start_at.Day, start_at.Hour, start_at.Minute });
		}
		if (labelName != null)
		{
			labelName.text = data.name;
		}
	}



	public void OnClickPanel()
	{
	}
}
