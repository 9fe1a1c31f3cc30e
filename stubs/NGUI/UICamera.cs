// Stand-in for NGUI's input side (UICamera, UIButton, UIImageButton, UIButtonMessage, UIButtonScale,
// UIButtonSound, UIButtonScaleDragCancel, UIInput, UICheckbox, UISoundPlayer), written from the game's callers
// (NGUI is not rebuilt). There is no touch screen: the player program's `tap` sends the button's message.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		// How far the touch moved since the last event (what OnDrag is sent).
		public Vector2 delta;
	}

	// The touch being handled; the player program's tap (or drag) is the only touch there is.
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	// The camera that saw the current touch.
	public static Camera currentCamera;
	public static bool inputHasFocus;

	public bool allowMultiTouch = true;
	public LayerMask eventReceiverMask = -1;

	// The camera this UICamera sits on.
	public Camera camera
	{
		get { return GetComponent<Camera>(); }
	}

	// No colliders are hit on a screen that is not drawn.
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		return false;
	}
}

public class UIButton : MonoBehaviour
{
	[SerializeField]
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; }
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField]
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			if (target != null)
			{
				target.spriteName = mEnabled ? normalSprite : disabledSprite;
			}
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	bool mStarted;
	Vector3 mScale;

	// The target's scale at rest (hover and pressed scale it).
	public Vector3 Scale
	{
		get
		{
			Init();
			return mScale;
		}
		set
		{
			mStarted = true;
			mScale = value;
		}
	}

	void Init()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null)
			{
				tweenTarget = transform;
			}
			mScale = tweenTarget.localScale;
		}
	}

	public void OnPress(bool isPressed)
	{
		if (!enabled)
		{
			return;
		}
		Init();
		Transform t = (tweenTarget != null) ? tweenTarget : transform;
		TweenScale.Begin(t.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
	}
}

// The stock button scale that also gives up the press when the finger starts a drag.
public class UIButtonScaleDragCancel : UIButtonScale
{
}

public class UIButtonSound : MonoBehaviour
{
	public float volume = 1f;
}

public class UISoundPlayer : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public delegate char Validator(string currentText, char nextChar);

	public UILabel label;
	public Validator validator;
	public KeyboardType type = KeyboardType.Default;
	public bool isPassword;
	public int maxChars;

	[SerializeField]
	string mValue = "";
	bool mSelected;

	// The typed text; setting it passes each character through the validator and maxChars, as typing does.
	public string value
	{
		get { return mValue; }
		set
		{
			string text = "";
			foreach (char c in value ?? "")
			{
				if (maxChars > 0 && text.Length >= maxChars)
				{
					break;
				}
				char ch = (validator != null) ? validator(text, c) : c;
				if (ch != 0)
				{
					text += ch;
				}
			}
			mValue = text;
			if (label != null)
			{
				label.password = isPassword;
				label.text = mValue;
			}
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			mSelected = value;
			UICamera.inputHasFocus = value;
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField]
	bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;
			if (checkSprite != null)
			{
				checkSprite.alpha = value ? 1f : 0f;
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}
}
