/*
 * Draws a rank number from up to eight digit sprites without leading zeros. It then moves the
 * "Rank" text sprite to the right of the last digit shown.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class SpecRewardList3u : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------
	[SerializeField]
	private UISprite				spriteRank1 = null;
	[SerializeField]
	private UISprite				spriteRank2 = null;
	[SerializeField]
	private UISprite				spriteRank3 = null;
	[SerializeField]
	private UISprite				spriteRank4 = null;
	[SerializeField]
	private UISprite				spriteRank5 = null;
	[SerializeField]
	private UISprite				spriteRank6 = null;
	[SerializeField]
	private UISprite				spriteRank7 = null;
	[SerializeField]
	private UISprite				spriteRank8 = null;
	[SerializeField]
	private UISprite				spriteRankStr = null;

	/// <summary>
	/// Indexed by digit value, 0 to 9.
	/// </summary>
	private static readonly string[] rankImage = {
		"Rank0",
		"Rank1",
		"Rank2",
		"Rank3",
		"Rank4",
		"Rank5",
		"Rank6",
		"Rank7",
		"Rank8",
		"Rank9"
	};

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

	//--------------------------------------------------------------------------
	// 報酬順位表示
	//--------------------------------------------------------------------------
	public void setParam( int ranking )
	{
		// Clamped to the largest eight-digit number, because only eight digit sprites exist.
		if( 99999999 < ranking )
		{
			//最大8桁
			ranking = 99999999;
		}
		//セット結果
		UISprite[] spriteRankList = {
			spriteRank1,
			spriteRank2,
			spriteRank3,
			spriteRank4,
			spriteRank5,
			spriteRank6,
			spriteRank7,
			spriteRank8};

		//桁数分回す
		int	dispCount	= 0;
		// Starts at 10^7, the place value of the leftmost of eight digits.
		int	figure		= 10000000;
		// Once the first non-zero digit is drawn this stays true, so zeros after it are still
		// drawn.
		bool first = false;
		for( int i = 0 ; i < 8 ; ++i )
		{
			// Hiding every slot first clears digits left over from an earlier, longer number.
			spriteRankList[i].enabled = false;	//先に全部無効化

		}
		// Covers the seven upper digits. Ranking 305 skips zeros until figure 100, draws 3 in slot
		// 0 and 0 in slot 1, and leaves 5 for the ones digit in slot 2.
		for( int i = 0 ; i < 7 ; ++i )
		{
			int num = ranking / figure;

			if( first || 0 < num )
			{
				first = true;
				spriteRankList[dispCount].spriteName = rankImage[num];
				spriteRankList[dispCount].enabled = true;
				dispCount ++;
			}

			//桁抜け処理
			ranking -= figure * num;
			// After seven divisions figure is 1.
			figure /= 10;
		}

		//一の位
		{
			// The ones digit is always drawn, so a ranking of 0 still shows one "0".
			spriteRankList[dispCount].spriteName = rankImage[ranking/figure];
			spriteRankList[dispCount].enabled = true;
		}
		//Rank文字
		spriteRankStr.transform.position = new Vector3(spriteRankList[dispCount].transform.position.x+25.0f, spriteRankList[dispCount].transform.position.y, spriteRankList[dispCount].transform.position.z);



	}

	public void OnClickPanel()
	{
Debug.LogVerbose("OnClickPanel");

	}
}
