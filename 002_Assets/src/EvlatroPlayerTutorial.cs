/*
 * Tutorial player that clears firstTouchMove when a move ends, but only once startTutorial is set.
 * MoveTo only passes through to the base.
 */
using UnityEngine;

[System.Serializable]
public sealed class EvlatroPlayerTutorial : EvlatroPlayer {
	[SerializeField]
	private TutorialOpenSpaceMessage01 touchMoveMessage;

	internal bool startTutorial;
	
	private bool firstTouchMove = true;
	
	public override void MoveTo(GameObject moveTarget, System.Action onComplete) {
		base.MoveTo(moveTarget, onComplete);
	}
	
	public override void MoveEnd() {
		if(this.startTutorial) {
			this.firstTouchMove = false;
		}
		base.MoveEnd();
	}
}
