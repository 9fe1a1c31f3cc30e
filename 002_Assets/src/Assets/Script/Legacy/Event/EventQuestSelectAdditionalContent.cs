using UnityEngine;

internal sealed class EventQuestSelectAdditionalContent : AdditionalContentAdapterForNGUI
{
	[SerializeField]
	EventQuestSelectAdditionalContent mLeapStoryMenu = null;

	/// <summary>リープストーリーのメニュー.</summary>
	internal EventQuestSelectAdditionalContent leapStoryMenu { get { return mLeapStoryMenu; } }

	/// <summary>今開いているページ.</summary>
	internal string page { get; private set; }

	internal void PlayResident()
	{
		Resume("story");
	}

	internal void LeapPlayResident()
	{
		Resume("leap");
	}

	internal void ExplorationPlayResident()
	{
		Resume("exploration");
	}

	void Resume(string pageName)
	{
		page = pageName;
		LocalVisible = true;
	}
}
