/*
 * Holds the settings of one mission wave: the map model and effect, the music, the exp and gill
 * rewards, the repop, reinforcement and remaining counts, the enemy list and the raw drop list.
 * DropItems turns the raw drops into the list that is handed out, splitting some entries into
 * several smaller stacks. The split list is built on first access and cached, and it is not
 * serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class BattleMissionWaveData : DataBasis
{
	internal readonly int wave_id;

	internal readonly int g_model;

	/// <summary>
	/// Holds the drops as given to the constructor; code outside reads them only through DropItems.
	/// </summary>
	private readonly List<BattleDropItemData> drop_items;

	internal readonly int exp;

	internal readonly int gill;

	internal readonly int repop_num;

	internal readonly int reinforcement_num;

	internal readonly int remain_num;

	internal readonly string bgm = string.Empty;

	internal readonly int g_effect;

	internal readonly List<BattleEnemyData> enemies;

	/// <summary>
	/// Cache for DropItems; it stays null until the first read and is not serialized.
	/// </summary>
	[NonSerialized]
	private List<BattleDropItemData> calculatedDropItems;

	internal List<BattleDropItemData> DropItems
	{
		get
		{
			if (this.calculatedDropItems == null)
			{
				// The split unit is a game constant; a value of 0 or less turns off splitting for
				// system items.
				int intValue = Database<GameConstantDatabase, GameConstantData>.Get("MISSION_DROP_SYSTEM_ITEM_SPLIT_UNIT").IntValue;
				bool flag = intValue > 0;
				this.calculatedDropItems = new List<BattleDropItemData>();
				if (this.drop_items != null)
				{
					foreach (BattleDropItemData battleDropItemData in this.drop_items)
					{
						// A non-system item uses a chunk size of 1, so every unit becomes its own
						// entry. A system item uses the split unit, or its whole count as a single
						// chunk when splitting is off.
						int item_count = battleDropItemData.item_count;
						int num = 1;
						if (battleDropItemData.itemData.category_id == ItemCategory.System)
						{
							if (flag)
							{
								num = intValue;
							}
							else
							{
								num = item_count;
							}
						}
						// Ceiling division gives the number of chunks: system item, count 25, unit
						// 10 gives (25+9)/10 = 3 chunks of 10, 10 and 5. A non-system count of 0
						// gives 0 chunks and no entry.
						int num2 = (item_count + num - 1) / num;
						for (int i = 0; i < num2; i++)
						{
							int num3;
							// Every chunk but the last is full, and the last one takes whatever
							// remains.
							if (i < num2 - 1)
							{
								num3 = num;
							}
							else
							{
								num3 = item_count - num * i;
							}
							int item_count2 = num3;
							// Each chunk is a new BattleDropItemData, so its constructor looks up
							// the item data again.
							BattleDropItemData item = new BattleDropItemData(battleDropItemData.item_id, item_count2, battleDropItemData.mob_id);
							this.calculatedDropItems.Add(item);
						}
					}
				}
			}
			return this.calculatedDropItems;
		}
	}

	private BattleMissionWaveData()
	{
	}

	internal BattleMissionWaveData(int mapId, int mapEffectId, string bgm, int exp, int gill, int repopNum, int reinforcementNum, int remainNum, List<BattleEnemyData> enemies, List<BattleDropItemData> dropItems)
	{
		this.g_model = mapId;
		this.g_effect = mapEffectId;
		this.bgm = bgm;
		this.exp = exp;
		this.gill = gill;
		this.repop_num = repopNum;
		this.reinforcement_num = reinforcementNum;
		this.remain_num = remainNum;
		this.enemies = enemies;
		this.drop_items = dropItems;
		this.AfterSetup();
	}

	public override void AfterSetup()
	{
	}
}
