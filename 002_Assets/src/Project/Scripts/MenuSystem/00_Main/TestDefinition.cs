// Game class TestDefinition (missing from the first commit), written from its callers: the reinforce checks skip
// the work items that a test makes on the client, whose ids start at WORK_ITEM_AVOID_ID (above every id the
// server gives).
internal static class TestDefinition
{
	/// <summary>テスト用に作るアイテムの ID の始まり</summary>
	internal const int WORK_ITEM_AVOID_ID = int.MaxValue;
}
