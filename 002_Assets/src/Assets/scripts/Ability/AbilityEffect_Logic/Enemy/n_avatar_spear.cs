using UnityEngine;

/// <summary>
/// 敵：槍を持つアバターのNPC。アビリティ（AbilityEffect_2500210）が攻撃ボイスを鳴らす
/// </summary>
internal class n_avatar_spear : EnemyCommonData
{
	/// <summary> 攻撃ボイスのキー（空なら鳴らさない） </summary>
	[SerializeField]
	internal string attackVoiceKey = string.Empty;

	internal void PlayAttackVoice()
	{
		if (!string.IsNullOrEmpty(attackVoiceKey))
		{
			SoundUtility.PlayRandomNpcVoice(gameObject, attackVoiceKey);
		}
	}
}
