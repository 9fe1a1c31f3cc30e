using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the game as the Unity player would, from its first scene, and takes commands one a line:
/// tap &lt;object&gt; &lt;handler&gt; | tap &lt;object&gt; | press &lt;object&gt; | release &lt;object&gt; | type &lt;object&gt; &lt;text&gt; | wait &lt;seconds&gt; | show | quit.
/// (tap with one word: the pointer down on the object for a frame, then up; press/release: down, held, then up, the object told OnPress;
/// drag: down on the object, moved x, y screen pixels, up, the object told OnPress and OnDrag.)
/// Option --server-host HOST (or GAME_SERVER_HOST) points the game's server at a host; 127.0.0.1 by default.
/// </summary>
internal static class Program
{
	private static int Main(string[] args)
	{
		string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server-host")
			{
				host = args[i + 1];
			}
		}
		PlayerScene.SetServerHost(host);

		PlayerScene.Load();
		EngineLoop.Run(3f);

		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			switch (words[0])
			{
				case "tap" when words.Length >= 3:
					// (an object's name may hold spaces: the handler is the last word)
					string name = string.Join(" ", words, 1, words.Length - 2);
					if (!PlayerScene.Tap(name, words[words.Length - 1]))
					{
						Console.WriteLine("no such object or handler: " + name + " " + words[words.Length - 1]);
					}
					EngineLoop.Run(0.5f);
					break;
				case "tap" when words.Length == 2:
				case "press" when words.Length == 2:
				case "release" when words.Length == 2:
					if (!PlayerScene.Pointer(words[0] != "release", words[1]))
					{
						Console.WriteLine("no such object: " + words[1]);
					}
					else if (words[0] != "tap" && !PlayerScene.Disabled(PlayerScene.FindActive(words[1])))
					{
						// (what NGUI's camera sends the pressed widget: OnPress(true), and OnPress(false) when it is let go)
						PlayerScene.FindActive(words[1]).SendMessage("OnPress", words[0] == "press", SendMessageOptions.DontRequireReceiver);
					}
					EngineLoop.Step();
					if (words[0] == "tap")
					{
						PlayerScene.Pointer(false, words[1]);
						EngineLoop.Step();
					}
					EngineLoop.Run(0.5f);
					break;
				case "drag" when words.Length >= 4:
					// (the object's name may hold spaces: the move, x and y in screen pixels, is the last two words)
					string dragged = string.Join(" ", words, 1, words.Length - 3);
					if (!PlayerScene.Drag(dragged, new Vector2(float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture))))
					{
						Console.WriteLine("no such object: " + dragged);
					}
					EngineLoop.Run(0.5f);
					break;
				case "type" when words.Length >= 3:
					// (an object's name may hold spaces: the first words that name an object)
					int k = 1;
					while (k < words.Length - 2 && PlayerScene.FindActive(string.Join(" ", words, 1, k)) == null)
					{
						k++;
					}
					string box = string.Join(" ", words, 1, k);
					if (!PlayerScene.Type(box, line.Trim().Substring(line.Trim().IndexOf(box, words[0].Length) + box.Length).Trim()))
					{
						Console.WriteLine("no such object with an input: " + box);
					}
					EngineLoop.Run(0.5f);
					break;
				case "wait" when words.Length == 2:
					EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "show":
					Console.Write(PlayerScene.Show());
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: tap <object> <handler> | tap <object> | press <object> | release <object> | drag <object> <x> <y> | type <object> <text> | wait <seconds> | show | quit");
					break;
			}
		}
		return 0;
	}
}
