using UnityEngine;

/// <summary>
/// 敵が倒れた時に落とすアイテム. 敵の周りへ飛び出して落ち、少し置いてからUIへ飛ぶ演出に渡される.
/// </summary>
internal class DropItemControl : MonoBehaviour
{
	[SerializeField] internal float flyTime = 0.5f;		// 飛び出す時間
	[SerializeField] internal float flyDistance = 1.0f;	// 敵の半径の外へ飛ぶ距離
	[SerializeField] internal float flyHeight = 1.0f;	// 放物線の高さ
	[SerializeField] internal float stayTime = 0.5f;	// 落ちてから UI 演出までの時間
	[SerializeField] internal GameObject dropItemEffectObj;

	internal bool IsStartUiEffect { get; set; }

	private RarityCategory rarity;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float elapsed;
	private bool started;

	internal void StartAction(RarityCategory rarity, Vector3 direction, float radius)
	{
		this.rarity = rarity;
		startPosition = transform.position;
		endPosition = startPosition + direction.normalized * (radius + flyDistance);
		elapsed = 0f;
		started = true;
		IsStartUiEffect = false;
	}

	private void Update()
	{
		if (!started)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / flyTime);
		Vector3 position = Vector3.Lerp(startPosition, endPosition, t);
		position.y += Mathf.Sin(t * Mathf.PI) * flyHeight;
		transform.position = position;
	}

	// 落ちて置かれ終わったか
	internal bool IsEnd()
	{
		return started && elapsed >= flyTime + stayTime;
	}

	internal RarityCategory GetRarity()
	{
		return rarity;
	}

	internal GameObject GetDropItemEffectObj()
	{
		if (dropItemEffectObj != null)
		{
			return dropItemEffectObj;
		}
		return gameObject;
	}
}
