/*
 * Fixed table of spawn positions keyed by map name. TestMapContent.OnRepos checks it before using
 * its fallback positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestMapSpawnPoint
{
	/// <summary>
	/// エリアマップの場合はSpawnManagerクラスを使ってください
	/// TestMapSpawnPointで指定した座標より、SpawnManagerで指定した座標が優先されます
	/// </summary>
	public static readonly Dictionary<string, Vector3> s_SpawnPointDictionary = new Dictionary<string, Vector3>
	{
		{ "Map_cho01_01", new Vector3(0f, 10f, 60f) },// 適当に合わせてます
		{ "Map名を入れてください", new Vector3(0f, 0f, 0f) },// 適当に合わせてます
	};
}
