using System.Collections;

/// <summary>
/// HomeContent's missing half, written from its callers: ContentManager opens every content with Open. The home's
/// Open puts up the home menu (the field homeMenu, which Update, UpdateHomeGetHomeInfo and the bonus pop-ups use,
/// and OnFinalize removes), runs the opening poll (CheckPoling(true): home info, bonuses), moves the menu in
/// (_isOpend), then lets each bonus step that waits for the home to move in (WaitHomeMoveIn, WaitMainEvent) go on
/// until the bonus steps are done.
/// </summary>
internal sealed partial class HomeContent
{
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));

		ContentManager.CallCompleted(onCompleted);

		HomeAdditionalContent.Create(this, (menu) => { homeMenu = menu; });
		while (homeMenu == null)
		{
			yield return null;
		}
		ContentManager.AddContent(homeMenu.gameObject);
		while (!homeMenu.isStart)
		{
			yield return null;
		}

		yield return StartCoroutine(CheckPoling(true));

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
