using UnityEngine;

/// <summary>
/// 押した時にボタンを光らせる (加算の割合をトゥイーンする).
/// </summary>
internal class UIButtonColorEx : MonoBehaviour
{
	private Shader shaderAdd;
	private float rateMax = 1f;
	private iTweenSettingValueFloat tweenPush;
	private iTweenSettingValueFloat tweenPop;

	/// <summary>今の加算の割合 (0 = 通常).</summary>
	internal float AdditiveRate { get; private set; }

	internal void InitSetting(Shader shader, float rateMax, iTweenSettingValueFloat tweenPush, iTweenSettingValueFloat tweenPop)
	{
		this.shaderAdd = shader;
		this.rateMax = rateMax;
		this.tweenPush = tweenPush;
		this.tweenPop = tweenPop;
		Init();
	}

	/// <summary>光っていない状態に戻す.</summary>
	internal void Init()
	{
		AdditiveRate = 0f;
	}

	internal void OnPress(bool isPressed)
	{
		if (!enabled)
		{
			return;
		}
		iTweenSettingValueFloat tween = isPressed ? tweenPush : tweenPop;
		if (tween != null)
		{
			tween.StartITween();
		}
	}

	void OnStartAdditiveRate()
	{
	}

	void OnUpdateAdditiveRate(float rate)
	{
		AdditiveRate = Mathf.Clamp(rate, 0f, rateMax);
	}

	void OnCompleteAdditiveRate()
	{
		Init();
	}
}
