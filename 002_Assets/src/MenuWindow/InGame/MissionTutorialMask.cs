/*
 * A full-screen mask that records a tap; OnClick sets the flag, and the tutorial manager reads it
 * and clears it.
 */
using UnityEngine;

/// <summary>
/// ミッションチュートリアル用マスク（全面覆う透過マスク）.
/// </summary>
sealed class MissionTutorialMask : MonoBehaviour 
{
	internal bool isTutorialTap = false;

	private void Awake()
	{
	}

	/////////////////////////////////////////////////////////////////////
	internal void TutorialTapReset()
	{
		isTutorialTap = false;
	}

	/////////////////////////////////////////////////////////////////////
	private void OnClick()
	{
		if (isTutorialTap != true)
		{
			isTutorialTap =  true;
		}
	}
}
