/*
 * Switches a scanline overlay on or off behind a short noise burst. Each coroutine plays noise in,
 * waits (2 s for on, 0.2 s for off), toggles the tiled scanline sprite, starts the noise fade-out
 * and messages AdventureManager. While on, Update jitters the scanline alpha.
 */
using UnityEngine;
using System.Collections;

internal class AdventureEffectScanline : MonoBehaviour
{
	[SerializeField]
	internal UISprite scanLine;

	[SerializeField]
	private AdventureEffectNoise noise;
	[SerializeField]
	private UITiledSprite scanlineSplite;
	
	private bool scanLineOn = false;
	
	// Use this for initialization
	void Start ()
	{
	}

	private IEnumerator NoiseOut()
	{
		noise.noiseOut(0.3f);
		yield return new WaitForSeconds(0.3f);
	}


	internal IEnumerator NoiseStartEffectOn()
	{
		noise.noiseIn(0.2f);
		yield return new WaitForSeconds(2);
		EffectOn ();
		// This is started rather than yielded, so the completion message below is sent while the
		// noise is still fading out.
		StartCoroutine(NoiseOut());
		AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
		yield return true;
	}

	internal IEnumerator NoiseStartEffectOff()
	{
		noise.noiseIn(0.2f);
		yield return new WaitForSeconds(0.2f);
		EffectOff ();
		StartCoroutine(NoiseOut());
		AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
		yield return true;
	}


	internal void EffectOn()
	{
		scanLineOn = true;
		scanlineSplite.enabled = true;
	}

	internal void EffectOff()
	{
		scanLineOn = false;
		scanlineSplite.enabled = false;
	}

	void SetActiveOff(){
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (scanLineOn) {
			// Alpha lands between 0.4 and 0.65.
			scanLine.alpha = 0.4f + Random.Range(0, 0.25f);
		}
	}
}
