// Stand-in for UnityEngine.Screen, Resolution, Handheld and iPhoneGeneration (Unity engine, not rebuilt):
// a fixed 960x640 screen; movies are not played.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width
		{
			get { return 960; }
		}

		public static int height
		{
			get { return 640; }
		}

		public static float dpi
		{
			get { return 326f; }
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution resolution = new Resolution();
				resolution.width = width;
				resolution.height = height;
				resolution.refreshRate = 60;
				return resolution;
			}
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		None,
		AspectFit,
		AspectFill,
		Fill
	}

	public static class Handheld
	{
		// No movie is played; Unity answers false when it cannot play the file.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return false;
		}
	}

	public enum iPhoneGeneration
	{
		Unknown,
		iPadAir1,
		iPadMini2Gen
	}
}
