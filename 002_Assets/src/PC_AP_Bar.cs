/*
 * Shows the player's AP as a whole-number label, with the player coming from CombatUI.
 * UpdateTheBar stores the value to show and writes it at once. Update rewrites it every frame
 * while updateOn is set. IndividualSetting registers the bar with the player, or hides it when
 * there is no player.
 */
using UnityEngine;

internal class PC_AP_Bar : CombatUI
{
	[SerializeField] internal UIFilledSprite thisAPBar;
	[SerializeField] internal UILabel apLabel;
	[SerializeField] internal UILabel maxAPLabel;
	
	private AbilityManager manager;
	
	private float shownAP;
	

	internal bool updateOn = true;
	
	// Update is called once per frame
	void Update()
	{
		if (player != null && updateOn && apLabel != null)
		{			
			// The cast truncates, so 12.7 AP displays as "12".
			apLabel.text = ((int)shownAP).ToString();
		}
		
	}
	
	internal void UpdateTheNumber()
	{
		if (player == null)
		{
			return;
		}
		
		// Turns the per-frame refresh off until UpdateOn is called.
		updateOn = false;
	}
	
	internal void UpdateOn()
	{
		updateOn = true;
	}
	
	internal void UpdateTheBar(float newValue)
	{
		if (player == null)
		{
			return;
		}	

		shownAP = newValue;

		if (apLabel != null)
		{
			UpdateTheCounter(shownAP);
		}

	}
	
	internal void UpdateTheCounter(float newValue)
	{
		apLabel.text = ((int)newValue).ToString();
	}	
	
	internal override void IndividualSetting()
	{
		if (player != null)
		{
			// The player keeps this reference so it can push AP changes through UpdateTheBar.
			player.apBar = this;
			
			if (apLabel != null)
			{
				apLabel.text = shownAP.ToString();
			}


			if (maxAPLabel != null)
			{
				maxAPLabel.text = "/" + ((int)shownAP).ToString();
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
