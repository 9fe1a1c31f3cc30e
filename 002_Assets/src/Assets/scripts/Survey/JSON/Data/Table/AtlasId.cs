/// <summary>
/// Identifies sprite atlases. Each named member carries a NameAttribute string equal to its own
/// identifier, and Non/None (0) means no atlas.
/// </summary>
[System.Reflection.ObfuscationAttribute(Exclude = true)]
internal enum AtlasId
{
	Non = 0,
	/// <summary>
	/// None aliases Non, so when 0 is turned into text either name may come out.
	/// </summary>
	None = Non,
	[NameAttribute("AbilityAtlas")]
	AbilityAtlas = 1,
	[NameAttribute("MissionSelectMap1AtlasL")]
	MissionSelectMap1AtlasL = 2,
	[NameAttribute("MissionSelectMap1AtlasR")]
	MissionSelectMap1AtlasR = 3,
	[NameAttribute("MissionSelectMap2AtlasL")]
	MissionSelectMap2AtlasL = 4,
	[NameAttribute("MissionSelectMap2AtlasR")]
	MissionSelectMap2AtlasR = 5,
	[NameAttribute("MissionAbilityInvokeUiAtlas")]
	MissionAbilityInvokeUiAtlas = 6,
	[NameAttribute("MissionTextUiAtlas")]
	MissionTextUiAtlas = 7,
	[NameAttribute("MissionUiAtlas")]
	MissionUiAtlas = 8,
	[NameAttribute("MissionTutorialUiAtlas")]
	MissionTutorialUiAtlas = 9
}
