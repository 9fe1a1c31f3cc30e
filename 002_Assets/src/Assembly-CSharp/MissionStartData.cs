/// <summary>
/// A plain value holding five ints: the area, the stage, two NPC ids and the deck number.
/// </summary>
public struct MissionStartData
{
	public int areaNo;

	public int stageNo;

	public int npcId_1;

	public int npcId_2;

	public int deckNo;
}
