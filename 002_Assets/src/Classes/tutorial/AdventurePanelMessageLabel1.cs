// Written from its callers (AdventurePanel): the first line of the talk window.
public sealed class AdventurePanelMessageLabel1 : AdventurePanelMessageLabel
{
}
