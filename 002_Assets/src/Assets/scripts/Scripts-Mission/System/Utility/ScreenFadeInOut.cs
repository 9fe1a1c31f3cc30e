/*
 * Fades this GameObject's color to a black or white target with iTween, ignoring time scale so
 * fades run at real-time speed. Each fade call clears its own end flag and the opposite
 * direction's state flag, then starts the tween. When the tween finishes, iTween calls OnEndFadeIn
 * or OnEndFadeOut by name, and that method sets both flags for its direction. Callers poll the Is*
 * methods to learn when a fade has finished.
 */
using UnityEngine;

public class ScreenFadeInOut : MonoBehaviour
{
	public float waitTime;
	bool isFadeInEnd;
	bool isFadeIn;
	bool isFadeOutEnd;
	bool isFadeOut;
	public float fadeInTime = 1.0f;
	public float fadeOutTime = 1.0f;

	/// <summary>
	/// A fade in ends fully transparent and a fade out ends fully opaque, so the visible effect is
	/// the alpha moving between these values.
	/// </summary>
	public Color fadeInColor = new Color(0, 0, 0, 0);
	public Color fadeOutColor = new Color(0, 0, 0, 1);
	public Color fadeInColorWhite = new Color(255, 255, 255, 0.0f);
	public Color fadeOutColorWhite = new Color(1, 1, 1, 1);


	public void FadeIn()
	{
		isFadeInEnd = false;
		isFadeOut = false;
		// The oncomplete string must match a method on this GameObject. If OnEndFadeIn is renamed,
		// the flags are never set and callers waiting on them never proceed.
		iTween.ColorTo(gameObject,
			iTween.Hash("color", fadeInColor,
						"time", fadeInTime,
			"ignoretimescale",true,
			"oncomplete", "OnEndFadeIn"));
	}
	public void FadeOut()
	{
		isFadeOutEnd = false;
		isFadeIn	= false;
		iTween.ColorTo(gameObject, 
						iTween.Hash("color", fadeOutColor,
									"time", fadeOutTime,
            "ignoretimescale", true,
									"oncomplete", "OnEndFadeOut"));
	}
	
	public void FadeIn(float time)
	{
		isFadeInEnd = false;
		isFadeOut = false;
		iTween.ColorTo(gameObject,
			iTween.Hash("color", fadeInColor,
						"time", time,
			"ignoretimescale", true,
			"oncomplete", "OnEndFadeIn"));
	}
	public void FadeOut(float time)
	{
		isFadeOutEnd = false;
		isFadeIn = false;
		iTween.ColorTo(gameObject,
						iTween.Hash("color", fadeOutColor,
									"time", time,
            "ignoretimescale", true,
									"oncomplete", "OnEndFadeOut"));
	}


		public void FadeInWhite()
	{
		isFadeInEnd = false;
		isFadeOut = false;
		iTween.ColorTo(gameObject,
			iTween.Hash("color", fadeInColorWhite,
						"time", fadeInTime,
						"ignoretimescale", true,
						"oncomplete", "OnEndFadeIn"));
	}
	public void FadeOutWhite()
	{
		isFadeOutEnd = false;
		isFadeIn = false;
		iTween.ColorTo(gameObject, 
						iTween.Hash("color", fadeOutColorWhite,
									"time", fadeOutTime,
									"ignoretimescale", true,
									"oncomplete", "OnEndFadeOut"));
	}
	
	public void FadeInWhite(float time) {
		isFadeInEnd = false;
		isFadeOut = false;
		iTween.ColorTo(gameObject,
			iTween.Hash("color", fadeInColorWhite,
						"time", time,
						"ignoretimescale", true,
						"oncomplete", "OnEndFadeIn"));
	}
	public void FadeOutWhite(float time) {
		isFadeOutEnd = false;
		isFadeIn = false;
		iTween.ColorTo(gameObject, 
						iTween.Hash("color", fadeOutColorWhite,
									"time", time,
									"ignoretimescale", true,
									"oncomplete", "OnEndFadeOut"));
	}



	/// <summary>
	/// Invoked by iTween through the oncomplete string; nothing in this class calls it directly.
	/// </summary>
	void OnEndFadeIn()
	{
		isFadeInEnd = true;
		isFadeIn = true;
	}
	void OnEndFadeOut()
	{
		isFadeOutEnd = true;
		isFadeOut = true;
	}

	/// <summary>
	/// True from the end of a fade in until the next FadeIn call. IsFadeIn, by contrast, stays true
	/// until a FadeOut starts.
	/// </summary>
	internal bool IsFadeInEnd()
	{
		return isFadeInEnd;
	}

	internal bool IsFadeIn()
	{
		return isFadeIn;
	}

	internal bool IsFadeOutEnd()
	{
		return isFadeOutEnd;
	}

	internal bool IsFadeOut()
	{
		return isFadeOut;
	}

	internal void FadeOutHalf()
	{
		
	}
}
