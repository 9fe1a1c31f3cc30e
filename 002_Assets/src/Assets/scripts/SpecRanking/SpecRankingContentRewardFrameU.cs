/*
 * Draws a rank of up to eight digits with one sprite per digit, then places a trailing rank sprite
 * just after the last digit shown.
 */
using UnityEngine;

[System.Serializable]
internal sealed class SpecRankingContentRecordRewardFrameU : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteRank1;

	[SerializeField]
	private UISprite spriteRank2;

	[SerializeField]
	private UISprite spriteRank3;

	[SerializeField]
	private UISprite spriteRank4;

	[SerializeField]
	private UISprite spriteRank5;

	[SerializeField]
	private UISprite spriteRank6;

	[SerializeField]
	private UISprite spriteRank7;

	[SerializeField]
	private UISprite spriteRank8;

	[SerializeField]
	private UISprite spriteRankStr;

	private readonly string[] rankImage = new string[10] { "Rank0", "Rank1", "Rank2", "Rank3", "Rank4", "Rank5", "Rank6", "Rank7", "Rank8", "Rank9" };

	internal void Init(int ranking)
	{
		// Ranks above eight digits are capped at 99999999 so eight sprites are enough.
		if (99999999 < ranking)
		{
			ranking = 99999999;
		}
		UISprite[] digitSprites = new UISprite[8] { spriteRank1, spriteRank2, spriteRank3, spriteRank4, spriteRank5, spriteRank6, spriteRank7, spriteRank8 };
		int digitIndex = 0;
		int divisor = 10000000;
		bool started = false;
		for (int i = 0; i < 8; i++)
		{
			digitSprites[i].enabled = false;
		}
		// The seven leading places, from ten million down to tens, are skipped while zero, so no
		// leading zeros appear; for 305, hundreds gives Rank3 and tens gives Rank0.
		for (int j = 0; j < 7; j++)
		{
			int i = ranking / divisor;
			if (started || 0 < i)
			{
				started = true;
				digitSprites[digitIndex].spriteName = rankImage[i];
				digitSprites[digitIndex].enabled = true;
				digitIndex++;
			}
			ranking -= divisor * i;
			divisor /= 10;
		}
		// The ones digit is drawn even when every earlier place was zero, so a rank of 0 shows
		// Rank0; for 305 it puts Rank5 in the third sprite.
		digitSprites[digitIndex].spriteName = rankImage[ranking / divisor];
		digitSprites[digitIndex].enabled = true;
		// The rank sprite sits 25 world units right of the last drawn digit, at that digit's
		// height and depth.
		spriteRankStr.transform.position = new Vector3(digitSprites[digitIndex].transform.position.x + 25f, digitSprites[digitIndex].transform.position.y, digitSprites[digitIndex].transform.position.z);
	}
}
