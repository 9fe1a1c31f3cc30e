/*
 * Shows a deck profile page with the deck name, its force value, four ability slots and a
 * scrolling list of equipped items. Setup fills the labels and clones the slot template four
 * times. RunInit builds the record list and adds one row for each equipped item found in the owned
 * item data. RunEnd releases the list through the base class and destroys the slot clones.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
internal sealed class ProfileAdditionalContentProfileEquipAbility : ProfileAdditionalContentProfileBase
{
	[SerializeField]
	private GameObject equipmentListParent;
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private MenuNumberSprite numberForce;
	[SerializeField]
	private ProfileAdditionalContentAbilitySlot abilitySlotConeSource;
	[SerializeField]
	private MenuRecordProfileEquipment menuRecordProfileEquipmenteSource;

	/// <summary>
	/// Holds the clones made by Setup; each Setup call adds four, and only RunEnd removes them.
	/// </summary>
	private List<ProfileAdditionalContentAbilitySlot> slotList = new List<ProfileAdditionalContentAbilitySlot>();
	private readonly int AbilitySlotNum = 4;
	private readonly float AbilitySlotIntervalWidth = 80;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine (base.RunInit ());
		
		// リスト初期化
		Rect rectClip = new Rect(0, 0, 547, 370);
		Rect rectScrollBar = new Rect(55, -10, 11, 350);
		yield return StartCoroutine(this.RunRecordListInit(this.equipmentListParent, 112, rectClip, rectScrollBar, 1));

		// Walks equipment parts from GlobalDefinition.EquipmentSoul up to 7, reading paramData
		// from Setup, so Setup must run first; a part whose id matches no owned item adds no row.
		for(int j = GlobalDefinition.EquipmentSoul; j < 8; j++)
		{
			int itemId = this.paramData.equipment.Get((EquipmentPart)j);
			OwnedEquippableItemData itemData = OwnedItemData.SearchOwnedItemData<OwnedEquippableItemData>(itemId, paramData.equippableItems);
			if(itemData != null) 
			{
				MenuRecordProfileEquipment record = Utility.Instantiate<MenuRecordProfileEquipment>(null, menuRecordProfileEquipmenteSource.gameObject);
				this.recordList.AddRecord (record);
				record.Init (itemData, paramData.sex, this.content.gameObject);
			}
		}

		yield return 0;
	}

	// 全てのリソースを解放
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine (base.RunEnd ());

		foreach (ProfileAdditionalContentAbilitySlot data in this.slotList) {
			Destroy (data.gameObject);
		}
		this.slotList.Clear ();
	} // RunEnd()

	internal override void Setup(ProfileAdditionalContent.ProfileParamData paramData)
	{
		base.Setup (paramData);

		this.labelName.text = paramData.deckName;
		
		this.numberForce.Value = paramData.deckForce;
		
		// Centers the row on x = 0: -(80 * 4 / 2) + 80 / 2 = -120, which places the slots at -120,
		// -40, 40 and 120.
		float SlotStartPosX = -(AbilitySlotIntervalWidth * AbilitySlotNum / 2) + AbilitySlotIntervalWidth / 2;
		for (int index = 0; index < AbilitySlotNum; index++)
		{
			var slot = MenuUtility.Clone<ProfileAdditionalContentAbilitySlot>(abilitySlotConeSource.transform.parent.gameObject, abilitySlotConeSource.gameObject);
			MenuUtility.SetLocalPositionX(slot.gameObject, SlotStartPosX + AbilitySlotIntervalWidth * index);

			// Slot index reads list entry index + 1, so entry 0 is never shown; with Count 3,
			// slots 0 and 1 get entries 1 and 2, and slots 2 and 3 get AbilitySlotType.Null.
			if (index + 1 < paramData.abilitySlotTypeList.Count) {
				slot.Setup(paramData.abilitySlotTypeList[index + 1]);
			} else {
				slot.Setup(AbilitySlotType.Null);
			}

			this.slotList.Add (slot);
		}
	} // Setup()
} // ProfileAdditionalContentProfileEquipAbility
