using UnityEngine;

/// <summary>
/// ムービーを管理するクラスです。
/// </summary>
internal class MovieManager : SingletonMonoBehaviour<MovieManager> {
	internal MovieManager() : base(false)
	{
	}

	protected override void OnInitialize()
	{
		ResidentRoot.Add(SingletonMonoBehaviour<MovieManager>.Instance);
	}
	
	/// <summary>
	/// pathにあるムービーを再生する
	/// </summary>
	internal static bool PlayMovie(string filePath, Color bgColor)
	{
		Debug.Log("MovieManager.PlayMovie()::filePath = " + filePath );
		return Handheld.PlayFullScreenMovie(filePath, bgColor, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
	}

	/// <summary>
	/// MovieDatabaseにキーで指定されたムービーを再生する
	/// </summary>
	internal static bool PlayMovie(string key )
	{
		MovieData data = MovieDatabase.Get( key );
		string path = ExternalResourceDefinition.GetInternalPath( "System/Movie/" + data.url );
#if UNITY_ANDROID
		path = "file://" + path;
#endif
		return PlayMovie( path, Color.black );
	}
}
