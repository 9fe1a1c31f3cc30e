// FigureData (missing from the first commit, written from its callers): the figure parts (skin and hair colour,
// face, hair) the player has on, by owned-item id, as the server sends them in "user.figure".
using System;

[Serializable]
internal sealed class FigureData : DataBasis
{
	internal int skin_color_item_id;
	internal int hair_color_item_id;
	internal int face_item_id;
	internal int hair_item_id;

	internal int Get(FigureItemCategory category)
	{
		switch (category)
		{
		case FigureItemCategory.SkinColor:
			return this.skin_color_item_id;
		case FigureItemCategory.HairColor:
			return this.hair_color_item_id;
		case FigureItemCategory.FaceItem:
			return this.face_item_id;
		case FigureItemCategory.HairItem:
			return this.hair_item_id;
		default:
			return 0;
		}
	}

	internal void Set(FigureItemCategory category, int ownedItemId)
	{
		switch (category)
		{
		case FigureItemCategory.SkinColor:
			this.skin_color_item_id = ownedItemId;
			break;
		case FigureItemCategory.HairColor:
			this.hair_color_item_id = ownedItemId;
			break;
		case FigureItemCategory.FaceItem:
			this.face_item_id = ownedItemId;
			break;
		case FigureItemCategory.HairItem:
			this.hair_item_id = ownedItemId;
			break;
		}
	}

	internal bool IsEquipped(OwnedData ownedData)
	{
		if (ownedData == null || ownedData.id == 0)
		{
			return false;
		}
		return this.skin_color_item_id == ownedData.id
			|| this.hair_color_item_id == ownedData.id
			|| this.face_item_id == ownedData.id
			|| this.hair_item_id == ownedData.id;
	}
}
