/*
 * Builds the player's home scene as a coroutine in two steps. It loads the visible room map
 * through MapManager and waits on a flag set by its callback. It then loads the visible furnishing
 * under the map object the same way, and finally passes the map object to the caller.
 * LoadHomeFurnishing can also run alone: it starts an asset load on the given MonoBehaviour and
 * places the loaded model at a fixed local position with the item's Y angle.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

/// <summary>
/// 家を構築するクラス
/// </summary>
public sealed class HouseManager : MonoBehaviour
{

    /// <summary>
    /// マップのロード
    /// 引数を設定し暗転処理とセットで呼び出す
    /// 暗転処理の呼び出し下には、ロードが完成してから実行される処理を記述する
    /// 
    /// </summary>
    internal static IEnumerator LoadHome(MonoBehaviour coroutineParent, GameObject parent, Action<GameObject> onComplete)
    {
        Debug.LogWarning("_______LoadHome S");
        // One flag is reused for both waits; it is reset before the second load starts.
        bool isLoadComplete = false;

        //マップ読み込み
        string mapId = GameManager.UserData.ReferenceValue.house.GetVisibleItemData(HouseItemCategory.Room).model_name;
        MapManager.Load(mapId, parent, () =>
        {
            isLoadComplete = true;
        });

        while (isLoadComplete == false) yield return null;

        //家具読み込み
        string furnishingId = GameManager.UserData.ReferenceValue.house.GetVisibleItemData(HouseItemCategory.Furnishing).model_name;
        // This path is only computed and logged here; LoadHomeFurnishing builds its own copy for
        // the actual load.
        string editorPath = "System/Map/home_obj/" + furnishingId;
        //エディターのパスをパック用に変換(Dataディレクトリ配下からのパス)
        var packPath = Path.GetDirectoryName(editorPath);
        var fileName = Path.GetFileName(editorPath);
        packPath = packPath + "/" + fileName;

        //finalのパスがあっているか
        Debug.LogWarning("**[S]editorPath=" + editorPath);
        Debug.LogWarning("**[S]packPath=" + packPath);
        Debug.LogWarning("**[S]fileName=" + fileName);

        isLoadComplete = false;
        // The callback ignores the loaded object, so a failed furnishing load (null) still lets
        // LoadHome go on and report success with the map object.
        LoadHomeFurnishing(coroutineParent, MapManager.instance.mapObject, (furnishing) =>
        {
            isLoadComplete = true;
        });

        while (isLoadComplete == false) yield return null;

        // The map object is read from MapManager.instance after both loads, rather than from the
        // Load callback.
        onComplete(MapManager.instance.mapObject);
        Debug.LogWarning("_______LoadHome E");
    }

    /// <summary>
    /// 家具のロード
    /// </summary>
    internal static void LoadHomeFurnishing(MonoBehaviour coroutineParent, GameObject parent, Action<GameObject> onComplete)
    {
        Debug.LogWarning("_______LoadFurnishing S");

        //家具読み込み
        HouseItemData houseItemData = GameManager.UserData.ReferenceValue.house.GetVisibleItemData(HouseItemCategory.Furnishing);
        string furnishingId = houseItemData.model_name;


        string editorPath = "System/Map/home_obj/" + furnishingId;
        //エディターのパスをパック用に変換(Dataディレクトリ配下からのパス)
        var packPath = Path.GetDirectoryName(editorPath);
        var fileName = Path.GetFileName(editorPath);
        // The directory and file name are joined again with "/". For model_name "f1", fileName is
        // "f1" and packPath is the directory part of "System/Map/home_obj/f1" plus "/f1".
        packPath = packPath + "/" + fileName;

        //finalのパスがあっているか
        Debug.LogWarning("**[S]editorPath=" + editorPath);
        Debug.LogWarning("**[S]packPath=" + packPath);
        Debug.LogWarning("**[S]fileName=" + fileName);

        // The load runs as a coroutine owned by coroutineParent, so this method returns at once
        // and results arrive only through onComplete.
        coroutineParent.StartCoroutine(ExternalResourceManager.FunctionalLoadForGameObject(packPath
        , (GameObject _asset) =>
        {
            if (_asset == null)
            {
                Debug.LogError("#LoadAsset 指定ファイルが見つかりません。path=" + packPath);
                // A missing asset still calls onComplete, with null, so any waiting caller is
                // released.
                onComplete(null);
                return;
            }

            GameObject furnishing = Utility.Instantiate(parent, _asset.gameObject);
            // Every furnishing gets the same local offset under parent; only the Y rotation comes
            // from the item data.
            furnishing.transform.localPosition = new Vector3(-2.25f,0.55f,-3.4f);
            furnishing.transform.localEulerAngles = new Vector3(0, houseItemData.model_angle, 0);

            onComplete(furnishing);
            Debug.LogWarning("_______LoadFurnishing E");
        }
        , false, true));
    }
}
