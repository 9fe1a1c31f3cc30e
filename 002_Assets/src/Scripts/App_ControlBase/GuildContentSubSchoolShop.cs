/*
 * Sets up a guild shop sub-screen whose init and end steps, as shown, only log and defer to the
 * base class, and it keeps no state of its own.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
class GuildContentSubSchoolShop : MenuContentSubBase{
	//==============================================================
	//Unity上で設定するもの

	//==============================================================
	//外部から設定されるもの

	//==============================================================
	//内部で生成するもの


	//==============================================================
	//Unity操作
	internal override IEnumerator RunInit () {
		_Log.W ("GuildContentSubSchoolShop.RunInit() S");
		yield return StartCoroutine (base.RunInit ());

		_Log.W ("GuildContentSubSchoolShop.RunInit() E");
	}
	internal override IEnumerator RunEnd () {
		_Log.W ("GuildContentSubSchoolShop.RunEnd() S");
		// Ending just waits for the base class to finish its own teardown.
		yield return StartCoroutine (base.RunEnd ());
		_Log.W ("GuildContentSubSchoolShop.RunEnd() E");
	}
}
