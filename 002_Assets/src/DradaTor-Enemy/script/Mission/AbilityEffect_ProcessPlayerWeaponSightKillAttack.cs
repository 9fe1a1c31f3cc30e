/*
 * Melee sight attack with the kill-sight voice; its damage call passes no ability, only the user
 * and target attributes.
 */
using UnityEngine;

internal class AbilityEffect_0102 : AbilityEffect_ProcessPlayerWeaponSightAttack
{

	//=====
	// 鎧透しのボイス
	//=====
	internal override void PlayInvokeVoice()
	{
		PlayerCharacterOnMission player = ( User as PlayerCharacterOnMission );
		player.PlayVoice( PlayerCharacterOnMission.VoiceID.Killsight );
	}


	//=====
	// ダメージ処理
	//=====
	internal override void ApplyDamage()
	{
		Damage.MeleeKillDamage( User.attribute , Target.attribute );
	}

}
