/*
 * Fills the ranking period header from a TermRankingData. With no data, the background, name and
 * period are all hidden. Otherwise they are shown, the start time (and, outside raids, the end
 * time) is parsed and formatted into the period label, and the term name is written to the name
 * label.
 */
using System;
using UnityEngine;

/// <summary>
/// [2015/02/13]	期間名.
/// </summary>
[System.Serializable]
internal sealed class SpecRankingContentRankingNamePeriod : MonoBehaviour
{
		/// <summary>
		/// 背景スプライト.
		/// </summary>
		[SerializeField]
		private UISprite spriteBg = null;

		/// <summary>
		/// 期間名ラベル.
		/// </summary>
		[SerializeField]
		private UILabel labelPeriod = null;

		/// <summary>
		/// イベント名ラベル.
		/// </summary>
		[SerializeField]
		private UILabel labelName = null;

		
		/// <summary>
		/// [2015/02/13]	初期化.
		/// </summary>
		internal void Init(TermRankingData data)
		{
				if (data == null)
				{
						this.spriteBg.gameObject.SetActive(false);
						this.labelName.gameObject.SetActive(false);
						this.labelPeriod.gameObject.SetActive(false);
						return;
				}

				this.spriteBg.gameObject.SetActive(true);
				this.labelName.gameObject.SetActive(true);
				this.labelPeriod.gameObject.SetActive(true);
				
				// DateTime型へ変換
				DateTime dtStartAt = DateTime.ParseExact( data.start_at, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
				// start_at and end_at must match yyyy/MM/dd HH:mm:ss exactly, or ParseExact
				// throws. AssumeUniversal with AdjustToUniversal keeps them as UTC, so the month,
				// day, hour and minute shown are UTC values. Raid terms show only the start; other
				// categories show start and end.
				if ( data.category_id != TermRankingCategory.Raid )
				{
						DateTime dtEndAt = DateTime.ParseExact( data.end_at, "yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

						labelPeriod.text = MenuUtility.GetText( "C_MENU_SPECRANKING_PERIOD", new object[]{
								dtStartAt.Month, dtStartAt.Day, dtStartAt.Hour, dtStartAt.Minute,
								dtEndAt.Month, dtEndAt.Day, dtEndAt.Hour, dtEndAt.Minute, 
						} );
				}
				else
				{
						labelPeriod.text = MenuUtility.GetText( "C_MENU_SPECRANKING_PERIOD_RAID", new object[]{
								dtStartAt.Month, dtStartAt.Day, dtStartAt.Hour, dtStartAt.Minute,
						} );

				}

				// 期間ラベルのサイズ調整
				labelPeriod.SetFontWH(45, 50);
				// For each label, the font size is set first and then RenewWH is called.
				labelPeriod.RenewWH();

				// ターム名.
				if (this.labelName != null)
				{
						this.labelName.text = data.name;
						this.labelName.SetFontWH(50, 60);
						this.labelName.RenewWH();
				}
		}
}
