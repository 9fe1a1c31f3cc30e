/*
 * Shows the hit count during an ability chain. It slides between the two anchor transforms held by
 * the AbilityManager instance, and shown records which way the last tween went.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

internal class AbilityHitsCounter : MonoBehaviour
{
	internal bool shown;

	[SerializeField]
	internal MenuNumberSprite hitsNum;

	private void Awake()
	{
	}

	internal void UpdateTheNumber(int newValue)
	{
		hitsNum.Value = newValue;
	}

	/// <summary>
	/// Tweens in world space over 0.25 s, and shown is set immediately rather than when the tween
	/// finishes.
	/// </summary>
	internal void Show()
	{
		Vector3 position = AbilityManager.Instance.hitsCounterStayPos.position;
		iTween.MoveTo(base.gameObject, iTween.Hash("position", position, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
		shown = true;
	}

	internal void Hide()
	{
		Vector3 position = AbilityManager.Instance.hitsCounterStartPos.position;
		iTween.MoveTo(base.gameObject, iTween.Hash("position", position, "time", 0.25f, "easetype", iTween.EaseType.easeInQuad, "islocal", false));
		shown = false;
	}
}
