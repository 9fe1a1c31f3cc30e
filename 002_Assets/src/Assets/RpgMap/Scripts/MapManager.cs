/*
 * Loads one field map at a time, from a key or a numeric id, and places it under a given parent.
 * It also exposes the map's collision data through static getters. A static Load call reaches the
 * single instance set in Awake, which destroys the previous map and starts the Loading coroutine.
 * Loading resolves the key and prefab path, uses a preloaded prefab or fetches one through
 * LoadAsset, instantiates it and waits until its MapObjectSetter disables itself. It then sorts
 * the map's direct children into collision roots by name, builds the collider lists, may switch
 * off a shadow-casting light and finally calls the completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class MapManager : MonoBehaviour
{
	private static Dictionary<string, int> sortingOrMemory = null;
	
	/// <summary>
	/// Set by the first Awake; every static method here dereferences it, so a MapManager must have
	/// woken up before any of them is called.
	/// </summary>
	public static MapManager instance
	{
		get; private set;
	}
	
	/// <summary>
	/// Root of the current map instance, assigned only after its MapObjectSetter has finished;
	/// _Load and _DebugLoad destroy it before starting the next load.
	/// </summary>
	public GameObject mapObject
	{
		get; private set;
	}
	
	public GameObject mapCollisionsRoot
	{
		get; private set;
	}
	
	public GameObject npcCollisionsRoot
	{
		get; private set;
	}
	
	public GameObject cameraCollisionsRoot
	{
		get; private set;
	}
	
	public GameObject objCollisionsRoot
	{
		get; private set;
	}
	
	/// <summary>
	/// Direct child whose name contains "Ground_Collision"; Loading makes its collider a trigger
	/// and appends it to colliderList.
	/// </summary>
	public GameObject groundCollison
	{
		get; private set;
	}

	/// <summary>
	/// Key of the current or loading map; Awake starts it as an empty string, Loading overwrites it
	/// and DebugLoading leaves it unchanged.
	/// </summary>
	public string key
	{
		get; set;
	}

	/// <summary>
	/// All colliders under mapCollisionsRoot plus the ground collider; it is only rebuilt when the
	/// loaded map has a Map_Collision root.
	/// </summary>
	public List<Collider> colliderList
	{
		get; private set;
	}

	/// <summary>
	/// Subset of the Map_Collision colliders whose GameObject name contains "TapBlock"; Loading
	/// creates a new list every time, so it is empty when no root exists.
	/// </summary>
	public List<Collider> tapBlockColliderList
	{
		get; private set;
	}

	/// <summary>
	/// Strips "Map_" and "(Clone)" from the map object's name and appends "_s0", falling back to
	/// the key when no map is loaded. For key "abc" and an object named "Map_abc_2(Clone)" the
	/// result is RESOURCE_SCREENSHOT_ROOT + "/abc/abc_2_s0".
	/// </summary>
	public string nowMapScreenshotResurcesPath	// マップ画面用スクリーンショットスプライト画像リソースを取得
	{
		get
		{
			string str;
			if (mapObject != null)
			{
				str = mapObject.name.Replace("Map_", string.Empty).Replace("(Clone)", string.Empty) + "_s0";
			}
			else
			{
				str = key + "_s0";
			}
			
			return FieldMapDatabase.RESOURCE_SCREENSHOT_ROOT + "/" + key + "/" + str;
		}
	}

	/// <summary>
	/// Reads a suffix from the stripped map object name: a name of exactly 8 characters gives
	/// "noon", otherwise the text from index 9 picks the time. For "Map_abcdefgh_3(Clone)" the
	/// stripped name is "abcdefgh_3", Substring(9) is "3" and the result is "night". Any other
	/// suffix, or no map object, gives "noon".
	/// </summary>
	internal string nowMapTime
	{
		get
		{
			if (mapObject != null)
			{
				string str = mapObject.name.Replace("Map_", string.Empty).Replace("(Clone)", string.Empty);
				if (str.Length == 8) return "noon";
				switch (str.Substring(9))
				{
				case "2": return "evening";
				case "3": return "night";
				case "4": return "morning";
				}
			}
			return "noon";
		}
	}
	
	/// <summary>
	/// Keeps the first MapManager as the singleton; a later one destroys its whole GameObject at
	/// once, so only one instance answers the static calls.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			key = string.Empty;
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	/// <summary>
	/// 新しいマップの読み込みを開始
	/// </summary>
	public static void Load(int idnt, GameObject parent, System.Action completeFunc)
	{
		// Forwards with T = int, so Loading looks the key up from the numeric id in the map
		// database.
		instance._Load(idnt, parent, completeFunc);
	}
	
	public static void Load(string key, GameObject parent, System.Action completeFunc)
	{
		// With T = string the value itself becomes the key.
		instance._Load(key, parent, completeFunc);
	}

	/// <summary>
	/// groundの地表コライダーを返す
	/// npcなどの移動制限に使われているようだ
	/// </summary>
	public static Collider GetGroundCollison()
	{
		// groundCollison is only set after a load of a map that had a "Ground_Collision" child.
		return instance.groundCollison.collider;
	}
	
	public static GameObject GetMapCollisionRoot()
	{
		return instance.mapCollisionsRoot;
	}
	
	public static GameObject GetNpcCollisionRoot()
	{
		return instance.npcCollisionsRoot;
	}

	public static GameObject GetCameraCollisionRoot()
	{
		return instance.cameraCollisionsRoot;
	}
	
	public static GameObject GetObjCollisionRoot()
	{
		return instance.objCollisionsRoot;
	}
	
	public static List<Collider> GetColliderList()
	{
		return instance.colliderList;
	}

	public static List<Collider> GetTapBlockColliderList()
	{
		return instance.tapBlockColliderList;
	}
	
	/// <summary>
	/// Removes the old map immediately and unloads assets no longer referenced, then starts the
	/// coroutine; the new map is ready only when completeFunc runs, not when this method returns.
	/// </summary>
	public void _Load<T>(T idnt, GameObject parent, System.Action completeFunc)
	{
		// 古いマップの削除
		if ( this.mapObject != null )
		{
			DestroyImmediate(this.mapObject);
			Resources.UnloadUnusedAssets();
		}
		
		this.StartCoroutine(Loading(idnt, parent, completeFunc));
	}
	
	/// <summary>
	/// T must be int or string; any other type is reported through FatalError.ThrowBaseInfo with
	/// ErrorCode.MapManager_Load.
	/// </summary>
	private IEnumerator Loading<T>(T idnt, GameObject parent, System.Action completeFunc)
	{
		string path = string.Empty;
		
		if ( typeof(T) == typeof(int) )
		{
			this.key	= Database<FieldMapDatabase, FieldMapData>.Get((int)(object)idnt).key;
			path = FieldMapDatabase.GetModelPrefabPath((int)(object)idnt);
		}
		else if ( typeof(T) == typeof(string) )
		{
			this.key	= (string)(object)idnt;
			path = FieldMapDatabase.GetModelPrefabPath(this.key);
		}
		else
		{
			FatalError.ThrowBaseInfo(ErrorCode.MapManager_Load, null, "マップの読み込みに失敗しました。idnt=[" + idnt + "]");
		}
		
		// A prefab already held by PreloadManager for this key skips the asset load; otherwise the
		// lambda captures whatever LoadAsset delivers, which may be null.
		GameObject prefab = PreloadManager.GetPreloadedMap(this.key);
		if (prefab == null)
		{
			bool isInternal = false;
			yield return this.StartCoroutine(LoadAsset(path, isInternal, (GameObject _prefab)=>
			{
				prefab = _prefab;
			}));
		}
		
		// Instantiating starts MapObjectSetter's own Start coroutine, which builds the map and
		// disables the component when it is done.
		MapObjectSetter mapObjectSetter = Utility.Instantiate<MapObjectSetter>(parent, prefab);
		
		if (mapObjectSetter == null)
		{
			FatalError.ThrowBaseInfo(ErrorCode.MapManager_Load, null, "マップの読み込みに失敗しました。idnt=[" + idnt + "]");
		}
		
		// Polls once per frame until that component disables itself, so the scan below also sees
		// the prefabs it instantiated as children.
		while (mapObjectSetter.enabled)
		{
			yield return null;
		}

		this.mapObject = mapObjectSetter.gameObject;
		
		//-------------------------------------------------------------
		// 各コライダー格納用のオブジェクト取得
		for (int i = 0; i < this.mapObject.transform.childCount; i++)
		{
			Transform child = this.mapObject.transform.GetChild(i);
			
			// Only direct children are checked, by substring and in this else-if order, so a name
			// holding several markers goes to the first matching branch. A later matching child
			// overwrites an earlier one. A root that is not found keeps whatever value its field
			// already had.
			if (child.name.IndexOf("Ground_Collision") >= 0)
			{
				this.groundCollison = child.gameObject;
				// As a trigger the ground collider has no physical collision response, yet it is
				// still added to colliderList below.
				if (child.collider != null) child.collider.isTrigger = true;
			}
			else if (child.name.IndexOf("Map_Collision") >= 0 )
			{
				this.mapCollisionsRoot = child.gameObject;
			}
			else if (child.name.IndexOf("Npc_Collision") >= 0)
			{
				this.npcCollisionsRoot = child.gameObject;
			}
			else if (child.name.IndexOf("Camera_Collision") >= 0)
			{
				this.cameraCollisionsRoot = child.gameObject;
			}
			else if (child.name.IndexOf("Obj_Collision") >= 0)
			{
				this.objCollisionsRoot = child.gameObject;
			}
		}

		//-------------------------------------------------------------
		// マップのコライダーリストを取得
		if ( this.mapCollisionsRoot != null )
		{
			// GetComponentsInChildren includes the root's own collider and, by default, only
			// colliders on active objects.
			this.colliderList = new List<Collider>( this.mapCollisionsRoot.GetComponentsInChildren<Collider>() );
			if ( this.groundCollison != null )
			{
				this.colliderList.Add( this.groundCollison.collider );
			}
			else
			{
				Debug.LogError( "Ground_Collisionが用意されていません。path:" + path );
			}
		}
		else
		{
			Debug.LogError( "Map_Collisionが用意されていません。path:" + path );
		}
		
		// タップブロックコライダーリストを取得
		this.tapBlockColliderList = new List<Collider>();
		// Tap-block colliders also appear in colliderList, because both lists come from the same
		// Map_Collision hierarchy.
		if ( this.mapCollisionsRoot != null )
		{
			List<Collider> array = new List<Collider>( this.mapCollisionsRoot.GetComponentsInChildren<Collider>() );
			foreach ( Collider it in array )
			{
				if ( it.gameObject.name.IndexOf( "TapBlock" ) >= 0 )
				{
					this.tapBlockColliderList.Add( it );
				}
			}
		}
		
		
		// Without save data every light is left as it is.
		SaveData saveData = SaveDataManager.SaveData;
		//ハイグラフィックでない場合、動的ライトを無効化
		if(saveData!=null){
			if(saveData.graphicsShadow != GraphicsShadow.High){
				List<Light> lightArray = new List<Light>( this.mapObject.GetComponentsInChildren<Light>() );
				foreach(Light l in lightArray){
					// Because of the break, only the first shadow-casting light found is affected,
					// and its whole GameObject is switched off, not just its shadows.
					if(l.shadows != LightShadows.None){
						l.gameObject.SetActive(false);
						break;
					}
				}
			}
		}
		
		// The callback runs after the collider lists and light handling are done, so it can use
		// the static getters.
		if ( completeFunc != null )
		{
			completeFunc();
		}
	}
	
	/// <summary>
	/// 擬似的に非同期処理にしています。
	/// </summary>
	private IEnumerator LoadAsset(string path, bool isInternal, System.Action<GameObject> callback)
	{
		// Splits a resource path for ExternalResourceManager: "Maps/abc/Map_abc" gives pack path
		// "Maps/abc", file name "Map_abc" and editor path "Maps/abc/Map_abc.prefab". The callback
		// fires after the load coroutine ends and receives null if no asset was delivered.
		GameObject asset = null;
		
		string editorPath = path + ".prefab";
		
		string packPath = System.IO.Path.GetDirectoryName(path);
		string fileName = System.IO.Path.GetFileName(path);
		
		yield return StartCoroutine( ExternalResourceManager.FunctionalLoad<GameObject>(path, editorPath, packPath, fileName, null, (GameObject _asset)=>
		{
			asset = _asset;
		}, isInternal));

		callback(asset);
	}
	
	/// <summary>
	/// Loads straight from a prefab path and skips the key, PreloadManager, collider scanning and
	/// light handling, so key and the collider fields keep their previous values.
	/// </summary>
	public static void DebugLoad(string path, GameObject parent, System.Action completeFunc)
	{
		instance._DebugLoad(path, parent, completeFunc);
	}
	
	public void _DebugLoad(string path, GameObject parent, System.Action completeFunc)
	{
		// 古いマップの削除
		if ( this.mapObject != null )
		{
			DestroyImmediate(this.mapObject);
			Resources.UnloadUnusedAssets();
		}
		
		this.StartCoroutine(DebugLoading(path, parent, completeFunc));
	}
	
	private IEnumerator DebugLoading(string path, GameObject parent, System.Action completeFunc)
	{
		GameObject prefab = null;
		
		bool isInternal = false;
		yield return this.StartCoroutine(LoadAsset(path, isInternal, (GameObject _prefab)=>
		{
			prefab = _prefab;
		}));
		
		MapObjectSetter mapObjectSetter = Utility.Instantiate<MapObjectSetter>(parent, prefab);
		
		if (mapObjectSetter == null)
		{
			FatalError.ThrowBaseInfo(ErrorCode.MapManager_Load, null, "マップの読み込みに失敗しました。path=[" + path + "]");
		}
		
		while (mapObjectSetter.enabled)
		{
			yield return null;
		}
		
		this.mapObject = mapObjectSetter.gameObject;
		
		if (completeFunc != null)
		{
			completeFunc();
		}
	}
}
