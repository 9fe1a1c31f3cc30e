using UnityEngine;

/// <summary>
/// 敵：剣を持つアバターのNPC。アビリティ（AbilityEffect_2500110）が攻撃ボイスを鳴らす
/// </summary>
internal class n_avatar_sword : EnemyCommonData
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
