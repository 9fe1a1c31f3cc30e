/*
 * Holds a map's baked lighting and fog as serialized data and pushes it into Unity's global
 * LightmapSettings and RenderSettings. Save captures the current global values plus the lightmap
 * texture paths. Setup clears what is active, applies probes, ambient colour and fog, and on
 * non-low quality loads each lightmap texture pair through LoadAsset before assigning the
 * lightmaps array. Clear unloads the textures of the applied lightmaps and turns fog off, and
 * SettingClear drops the serialized references. Quality counts as high only when save data exists
 * and is not Low.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LightmapSetter : MonoBehaviour
{
	[SerializeField]
	private LightmapSetter.LightmapDataPath[] lightmapPaths;

	/// <summary>
	/// Filled by CreateLightmapDatas from lightmapPaths, index for index; on low quality it is
	/// applied exactly as serialized.
	/// </summary>
	[SerializeField]
	private LightmapData[] lightmaps;

	[SerializeField]
	private LightProbes lightProbes;

	[SerializeField]
	private LightmapsMode lightmapsMode;

	[SerializeField]
	private ColorSpace bakedColorSpace;

	[SerializeField]
	public Color ambientLight;

	/// <summary>
	/// Used instead of ambientLight on low quality or without save data; Save never overwrites it.
	/// </summary>
	[SerializeField]
	public Color ambientLightLow = Color.white;

	[SerializeField]
	private bool fog;

	[SerializeField]
	private FogMode fogMode;

	[SerializeField]
	private Color fogColor;

	[SerializeField]
	private float fogDensity;

	[SerializeField]
	private float fogStartDistance;

	[SerializeField]
	private float fogEndDistance;

	/// <summary>
	/// Null becomes an empty array, so CreateLightmapDatas then sees a count of zero and loads
	/// nothing.
	/// </summary>
	public LightmapSetter.LightmapDataPath[] LightmapPaths
	{
		get
		{
			if (this.lightmapPaths == null)
			{
				this.lightmapPaths = new LightmapSetter.LightmapDataPath[0];
			}
			return this.lightmapPaths;
		}
	}

	public LightmapData[] LightMaps
	{
		get
		{
			if (this.lightmaps == null)
			{
				this.lightmaps = new LightmapData[0];
			}
			return this.lightmaps;
		}
	}

	public LightProbes LightProbesObject
	{
		get
		{
			return this.lightProbes;
		}
	}

	public bool __fog
	{
		get
		{
			return this.fog;
		}
		set
		{
			this.fog = value;
		}
	}

	public FogMode __fogMode
	{
		get
		{
			return this.fogMode;
		}
		set
		{
			this.fogMode = value;
		}
	}

	public Color __fogColor
	{
		get
		{
			return this.fogColor;
		}
		set
		{
			this.fogColor = value;
		}
	}

	public float __fogDensity
	{
		get
		{
			return this.fogDensity;
		}
		set
		{
			this.fogDensity = value;
		}
	}

	public float __fogStartDistance
	{
		get
		{
			return this.fogStartDistance;
		}
		set
		{
			this.fogStartDistance = value;
		}
	}

	public float __fogEndDistance
	{
		get
		{
			return this.fogEndDistance;
		}
		set
		{
			this.fogEndDistance = value;
		}
	}
	
	public IEnumerator Setup()
	{
		// Clear runs first so the previous map's lightmap textures are unloaded before new ones
		// load; the following yield defers the rest by one frame.
		Clear();
		
		yield return null;
		
		bool isHight = (SaveDataManager.SaveData != null) && (SaveDataManager.SaveData.graphicsQuality != GraphicsQuality.Low);
		
		if ( isHight )
		{
			LightmapSettings.lightProbes = lightProbes;
		}
		else
		{
			LightmapSettings.lightProbes = null;
		}
		
		LightmapSettings.lightmapsMode = lightmapsMode;
		LightmapSettings.bakedColorSpace = bakedColorSpace;

		if ( isHight )
		{
			RenderSettings.ambientLight = ambientLight;
		}
		else
		{
			RenderSettings.ambientLight = ambientLightLow;
		}

		RenderSettings.fog = fog;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;

		// Textures load only on high quality; on low quality the serialized lightmaps array is
		// assigned unchanged.
		if ( isHight )
		{
			yield return StartCoroutine( CreateLightmapDatas() );
		}

		LightmapSettings.lightmaps = lightmaps;

	}
	
	/// <summary>
	/// このIEnumeratorは自ら呼ばないでください
	/// </summary>
	private IEnumerator CreateLightmapDatas()
	{
		var count = LightmapPaths.Length;
		// The array is replaced only when it is shorter than the path list: with 3 paths and 5
		// existing entries, indices 0 to 2 are rebuilt and 3 to 4 stay.
		if (lightmaps == null || lightmaps.Length < count)
		{
			lightmaps = new LightmapData[count];
		}
		for (var i = 0; i < count; ++i)
		{
			// The is-string test is false for null, so a missing path leaves that texture null in
			// the LightmapData.
			var farTexturePath  = (lightmapPaths[i].farTexturePath  is string) ? lightmapPaths[i].farTexturePath  : null;
			var nearTexturePath = (lightmapPaths[i].nearTexturePath is string) ? lightmapPaths[i].nearTexturePath : null;
			
			Texture2D farTexture  = null;
			Texture2D nearTexture = null;
			
			if ( farTexturePath != null )
			{
				// Far and near textures load one after the other, each waiting for its own
				// coroutine to finish.
				yield return this.StartCoroutine(LoadAsset(farTexturePath, false, (Texture2D _prefab)=>
				{
					farTexture = _prefab;
				}));
			}
			if ( nearTexturePath != null )
			{
				yield return this.StartCoroutine(LoadAsset(nearTexturePath, false, (Texture2D _prefab)=>
				{
					nearTexture = _prefab;
				}));
			}
			
			LightmapData lightmap = new LightmapData();
			lightmap.lightmapFar	= farTexture;
			lightmap.lightmapNear	= nearTexture;
			lightmaps[i] = lightmap;
		}
	}
	
	/// <summary>
	/// 擬似的に非同期処理にしています。
	/// </summary>
	private IEnumerator LoadAsset(string path, bool isInternal, System.Action<Texture2D> callback)
	{
		// Expects "/_Parts/" in the path: "Light/abc/_Parts/lm0" gives pack path "Light/abc", file
		// name "_Parts/lm0" and editor path "Light/abc/_Parts/lm0.exr".
		Texture2D asset = null;
		
		string editorPath = path + ".exr";
		
		int partsIndex	= path.IndexOf("/_Parts/");
		string packPath = path.Substring(0, partsIndex);
		string fileName = path.Substring(partsIndex+1);
		
		yield return StartCoroutine( ExternalResourceManager.FunctionalLoad<Texture2D>(path, editorPath, packPath, fileName, null, (Texture2D _prefab)=>
		{
			asset = _prefab;
		}, isInternal));

		callback(asset);
	}
	
	/// <summary>
	/// Copies the current global settings; ambientLightLow and the lightmaps array are not taken,
	/// so lightmaps come only from the given paths when Setup runs.
	/// </summary>
	public void Save(LightmapSetter.LightmapDataPath[] paths)
	{
		lightmapPaths	= paths;
		lightProbes		= LightmapSettings.lightProbes;
		lightmapsMode	= LightmapSettings.lightmapsMode;
		bakedColorSpace	= LightmapSettings.bakedColorSpace;
		ambientLight	= RenderSettings.ambientLight;
		fog				= RenderSettings.fog;
		fogMode			= RenderSettings.fogMode;
		fogColor		= RenderSettings.fogColor;
		fogDensity		= RenderSettings.fogDensity;
		fogStartDistance = RenderSettings.fogStartDistance;
		fogEndDistance	= RenderSettings.fogEndDistance;
	}
	
	/// <summary>
	/// Unloads the near and far texture of every applied lightmap but leaves
	/// LightmapSettings.lightmaps assigned until Setup replaces it.
	/// </summary>
	public void Clear()
	{
		LightmapSettings.lightProbes = null;
		foreach ( LightmapData lightmapData in LightmapSettings.lightmaps )
		{
			if ( lightmapData.lightmapNear != null )
			{
				Resources.UnloadAsset(lightmapData.lightmapNear);
			}
			if ( lightmapData.lightmapFar != null )
			{
				Resources.UnloadAsset(lightmapData.lightmapFar);
			}
		}
		RenderSettings.fog = false;
	}
	
	/// <summary>
	/// After this the array getters return empty arrays and LightProbesObject returns null.
	/// </summary>
	public void SettingClear()
	{
		this.lightmapPaths	= null;
		this.lightmaps		= null;
		this.lightProbes	= null;
	}
	
	/// <summary>
	/// Resource paths, without extension, of one lightmap's far and near textures, loaded through
	/// LoadAsset.
	/// </summary>
	[System.Serializable]
	public class LightmapDataPath
	{
		[SerializeField]
		public string farTexturePath;
		
		[SerializeField]
		public string nearTexturePath;
	}
}
