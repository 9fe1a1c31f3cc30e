// Stand-in for the MotionPortrait native plug-in accessor (moving character faces; native code, not rebuilt):
// keeps which faces were made and which is active, what it was told to play, and renders nothing.
using System.Collections.Generic;

internal static class MotionPortraitAccessor
{
	internal enum BLINK_TYPE
	{
		SINGLE,
		DOUBLE,
	}

	static readonly List<string> faces = new List<string>();
	static readonly Dictionary<int, string> animeFiles = new Dictionary<int, string>();

	internal static bool isInitialized { get; private set; }
	internal static string activeFace { get; private set; }
	internal static int playingAnimeId { get; private set; }
	internal static bool glass { get; private set; }
	internal static bool blood { get; private set; }

	internal static void Init()
	{
		isInitialized = true;
	}

	internal static void Close()
	{
		faces.Clear();
		animeFiles.Clear();
		activeFace = null;
		isInitialized = false;
	}

	/// <summary>顔を作る. 返値は顔のキー (失敗時は空文字).</summary>
	internal static string CreateFace(string faceDirectry)
	{
		if (string.IsNullOrEmpty(faceDirectry))
		{
			return string.Empty;
		}
		if (!faces.Contains(faceDirectry))
		{
			faces.Add(faceDirectry);
		}
		return faceDirectry;
	}

	internal static void ActivateFace(string key)
	{
		activeFace = key;
	}

	internal static void ReleaseFace()
	{
		faces.Remove(activeFace);
		activeFace = null;
	}

	internal static void CreateRenderTexture(int textureId, int width, int height)
	{
	}

	internal static void ReleaseRenderTexture()
	{
	}

	internal static void Draw()
	{
	}

	internal static void LoadAnimeFiles(List<int> ids, List<string> ambs, List<string> animNames)
	{
		for (int i = 0; i < ids.Count; ++i)
		{
			animeFiles[ids[i]] = animNames[i];
		}
	}

	/// <summary>読んだアニメを再生する. 無い番号なら false.</summary>
	internal static bool PlayAnimeFile(int animeId, int duration, bool isLoop)
	{
		if (!animeFiles.ContainsKey(animeId))
		{
			return false;
		}
		playingAnimeId = animeId;
		return true;
	}

	internal static void LookAt(float x, float y, float weight)
	{
	}

	internal static void Blink(BLINK_TYPE type, float speed)
	{
	}

	internal static void Glass(bool on)
	{
		glass = on;
	}

	internal static void Blood(bool on)
	{
		blood = on;
	}
}
