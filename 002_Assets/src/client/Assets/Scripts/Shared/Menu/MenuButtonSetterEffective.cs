/*
 * Adds a glow effect to the simple menu button. On the first Update that finds a UISprite on this
 * object or its children, it ensures a UIButtonColorEx and two iTweenSettingValueFloat components.
 * It configures them as a push tween from 0 to 1 and a pop tween from 0 to 2, which drive the
 * color component through named message callbacks, and passes both with an additive shader to
 * InitSetting. Presses reach the color component only after this setup and while touch is on.
 * blColorEx stores the effect's on/off choice so that OnEnable and a late setup can restore it.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class MenuButtonSetterEffective : MenuButtonSetterSimple
{
	private bool blEffectiveInit;

	private UIButtonColorEx buttonColorEx;

	private bool blColorEx = true;

	private void Awake()
	{
		// Init runs first because it adds the UIButtonSoundEx that SetSeKey fetches and uses
		// without a null check. The custom key then replaces the type-based sound.
		base.Init(1.3f);
		base.SetSeKey("MENU_SYSTEM_CHARACTER_MAKE_TYPE_SELECT_END");
	}

	internal override void Update()
	{
		// Runs before the base Update and retries every frame until a sprite exists, because
		// EffectiveInit returns without setting its flag when none is found.
		this.EffectiveInit();
		base.Update();
	}

	private void EffectiveInit()
	{
		if (this.blEffectiveInit)
		{
			return;
		}
		UISprite[] componentsInChildren = base.transform.GetComponentsInChildren<UISprite>();
		if (componentsInChildren.Length <= 0)
		{
			return;
		}
		this.buttonColorEx = base.gameObject.GetComponent<UIButtonColorEx>();
		if (this.buttonColorEx == null)
		{
			this.buttonColorEx = base.gameObject.AddComponent<UIButtonColorEx>();
			// Only a newly added component takes the stored flag; an existing one keeps its own
			// enabled state.
			this.buttonColorEx.enabled = this.blColorEx;
		}
		iTweenSettingValueFloat iTweenSettingValueFloat = null;
		iTweenSettingValueFloat iTweenSettingValueFloat2 = null;
		// The first two existing tween components are reused in order and only missing ones are
		// added, so the push tween is always index 0 and the pop tween index 1.
		iTweenSettingValueFloat[] components = base.gameObject.GetComponents<iTweenSettingValueFloat>();
		if (components.Length < 1)
		{
			iTweenSettingValueFloat = base.gameObject.AddComponent<iTweenSettingValueFloat>();
		}
		else
		{
			iTweenSettingValueFloat = components[0];
		}
		iTweenSettingValueFloat.tweenTarget = base.gameObject;
		iTweenSettingValueFloat.key = "Push AdditiveRate";
		iTweenSettingValueFloat._from = 0f;
		iTweenSettingValueFloat._to = 1f;
		iTweenSettingValueFloat.timeOrSpeed = iTweenSettingBase.TIME_OR_SPEED.TIME;
		iTweenSettingValueFloat.time = 0f;
		iTweenSettingValueFloat.easeType = iTween.EaseType.easeOutQuad;
		iTweenSettingValueFloat.delay = 0f;
		iTweenSettingValueFloat.ignoreTimeScale = false;
		// Callbacks are sent by method name to the color component's GameObject, so these strings
		// must match methods on a component there.
		iTweenSettingValueFloat.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_START, this.buttonColorEx.gameObject, "OnStartAdditiveRate");
		iTweenSettingValueFloat.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_UPDATE, this.buttonColorEx.gameObject, "OnUpdateAdditiveRate");
		if (components.Length < 2)
		{
			iTweenSettingValueFloat2 = base.gameObject.AddComponent<iTweenSettingValueFloat>();
		}
		else
		{
			iTweenSettingValueFloat2 = components[1];
		}
		iTweenSettingValueFloat2.tweenTarget = base.gameObject;
		iTweenSettingValueFloat2.key = "Pop AdditiveRate";
		iTweenSettingValueFloat2._from = 0f;
		iTweenSettingValueFloat2._to = 2f;
		iTweenSettingValueFloat2.timeOrSpeed = iTweenSettingBase.TIME_OR_SPEED.TIME;
		iTweenSettingValueFloat2.time = 0f;
		iTweenSettingValueFloat2.easeType = iTween.EaseType.easeOutQuad;
		iTweenSettingValueFloat2.delay = 0f;
		iTweenSettingValueFloat2.ignoreTimeScale = false;
		iTweenSettingValueFloat2.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_UPDATE, this.buttonColorEx.gameObject, "OnUpdateAdditiveRate");
		iTweenSettingValueFloat2.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, this.buttonColorEx.gameObject, "OnCompleteAdditiveRate");
		Shader shader = Resources.Load("Shaders/Unlit - Transparent Colored Add/Unlit - Transparent Colored Add") as Shader;
		this.buttonColorEx.InitSetting(shader, 2f, iTweenSettingValueFloat, iTweenSettingValueFloat2);
		// Set only after both tweens and InitSetting are done; OnPress relies on it before
		// forwarding.
		this.blEffectiveInit = true;
	}

	internal override void SetTouch(bool blTouch)
	{
		// The one-argument form ties the color effect to the touch state, so disabling touch also
		// disables the effect.
		this.SetTouch(blTouch, blTouch);
	}

	internal void SetTouch(bool blTouch, bool blColorEx)
	{
		this.blColorEx = blColorEx;
		base.SetTouch(blTouch);
		if (this.buttonColorEx != null)
		{
			this.buttonColorEx.enabled = blColorEx;
		}
	}

	internal override void OnEnable()
	{
		// Unlike the base OnEnable, this keeps the stored color flag instead of deriving it from
		// touch.
		this.SetTouch(base.IsTouch, this.blColorEx);
	}

	internal override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);
		if (this.blEffectiveInit && base.IsTouch && this.buttonColorEx != null)
		{
			this.buttonColorEx.OnPress(isPressed);
		}
	}
}
