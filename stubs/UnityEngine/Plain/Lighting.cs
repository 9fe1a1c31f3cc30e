// Stand-in for UnityEngine.RenderSettings, LightmapSettings, LightmapData, LightProbes, Graphics and
// StaticBatchingUtility (Unity engine, not rebuilt): scene render settings are kept, nothing is drawn or batched.
namespace UnityEngine
{
	public enum FogMode
	{
		Linear = 1,
		Exponential,
		ExponentialSquared
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

		public static Color fogColor { get; set; }

		public static float fogDensity { get; set; }

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;

		public static Color ambientLight { get; set; }
	}

	public enum LightmapsMode
	{
		Single,
		Dual,
		Directional
	}

	public enum ColorSpace
	{
		Uninitialized = -1,
		Gamma,
		Linear
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }

		public Texture2D lightmapNear { get; set; }
	}

	public sealed class LightProbes : Object
	{
	}

	public static class LightmapSettings
	{
		// never null, as Unity's
		private static LightmapData[] lightmapDatas = new LightmapData[0];
		public static LightmapData[] lightmaps
		{
			get { return lightmapDatas; }
			set { lightmapDatas = value ?? new LightmapData[0]; }
		}

		public static LightmapsMode lightmapsMode { get; set; }

		public static LightProbes lightProbes { get; set; }

		public static ColorSpace bakedColorSpace { get; set; }
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
		{
		}
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
		{
		}
	}
}
