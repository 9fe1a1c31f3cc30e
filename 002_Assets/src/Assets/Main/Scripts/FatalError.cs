/*
 * Handles fatal errors in one place. Check logs a formatted message, opens the quit dialog once
 * per run, then always throws FatalErrorException, so callers never continue past it. Report only
 * forwards to Check.
 */
using UnityEngine;

static partial class FatalError
{
	private static bool isDisplayed = false;

	internal static void Check ( ErrorCode errorCode, string message, string detail )
	{
		Check( errorCode, message, detail, null );
	}

	internal static void Check ( ErrorCode errorCode, string message, string detail, System.Exception inner )
	{
		// An inner exception that is already a FatalErrorException is rethrown unchanged. It is
		// not logged again, not wrapped again and opens no new dialog.
		if (inner is FatalErrorException) {
			Debug.LogWarning ("ignore FatalErrorException=" + inner);
			throw inner;
		}

		string text;
		// The numeric code comes first, for example "Error Code 12". With diagnostic logging on,
		// the enum name, the detail and the inner exception are also added.
		text = "Error Code " + (int)errorCode;

		if (GlobalDefinition.FE_PrepareDiagnosticLog)
		//--------------------------プログラマ用情報--------------------------
	   	{
			text = text + " [" + errorCode + "]";
		}

		text = text + "\n" + message;

		if (GlobalDefinition.FE_PrepareDiagnosticLog)
		//--------------------------プログラマ用情報--------------------------
		{
			text = text + "\n" + detail;
			text = text + "\n" + inner;
		}

		Debug.LogError (text);

		// This static flag stops a second dialog from opening for any later error in the same run.
		if (!isDisplayed) {
			isDisplayed = true;
			GameObject go = new GameObject ();
			go.AddComponent (typeof(QuiteDailog));
			var qd = go.GetComponent<QuiteDailog> ();
			qd.setUpQuiteDailog (text);
		}

		throw new FatalErrorException(text,inner);
	}

    internal static void Report(ErrorCode errorCode, string message, string detail)
    {
        Check(errorCode, message, detail);
    }
}
