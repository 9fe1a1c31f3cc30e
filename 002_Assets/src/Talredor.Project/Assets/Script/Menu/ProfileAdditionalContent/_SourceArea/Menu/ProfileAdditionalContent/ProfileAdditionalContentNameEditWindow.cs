/*
 * Shows a notice before a character name change, with the current name and a description that
 * includes the CHAR_NAME_CHANGE_IMPOSSIBLE_DAYS constant. OK plays the exit tween, waits for it to
 * finish, then sets up ProfileAdditionalContentInputWindow for Type.Name with the current name and
 * starts its entry. X only closes the window. Each button coroutine locks menu input while it runs
 * and returns it at the end.
 */
using UnityEngine;
using System.Collections;

public class ProfileAdditionalContentNameEditWindow : MonoBehaviour
{
	[SerializeField]
	private MenuTween menuTweenDialog;
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private UILabel labelDescription1;
	[SerializeField]
	private UILabel labelDescription2;
	[SerializeField]
	private ProfileAdditionalContentInputWindow inputWindow;
	[SerializeField]
	private GameObject objectMask;

	// Use this for initialization
	void Start ()
	{
		this.labelDescription1.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_INFO_01");
		this.labelDescription2.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_INFO_02", Database<GameConstantDatabase, GameConstantData>.Get("CHAR_NAME_CHANGE_IMPOSSIBLE_DAYS").IntValue);
	} // Start()

	// Update is called once per frame
	void Update () 
	{		
	} // Update()

	internal void ReqDispIn()
	{
		this.labelName.text = GameManager.UserData.Value.char_name;
		// The mask is removed by OnMenuTweenEndOut once the exit tween finishes.
		this.objectMask.SetActive (true);
		this.menuTweenDialog.ReqDispIn ();
	} // ReqDispIn()
	
	internal void ReqDispOut()
	{
		this.menuTweenDialog.ReqDispOut ();
	} // DispOut()

	internal bool IsDispInEnd()
	{
		return this.menuTweenDialog.IsDispInEnd ();
	} // IsDispInEnd()

	internal bool IsDispOutEnd()
	{
		return this.menuTweenDialog.IsDispOutEnd ();
	} // IsDispInEnd()

	private void OnMenuTweenEndIn(GameObject obj)
	{
	}
	private void OnMenuTweenEndOut(GameObject obj)
	{
		this.objectMask.SetActive (false);
	}

	// "O"ボタン
	internal IEnumerator OnClickButton1()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		menuContent.SetControl (false);
		
		// 退場アニメ
		ReqDispOut();
		while (!IsDispOutEnd ()) {
			yield return 0;
		}

		//名前変更の入力画面を開く
		this.inputWindow.Setup(ProfileAdditionalContentInputWindow.Type.Name, GameManager.UserData.Value.char_name);
		this.inputWindow.ReqDispIn ();

		menuContent.RetControl ();
	} // OnClickButton1()
	
	// "X"ボタン
	internal IEnumerator OnClickButton2()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		menuContent.SetControl (false);
		
		// 退場アニメ
		ReqDispOut();
		while (!IsDispOutEnd ()) {
			yield return 0;
		}
		
		menuContent.RetControl ();
	} // OnClickButton2()
}
