using System.IO;
using UnityEngine;

/// <summary>Starts the game for a test as the player program does, on a fresh engine and data folder.</summary>
internal static class Game
{
	internal static void Start()
	{
		EngineLoop.Reset();
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Application.persistentDataPath = folder;
		PlayerScene.SetServerHost("127.0.0.1");
		PlayerScene.Load();
	}
}
