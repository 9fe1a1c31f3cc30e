using System.Collections;

/// <summary>
/// HomeContent's missing half, written from its callers: ContentManager opens every content with Open. The home's
/// Open puts up the home menu (the field homeMenu, which Update, UpdateHomeGetHomeInfo and the bonus pop-ups use,
/// and OnFinalize removes), runs the opening poll (CheckPoling(true): home info, bonuses), moves the menu in
/// (_isOpend), then lets each bonus step that waits for the home to move in (WaitHomeMoveIn, WaitMainEvent) go on
/// until the bonus steps are done. The home's room (LoadMap) loads before the content shows; the user's avatar
/// (LoadAvatar, as a friend's visit reloads it) after the opening poll, with the home camera's own angle as its default;
/// the menu's camera control drives the home camera (as the tutorial home sets it). Back from a content the other menu
/// opened (GameManager.IsMenuToEachContent), the menu starts with the other menu (StartMenu).
/// </summary>
internal sealed partial class HomeContent
{
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));
		yield return StartCoroutine(LoadMap());
		defaultCameraAngle = homeCamera.transform.localEulerAngles;

		ContentManager.CallCompleted(onCompleted);

		HomeAdditionalContent.Create(this, (menu) => { homeMenu = menu; });
		while (homeMenu == null)
		{
			yield return null;
		}
		ContentManager.AddContent(homeMenu.gameObject);
		homeMenu.cameraController.Init(homeCamera);
		homeMenu.IsMenuToEachContentBefor = GameManager.IsMenuToEachContent;
		GameManager.IsMenuToEachContent = false;
		while (!homeMenu.isStart)
		{
			yield return null;
		}

		yield return StartCoroutine(CheckPoling(true));
		yield return StartCoroutine(LoadAvatar(false));

		homeMenu.StartMenu();
		while (!homeMenu.IsMoveEnd())
		{
			yield return null;
		}
		_isOpend = true;

		while (receiveBonusState != ReceiveBonusState.Standby)
		{
			if (receiveBonusState == ReceiveBonusState.WaitHomeMoveIn || receiveBonusState == ReceiveBonusState.WaitMainEvent)
			{
				receiveBonusState = ReceiveBonusState.Busy;
			}
			yield return null;
		}
	}
}
