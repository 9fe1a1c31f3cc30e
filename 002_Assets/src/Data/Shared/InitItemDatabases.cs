using System.Collections.Generic;
using System.IO;

/// <summary>
/// キャラクター作成時の初期見た目アイテム
/// </summary>
internal sealed class InitFigureItemDatabase : Database<InitFigureItemDatabase, InitFigureItemData>
{
	internal InitFigureItemDatabase() : base("init_figure_items", 1)
	{
	}

	/// <summary>
	/// 分類と性別に合う見た目アイテムの一覧（id 順）
	/// </summary>
	internal static List<FigureItemData> MakeList(FigureItemCategory category, Sex sex)
	{
		var result = new List<FigureItemData>();
		foreach (InitFigureItemData data in AllData)
		{
			FigureItemData item = data.figureItemData;
			if (item != null && item.category_id == category && item.sex == sex)
			{
				result.Add(item);
			}
		}
		result.Sort((a, b) => a.id.CompareTo(b.id));
		return result;
	}

	/// <summary>
	/// 分類と性別の最初の見た目アイテムの id（無ければ INVALID_ID）
	/// </summary>
	internal static int GetItem(FigureItemCategory category, Sex sex)
	{
		List<FigureItemData> list = MakeList(category, sex);
		if (list.Count == 0)
		{
			return GlobalDefinition.INVALID_ID;
		}
		return list[0].id;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		InitFigureItemData data = new InitFigureItemData();
		data.Deserialize(reader);
		return data;
	}
}

/// <summary>
/// キャラクター作成時の初期装備
/// </summary>
internal sealed class InitEquippableItemDatabase : Database<InitEquippableItemDatabase, InitEquippableItemData>
{
	internal InitEquippableItemDatabase() : base("init_equippable_items", 1)
	{
	}

	/// <summary>
	/// 部位の初期装備の id（無ければ INVALID_ID）
	/// </summary>
	internal static int GetEquipment(EquipmentPart part)
	{
		EquippableItemCategory category = part.GetEquippableItemCategory();
		foreach (InitEquippableItemData data in AllData)
		{
			if (data.equippableItemData != null && data.equippableItemData.category_id == category)
			{
				return data.item_id;
			}
		}
		return GlobalDefinition.INVALID_ID;
	}

	/// <summary>
	/// 武器種の初期武器の id（無ければ INVALID_ID）
	/// </summary>
	internal static int GetWeapon(WeaponCategory weapon)
	{
		foreach (InitEquippableItemData data in AllData)
		{
			if (data.equippableItemData != null
				&& data.equippableItemData.category_id == EquippableItemCategory.Weapon
				&& data.equippableItemData.weapon_category == weapon)
			{
				return data.item_id;
			}
		}
		return GlobalDefinition.INVALID_ID;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		InitEquippableItemData data = new InitEquippableItemData();
		data.Deserialize(reader);
		return data;
	}
}
