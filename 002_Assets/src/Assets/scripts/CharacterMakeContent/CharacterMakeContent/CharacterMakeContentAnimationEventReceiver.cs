/*
 * Receives animation events from Animators on the character-creation avatar; PlaySE logs the key
 * and plays it as a sound effect on this object, while the other handlers accept their events and
 * do nothing.
 */
using UnityEngine;

/// <summary>
/// キャラクター作成 アニメーションイベントレシーバー
/// </summary>
class CharacterMakeContentAnimationEventReceiver : MonoBehaviour
{
	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="keyName">SE名</param>
	internal virtual void PlaySE(string keyName)
	{
		Debug.Log("Play SE: " + keyName);
		SoundUtility.PlaySE(gameObject, keyName);
	}
    
    internal virtual void PlayRandomVoice(string key)
    {
    }
    
    internal virtual void PlayRandomSE(string key)
    {
        
    }
    
    internal virtual void PlayVoice(string key)
    {
        
    }
    
    internal virtual void NormalAttack()
    {
        
    }
    
    internal virtual void Ability(int id)
    {
        
    }
    
    internal virtual void Shoot()
    {
        
    }
}
