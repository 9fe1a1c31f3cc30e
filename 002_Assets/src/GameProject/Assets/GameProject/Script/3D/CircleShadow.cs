using UnityEngine;

internal sealed class CircleShadow : MonoBehaviour
{
	/// <summary>root の下の全モデル (Animator を持つオブジェクト) に丸影を付ける.</summary>
	internal static void SetAllModels(GameObject root)
	{
		foreach (Animator animator in root.GetComponentsInChildren<Animator>(true))
		{
			if (animator.GetComponent<CircleShadow>() == null)
			{
				animator.gameObject.AddComponent<CircleShadow>();
			}
		}
	}
}
