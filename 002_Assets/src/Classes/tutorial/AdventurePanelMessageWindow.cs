using System.Collections;
using UnityEngine;

public sealed class AdventurePanelMessageWindow : MonoBehaviour
{
	[SerializeField]
	BoxCollider mCollider = null;

	[SerializeField]
	float mHeight = 200f;

	AdventurePanel parent;
	Vector3 basePosition;

	/// <summary>タップを受けるか.</summary>
	internal bool enabledCollider
	{
		get { return mCollider != null && mCollider.enabled; }
		set
		{
			if (mCollider != null)
			{
				mCollider.enabled = value;
			}
		}
	}

	/// <summary>ウィンドウの高さ.</summary>
	internal float height
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return (widget != null && widget.height > 0) ? widget.height : mHeight;
		}
	}

	internal void Init(AdventurePanel panel)
	{
		parent = panel;
		basePosition = transform.localPosition;
		enabledCollider = false;
	}

	/// <summary>ウィンドウの種類を変える (スプライト名 "uiTalkWindow" + 種類).</summary>
	internal void ChangeWindow(string type)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = (string.IsNullOrEmpty(type) || type == "normal") ? "uiTalkWindow" : "uiTalkWindow_" + type;
	}

	/// <summary>ウィンドウを揺らす (引数: 強さ, 省略時 10).</summary>
	internal void Shake(string argment)
	{
		float power;
		if (!float.TryParse(argment, out power))
		{
			power = 10f;
		}
		StopAllCoroutines();
		StartCoroutine(OnShake(power, 0.5f));
	}

	IEnumerator OnShake(float power, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			float rate = 1f - elapsed / time;
			transform.localPosition = basePosition + new Vector3(Random.Range(-power, power) * rate, Random.Range(-power, power) * rate, 0f);
			elapsed += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = basePosition;
	}

	/// <summary>ウィンドウのタップ (NGUI のボタンメッセージ).</summary>
	void OnClick()
	{
		if (parent != null && enabledCollider)
		{
			parent.OnNext();
		}
	}
}
