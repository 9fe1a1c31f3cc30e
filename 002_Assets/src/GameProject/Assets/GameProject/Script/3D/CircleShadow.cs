// Written from its callers (EvlatroContent, TutorialHomeContent, AllResultContent): the round shadow under each
// animated model of a scene, used when the graphics setting asks for round shadows (drawn by the engine; the
// component marks the model).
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
