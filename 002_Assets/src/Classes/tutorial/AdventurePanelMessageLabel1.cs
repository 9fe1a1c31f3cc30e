public sealed class AdventurePanelMessageLabel1 : AdventurePanelMessageLabel
{
}
