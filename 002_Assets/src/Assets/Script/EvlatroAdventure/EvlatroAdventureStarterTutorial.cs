/*
 * Tutorial variant whose end step only runs the base end step.
 */
using UnityEngine;

/// <summary>
/// チュートリアル用のメソッドを処理するためのスクリプト
/// </summary>
internal class EvlatroAdventureStarterTutorial : EvlatroAdventureStarter
{
	protected override void OnEndAdventure()
	{
		base.OnEndAdventure();
	}
}
