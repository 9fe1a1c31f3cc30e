using System.Collections;

/// <summary>
/// Test quest list content: the quest list.
/// <para>Missing from the first commit, written from its caller TestQuestListContent, which only starts it and
/// shows it as every menu sub list does (RunInit, ReqDispIn, IsDispInEnd).</para>
/// </summary>
[System.Serializable]
internal class TestQuestListContentSubList : MenuContentSubBase
{
}
