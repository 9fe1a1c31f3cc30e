/*
 * Lets the player pick a class on a drum picker and send the choice. RunInit fetches class history
 * if it has not yet been received, builds the picker set to the user's current class, and loads
 * the old class sprite. Confirming the picker waits for the scroll to stop, loads the chosen class
 * sprite and enters Check. Going next from Check starts SendChangeClass and enters CheckOut; when
 * that scene's tween ends, it waits for the reply and then raises the close event. Buttons are
 * disabled on every scene change except SelectClass, and OnTweenEnd re-enables them outside
 * CheckOut.
 */
using static Dialog;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Message;

[System.Serializable]
class ClassSelect : MonoBehaviour, IMenuDisp
{
	[SerializeField]MenuTween checkWindowTween;
	[SerializeField]GameObject checkWindowMask;
	[SerializeField]GameObject dramPickerParent;
	[SerializeField]UISprite OldClass;
	[SerializeField]UISprite NewClass;

	internal delegate void CloseButtonCallBack();

	internal event CloseButtonCallBack closeButtonCallBack;

	/// <summary>
	/// OnEventNextScene steps through these scenes in order; Num only marks the end.
	/// </summary>
	enum SceneIndex
	{
		SelectClass = 0,
		Check,
		CheckOut,
		CheckCancel,
		Num
	};

	SceneIndex sceneIndex;
	DrumPickerDialog drumPicker;

	internal SchoolClass limitClassId = SchoolClass.Class12;

	/// <summary>
	/// Set to false when the change request starts and true once it completes;
	/// CloseEventWaitMessage polls it.
	/// </summary>
	bool isMessageEnd;

	internal static readonly string PREFAB_NAME = "Menu/Common/ClassResult/ClassSelect";

	internal static ClassSelect Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<ClassSelect>(parent, PREFAB_NAME);
	}

	internal IEnumerator RunInit()
	{
		Debug.Log("ClassSelect.RunInit() S");

		// クラスリザルトが未取得だったら取得しなおす。
		if (GameManager.ReceiveClassIdFlag == false)
		{
			MessageUserGetUserClassHistory msg = new MessageUserGetUserClassHistory(null);
			this.gameObject.SetActive(true);
			yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Exit));
		}

		SchoolClass oldClass = GameManager.LastReceiveClassId;
		drumPicker = MenuUtility.CreateFromPrefab<DrumPickerDialog>(
			dramPickerParent.gameObject, "Menu/Common/DrumPicker/DrumPickerDialog");
		drumPicker.gameObject.SetActive(true);
		drumPicker.Init(
			dramPickerParent.gameObject, DrumPickerDialog.Type.SelectClass, GameManager.UserData.Value.class_id);
		MenuUtility.ChangeSpriteTexture(this.OldClass, "Class" + (int)oldClass);

		Debug.Log("ClassSelect.RunInit() E");
	}

	internal IEnumerator RunEnd()
	{
		yield break;
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("ClassSelect.ReqDisp() S in:" + blIn);
		if (blIn == true)
		{
			ChangeScene(SceneIndex.SelectClass);
		}
		Debug.Log("ClassSelect.ReqDisp() E");
	}

	public void ReqDispIn()
	{
		ReqDisp(true, 0.0f);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(false, 0.0f);
	}

	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	public bool IsDispInEnd()
	{
		return false;
	}

	public bool IsDispOutEnd()
	{
		return false;
	}

	void ChangeScene(SceneIndex index)
	{
		sceneIndex = index;

		if (sceneIndex == SceneIndex.SelectClass)
		{
			drumPicker.ReqDispIn();
			checkWindowMask.SetActive(false);
		}
		else if (sceneIndex == SceneIndex.Check)
		{
			checkWindowTween.ReqDispIn();
			checkWindowMask.SetActive(true);
		}
		else if (sceneIndex == SceneIndex.CheckCancel)
		{
			checkWindowTween.ReqDispOut();
			checkWindowMask.SetActive(false);
		}
		else if (sceneIndex == SceneIndex.CheckOut)
		{
			drumPicker.ReqDispOut();
			checkWindowTween.ReqDispOut();
			checkWindowMask.SetActive(false);
		}
		
		// In every scene other than SelectClass, all colliders except masks are disabled, so input
		// waits for OnTweenEnd.
		if (sceneIndex != SceneIndex.SelectClass)
		{
			BoxCollider[] buttons = base.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider button in buttons)
			{
				if (button.gameObject.name.IndexOf("Mask") >= 0)
				{
					continue;
				}
				button.enabled = false;
			}
		}
	}

	internal IEnumerator SendChangeClass()
	{
		// StartCoroutine runs this up to its first yield right away. So the flag is already false
		// when OnEventNextScene moves to CheckOut.
		isMessageEnd = false;
		int val = drumPicker.GetNowValue();
		// Records, before sending, whether the chosen value equals the user's current class.
		GameManager.SelectMaxClassFlag = (val == (int)GameManager.UserData.Value.class_id);

		MessageUserChangeClass msg = new MessageUserChangeClass(val, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Exit));

		isMessageEnd = true;
	}

	internal IEnumerator CloseEventWaitMessage()
	{
		// Checks once per frame; if the request never finishes, the close event is never raised.
		while (!isMessageEnd)
		{
			yield return null;
		}

		if (closeButtonCallBack != null)
		{
			closeButtonCallBack();
		}
	}

	internal void OnClickDrumPickerDialogButton1()
	{
		StartCoroutine(OnClickDrumPickerDialogButton1_());
	}

	internal IEnumerator OnClickDrumPickerDialogButton1_()
	{
		BoxCollider[] buttons = base.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons)
		{
			if (button.gameObject.name.IndexOf("Mask") >= 0)
			{
				continue;
			}
			button.enabled = false;
		}

		// Waits until the picker's drag momentum reaches zero, then another half second, so the
		// value read below is the one the drum settled on.
		UIDraggablePanel drag = drumPicker.gameObject.GetComponentInChildren<UIDraggablePanel>();
		while (0.0f < drag.currentMomentum.magnitude)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);

		int val = drumPicker.GetNowValue();
		MenuUtility.ChangeSpriteTexture(this.NewClass, "Class" + val);

		// Only the picker's colliders are re-enabled here. Changing to Check right after disables
		// colliders again until that scene's tween ends.
		buttons = drumPicker.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons)
		{
			if (button.gameObject.name.IndexOf("Mask") >= 0)
			{
				continue;
			}
			button.enabled = true;
		}

		OnEventNextScene();
	}

	public void OnEventNextScene()
	{
		Debug.Log("ClassSelect.OnEventNextScene() S");
		if (sceneIndex == SceneIndex.Check)
		{
			// 送信。
			StartCoroutine(SendChangeClass());
		}

		// Steps SelectClass to Check, Check to CheckOut, and CheckOut to CheckCancel. From
		// CheckCancel, 3 + 1 equals Num (4), so it goes back to Check.
		if (sceneIndex + 1 < SceneIndex.Num)
		{
			ChangeScene((SceneIndex)(sceneIndex + 1));
		}
		else
		{
			ChangeScene(SceneIndex.Check);
		}
		Debug.Log("ClassSelect.OnEventNextScene() E");
	}

	public void OnEventBackScene()
	{
		// Closes the check window without sending; the picker stays shown because only CheckOut
		// hides it.
		ChangeScene(SceneIndex.CheckCancel);
	}

	public void OnTweenEnd()
	{
		// In CheckOut, the end of the tween waits for the change request and then closes. In any
		// other scene, all non-mask colliders are re-enabled.
		if (sceneIndex == SceneIndex.CheckOut)
		{
			StartCoroutine(CloseEventWaitMessage());
		}
		else
		{
			BoxCollider[] buttons = base.gameObject.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider button in buttons)
			{
				if (button.gameObject.name.IndexOf("Mask") >= 0)
				{
					continue;
				}
				button.enabled = true;
			}
		}
	}
}
