/*
 * Front for a left joystick button and its panel fade. It exposes the joystick's direction, drag
 * rate, control flag and anchor, and lets callers fade the panel or set its alpha directly.
 */
using UnityEngine;

internal sealed class EvlatroJoystic : MonoBehaviour {

	[SerializeField] [ImplAttribute] private JoystickButtonLeft mJoystic;
	[SerializeField] [ImplAttribute] private UIPanelAlphaFade mPanelAlphaFade;
	
	[SerializeField] [ImplAttribute] private UIAnchor mUIAnchor;
	
	internal JoystickButtonLeft joystic {
		get {
			return mJoystic;
		}
	}
	internal UIAnchor anchor {
		get {
			return mUIAnchor;
		}
	}
	
	internal float dragRate {
		get {
			return mJoystic.DragRate;
		}
	}
	internal Vector2 dir {
		get {
			return mJoystic.Dir;
		}
	}
	
	internal float alpha {
		get {
			return mPanelAlphaFade.alpha;
		}
		set {
			mPanelAlphaFade.alpha = value;
		}
	}
	
	/// <summary>
	/// Reads and writes the joystick's own flag, so changes show up wherever the joystick is used.
	/// </summary>
	internal bool isCtrl {
		get {
			return joystic.isCtrl;
		}
		set {
			joystic.isCtrl = value;
		}
	}
	
	internal void FadeIn() {
		
		mPanelAlphaFade.FadeIn();
		
	}
	
	internal void FadeOut() {

		mPanelAlphaFade.FadeOut();

	}
	
	// Update is called once per frame
	private void Update () {
	}
}
