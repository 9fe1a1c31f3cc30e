/*
 * Melee sight attack that plays the break-sight voice and applies break-sight damage from the
 * ability.
 */
using UnityEngine;

internal class AbilityEffect_0101 : AbilityEffect_ProcessPlayerWeaponSightAttack
{

	//=====
	// 鎧透しのボイス
	//=====
	internal override void PlayInvokeVoice()
	{
		// User must be a PlayerCharacterOnMission, or the cast gives null.
		PlayerCharacterOnMission player = ( User as PlayerCharacterOnMission );
		player.PlayVoice( PlayerCharacterOnMission.VoiceID.Breaksight );
	}


	//=====
	// ダメージ処理
	//=====
	internal override void ApplyDamage()
	{
		Damage.MeleeBreakSightDamage( ability , User.attribute , Target.attribute );
	}

}
