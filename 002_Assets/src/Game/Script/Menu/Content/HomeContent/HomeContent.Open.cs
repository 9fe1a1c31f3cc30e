using System.Collections;

internal sealed partial class HomeContent
{
	/// <summary>開く(ホームメニューを出し、ポーリング後にアバターを読み込む)</summary>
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
