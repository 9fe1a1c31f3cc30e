/*
 * Plays the first listed clip on the Animation component in ping-pong mode, then runs a coroutine
 * that cross-fades to a different, randomly picked clip after each full back-and-forth cycle,
 * forever.
 */
using System;
using System.Collections;
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
	[SerializeField]
	private string[] clipNames;

	[SerializeField]
	private string animeClipName;

	[SerializeField]
	private float crossTime = 1f;

	private int nowIndex;

	private void Start()
	{
		this.nowIndex = 0;
		// clipNames needs at least one entry, because index 0 is read here before anything checks
		// the length.
		this.animeClipName = this.clipNames[0];
		this.animation.wrapMode = WrapMode.PingPong;
		this.animation.Play(this.animeClipName);
		base.StartCoroutine(this.Play());
	}

	private IEnumerator Play()
	{
		Animation component = this.animation.GetComponent<Animation>();
		while (true)
		{
			// A ping-pong cycle lasts twice the clip length, and the fade time is subtracted so
			// the fade ends as the cycle does. For example, a 1.5 s clip with crossTime 1 waits 2
			// s. The length is taken from the clip that is playing now, before the next one is
			// picked.
			yield return new WaitForSeconds(component.GetClip(this.animeClipName).length * 2f - this.crossTime);
			this.animeClipName = this.GetClipName();
			component.CrossFade(this.animeClipName, this.crossTime);
		}
	}

	private string GetClipName()
	{
		// With zero or one clip there is nothing to choose between, so the current index is
		// reused.
		if (this.clipNames.Length < 2)
		{
			return this.clipNames[this.nowIndex];
		}
		int num;
		// Redraws until the index differs from the current one. With two clips this simply
		// alternates them.
		do
		{
			num = UnityEngine.Random.Range(0, this.clipNames.Length);
		}
		while (num == this.nowIndex);
		this.nowIndex = num;
		return this.clipNames[num];
	}
}
