/*
 * Classroom tutorial variant that calls the content's AdvEnd before running the base end step.
 */
using UnityEngine;

internal class EvlatroAdventureStarterTutorialClassroom : EvlatroAdventureStarter
{
	[SerializeField] internal TutorialClassroomContent content;

	protected override void OnEndAdventure()
	{
		content.AdvEnd();
		base.OnEndAdventure();
	}
}
