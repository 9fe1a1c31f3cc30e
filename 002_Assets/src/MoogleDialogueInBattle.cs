/*
 * Shows a speech window for a given time. ShowDialoge sets the text and fades the label, window
 * and face from 0 to 1 over 1.2 s, using three iTween value tweens. Each tween calls one of the
 * Change*Alpha methods by name. AutoHide waits the given seconds, then fades all three back to 0
 * the same way.
 */
using UnityEngine;
using System.Collections;


internal class MoogleDialogueInBattle : MonoBehaviour
{
	[SerializeField] internal UILabel dialogueLabel;
	[SerializeField] internal UISprite window;
	[SerializeField] internal UISprite moogleFace;
	internal void ShowDialoge( string dialogue, float wait)
	{
		dialogueLabel.text = dialogue;
	
		// The onupdate strings must match the method names below, or the tweens update nothing.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", 1.0f, "onupdatetarget", gameObject, "onupdate", "ChangeTextAlpha", "time", 1.20f, "easetype", iTween.EaseType.easeInQuad ) );
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", 1.0f, "onupdatetarget", gameObject, "onupdate", "ChangeWindowAlpha", "time", 1.20f, "easetype", iTween.EaseType.easeInQuad ) );
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", 1.0f, "onupdatetarget", gameObject, "onupdate", "ChangeFaceAlpha", "time", 1.20f, "easetype", iTween.EaseType.easeInQuad ) );

		// The wait starts together with the fade-in, so a wait below 1.2 s makes the fade-out
		// begin before the fade-in has finished.
		StartCoroutine( AutoHide( wait ) );
	}
	internal IEnumerator AutoHide ( float wait )
	{
		// WaitForSeconds runs on scaled time, so a zero time scale holds the window on screen.
		yield return new WaitForSeconds( wait );
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1.0, "to", 0, "onupdatetarget", gameObject, "onupdate", "ChangeTextAlpha", "time", 1.20f, "easetype", iTween.EaseType.easeOutQuad ) );
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1.0, "to", 0, "onupdatetarget", gameObject, "onupdate", "ChangeWindowAlpha", "time", 1.20f, "easetype", iTween.EaseType.easeOutQuad ) );
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1.0, "to", 0, "onupdatetarget", gameObject, "onupdate", "ChangeFaceAlpha", "time", 1.20f, "easetype", iTween.EaseType.easeOutQuad ) );
		yield return true;
	}

	internal void ChangeTextAlpha( float newValue )
	{
		dialogueLabel.alpha = newValue;
	}

	internal void ChangeWindowAlpha ( float newValue )
	{
		window.alpha = newValue;
	}

	internal void ChangeFaceAlpha ( float newValue )
	{
		moogleFace.alpha = newValue;
	}

}
