/*
 * Shows an on-screen debug readout when GlobalDefinition.IsDebug is set. Each frame after the
 * player has started, Update builds an NGUI label with one line per input-related state. These
 * cover the menu mask colliders, the menu and controller cameras, the joystick, the player's move
 * and event flags, adventure playback and the side menu. They also cover any navigation content
 * found by name, multi-touch cameras and the player's RAIN actions. Each line is tagged blue or
 * red by its own rule. AddLog keeps a capped, newest-first log in a second label, and OnButton
 * toggles the panel.
 */
using UnityEngine;

public sealed class EvlatroDebugScreen : MonoBehaviour
{
	[SerializeField] EvlatroMenu                               parent;
	[SerializeField] EvlatroSideMenu                           parentSideMenu;
	[SerializeField] UICamera                                      menuCamera;
	[SerializeField] UICamera                                      controllerCamera;
	[SerializeField] Collider                                      controllerCollider;
	[SerializeField] GameObject                                    panel;
	[SerializeField] internal UILabel                              mLabel;
	[SerializeField] internal UILabel                              mLogLabel;
	[SerializeField] internal Collider                             mButton;
	
	internal void Update()
	{
		if (GlobalDefinition.IsDebug)
		{
			EvlatroContent pc = ContentManager.NowContent as EvlatroContent;
			// Nothing is drawn until the player reports isStart.
			if (!pc.player.isStart)	return;

			// Looks up navigation content by its instantiated name, trying the open-space variant
			// first and the classroom variant if that is absent; the first UICamera and Collider
			// under it supply the two flags.
			GameObject naviContent = GameObject.Find("NavigationAdditionalContent_OpenSpace(Clone)");
			if (naviContent == null)	naviContent = GameObject.Find("NavigationAdditionalContent_Classroom(Clone)");
			bool naviCameraEnable = false;
			bool naviColliderEnable = false;
			if (naviContent != null)
			{
				naviCameraEnable = naviContent.GetComponentInChildren<UICamera>().enabled;
				naviColliderEnable = naviContent.GetComponentInChildren<Collider>().enabled;
			}
			
			// The tags are NGUI hex color markup, and each line picks which value shows red: for
			// example, the mask colliders are red when enabled and the cameras are red when
			// disabled.
			string text = (parent.maskColliderEnable    ? "[ff0000]" : "[0000ff]") + "MenuMask:"           + parent.maskColliderEnable + "\n";
			text       += (parent.topMaskColliderEnable ? "[ff0000]" : "[0000ff]") + "MenuTopMask:"       + parent.topMaskColliderEnable + "\n";
			text       += (menuCamera.enabled           ? "[0000ff]" : "[ff0000]") + "MenuCamera:"        + menuCamera.enabled + "\n";
			text       += (controllerCamera.enabled     ? "[0000ff]" : "[ff0000]") + "controllerCamera:"  + controllerCamera.enabled + "\n";
			text       += (controllerCollider.enabled   ? "[0000ff]" : "[ff0000]") + "controllerCollider:"+ controllerCollider.enabled + "\n";
			text       += (pc.player.joystic.isCameraControll    ? "[0000ff]" : "[ff0000]") + "joysticCameraControll:"      + pc.player.joystic.isCameraControll + "\n";
			text       += (pc.player.isMove ? "[ff0000]" : "[0000ff]") + "player.isMove:"         + pc.player.isMove + "\n";
			text       += (pc.player.isEvent? "[ff0000]" : "[0000ff]") + ".player.isEvent:"       + pc.player.isEvent + "\n";
			text       += (AdventureManager.IsPlaying ? "[ff0000]" : "[0000ff]") + ".AdventureManager.IsPlaying:" + AdventureManager.IsPlaying + "\n";
			text       += (parent.joystic.isCtrl && parent.joystic.joystic.enabled ? "[0000ff]" : "[ff0000]") + ".joystic.isCtrl/enabled:" + parent.joystic.isCtrl+"/"+parent.joystic.joystic.enabled + "\n";
			text       += (pc.menuContent.menu.sideMenu.enabled && pc.menuContent.menu.sideMenu.gameObject.activeSelf ? "[0000ff]" : "[ff0000]") + " sideMenu.enable/active:" + pc.menuContent.menu.sideMenu.enabled+"/"+pc.menuContent.menu.sideMenu.gameObject.activeSelf + "\n";
			text       += (pc.player.joystic.debugNo == EvlatroPlayerJoystickMove.DebugNo.Normal ? "[0000ff]" : "[ff0000]") + "joysticDebugNo:"      + pc.player.joystic.debugNo + "\n";
			text       += (pc.player.joystic.debugCount <= 1 ? "[0000ff]" : "[ff0000]") + "joysticDebugCount:"      + pc.player.joystic.debugCount + "\n";
			
			if (naviContent != null)
			{
				text       += (naviCameraEnable ? "[0000ff]" : "[ff0000]") + "naviCamera:"        + naviCameraEnable + "\n";
				text       += (naviColliderEnable ? "[0000ff]" : "[ff0000]") + "naviCollider:"       + naviColliderEnable + "\n";
			}
			// A yellow warning is added when either UI camera allows multi-touch.
			if (menuCamera.allowMultiTouch || controllerCamera.allowMultiTouch)
			{
				text += "[ffff00]camera allowMultiTouch = true:\n";
			}
			
			RAINWatcher watcher = pc.player.gameObject.GetComponent<RAINWatcher>();
			if (watcher != null)
			{
				// An empty action list gets an orange warning; otherwise each action gets one
				// yellow line.
				if (watcher.actions.Count == 0)	text+= "[ff8800]RAIN No Action!!!\n";
				foreach (var n in watcher.actions)
				{
					text = text + "[ffff00]RAIN action " +  n.actionName + "\n";
				}
			}
			else
			{
				text = text + "[ff8800]RAIN watcher not Found!!!\n";
			}
			mLabel.text = text;
		}
	}

	internal void AddLog(string log)
	{
		// Always forwarded to EvlatroContent.Log; the label only updates in debug.
		EvlatroContent.Log(log);
		if (GlobalDefinition.IsDebug)
		{
			// Newest entries go first, and past 2000 characters the tail is cut, dropping the
			// oldest text. Example: a 2100-character log keeps its first 2000 characters.
			mLogLabel.text = log + mLogLabel.text;
			if (mLogLabel.text.Length > 2000) {
				mLogLabel.text = mLogLabel.text.Remove (2000);
			}
		}
	}

	internal void OnButton()
	{
		if (GlobalDefinition.IsDebug)
		{
			panel.SetActive(!panel.activeSelf);
		}
	}
}
