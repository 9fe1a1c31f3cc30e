/*
 * Open-space tutorial variant whose end step only runs the base end step.
 */
using UnityEngine;

/// <summary>
/// 青空授業用のメソッドを処理するためのスクリプト
/// </summary>
internal class EvlatroAdventureStarterTutorialOpenspace : EvlatroAdventureStarter
{
	protected override void OnEndAdventure()
	{
		base.OnEndAdventure();
	}
}
