/*
 * Sets up a guild ranking sub-screen that, as shown, only runs the base init and end steps and
 * stores the owning content as a GuildContent.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
class GuildContentSubRanking : MenuContentSubBase{
	//==============================================================
	//Unity上で設定するもの

	//==============================================================
	//外部から設定されるもの

	//==============================================================
	//内部で生成するもの
	GuildContent		contentGuild;

	//==============================================================
	//Unity操作
	internal override IEnumerator RunInit () {
		_Log.W ("GuildContentSubRanking.RunInit() S");
		yield return StartCoroutine (base.RunInit ());

		//参照を取得する
		contentGuild	= content as GuildContent;

		_Log.W ("GuildContentSubRanking.RunInit() E");
	}
	internal override IEnumerator RunEnd () {
		_Log.W ("GuildContentSubRanking.RunEnd() S");

		yield return StartCoroutine (base.RunEnd ());
		_Log.W ("GuildContentSubRanking.RunEnd() E");
	}


}
