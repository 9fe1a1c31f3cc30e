using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>Starts the game for a test as the player program does, on a fresh engine and data folder.</summary>
internal static class Game
{
	internal static void Start()
	{
		EngineLoop.Reset();
		// the game's statics outlive the reset: the item records a menu of the last test cached, and their caching, went with its scene
		MenuRecordItem.ListCacheUsed.Clear();
		MenuRecordItem.ListCacheUnused.Clear();
		foreach (string field in new[] { "contentCacheCreating", "coroutineCreateCache" })
		{
			typeof(MenuRecordItem).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Application.persistentDataPath = folder;
		PlayerScene.SetServerHost("127.0.0.1");
		PlayerScene.Load();
	}
}
