/*
 * Gun sight attack that plays the break-sight voice and sets adHocEffect on the shot passed to
 * ShotSetting.
 */
using UnityEngine;

internal class AbilityEffect_0106 : AbilityEffect_ProcessPlayerWeaponSightGunAttack
{

	//=====
	// 鎧透しのボイス
	//=====
	internal override void PlayInvokeVoice()
	{
		PlayerCharacterOnMission player = ( User as PlayerCharacterOnMission );
		player.PlayVoice( PlayerCharacterOnMission.VoiceID.Breaksight );
	}



	//=====
	// 弾の設定
	//=====
	internal override void ShotSetting( ref MagicGunShot shot )
	{
		
		shot.adHocEffect = true;
		
	}

}
