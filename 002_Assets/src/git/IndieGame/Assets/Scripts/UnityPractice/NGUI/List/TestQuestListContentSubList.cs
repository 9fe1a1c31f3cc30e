using System.Collections;

[System.Serializable]
internal class TestQuestListContentSubList : MenuContentSubBase
{
}
