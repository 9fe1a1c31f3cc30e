/*
 * Builds a map prefab at runtime. In play mode Start runs Load, which applies lighting through
 * LightmapSetter and instantiates the extra prefabs as children. Load then prunes
 * render-to-texture cameras on low quality, static-batches static meshes and hands the hierarchy
 * to ContentAllSetter. Disabling itself at the end is the signal MapManager polls for. OnDestroy
 * resets the global lightmap state unless the loaded scene name equals the object's name without
 * "Map_".
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapObjectSetter : MonoBehaviour
{
	[SerializeField]
	private LightmapSetter _lightmapSetter;
	
	[SerializeField]
	private ContentAllSetter contentAllSetter;
	
	[SerializeField]
	private GameObject[] prefabs;
	
	/// <summary>
	/// Replaces a null serialized array with an empty one so callers can iterate it.
	/// </summary>
	public GameObject[] Prefabs
	{
		get
		{
			if ( prefabs == null )
			{
				prefabs = new GameObject[0];
			}
			return prefabs;
		}
		set {prefabs = value;}
	}
	
	public LightmapSetter lightmapSetter
	{
		get
		{
			return _lightmapSetter;
		}
	}
	
	private IEnumerator Start()
	{
		if ( Application.isPlaying )
		{
			Debug.Log("Start Map Load.");
			yield return StartCoroutine( Load() );
			// MapManager waits for enabled to become false, so this must stay after Load has
			// finished.
			this.enabled = false;
			Debug.Log("Finish Map Load.");
		}
	}
	
	private void OnDestroy()
	{
		if ( Application.isPlaying == false )
		{
			return;
		}
		//↓↓↓シーン名と比較してMapObjectSetterが切り替わろうとしているかを検知する処理↓↓↓
		if ( Application.loadedLevelName == this.name.Replace ("Map_", string.Empty))
		{
			Debug.Log("Don't Clear RenderSettings");
			return;
		}
		// Clear runs only when the scene name differs from the object name without "Map_"; for
		// "Map_abc" in scene "abc" the lighting stays.
		lightmapSetter.Clear();
		Debug.Log("Clear Lightmap & RenderSettings");
	}
	
	/// <summary>
	/// この関数は自ら呼ばないでください
	/// </summary>
	private void Setup()
	{
		// Fills only references not set in the inspector: the LightmapSetter from this object and
		// the ContentAllSetter from the parent chain.
		if ( _lightmapSetter == null )
		{
			_lightmapSetter = GetComponent<LightmapSetter>();
		}
		if ( contentAllSetter == null )
		{
			contentAllSetter = NGUITools.FindInParents<ContentAllSetter>(this.gameObject);
		}
	}
	
	/// <summary>
	/// これは自ら呼ばないでください
	/// </summary>
	public IEnumerator Load()
	{
		Setup();
		
		// Lighting is applied and its setter disabled before any prefab is instantiated.
		yield return StartCoroutine(_lightmapSetter.Setup());
		_lightmapSetter.enabled = false;
		
		var sources = this.prefabs;
		foreach ( var source in sources )
		{
			if ( source == null )
			{
				continue;
			}
			// Assigning transform.parent keeps each copy's world position; null entries in the
			// array are skipped.
			GameObject comp = Instantiate(source) as GameObject;
			comp.transform.parent = this.transform;
		}
		// オブジェクト削減処理
		List<Texture> deleteTexture = new List<Texture>();
		// On low quality, cameras that render into a texture are switched off, and any mesh
		// renderer with one of those textures as a material's main texture is hidden. The
		// instantiated prefabs are already children at this point, so they are included.
		if ( (SaveDataManager.SaveData != null) && (SaveDataManager.SaveData.graphicsQuality == GraphicsQuality.Low) )
		{
			var cameras = Utility.SearchComponentsInChildren<Camera>(gameObject);
			foreach (var camera in cameras)
			{
				if (camera.targetTexture == null) continue;
				camera.gameObject.SetActive(false);
				deleteTexture.Add(camera.targetTexture);
			}
			var renderers = Utility.SearchComponentsInChildren<MeshRenderer>(gameObject);
			foreach (var renderer in renderers)
			{
				Material[] materials = renderer.materials;
				foreach (var material in materials)
				{
					var tex = deleteTexture.Find(it=>it == material.mainTexture);
					if (tex == null) continue;
					renderer.enabled = false;
				}
			}
		}
		// galaxyではgameObjectがactiveであることをmesh結合処理の条件にしているため、
		// 静的objに対して追加で処理することで、予めstatic属性のついたobjをLockしている対応
		List<GameObject> targetObjects = new List<GameObject>();
		// The default GetComponentsInChildren includes the root but skips inactive objects, so
		// anything deactivated above is not batched.
		List<Transform> trans = new List<Transform>(transform.GetComponentsInChildren<Transform>());
		for (int i=0; i<trans.Count; ++i)
		{
			Transform t = trans[i];
			//子オブジェクトがstatic指定のもので、meshかskinmeshを持っているものを対象にしている
			//（基本的にはstatic指定のものは静的meshのため、条件に支障はない）
			if (t.gameObject.isStatic)
			{
				if (t.gameObject.GetComponent<MeshRenderer>() != null ||
				    t.gameObject.GetComponent<SkinnedMeshRenderer>() != null)
				{
					targetObjects.Add(t.gameObject);
				}
			}
		}
		// IOSのGC.Alloc大量発生箇所特定後、StaticBatchingUtility.Combine実行時に以下の処理を割り込ませてGC.Allocの減少を確認したため、
		// それ以降に発生しているGC.Allocはunityの内部処理と思われるので、放置対応。
		StaticBatchingUtility.Combine(targetObjects.ToArray(), gameObject);
		// コンテンツ外のオブジェクトを除去相当の処理。
		if (contentAllSetter != null)
		{
			contentAllSetter.Setup(gameObject);
		}
	}
}
