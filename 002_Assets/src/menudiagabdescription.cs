/*
 * Panel showing one ability's name, level, cost and wrapped description, with a collapsible
 * description group and tween-driven show/hide. Init clears the labels and collapses the panel.
 * Change fills the labels, and Open and Close toggle the description group and the open button in
 * opposite states.
 */
using System.Collections;
using UnityEngine;

public class DeckMakeDialogAbilityDescription : MonoBehaviour, IMenuDisp
{
	public DeckMakeDialogAbilityDescription()
	{
	}

	internal bool IsOpen
	{
		get
		{
			return this.isOpen;
		}
	}

	internal void Init()
	{
		this.Change(null);
		this.Close();
	}

	internal void Change(DeckMakeAbilityIcon abilityCode)
	{
		// A null ability clears both labels.
		if (abilityCode == null)
		{
			this.labelAbilityInfo.text = string.Empty;
			this.labelAbilityDescription.text = string.Empty;
		}
		else
		{
			// Produces "<name>   Lv <level>   <localized cost label>: <cost>", for example a level
			// 3 ability costing 5.
			this.labelAbilityInfo.text = string.Concat(new object[]
			{
				abilityCode.Name,
				"   Lv ",
				abilityCode.Level,
				"   ",
				MenuUtility.GetText("C_MENU_STATUS_ABILITY_COST", new object[0]),
				": ",
				abilityCode.Cost
			});
			AbilityData abilityData = abilityCode.abilityData;
			// The description is wrapped to a width of 620 for this label.
			string wrapText = MenuUtility.WrapText(abilityData.description, this.labelAbilityDescription, 620);
			this.labelAbilityDescription.text = wrapText;
		}
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}

	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}

	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}

	/// <summary>
	/// Every display overload ends here and delegates to the tween.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		this.tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		bool result = this.tween.IsDispInEnd();
		return result;
	}

	public bool IsDispOutEnd()
	{
		bool result = this.tween.IsDispOutEnd();
		return result;
	}

	internal void Open()
	{
		// The open button is hidden while the description group is shown, and Close reverses both.
		this.groupDescription.SetActive(true);
		this.buttonOpen.gameObject.SetActive(false);
		this.isOpen = true;
	}

	internal void Close()
	{
		this.groupDescription.SetActive(false);
		this.buttonOpen.gameObject.SetActive(true);
		this.isOpen = false;
	}

	/// <summary>
	/// The button handlers wrap Open and Close as coroutines.
	/// </summary>
	private IEnumerator OnClickAbilityInfoWindowOpen()
	{
		this.Open();
		yield break;
	}

	private IEnumerator OnClickAbilityInfoWindowClose()
	{
		this.Close();
		yield break;
	}

	[SerializeField]
	private MenuTween tween;

	[SerializeField]
	private GameObject groupDescription;

	[SerializeField]
	private MenuButtonSetterSimple buttonOpen;

	[SerializeField]
	private UILabel labelAbilityInfo;

	[SerializeField]
	private UILabel labelAbilityDescription;

	private bool isOpen;
}
