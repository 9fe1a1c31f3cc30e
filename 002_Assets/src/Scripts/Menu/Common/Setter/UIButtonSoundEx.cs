using UnityEngine;

/// <summary>
/// ボタンの効果音 (SE キーで鳴らす).
/// </summary>
internal class UIButtonSoundEx : MonoBehaviour
{
	internal enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	[SerializeField] private string seKey = string.Empty;
	[SerializeField] private Trigger trigger = Trigger.OnClick;

	internal void SetSeKey(string key)
	{
		seKey = key;
	}

	internal void SetTrigger(Trigger value)
	{
		trigger = value;
	}

	internal void OnClick()
	{
		if (trigger == Trigger.OnClick)
		{
			Play();
		}
	}

	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
		{
			Play();
		}
	}

	private void Play()
	{
		if (enabled && !string.IsNullOrEmpty(seKey))
		{
			SoundUtility.PlaySE(seKey);
		}
	}
}
