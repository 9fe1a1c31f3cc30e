// Written from its callers (AdventurePanel): the second line of the talk window.
public sealed class AdventurePanelMessageLabel2 : AdventurePanelMessageLabel
{
}
