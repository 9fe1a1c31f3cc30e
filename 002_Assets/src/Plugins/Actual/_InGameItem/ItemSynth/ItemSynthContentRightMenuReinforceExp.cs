// ItemSynthContentRightMenuReinforceExp (missing from the first commit, written from its caller
// ItemSynthContentSubReinforce): the right-menu groups of the experience reinforce's material select. Group 0 is the
// synth menu itself (ItemSynthContent's buttons); these groups carry no buttons of their own, so the right menu then
// shows only its back button.
internal static class ItemSynthContentRightMenuReinforceExp
{
	/// <summary>素材選択 (自動選択あり)</summary>
	internal const int GroupId = 1;
	/// <summary>素材選択 (自動選択への切り替えなし)</summary>
	internal const int GroupIdDisableForceSwitch = 2;
}
