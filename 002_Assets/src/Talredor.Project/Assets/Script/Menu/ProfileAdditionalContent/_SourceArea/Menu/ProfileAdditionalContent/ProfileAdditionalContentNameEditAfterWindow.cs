/*
 * Shows the result of a completed character name change: the current name from the user data, the
 * earlier name passed to ReqDispIn, and a note that includes the CHAR_NAME_CHANGE_IMPOSSIBLE_DAYS
 * constant. A mask is raised with the entry tween and removed when the exit tween ends. The OK
 * button coroutine locks menu input while it closes the window.
 */
using UnityEngine;
using System.Collections;

public class ProfileAdditionalContentNameEditAfterWindow : MonoBehaviour
{
	[SerializeField]
	private MenuTween menuTweenDialog;
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private UILabel labelBeforeName;
	[SerializeField]
	private UILabel labelDescription;
	[SerializeField]
	private GameObject objectMask;
	
	// Use this for initialization
	void Start ()
	{
		this.labelDescription.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_AFTER_03", Database<GameConstantDatabase, GameConstantData>.Get("CHAR_NAME_CHANGE_IMPOSSIBLE_DAYS").IntValue);
	} // Start()
	
	// Update is called once per frame
	void Update ()
	{		
	} // Update()
		
	internal void ReqDispIn(string beforeName)
	{
		// Read when the window is shown rather than in Start, so the label uses the value current
		// at that moment.
		this.labelName.text = GameManager.UserData.Value.char_name;
		this.labelBeforeName.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_AFTER_02", beforeName);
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
		
		menuContent.RetControl ();
	} // OnClickButton1()
}
