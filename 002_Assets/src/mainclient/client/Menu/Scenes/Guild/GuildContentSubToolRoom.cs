/*
 * Guild sub-screen with no behaviour of its own: RunInit and RunEnd only wrap the base class
 * coroutines between start and end log lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubToolRoom : MenuContentSubBase
{
	internal override IEnumerator RunInit()
	{
		_Log.W("GuildContentSubToolRoom.RunInit() S");

		yield return StartCoroutine(base.RunInit());

		_Log.W("GuildContentSubToolRoom.RunInit() E");
	}

	internal override IEnumerator RunEnd()
	{
		_Log.W("GuildContentSubToolRoom.RunEnd() S");

		yield return StartCoroutine(base.RunEnd());

		_Log.W("GuildContentSubToolRoom.RunEnd() E");
	}
}
