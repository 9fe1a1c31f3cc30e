/*
 * Bit flags that mark quest and event content, where each named bit can be combined with the
 * others.
 */
using System;
[Flags]
internal enum QuestContentState
{
	Non = 0,
	QuestAccept = 1,
	QuestComplete = 4,
	EventBond = 256,
	EventSub = 512,
	/// <summary>
	/// QuestAll combines the two quest bits into 5; All adds both event bits, giving 773.
	/// </summary>
	QuestAll = QuestContentState.QuestAccept | QuestContentState.QuestComplete,
	All = QuestContentState.QuestAccept | QuestContentState.QuestComplete | QuestContentState.EventBond | QuestContentState.EventSub
}
