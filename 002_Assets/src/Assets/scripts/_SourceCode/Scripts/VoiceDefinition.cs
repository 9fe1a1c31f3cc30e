using UnityEngine;

/// <summary>
/// ボイスのラベルから AudioClip を得る.
/// </summary>
internal static class VoiceDefinition
{
	/// <summary>ラベルのボイスを読み込む (無ければ null).</summary>
	internal static AudioClip LoadVoiceClip(string label)
	{
		if (string.IsNullOrEmpty(label))
		{
			return null;
		}
		return Resources.Load(GetResourcePath(label)) as AudioClip;
	}

	/// <summary>ラベルのボイスを得る.</summary>
	internal static AudioClip GetClip(string label)
	{
		return LoadVoiceClip(label);
	}

	private static string GetResourcePath(string label)
	{
		if (PcVoiceDatabase.IsExistKey(label))
		{
			return PcVoiceDatabase.GetFromKey(label).GetPcVoiceResourcePath(GameManager.UserData.Value.sex, GameManager.UserData.Value.voice);
		}
		if (NpcVoiceDatabase.IsExistKey(label))
		{
			return NpcVoiceDatabase.GetFromKey(label).GetNpcVoiceResourcePath();
		}
		return label;
	}
}
