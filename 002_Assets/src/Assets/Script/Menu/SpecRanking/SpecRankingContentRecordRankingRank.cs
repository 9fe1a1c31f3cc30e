/*
 * Fills one row of a team ranking list. The unit name, class points and rank number are always
 * set. Ranks 1 to 3 get their own background and hide both the numeric rank and the rank sprite.
 * Lower ranks get one of two plain backgrounds, the red one for the viewer's own row, and the rank
 * sprite is moved to sit after the number.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class SpecRankingContentRecordRankingRankTeam : MonoBehaviour
{
	// ================================================================================================
	// 変数定義.
	// ================================================================================================

		// ------------------- インスペクタ変数
		
		/// <summary>
		/// 数字スプライト－順位.
		/// </summary>
		[SerializeField]
		private MenuNumberSprite				numRank = null;
		
		/// <summary>
		/// ラベル－名前.
		/// </summary>
		[SerializeField]
		private UILabel							labelName = null;
		
		/// <summary>
		/// 数字スプライト－クラスポイント.
		/// </summary>
		[SerializeField]
		private MenuNumberSprite				numClassPoint = null;
		
		/// <summary>
		/// スプライト－順位.
		/// </summary>
		[SerializeField]
		private UISprite						spriteRank = null;
		
		/// <summary>
		/// 背景.
		/// </summary>
		[SerializeField]
		private UISprite						spriteBg = null;


		/// <summary>
		/// パネル背景.
		/// </summary>
		private readonly string[]				bgImage = new string[]
		{
			"uiPanelBase1",
			"uiPanelBase2",
			"uiPanelBase3",
			"uiPanelBase4",
			"RankingPanelRed"
		};
	
	// ================================================================================================
	// virtual public実装関数
	// ================================================================================================
		
		// 初期化
		internal void Init(int unitNum, int point, int ranking, bool isSelf)
		{
				this.labelName.text = MenuUtility.GetText("C_MENU_SPECRANKING_UNIT", new object[]{unitNum});

				this.numClassPoint.Value = point;
				this.numRank.Value = ranking;

				// 1～3位
				if (ranking < 4)
				{
						// Rank 1 maps to bgImage[0] and rank 3 to bgImage[2], so ranking must be
						// at least 1 on this branch.
						spriteBg.spriteName = this.bgImage[ranking-1];
						
						this.spriteRank.gameObject.SetActive(false);
						this.numRank.gameObject.SetActive(false);
				}
				// 4位以下
				else
				{
						// 順位部分を4位以下配置へ移動
						if (isSelf)
						{
								// Index 4 is the red panel, used for the viewer's own row; index 3
								// is the plain panel for every other row ranked 4th or lower.
								spriteBg.spriteName = this.bgImage[4];
						}
						else
						{
								spriteBg.spriteName = this.bgImage[3];
						}
						// The offset grows with the digit count. (int)Log10(ranking) is 0 for 4 to
						// 9, 1 for 10 to 99 and 2 for 100 to 999. So rank 250 shifts by
						// DigitIntervalW*2/2+30, one digit interval plus 30, from the number's
						// position.
						this.spriteRank.transform.localPosition = this.numRank.transform.localPosition
								+ new Vector3(numRank.DigitIntervalW * (int)Mathf.Log10( ranking )/2 + 30, 0, 0);
				}
		}
}
