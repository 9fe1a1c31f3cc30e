using UnityEngine;

public class AdventureEffectWipe : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{	
	}

	internal void wipeIn()
	{
		iTween.MoveTo(gameObject, 
		              iTween.Hash("x", 1100f,
		            "islocal", true,
		            "time", 3f));
	}

	internal void wipeOut()
	{
		// Slides in from local x -1100 to the placed position over 3 seconds. wipeIn later moves
		// it out to x 1100.
		iTween.MoveFrom(gameObject, 
		                iTween.Hash("x", -1100f,
		            "islocal", true,
		            "time", 3f));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
