/*
 * Holds one picture group per tutorial type and shows at most one at a time. Setup hides all
 * groups, shows the chosen one and clears the OK flag. The button handler sets that flag, so
 * polling code can move on through IsTapOKButton. IsEndLoadAtlas lets callers wait until every
 * sprite has its atlas.
 */
using System;
using System.Collections;
using UnityEngine;



/// <summary>
/// チュートリアル画像
/// </summary>
internal sealed class MissionTutorialPicture : MonoBehaviour
{
	/// <summary> 画像種別 </summary>
	internal enum PictureType
	{
		/// <summary>
		/// None is the one value that leaves every group hidden in Setup.
		/// </summary>
		None = -1,
		Wave1_1 = 0,	// 戦技メニュー
		Wave1_2,		// 戦技のセット
		Wave2_1,		// ナナ化概要
		Wave3_1,		// ナナ化
		/// <summary>
		/// Max is not a picture; it only sizes the array.
		/// </summary>
		Max,
	}

	/// <summary> 画像管理用 </summary>
	[Serializable]
	internal class PictureData
	{
		[SerializeField] internal GameObject groupObject;		// 画像オブジェクトグループ
		[SerializeField] internal UISprite sprite;			// 画像
	}

	/// <summary>
	/// Indexed by the enum's integer value, so the inspector order must follow the enum order.
	/// </summary>
	[SerializeField] private PictureData[] pictureArray = new PictureData[(int)PictureType.Max];		// 各タイプのオブジェクトなど

	private bool isTapOKButton = false;					// 画像を見終わって、チュートリアル表示を次に進めるボタンが押されたかどうかを判定

	#region PublicMethod

	/// <summary>
	/// アトラスのロード完了状況を取得する
	/// </summary>
	/// <returns>True:読み込み済   False:読み込み中</returns>
	internal bool IsEndLoadAtlas()
	{
		bool isEndLoadAtlas = true;

		foreach( PictureData pictureData in pictureArray )
		{
			// A single sprite without an atlas makes the whole check false.
			if( pictureData.sprite.atlas == null )
			{
				isEndLoadAtlas = false;
				break;
			}
		}

		return isEndLoadAtlas;
	}

	/// <summary>
	/// チュートリアル画像表示セットアップ
	/// </summary>
	internal void Setup( PictureType type )
	{
		// 全部非表示にしとく
		foreach( PictureData pictureData in pictureArray )
		{
			pictureData.groupObject.SetActive( false );
		}

		// 指定した画像オブジェクトを表示
		if( type != PictureType.None )
		{
			pictureArray[( int )type].groupObject.SetActive( true );
		}

		isTapOKButton = false;
	}

	/// <summary>
	/// 画像を見終わってチュートリアル表示を次に進めるボタンが押されたかどうかを判定
	/// </summary>
	/// <returns>true:押された</returns>
	internal bool IsTapOKButton()
	{
		return isTapOKButton;
	}

	#endregion

	#region 各Button命令

	/// <summary>
	/// Run as a coroutine from the button; it only raises the flag that IsTapOKButton reports until
	/// the next Setup.
	/// </summary>
	internal IEnumerator OnClickTutorialPictureButton()
	{
		isTapOKButton = true;

		yield return true;
	}

	#endregion

}
