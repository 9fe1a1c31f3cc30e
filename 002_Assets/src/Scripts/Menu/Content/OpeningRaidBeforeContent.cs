using UnityEngine;

/// <summary>
/// OpeningRaidBeforeContent (missing from the first commit, written from its caller): the content the basic
/// tutorial opens before the opening battle (GameManager.GotoTutorial, steps Create … OpeningBattle). No caller
/// uses more than its type; its scene (prefab and art) is not in the project either, so it only opens.
/// </summary>
internal sealed class OpeningRaidBeforeContent : StandardContentAdapterForNGUI
{
}
