/*
 * Animates a magic circle sprite. FadeIn grows it from zero scale over 0.3 s and fades alpha from
 * 0 up to 0.3 over 2 s. FadeOut shrinks it to zero and fades to 0 over 0.3 s, and Update keeps it
 * spinning.
 */
using UnityEngine;

internal class AdventureEffectMagicCircle : MonoBehaviour
{
	[SerializeField]
	private UISprite targetMagicCircle;

	// Use this for initialization
	void Start ()
	{
		
	}

	internal void FadeIn()
	{
		targetMagicCircle.alpha = 0;
		iTween.ScaleFrom(gameObject,
		                 iTween.Hash("scale", new Vector3(0,0,0),
		            "time", 0.3f,
		            "easeType", iTween.EaseType.easeOutQuart));

		TweenAlpha.Begin(gameObject, 2, 0.3f);
	}

	internal void FadeOut()
	{
		iTween.ScaleTo(gameObject,
		                 iTween.Hash("scale", new Vector3(0,0,0),
		            "time", 0.3f,
		            "easeType", iTween.EaseType.easeOutQuart));
		TweenAlpha.Begin(gameObject, 0.3f, 0);
	}

	void setAlpha(float value)
	{
		targetMagicCircle.alpha = value;
	}

	
	// Update is called once per frame
	void Update ()
	{
		// Turns 120 degrees per second around Z, independent of frame rate.
		transform.Rotate(new Vector3(0, 0, Time.deltaTime * 120));
	}
}
