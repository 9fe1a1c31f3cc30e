/*
 * List row for a login-bonus item. Every Init overload funnels into the seven-argument one, which
 * fixes the label font sizes, runs the base setup, and fills the description from exDescription or
 * GetDescription. It then caps the description width at 550 and fills the count label through
 * RenewItemNum.
 */
using System;
using UnityEngine;

[Serializable]
class LoginBonusRecordItem : MenuRecordItemBase
{
	internal static readonly string PREFAB_NAME = "Menu/Common/LoginBonusRecordItem/LoginBonusRecordItem";

	[SerializeField]
	UILabel labelDistribution;

	[SerializeField]
	UILabel labelDistributionNum;

	[SerializeField]
	UILabel labelDescription;

	internal override void Init (DataBasis data, GameObject clickEventTarget)
    {
        // itemNum -1 and amount 0 leave the count label untouched here; the inherited
        // parameterless RenewItemNum runs afterward.
        Init(data, -1, 0, clickEventTarget, null, 0);
		RenewItemNum();
    }

	internal void Init (DataBasis itemData, int itemNum)
	{
		Init(itemData, itemNum, 0, null, null, 0);
	}

	internal void Init (ItemData itemData, GameObject clickEventTarget) 
    {
        // Shows the item count from GameManager as "×  n".
        Init((DataBasis)itemData, GameManager.GetItemCount( itemData.id ), 0, clickEventTarget, null, 0);
    }

    internal void Init (DataBasis itemData, int itemNum, int itemAmount, GameObject clickEventTarget = null, string exDescription = null, int depth = 0) 
    {
        Init(itemData, itemNum, itemAmount, clickEventTarget, exDescription, depth, RollBookDetail.DISTRIBUTION.TODAY);
    }

    internal void Init(DataBasis itemData, int itemNum, int itemAmount, GameObject clickEventTarget, string exDescription, int depth, RollBookDetail.DISTRIBUTION distribution)
    {
		this.labelName.FontH = 40;
		this.labelName.FontW = 40;

        base.Init(itemData, clickEventTarget);
        
		labelDistribution.FontH = 40;
		labelDistribution.FontW = 40;
		
		labelDistributionNum.FontH = 40;
		labelDistributionNum.FontW = 40;

		labelDescription.FontH = 38;
		labelDescription.FontW = 38;
        
		if (exDescription != null) {
            labelDescription.text = exDescription;
        }
        else {
            labelDescription.text = GetDescription();
        }

        if (labelDescription.width > 550) {
            labelDescription.width = 550;
        }
		
		RenewItemNum(itemNum, itemAmount, distribution);

    }

	internal override void RenewItemNum (int itemNum)
	{
		RenewItemNum(itemNum, 0);
	}

	internal void RenewItemNum (int itemNum, int itemAmount)
	{
		RenewItemNum(itemNum, itemAmount, RollBookDetail.DISTRIBUTION.TODAY);
	}

	internal void RenewItemNum (int itemNum, int itemAmount, RollBookDetail.DISTRIBUTION distribution)
	{
		// Amount wins over count: amount 5 with count 3 shows "5", and amount 0 with count 3 shows
		// "×  3". When both are zero or less, the text stays as it was.
		if (itemAmount > 0) {
			labelDistributionNum.text = itemAmount.ToString();
        }
        else if ( itemNum > 0 ) {
			labelDistributionNum.text = "×  " + itemNum;
		}
	}

	internal void OnClick()
	{
		if (clickEventTarget != null)
		{
			// Passes this row so the receiver can tell which item was clicked.
			clickEventTarget.SendMessage("OnClickLoginBonusRecordItem", this);
		}
	}
}
