using UnityEngine;

/// <summary>
/// Fades in from fully transparent to the object's current alpha over 0.3 seconds.
/// </summary>
public class CoBloodModel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	internal void StartAnimation() 
	{
		iTween.FadeFrom(gameObject, iTween.Hash("alpha", 0, "time", 0.3f));
	}
}
