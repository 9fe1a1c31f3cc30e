/*
 * Receives animation events and plays the named sound effect on this object.
 */
using UnityEngine;

internal class EvlatroAnimationEventReceiver : MonoBehaviour
{
	internal virtual void PlaySE(string keyName)
	{
		Debug.Log("Play SE: " + keyName);
		SoundUtility.PlaySE(gameObject, keyName);
	}
}
