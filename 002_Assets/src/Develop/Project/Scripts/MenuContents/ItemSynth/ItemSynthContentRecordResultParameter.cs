/*
 * Fills one row of a two-column parameter list. Each column is driven by a ParamData that holds a
 * text key, a value coloured with the light-yellow prefix, an optional changed value and an arrow
 * sprite name that is set only when a changed value exists. Init hides a column whose data is
 * null, fills the other labels, fits each name label to 116 units wide, and puts the row back at
 * its local origin.
 */
using UnityEngine;
using System;
using AbilityCategory = DataMaster.Ability.AbilityCategory;
using TreasureCategory = DataMaster.Treasure.TreasureCategory;

/*===============================================================================================*/
[System.Serializable]
internal class ItemSynthContentRecordResultParameter : MonoBehaviour
{
	[SerializeField] private GameObject		groupL;
	[SerializeField] private UILabel		labelNameL;
	[SerializeField] private UILabel		labelValueL;
	[SerializeField] private UILabel		labelValueChangeL;
	[SerializeField] private UISprite		spriteArrowL;

	[SerializeField] private GameObject		groupR;
	[SerializeField] private UILabel		labelNameR;
	[SerializeField] private UILabel		labelValueR;
	[SerializeField] private UILabel		labelValueChangeR;
	[SerializeField] private UISprite		spriteArrowR;

	/// <summary>
	/// The key is a text key, resolved by Init through MenuUtility.GetText.
	/// </summary>
	internal class ParamData
	{
		internal string key;
		internal string value = string.Empty;
		internal string valueChange = string.Empty;
		internal string arrowTexName;

		internal ParamData(string key, string value) 
			: this(key, value, null)
		{
		}

		internal ParamData(string key, string value, string changeValue)
		{
			this.key = key;
			
			//黄色(基本値)
			string colorYellow = MenuUtility.TextColorLightYellow;
			// The colour prefix is written straight into the string, so value always starts with
			// the prefix, even when the given value is empty.
			this.value = colorYellow + value;
			
			//変化後の値
			this.valueChange = changeValue;
			// A null or empty change stays uncoloured, and that also keeps the arrow off.
			if (!string.IsNullOrEmpty(this.valueChange)) {
				this.valueChange = colorYellow + this.valueChange;
			}
			
			//上昇矢印
			this.arrowTexName = null;
			if (!string.IsNullOrEmpty(this.valueChange)) {
				this.arrowTexName = "uiArrowsStatusUp";
			}
		}
	}
	/*===============================================================================================*/
	internal void Init(ParamData dataL, ParamData dataR)
	{
		// A null side hides its group and leaves its labels untouched.
		groupL.SetActive(dataL != null);
		if (dataL != null) {
			labelNameL.text = MenuUtility.GetText(dataL.key);
			labelValueL.text = dataL.value;
			labelValueChangeL.text = dataL.valueChange;
			MenuUtility.AdjustLabelScaleX(labelNameL, 116f);
			if (dataL.arrowTexName != null) {
				// The texture is changed only when there is an arrow; otherwise the sprite is
				// simply hidden.
				MenuUtility.ChangeSpriteTexture(spriteArrowL, dataL.arrowTexName);
			}
			spriteArrowL.gameObject.SetActive(dataL.arrowTexName != null);
		}

		groupR.SetActive(dataR != null);
		if (dataR != null) {
			labelNameR.text = MenuUtility.GetText(dataR.key);
			labelValueR.text = dataR.value;
			labelValueChangeR.text = dataR.valueChange;
			MenuUtility.AdjustLabelScaleX(labelNameR, 116f);
			if (dataR.arrowTexName != null) {
				MenuUtility.ChangeSpriteTexture(spriteArrowR, dataR.arrowTexName);
			}
			spriteArrowR.gameObject.SetActive(dataR.arrowTexName != null);
		}
		// The row is reset to local (0, 0) after every fill.
		MenuUtility.SetLocalPositionXY(this.gameObject, 0f, 0f);
	}
}
