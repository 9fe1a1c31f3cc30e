// Stand-in for UnityEngine rendering classes (Unity engine, not rebuilt): Renderer, MeshRenderer,
// SkinnedMeshRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Mesh, CombineInstance, Light.
// They keep their state and render nothing.
// Component settings are serialized fields ([field: SerializeField]) so that Instantiate copies them, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private Material[] materialList = new Material[0];

		[field: SerializeField]
		public bool enabled { get; set; } = true;

		[field: SerializeField]
		public bool useLightProbes { get; set; }

		// A renderer has at least one material (blank if the prefab's is missing).
		public Material material
		{
			get
			{
				Material[] list = materials;
				if (list.Length == 0)
				{
					materialList = new Material[] { new Material((Shader)null) };
					return materialList[0];
				}
				return list[0];
			}
			set
			{
				Material[] list = (materialList.Length == 0) ? new Material[1] : (Material[])materialList.Clone();
				list[0] = value;
				materialList = list;
			}
		}

		public Material[] materials
		{
			get
			{
				return (Material[])materialList.Clone();
			}
			set
			{
				materialList = (value == null) ? new Material[0] : (Material[])value.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];

		[field: SerializeField]
		public Transform rootBone { get; set; }

		[field: SerializeField]
		public Mesh sharedMesh { get; set; }
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// Every shader name is known to the stand-in: the same name gives the same shader.
		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private int renderQueueValue = -1;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = string.Empty;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueueValue = source.renderQueueValue;
			foreach (KeyValuePair<string, Color> pair in source.colors)
			{
				colors[pair.Key] = pair.Value;
			}
			foreach (KeyValuePair<string, Texture> pair in source.textures)
			{
				textures[pair.Key] = pair.Value;
			}
			foreach (KeyValuePair<string, float> pair in source.floats)
			{
				floats[pair.Key] = pair.Value;
			}
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public int renderQueue
		{
			get { return (renderQueueValue < 0) ? 2000 : renderQueueValue; }
			set { renderQueueValue = value; }
		}

		// The stand-in's shaders have every property.
		public bool HasProperty(string propertyName)
		{
			return true;
		}

		public Color GetColor(string propertyName)
		{
			Color value;
			return colors.TryGetValue(propertyName, out value) ? value : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			return textures.TryGetValue(propertyName, out value) ? value : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }

		public virtual int height { get; set; }

		// There is no graphics device: no native texture.
		public int GetNativeTextureID()
		{
			return 0;
		}
	}

	public class Texture2D : Texture
	{
		// the blank texture Resources.Load gives for missing art (Unity's has no such constructor)
		internal Texture2D()
			: this(2, 2)
		{
		}

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public int depth { get; set; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7
	}

	public class Mesh : Object
	{
		private int subMeshCountValue = 1;

		public int subMeshCount
		{
			get { return subMeshCountValue; }
			set { subMeshCountValue = value; }
		}

		// Keeps the count of the sub-meshes the combined mesh gets; there are no vertices to merge.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			subMeshCountValue = mergeSubMeshes ? 1 : combine.Length;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }

		public int subMeshIndex { get; set; }

		public Matrix4x4 transform { get; set; }
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public class Light : Behaviour
	{
		[field: SerializeField]
		public LightShadows shadows { get; set; }
	}
}
