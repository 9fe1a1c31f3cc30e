/*
 * Menu sub-content that only runs the base init and end coroutines in order and passes show or
 * hide requests, with their delay, to its tween.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal class DeckMakeAdditionalContentSubExtend : MenuContentSubBase
{
	[SerializeField] private MenuTween tween;

	internal override IEnumerator RunInit ()
	{
		yield return StartCoroutine (base.RunInit ());
	}

	internal override IEnumerator RunEnd ()
	{
		yield return StartCoroutine (base.RunEnd ());
	}

	public override void ReqDisp (bool blIn, float addDelay)
	{
		tween.ReqDisp (blIn, addDelay);
	}
}
