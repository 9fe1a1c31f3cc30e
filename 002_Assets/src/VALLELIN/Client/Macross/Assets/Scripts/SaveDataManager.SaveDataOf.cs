// SaveDataManager, one more piece (missing from the first commit, written from its callers MissionResultEventContent
// and StoryDigestContentSubEvlatroHistory, which take `SaveDataManager.Instance` as the SaveData itself).
internal sealed partial class SaveDataManager
{
	/// <summary>マネージャーを保存データとして扱う (Data と同じもの)</summary>
	public static implicit operator SaveData(SaveDataManager manager)
	{
		return Data;
	}
}
