/*
 * Plays combat hit sounds through one shared instance: callers pick a clip by weapon type, then
 * pass it with a target object to PlaySound, which reuses or adds that object's audio components.
 */
using UnityEngine;


internal class CombatSE : MonoBehaviour 
{
	[SerializeField]
	internal bool reverbeOn;
	internal string[] hitSEbyWeaponType =
		new string[] { "COMBAT_MELEE_HIT_LONGSWORD_01",
		"COMBAT_MELEE_HIT_KNIFE_01",
		"COMBAT_MELEE_HIT_CARD_01"};

	[SerializeField]
	internal AudioReverbPreset reverbType =
		AudioReverbPreset.Cave;

	private static CombatSE instance = null;
	internal static CombatSE Instance
	{
		get { return instance; }
	}


	void Awake()
	{
		if( instance == null )
		{
			instance = this;
		}
		else
		{
			Destroy( this );
		}
	}
	
	
	internal AudioClip SelectHitSEbyType( WeaponCategory weapon )
	{
		// The enum's integer value indexes the array, so the entries must follow WeaponCategory's
		// order; a value of 3 or more falls outside the three entries.
		return SEDefinition.GetClip(hitSEbyWeaponType[(int)weapon]);
	}
	
	//	Baseline sound control
	internal void PlaySound( GameObject targetObj, AudioClip sound )
	{
		//	attach a component only if it is not attached.
		AudioSource audioSource = targetObj.GetComponent<AudioSource>();
		if( audioSource == null )
		{
			audioSource = targetObj.AddComponent<AudioSource>();
		}
		
		// When reverb is off, a filter added by an earlier call stays on the object with its last
		// preset.
		if( reverbeOn == true ) //	true = reverb on
		{
			AudioReverbFilter   reverbFilter = targetObj.GetComponent<AudioReverbFilter>();
			if( reverbFilter == null )
			{
				reverbFilter = targetObj.AddComponent<AudioReverbFilter>();
			}
			
			reverbFilter.reverbPreset = reverbType;
		}
		
		audioSource.volume = 0.9f;
		audioSource.clip = sound;
		// Play restarts this object's source, so a sound still playing on it is cut off.
		audioSource.Play();

	}
}
