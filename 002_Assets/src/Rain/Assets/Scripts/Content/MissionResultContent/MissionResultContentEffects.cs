using UnityEngine;

/// <summary>
/// 結果画面の大きなメッセージ (表示して一定時間かタップで終わる)
/// </summary>
internal sealed class MissionResultContentMessage : MonoBehaviour
{
	[SerializeField]
	private float dispTime = 2.0f;

	private float elapsed;
	private bool isEnd;

	internal bool IsEnd()
	{
		return isEnd;
	}

	private void OnEnable()
	{
		elapsed = 0f;
		isEnd = false;
	}

	private void Update()
	{
		if (isEnd)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= dispTime)
		{
			isEnd = true;
		}
	}

	/// <summary>タップで早送り</summary>
	internal void OnClick()
	{
		isEnd = true;
	}
}

/// <summary>
/// 拡大した状態から縮みながらフェードインする演出
/// </summary>
internal sealed class MissionResultContentAlphaScaleAnimation : MonoBehaviour
{
	[SerializeField]
	private float duration = 0.3f;
	[SerializeField]
	private float startScale = 2.0f;
	[SerializeField]
	private UIWidget widget;

	private Vector3 baseScale = Vector3.one;
	private float elapsed;

	internal bool IsStart { get; private set; }
	internal bool IsEndAnimation { get; private set; }

	internal void Init()
	{
		baseScale = transform.localScale;
		IsStart = false;
		IsEndAnimation = false;
		elapsed = 0f;
	}

	internal void StartAnimation()
	{
		IsStart = true;
		IsEndAnimation = false;
		elapsed = 0f;
		Apply(0f);
	}

	private void Update()
	{
		if (!IsStart || IsEndAnimation)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float rate = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Apply(rate);
		if (rate >= 1f)
		{
			IsEndAnimation = true;
		}
	}

	private void Apply(float rate)
	{
		transform.localScale = baseScale * Mathf.Lerp(startScale, 1f, rate);
		if (widget != null)
		{
			widget.alpha = rate;
		}
	}
}
