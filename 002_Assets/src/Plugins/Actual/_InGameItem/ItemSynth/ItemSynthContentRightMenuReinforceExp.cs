internal static class ItemSynthContentRightMenuReinforceExp
{
	/// <summary>素材選択 (自動選択あり)</summary>
	internal const int GroupId = 1;
	/// <summary>素材選択 (自動選択への切り替えなし)</summary>
	internal const int GroupIdDisableForceSwitch = 2;
}
