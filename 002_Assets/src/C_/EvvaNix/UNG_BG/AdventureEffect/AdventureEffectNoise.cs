/*
 * Shows a flickering noise overlay. noiseIn turns it on and settles a slight 1.05 scale back to 1.
 * noiseOut flattens its height to zero and then turns it off.
 */
using UnityEngine;
using UniLinq;

internal class AdventureEffectNoise : MonoBehaviour
{
	
	[SerializeField]
	internal GameObject noise01;
	
	[SerializeField]
	internal GameObject noise02;

	internal bool noiseOn = false;
	
	// Use this for initialization
	void Start ()
	{

	}

	internal void noiseIn(float time)
	{
		noiseOn = true;
		gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
		iTween.ScaleTo(gameObject,
						iTween.Hash("scale", new Vector3(1, 1,1), 
						"time", time, 
						"easeType", iTween.EaseType.easeInQuart));
	}

	internal void noiseOut(float time)
	{

		iTween.ScaleTo(gameObject, 
						iTween.Hash("scale", new Vector3(1, 0, 1), 
		            			"time", time,  
		            			"easeType", iTween.EaseType.easeInQuart,
						"oncomplete", "NoiseOutCompleate"));
	}

	/// <summary>
	/// Called by iTween through the oncomplete name given in noiseOut, so renaming it stops the
	/// switch-off.
	/// </summary>
	internal void NoiseOutCompleate()
	{
		noiseOn = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// While on, the two noise objects swap each frame. When off, both are hidden every frame.
		if (noiseOn) {
			if (noise01.activeInHierarchy == true) {
				noise01.SetActive (false);
				noise02.SetActive (true);
			} else {
				noise01.SetActive (true);
				noise02.SetActive (false);
			}
		}
		else
		{
			noise01.SetActive (false);
			noise02.SetActive (false);
		}
	}
}
