public sealed class AdventurePanelMessageLabel2 : AdventurePanelMessageLabel
{
}
