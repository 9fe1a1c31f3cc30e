/*
 * Hosts the map menu for HomeAdditionalContent. Init creates an EvlatroMapMenu through the
 * parent's coroutine runner, and runs a navigation step when the stored tutorial state is not -1,
 * saving -1 afterwards. OnMove turns on the parent's mask collider, waits until the map exists,
 * fades it in, then turns the mask off.
 */
using UnityEngine;
using System.Collections;

internal class HomeContentMapMenu : MonoBehaviour
{
	private HomeAdditionalContent mgr = null;

	private EvlatroMapMenu mapMenu = null;

	internal void Init(HomeAdditionalContent parentMenu)
	{
		mgr = parentMenu;

		// The null check keeps a repeated Init from creating a second map.
		if (mapMenu == null) {
			mgr.StartCoroutine(EvlatroMapMenu.Create(mgr, gameObject, (obj) => {
					mapMenu = obj;
					mapMenu.Init(mgr);
					
					int state = GameManager.GetTutorialState(TutorialType.Home_MapMenu);
					if (state != -1) {
						mgr.StartCoroutine(TutorialInit());
					}
				}));
		}
	}

	private IEnumerator TutorialInit()
	{
		mapMenu.SetTutorialStateTapObjOnly(typeof(ClassroomContent).Name);
		yield return mgr.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_HOME_NAVI_TEXT_EVLATRO_MAP"));
		mapMenu.SetTutorialStateTapObjOnly(null);

		GameManager.SaveTutorialState(TutorialType.Home_MapMenu, -1, null);
	}

	internal void OnMove(bool dispIn)
	{
		mgr.mMaskCollider.enabled = true;
		StartCoroutine(OnMoveCoroutine());
	}

	private IEnumerator OnMoveCoroutine()
	{
		while (mapMenu == null) {
			yield return null;
		}

		mapMenu.GetComponent<UIPanel>().depth = 0;
		mapMenu.FadeIn();
		if (GameManager.CheckFinisTerraceBlockade() == true) {
			mapMenu.SetTerraceState(false);
		}

		mgr.mMaskCollider.enabled = false;
	}

	private void EndMove(GameObject obj)
	{
		mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);
	}

	private void OnButtonDefault(GameObject sender)
	{
	}
}
