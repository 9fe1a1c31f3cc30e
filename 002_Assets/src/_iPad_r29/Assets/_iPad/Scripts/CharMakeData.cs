/*
 * Holds the avatar-creation state of one character: name, sex, voice, class, four figure slots and
 * seven equipment slots, each slot an item id. GetFigure/SetFigure and GetEquipment/SetEquipment
 * map a category or part enum onto those fields. The Set overloads fill the slots from a user
 * record, resolving each stored id against an owned-item list. SetupDefault fills them from the
 * initial-item databases instead. Both paths end in UpdateWorkAvatar, which rebuilds
 * avatarInformation from the database rows of the current ids; the single-slot setters do not call
 * it.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class CharMakeData : DataBasis
{
	internal string char_name = string.Empty;

	internal Sex sex = Sex.Man;

	internal int voice = 1;

	internal int skin_color_id;

	internal int hair_color_id;

	internal int face_item_id;

	internal int hair_item_id;

	internal int weapon_item_id;

	internal int clothes_item_id;

	internal int hat_item_id;

	internal int glasses_item_id;

	internal int mask_item_id;

	private int accessory1_item_id;

	internal int accessory2_item_id;

	internal string invitation_id;

	/// <summary>
	/// Excluded from serialization; Set copies it from the user record, and UpdateWorkAvatar reads
	/// it to choose the mantle texture.
	/// </summary>
	[NonSerialized]
	internal SchoolClass class_id = SchoolClass.Class12;

	/// <summary>
	/// Derived from the slots and excluded from serialization; UpdateWorkAvatar refreshes this same
	/// instance through CopyFrom rather than assigning a new reference.
	/// </summary>
	[NonSerialized]
	internal AvatarInformation avatarInformation = new AvatarInformation();

	internal string deck_name;

	internal static bool testClothes = false;

	public CharMakeData()
	{
	}

	/// <summary>
	/// The ring slot is stored in accessory1_item_id; the rest of this class reaches it only
	/// through this property.
	/// </summary>
	internal int ring_item_id
	{
		get
		{
			return this.accessory1_item_id;
		}
		set
		{
			this.accessory1_item_id = value;
		}
	}

	/// <summary>
	/// The pendant slot is stored in accessory2_item_id, which is also internal, so both names
	/// reach the same value.
	/// </summary>
	internal int pendant_item_id
	{
		get
		{
			return this.accessory2_item_id;
		}
		set
		{
			this.accessory2_item_id = value;
		}
	}

	/// <summary>
	/// Only the four figure categories map to fields. Any other value logs an error and returns
	/// NOTHING_EQUIPMENT_MID, the same value UpdateWorkAvatar treats as an empty slot.
	/// </summary>
	internal int GetFigure(FigureItemCategory figureCategory)
	{
		switch (figureCategory)
		{
		case FigureItemCategory.SkinColor:
			return this.skin_color_id;
		case FigureItemCategory.HairColor:
			return this.hair_color_id;
		case FigureItemCategory.FaceItem:
			return this.face_item_id;
		case FigureItemCategory.HairItem:
			return this.hair_item_id;
		default:
			Debug.LogError("wrong figure category=" + figureCategory);
			break;
		}
		return GlobalDefinition.NOTHING_EQUIPMENT_MID;
	}

	/// <summary>
	/// Writes only the field; avatarInformation stays stale until UpdateWorkAvatar runs. An unknown
	/// category logs an error and changes nothing.
	/// </summary>
	internal void SetFigure(FigureItemCategory figureCategory, int itemId)
	{
		switch (figureCategory)
		{
		case FigureItemCategory.SkinColor:
			this.skin_color_id = itemId;
			break;
		case FigureItemCategory.HairColor:
			this.hair_color_id = itemId;
			break;
		case FigureItemCategory.FaceItem:
			this.face_item_id = itemId;
			break;
		case FigureItemCategory.HairItem:
			this.hair_item_id = itemId;
			break;
		default:
			Debug.LogError("wrong figure category=" + figureCategory);
			break;
		}
	}

	/// <summary>
	/// Ring and Pendant go through the accessory properties. An unknown part logs an error and
	/// returns NOTHING_EQUIPMENT_MID.
	/// </summary>
	internal int GetEquipment(EquipmentPart equipmentPart)
	{
		switch (equipmentPart)
		{
		case EquipmentPart.Weapon:
			return this.weapon_item_id;
		case EquipmentPart.Clothes:
			return this.clothes_item_id;
		case EquipmentPart.Hat:
			return this.hat_item_id;
		case EquipmentPart.Glasses:
			return this.glasses_item_id;
		case EquipmentPart.Mask:
			return this.mask_item_id;
		case EquipmentPart.Ring:
			return this.ring_item_id;
		case EquipmentPart.Pendant:
			return this.pendant_item_id;
		default:
			Debug.LogError("wrong equipment part=" + equipmentPart);
			break;
		}
		return GlobalDefinition.NOTHING_EQUIPMENT_MID;
	}

	/// <summary>
	/// An unknown part logs an error and leaves every field unchanged; avatarInformation is not
	/// refreshed here.
	/// </summary>
	internal void SetEquipment(EquipmentPart equipmentPart, int itemId)
	{
		switch (equipmentPart)
		{
		case EquipmentPart.Weapon:
			this.weapon_item_id = itemId;
			break;
		case EquipmentPart.Clothes:
			this.clothes_item_id = itemId;
			break;
		case EquipmentPart.Hat:
			this.hat_item_id = itemId;
			break;
		case EquipmentPart.Glasses:
			this.glasses_item_id = itemId;
			break;
		case EquipmentPart.Mask:
			this.mask_item_id = itemId;
			break;
		case EquipmentPart.Ring:
			this.ring_item_id = itemId;
			break;
		case EquipmentPart.Pendant:
			this.pendant_item_id = itemId;
			break;
		default:
			Debug.LogError("wrong equipment part=" + equipmentPart);
			break;
		}
	}

	/// <summary>
	/// Resets sex, the deck name and every slot to the initial items; name, voice and class_id keep
	/// their values. Figure items are chosen per sex, while equipment defaults do not depend on
	/// sex.
	/// </summary>
	internal void SetupDefault(Sex sex)
	{
		this.sex = sex;
		this.deck_name = DeckData.GetDefaultName(GlobalDefinition.DECK_ID1);
		// Each index from DECK_ID1 up to but not including 5 is cast to a FigureItemCategory. The
		// FigureData Set overload walks the same bounds.
		for (int i = GlobalDefinition.DECK_ID1; i < 5; i++)
		{
			FigureItemCategory figureItemCategory = (FigureItemCategory)i;
			int item = InitFigureItemDatabase.GetItem(figureItemCategory, sex);
			this.SetFigure(figureItemCategory, item);
		}
		// Same pattern for equipment parts, with indices below 8; the EquipmentData Set overload
		// uses the same bounds.
		for (int j = GlobalDefinition.DECK_ID1; j < 8; j++)
		{
			EquipmentPart equipmentPart = (EquipmentPart)j;
			int equipment = InitEquippableItemDatabase.GetEquipment(equipmentPart);
			this.SetEquipment(equipmentPart, equipment);
		}
		// Rebuilds avatarInformation once, after every slot has been written.
		this.UpdateWorkAvatar();
	}

	/// <summary>
	/// Also reached from both private user Set overloads, so avatarInformation matches the loaded
	/// ids after either kind of setup.
	/// </summary>
	public override void AfterSetup()
	{
		this.UpdateWorkAvatar();
	}

	/// <summary>
	/// Builds the description in a local object and copies it in only at the end, so a lookup that
	/// throws part-way leaves avatarInformation untouched. A slot holding NOTHING_EQUIPMENT_MID is
	/// skipped, and that part keeps whatever a new AvatarInformation starts with.
	/// </summary>
	internal void UpdateWorkAvatar()
	{
		AvatarInformation avatarInformation = new AvatarInformation();
		avatarInformation.modelType = this.sex.GetAvatarModelType();
		// The mantle texture depends only on class_id, so it is written even when every slot is
		// empty.
		avatarInformation.bodyTextureId[3] = (int)this.class_id.GetMantleColor();
		if (this.skin_color_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			FigureItemData figureItemData = Database<FigureItemDatabase, FigureItemData>.Get(this.skin_color_id);
			// One skin color row feeds two body texture entries with the same color id.
			avatarInformation.bodyTextureId[1] = figureItemData.color_id;
			avatarInformation.bodyTextureId[4] = figureItemData.color_id;
		}
		if (this.face_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			FigureItemData figureItemData2 = Database<FigureItemDatabase, FigureItemData>.Get(this.face_item_id);
			avatarInformation.bodyMeshId[2] = figureItemData2.model_id;
		}
		if (this.hair_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			FigureItemData figureItemData3 = Database<FigureItemDatabase, FigureItemData>.Get(this.hair_item_id);
			avatarInformation.bodyMeshId[3] = figureItemData3.model_id;
		}
		if (this.hair_color_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			FigureItemData figureItemData4 = Database<FigureItemDatabase, FigureItemData>.Get(this.hair_color_id);
			avatarInformation.bodyTextureId[5] = figureItemData4.color_id;
		}
		if (this.weapon_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			EquippableItemData equippableItemData = Database<EquippableItemDatabase, EquippableItemData>.Get(this.weapon_item_id);
			// Only the weapon sets weaponCategory in addition to its mesh and texture.
			avatarInformation.weaponCategory = equippableItemData.weapon_category;
			avatarInformation.objectMeshId[2] = equippableItemData.model_id;
			avatarInformation.objectTextureId[2] = equippableItemData.tex_id;
		}
		if (this.clothes_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			EquippableItemData equippableItemData2 = Database<EquippableItemDatabase, EquippableItemData>.Get(this.clothes_item_id);
			avatarInformation.bodyMeshId[1] = equippableItemData2.model_id;
			avatarInformation.bodyTextureId[2] = equippableItemData2.tex_id;
		}
		if (this.hat_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			EquippableItemData equippableItemData3 = Database<EquippableItemDatabase, EquippableItemData>.Get(this.hat_item_id);
			avatarInformation.bodyMeshId[4] = equippableItemData3.model_id;
			avatarInformation.bodyTextureId[6] = equippableItemData3.tex_id;
			// Hat, glasses and mask each recompute displayOffParts from all three ids. The result
			// is therefore the same whichever of them runs last, and the field is only assigned
			// when at least one of the three is non-empty.
			avatarInformation.displayOffParts = EquippableItemDatabase.GetDisplayOffParts(this.hat_item_id, this.glasses_item_id, this.mask_item_id);
		}
		if (this.glasses_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			EquippableItemData equippableItemData4 = Database<EquippableItemDatabase, EquippableItemData>.Get(this.glasses_item_id);
			avatarInformation.bodyMeshId[5] = equippableItemData4.model_id;
			avatarInformation.bodyTextureId[7] = equippableItemData4.tex_id;
			avatarInformation.displayOffParts = EquippableItemDatabase.GetDisplayOffParts(this.hat_item_id, this.glasses_item_id, this.mask_item_id);
		}
		if (this.mask_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			EquippableItemData equippableItemData5 = Database<EquippableItemDatabase, EquippableItemData>.Get(this.mask_item_id);
			avatarInformation.bodyMeshId[6] = equippableItemData5.model_id;
			avatarInformation.bodyTextureId[8] = equippableItemData5.tex_id;
			avatarInformation.displayOffParts = EquippableItemDatabase.GetDisplayOffParts(this.hat_item_id, this.glasses_item_id, this.mask_item_id);
		}
		if (this.ring_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			Database<EquippableItemDatabase, EquippableItemData>.Get(this.ring_item_id);
		}
		if (this.pendant_item_id != GlobalDefinition.NOTHING_EQUIPMENT_MID)
		{
			Database<EquippableItemDatabase, EquippableItemData>.Get(this.pendant_item_id);
		}
		this.avatarInformation.CopyFrom(avatarInformation);
	}

	/// <summary>
	/// Null item lists make both slot-filling Set overloads return early, so SetupDefault supplies
	/// every slot. avatarInformation is built twice: once in Set and once in SetupDefault.
	/// </summary>
	internal static CharMakeData CreateForTest()
	{
		CharMakeData charMakeData = new CharMakeData();
		UserData userData = UserData.CreateForTest(Sex.Woman);
		charMakeData.Set(userData, null, null);
		charMakeData.SetupDefault(userData.sex);
		return charMakeData;
	}

	/// <summary>
	/// If either list is null, the matching slots keep their initial values (0) instead of being
	/// resolved.
	/// </summary>
	internal static CharMakeData Create(UserData user, List<OwnedFigureItemData> figureItems, List<OwnedEquippableItemData> equippableItems)
	{
		CharMakeData charMakeData = new CharMakeData();
		charMakeData.Set(user, figureItems, equippableItems);
		return charMakeData;
	}

	/// <summary>
	/// class_id must be assigned before AfterSetup, because the rebuild there uses it for the
	/// mantle texture.
	/// </summary>
	private void Set(UserData user, List<OwnedFigureItemData> figureItems, List<OwnedEquippableItemData> equippableItems)
	{
		this.char_name = user.char_name;
		this.sex = user.sex;
		this.voice = user.voice;
		this.class_id = user.class_id;
		this.Set(user.figure, figureItems);
		this.Set(user.equipment, equippableItems);
		this.AfterSetup();
	}

	/// <summary>
	/// Same as the UserData path, except the owned-item lists come from the profile itself.
	/// </summary>
	internal static CharMakeData Create(UserProfileData user)
	{
		CharMakeData charMakeData = new CharMakeData();
		charMakeData.Set(user);
		return charMakeData;
	}

	private void Set(UserProfileData user)
	{
		this.char_name = user.char_name;
		this.sex = user.sex;
		this.voice = user.voice;
		this.class_id = user.class_id;
		this.Set(user.figure, user.figureItems);
		this.Set(user.equipment, user.equippableItems);
		this.AfterSetup();
	}

	/// <summary>
	/// Each id in the user's FigureData is resolved against figureItems through
	/// SearchOwnedItemMasterId. The result is the value UpdateWorkAvatar later looks up in
	/// FigureItemDatabase.
	/// </summary>
	private void Set(FigureData figure, List<OwnedFigureItemData> figureItems)
	{
		// A null figure or list skips every slot rather than clearing it.
		if (figure == null || figureItems == null)
		{
			return;
		}
		for (int i = GlobalDefinition.DECK_ID1; i < 5; i++)
		{
			FigureItemCategory figureItemCategory = (FigureItemCategory)i;
			int itemId = figure.Get(figureItemCategory);
			int ownedItemMasterId = OwnedItemData.SearchOwnedItemMasterId<OwnedFigureItemData>(itemId, figureItems);
			this.SetFigure(figureItemCategory, ownedItemMasterId);
		}
	}

	/// <summary>
	/// Same resolution for equipment: ids from EquipmentData are resolved through equippableItems.
	/// A null argument leaves every equipment slot unchanged.
	/// </summary>
	private void Set(EquipmentData equipment, List<OwnedEquippableItemData> equippableItems)
	{
		if (equipment == null || equippableItems == null)
		{
			return;
		}
		for (int i = GlobalDefinition.DECK_ID1; i < 8; i++)
		{
			EquipmentPart equipmentPart = (EquipmentPart)i;
			int itemId = equipment.Get(equipmentPart);
			int ownedItemMasterId = OwnedItemData.SearchOwnedItemMasterId<OwnedEquippableItemData>(itemId, equippableItems);
			this.SetEquipment(equipmentPart, ownedItemMasterId);
		}
	}
}
