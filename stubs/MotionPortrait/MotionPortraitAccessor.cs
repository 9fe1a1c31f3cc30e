// Stand-in for MotionPortraitAccessor, the MotionPortrait plug-in (moving character faces; native code, not rebuilt):
// keeps which faces were made and which is active, what it was told to play, and renders nothing.
using System.Collections.Generic;

public static class MotionPortraitAccessor
{
	public enum BLINK_TYPE
	{
		SINGLE,
		DOUBLE,
	}

	static readonly List<string> faces = new List<string>();
	static readonly Dictionary<int, string> animeFiles = new Dictionary<int, string>();

	public static bool isInitialized { get; private set; }
	public static string activeFace { get; private set; }
	public static int playingAnimeId { get; private set; }
	public static bool glass { get; private set; }
	public static bool blood { get; private set; }

	public static void Init()
	{
		isInitialized = true;
	}

	public static void Close()
	{
		faces.Clear();
		animeFiles.Clear();
		activeFace = null;
		isInitialized = false;
	}

	/// <summary>顔を作る. 返値は顔のキー (失敗時は空文字).</summary>
	public static string CreateFace(string faceDirectry)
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

	public static void ActivateFace(string key)
	{
		activeFace = key;
	}

	public static void ReleaseFace()
	{
		faces.Remove(activeFace);
		activeFace = null;
	}

	public static void CreateRenderTexture(int textureId, int width, int height)
	{
	}

	public static void ReleaseRenderTexture()
	{
	}

	public static void Draw()
	{
	}

	public static void LoadAnimeFiles(List<int> ids, List<string> ambs, List<string> animNames)
	{
		for (int i = 0; i < ids.Count; ++i)
		{
			animeFiles[ids[i]] = animNames[i];
		}
	}

	/// <summary>読んだアニメを再生する. 無い番号なら false.</summary>
	public static bool PlayAnimeFile(int animeId, int duration, bool isLoop)
	{
		if (!animeFiles.ContainsKey(animeId))
		{
			return false;
		}
		playingAnimeId = animeId;
		return true;
	}

	public static void LookAt(float x, float y, float weight)
	{
	}

	public static void Blink(BLINK_TYPE type, float speed)
	{
	}

	public static void Glass(bool on)
	{
		glass = on;
	}

	public static void Blood(bool on)
	{
		blood = on;
	}
}
