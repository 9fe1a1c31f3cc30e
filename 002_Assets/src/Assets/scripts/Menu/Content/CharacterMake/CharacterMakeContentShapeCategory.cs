using UnityEngine;

//=============================
// #nullable tweak begin
#pragma warning disable 109
// #nullable tweak end
//-----------------------------

/// <summary>
/// キャラクターメイク部位カテゴリー.
/// </summary>
class CharacterMakeContentShapeCatergory : MonoBehaviour 
{
	/// <summary>カテゴリー設定用.</summary>
	[SerializeField]
	TYPE _category;

	/// <summary>
	/// カテゴリー設定を取得.
	/// </summary>
	/// <value>The category.</value>
	internal TYPE category { get { return _category; } }

	/// <summary>
	/// 初期化処理呼び出し時.
	/// </summary>
	void Start() 
	{
	}

	/// <summary>
	/// 毎フレーム呼び出し時
	/// </summary>
	void Update() 
	{
	}
}
