/*
 * Turns a GameObject into a menu button. Init ensures a BoxCollider, SimpleOnClickCall,
 * UIButtonScale and UIButtonSoundEx, and runs once per instance from Awake or an explicit call. A
 * click sends clickFunc to clickTarget by SendMessage, with the SimpleOnClickCall as argument.
 * When a long-press function name is set, Update fires it once real time passes a deadline stamped
 * in OnPress. SetTouch turns clicks, presses and the helper components on or off together. The
 * click sound key is the custom key if one is set, otherwise one chosen from the Ok/Cancel type.
 */
using System;
using UnityEngine;

[Serializable]
internal class MenuButtonSetterSimple : MonoBehaviour
{
	internal enum ButtonType
	{
		Ok,
		Cancel
	}

	[SerializeField]
	private GameObject clickTarget;

	[SerializeField]
	private string clickFunc;

	[SerializeField]
	private MenuButtonSetterSimple.ButtonType buttonType;

	[SerializeField]
	private string customSeKey;

	[SerializeField]
	private bool enableDeviceBackButton;

	[SerializeField]
	private Vector3 boxColliderSize = new Vector3(1f, 1f, 1f);

	[SerializeField]
	private float pressedScale = 1.05f;

	private bool blInit;

	private bool blTouch = true;

	private bool isPressed;

	private float longPressEventTime;

	/// <summary>
	/// The default of 2 only matters if SetLongPressFunc is never called, since the one-argument
	/// overload there passes 1.5.
	/// </summary>
	private float longPressTime = 2f;

	private string longPressFunc;

	internal bool IsTouch
	{
		get
		{
			return this.blTouch;
		}
	}

	internal Vector3 BoxColliderSize
	{
		get
		{
			return this.boxColliderSize;
		}
		// The setter rebuilds the collider at once with the same center Init uses, adding a
		// BoxCollider if none exists.
		set
		{
			this.boxColliderSize = value;
			BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
			if (boxCollider == null)
			{
				boxCollider = base.gameObject.AddComponent<BoxCollider>();
			}
			boxCollider.center = new Vector3(0f, 0f, -0.5f);
			boxCollider.size = this.boxColliderSize;
		}
	}

	public GameObject ClickTarget
	{
		get
		{
			return this.clickTarget;
		}
		set
		{
			this.clickTarget = value;
		}
	}

	public string ClickFunc
	{
		get
		{
			return this.clickFunc;
		}
		set
		{
			this.clickFunc = value;
		}
	}

	private void Awake()
	{
		this.Init();
	}

	internal void Init()
	{
		this.Init(this.pressedScale);
	}

	/// <summary>
	/// Guarded by blInit, so only the first call's pressedScale applies; later calls, including the
	/// parameterless one, do nothing.
	/// </summary>
	internal virtual void Init(float pressedScale)
	{
		if (this.blInit)
		{
			return;
		}
		if (this.enableDeviceBackButton)
		{
			this.SetDeviceButton(DeviceButton.KeyType.Back);
		}
		BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = base.gameObject.AddComponent<BoxCollider>();
		}
		boxCollider.center = new Vector3(0f, 0f, -0.5f);
		boxCollider.size = this.boxColliderSize;
		SimpleOnClickCall simpleOnClickCall = base.gameObject.GetComponent<SimpleOnClickCall>();
		if (simpleOnClickCall == null)
		{
			simpleOnClickCall = base.gameObject.AddComponent<SimpleOnClickCall>();
		}
		simpleOnClickCall.ClickTarget = null;
		UIButtonScale uIButtonScale = base.gameObject.GetComponent<UIButtonScale>();
		if (uIButtonScale == null)
		{
			uIButtonScale = base.gameObject.AddComponent<UIButtonScale>();
		}
		// The current local scale is captured as the rest scale, so any scale change made before
		// Init becomes the baseline.
		uIButtonScale.Scale = base.gameObject.transform.localScale;
		uIButtonScale.hover = new Vector3(1f, 1f, 1f);
		uIButtonScale.pressed = new Vector3(pressedScale, pressedScale, pressedScale);
		uIButtonScale.duration = 0.01f;
		UIButtonSoundEx uIButtonSoundEx = base.gameObject.GetComponent<UIButtonSoundEx>();
		if (uIButtonSoundEx == null)
		{
			uIButtonSoundEx = base.gameObject.AddComponent<UIButtonSoundEx>();
		}
		// Must follow the sound component setup, because SetSeKey uses UIButtonSoundEx without a
		// null check.
		this.SetType(this.buttonType);
		this.blInit = true;
	}

	internal virtual void Update()
	{
		// Fires only with a target, a function name and a held press. Clearing isPressed makes it
		// fire once per press: pressing at t=10 with the 1.5 default fires on the first frame
		// after 11.5.
		if (this.clickTarget != null && this.longPressFunc != null && this.isPressed && Time.realtimeSinceStartup > this.longPressEventTime)
		{
			this.clickTarget.SendMessage(this.longPressFunc, this);
			this.isPressed = false;
		}
	}

	internal void SetType(MenuButtonSetterSimple.ButtonType buttonType)
	{
		this.buttonType = buttonType;
		this.SetSeKey(this.customSeKey);
	}

	internal void SetSeKey(string seKey)
	{
		this.customSeKey = seKey;
		// A non-empty custom key wins; otherwise the type picks the OK or cancel sound. The
		// argument is stored as the custom key, so a later SetType keeps it, and passing null or
		// an empty string falls back to the type.
		if (!string.IsNullOrEmpty(this.customSeKey))
		{
			seKey = this.customSeKey;
		}
		else if (this.buttonType == MenuButtonSetterSimple.ButtonType.Ok)
		{
			seKey = "MENU_SYSTEM_OK";
		}
		else if (this.buttonType == MenuButtonSetterSimple.ButtonType.Cancel)
		{
			seKey = "MENU_SYSTEM_CANCEL";
		}
		if (seKey != null)
		{
			UIButtonSoundEx component = base.gameObject.GetComponent<UIButtonSoundEx>();
			component.SetSeKey(seKey);
			component.SetTrigger(UIButtonSoundEx.Trigger.OnClick);
		}
	}

	internal virtual void SetTouch(bool blTouch)
	{
		this.blTouch = blTouch;
		SimpleOnClickCall component = base.gameObject.GetComponent<SimpleOnClickCall>();
		if (component != null)
		{
			component.enabled = blTouch;
		}
		UIButtonScale component2 = base.gameObject.GetComponent<UIButtonScale>();
		if (component2 != null)
		{
			component2.enabled = blTouch;
		}
		UIButtonSoundEx component3 = base.gameObject.GetComponent<UIButtonSoundEx>();
		if (component3 != null)
		{
			component3.enabled = blTouch;
		}
	}

	internal void SetLongPressFunc(string longPressFunc)
	{
		this.SetLongPressFunc(longPressFunc, 1.5f);
	}

	internal void SetLongPressFunc(string longPressFunc, float longPressTime)
	{
		this.longPressFunc = longPressFunc;
		this.longPressTime = longPressTime;
	}

	internal void SetDeviceButton(DeviceButton.KeyType deviceKeyType)
	{
		DeviceButton deviceButton = base.gameObject.GetComponent<DeviceButton>();
		if (deviceButton == null)
		{
			deviceButton = base.gameObject.AddComponent<DeviceButton>();
		}
		deviceButton.Init(deviceKeyType);
		// Records whether the last key type was Back, so a later Init call agrees with it.
		this.enableDeviceBackButton = (deviceKeyType == DeviceButton.KeyType.Back);
	}

	internal virtual void OnEnable()
	{
		// Reapplies the stored touch state to the helper components, which may have been changed
		// while the object was disabled.
		this.SetTouch(this.blTouch);
	}

	internal virtual void OnPress(bool isPressed)
	{
		if (!this.blTouch)
		{
			return;
		}
		this.isPressed = isPressed;
		// The deadline is also stamped on release, but isPressed is false then, so Update fires
		// nothing.
		this.longPressEventTime = Time.realtimeSinceStartup + this.longPressTime;
	}

	internal virtual void OnClick()
	{
		if (!this.blTouch)
		{
			return;
		}
		// The SimpleOnClickCall is passed as the message argument; if no target is set, the click
		// does nothing here.
		if (this.clickTarget != null)
		{
			SimpleOnClickCall component = base.gameObject.GetComponent<SimpleOnClickCall>();
			this.clickTarget.SendMessage(this.clickFunc, component);
		}
	}
}
