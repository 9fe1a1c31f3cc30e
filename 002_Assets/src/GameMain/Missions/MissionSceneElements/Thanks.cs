/*
 * Coroutines make a character show a thank-you after a heal or buff, following a pause-aware
 * delay; the component then removes itself.
 */
using UnityEngine;
using System.Collections;

internal class Thanks : MonoBehaviour 
{
	internal IEnumerator SayThankYouForHealing( float previousHP, float wait )
	{
		PlayerCharacterOnMission pc = GetComponent<PlayerCharacterOnMission>();
		CombatAttributes attribute = pc.attribute;
		
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));
		
		//	thanks text
		pc.ShowDialogue( PlayerCharacterOnMission.dialogueDefine.Thanks, 2 );
		
		// Uses HP from before the heal: 40 of an HP_MAX of 100 gives 0.4, which is at or below
		// 0.5, so the extra voice plays.
		if( previousHP / attribute.HP_MAX <= 0.5f )
		{
			pc.PlayVoice("PC_BATTLE_MISSION_END_HARD",false);
		}
		
		Destroy(this);
		yield return true;
	}
	
	
	internal IEnumerator SayThankYouForBuff( float wait )
	{
		PlayerCharacterOnMission pc = GetComponent<PlayerCharacterOnMission>();

		yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));
		
		//	thanks text
		pc.ShowDialogue( PlayerCharacterOnMission.dialogueDefine.Thanks, 2 );
		
		Destroy(this);
		yield return true;
	}
	
	
	internal IEnumerator WaitForSecondsAndBoundByPause(float seconds)
	{
		float timeElapsed = 0f;
		while( timeElapsed < seconds )
		{
			// Time accumulates only on unpaused frames; a wait of zero or less ends at once.
			if( !MissionController.Instance.isPause )
			{
				timeElapsed += Time.deltaTime;
			}
			yield return null;
		}
		yield return true;
	}

}
