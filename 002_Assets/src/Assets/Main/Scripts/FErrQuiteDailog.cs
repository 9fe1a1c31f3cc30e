/*
 * Keeps a persistent object that shows a fatal-error dialog, then quits the application once the
 * dialog reports a number. setUpQuiteDailog adds a quit notice, opens the dialog and starts a
 * polling coroutine.
 */
using UnityEngine;
using System.Collections;

class QuiteDailog : MonoBehaviour
{
	void Awake ()
	{
    	DontDestroyOnLoad( this );
		Debug.Log ("QuiteDailog#Awake");
	}

	void OnApplicationQuit ()
	{
		Debug.Log ("QuiteDailog#OnApplicationQuit");
		Destroy (gameObject);
	}

	public void setUpQuiteDailog (string message)
	{
		string title = "FATAL ERROR";
		string tapinfo = "Quit the application.";
		message = message + "\n\n" + tapinfo;
		ProgressUtility.startDialog (title, message);

		Debug.Log ("QuiteDailog#setUpQuiteDailog start");
		// The coroutine is started by its name, so renaming AlertCloseTest would silently break
		// the quit step.
		StartCoroutine ("AlertCloseTest");
		Debug.Log ("QuiteDailog#setUpQuiteDailog end");
	}

	private IEnumerator AlertCloseTest ()
	{
		int dialogNo = -1;

		// Polls every 0.05 s. A dialog number of zero or more triggers Application.Quit.
		while (true) {
			if (dialogNo >= 0) {
				Debug.Log ("QuiteDailog#AlertCloseTest#quit call");
				Application.Quit ();
				yield break;
			} else {
				dialogNo = ProgressUtility.GetDialogNo ();
				yield return new WaitForSeconds (0.05f);
			}
		}
	}
}
