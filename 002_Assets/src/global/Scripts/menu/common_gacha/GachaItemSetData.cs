/// <summary>
/// Holds one entry of a gacha's item set: the gacha it belongs to, its rarity and item type, an
/// item value and a draw weight; entries for the same gacha are loaded and their weights summed by
/// the gacha detail dialog.
/// </summary>
public class GachaItemSetData
{
	public int gachaId;
	public int gachaItemSetId;
	public GachaItemSetData.GachaRarity gachaRarity;
	public GachaItemSetData.GachaItemType itemType;
	public int itemValue;
	public int pickupIndex;
	public int weight;
	public int timingFlag;
	public int rarityCutIndex;
	public enum GachaRarity
	{
		N,
		RARE,
		SR,
		SSR
	}

	public enum GachaItemType
	{
		PLAYER,
		MATERIAL,
		FRIEND,
		MONEY,
		CAPITAL,
		FRIENDPOINT,
		SP_BONUS,
		MANA_POINT,
		MAP_POINT,
		EVENT_POINT,
		RAID_POINT,
		COMEBACK_POINT,
		COLLECTION_EVENT_POINT
	}
}
