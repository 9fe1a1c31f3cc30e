/*
 * Plays combat voice clips on a target object through one shared instance, reusing or adding its
 * audio source, applying a reverb preset when enabled and toggling an echo filter on each call.
 */
using UnityEngine;


internal class CombatVoices : MonoBehaviour 
{
	[SerializeField]
	internal bool reverbeOn;

	[SerializeField]
	internal AudioReverbPreset reverbType =
		AudioReverbPreset.Cave;
	
	private static CombatVoices instance = null;
	internal static CombatVoices Instance {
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
	
	//	Baseline sound control
	internal void PlaySound( GameObject targetObj, AudioClip sound, bool echoOn )
	{
		//	attach a component only if it is not attached.
		AudioSource audioSource = targetObj.GetComponent<AudioSource>();
		if( audioSource == null )
		{
			audioSource = targetObj.AddComponent<AudioSource>();
		}
		
		if( reverbeOn == true ) //	true = reverb on
		{
			AudioReverbFilter   reverbFilter = targetObj.GetComponent<AudioReverbFilter>();
			if( reverbFilter == null )
			{
				reverbFilter = targetObj.AddComponent<AudioReverbFilter>();
			}
			
			reverbFilter.reverbPreset = reverbType;
		}
		
		// The echo filter follows echoOn on every call: it is added when missing and requested,
		// and destroyed when present and not requested.
		AudioEchoFilter   echoFilter = targetObj.GetComponent<AudioEchoFilter>();
		if( echoFilter == null && echoOn == true )
		{
			echoFilter = targetObj.AddComponent<AudioEchoFilter>();
		}

		if( echoFilter != null && echoOn == false )
		{
			Destroy(echoFilter);
		}
		
		// Unlike CombatSE, volume is left as already set on the source.
		audioSource.clip = sound;
		audioSource.Play();
		
	}
}
