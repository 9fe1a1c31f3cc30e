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

	/// <summary>
	/// 見た目アイテムを装着しているか
	/// </summary>
	internal bool IsEquipped(OwnedFigureItemData ownedData)
	{
		int itemId = ownedData.item_id;
		return itemId == this.skin_color_item_id || itemId == this.hair_color_item_id || itemId == this.face_item_id || itemId == this.hair_item_id;
	}

	/// <summary>
	/// 所持アイテムが装着中の見た目アイテムか (GameManager.CheckItemInUse: どの種類の所持データでも聞く)
	/// </summary>
	internal bool IsEquipped(OwnedData ownedData)
	{
		OwnedFigureItemData figureItem = ownedData as OwnedFigureItemData;
		return figureItem != null && IsEquipped(figureItem);
	}
}
