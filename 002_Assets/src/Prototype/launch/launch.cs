/*
 * Starts Partytrack once with id 1 and a key when the component starts.
 */
using UnityEngine;

public class launch : MonoBehaviour
{
	void Start ()
	{
		Partytrack.start(1, "YOUR_PARTYTRACK_APP_KEY");
	}

	void Update ()
	{
	
	}
}
