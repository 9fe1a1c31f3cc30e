/*
 * Gives each subclass T one instance, created lazily or explicitly, on its own GameObject that
 * survives scene loads. The settings are static per closed type T, so every T has its own
 * instance, creation flag and name.
 */
using UnityEngine;

internal abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	internal SingletonMonoBehaviour() : this( isPublicGenerate, manageName ) {}
	protected SingletonMonoBehaviour( bool isPublicGenerate ) : this( isPublicGenerate, manageName ) {}
	protected SingletonMonoBehaviour( string manageName ) : this( isPublicGenerate, manageName ) {}
	/// <summary>
	/// Each construction of a T component overwrites the shared static settings for T. The other
	/// constructors pass the current values through, so those values stay the same.
	/// </summary>
	protected SingletonMonoBehaviour( bool isPublicGenerate, string manageName )
	{
		SingletonMonoBehaviour<T>.isPublicGenerate = isPublicGenerate;
		SingletonMonoBehaviour<T>.manageName = manageName;
	}

	private static T instance = null;
	private static bool isPublicGenerate = true;
	private static string manageName = typeof( T ).Name;

	internal static string ManageName
	{
		get { return manageName; }
	}

	internal static bool IsExistInstance
	{
		get { return instance != null; }
	}

	internal static T Instance
	{
		get
		{
			// When public creation is off, Initialize must have created the instance already;
			// otherwise this getter throws.
			if ( isPublicGenerate )
			{
				GetInstance();
			}

			if ( instance == null )
			{
				throw new System.Exception( manageName + " is not generated." );
			}

			return instance;
		}
	}

	/// <summary>
	/// モノビヘイビア生成
	/// </summary>
	protected static T GetInstance()
	{
		if ( instance == null )
		{
			Initialize();
		}

		return instance;
	}

	/// <summary>
	/// モノビヘイビア生成
	/// </summary>
	internal static T Initialize()
	{
		if ( instance != null )
		{
			if ( !isPublicGenerate )
			{
				throw new System.Exception( "多重生成されている manageName=[" + manageName + "] type=" + typeof( T ) );
			}
			return instance;
		}

		Debug.Log( manageName + "#Initialize" );

		// 自身を生成してDontDestroyOnLoadを呼び出す
		GameObject go = new GameObject( manageName );
		instance = go.AddComponent<T>();
		DontDestroyOnLoad( instance.gameObject );

		instance.OnInitialize();

		return instance;
	}

	protected virtual void OnInitialize() {}

	void OnDestroy()
	{
		// Only the registered instance clears the reference, so destroying a stray duplicate
		// leaves the singleton in place.
		if ( instance == this )
		{
			Debug.Log( manageName + "#OnDestroy" );
			instance = null;
		}
	}
}
