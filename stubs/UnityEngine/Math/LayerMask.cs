// Stand-in for UnityEngine.LayerMask (Unity engine, not rebuilt): a 32-bit layer mask and the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers; the game's own layers are used by number (LayerDefinition), not by name.
		private static readonly string[] layerNames = new string[32]
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
		};

		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= layerNames.Length)
			{
				return string.Empty;
			}
			return layerNames[layer] ?? string.Empty;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < layerNames.Length; i++)
			{
				if (layerNames[i] != null && layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
