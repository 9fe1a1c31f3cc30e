/*
 * Drives a map menu of location icons. Create loads the prefab asynchronously and instantiates it
 * under a parent. Init then ties the menu to one of two owning menus and builds the icon table and
 * highlight effect. FadeIn and FadeOut lock the owner's input before the panel fades, and
 * OnCompleteFade, run when a fade finishes, unlocks it and then either starts the stored
 * SceneChangeEvent or returns to the owner. The icon table, keyed by content type names, is shared
 * by the highlight effect, the per-icon quest badges and the tutorial methods that grey out every
 * icon but one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class EvlatroMapMenu : MonoBehaviour
{
    /// <summary>
    /// Set true by FadeIn and false by FadeOut and Init before the panel fade runs, so
    /// OnCompleteFade reads it to tell which direction just ended.
    /// </summary>
    internal bool Visible { get; private set; }

    // インスタンス生成
    internal static IEnumerator Create(MonoBehaviour coroutineRoot, GameObject parent, Action<EvlatroMapMenu> onComplete)
    {
        // リソースをロード
        string editorPath = "Menu/Common/EvlatroMapMenu/EvlatroMapMenu";
        // The asset path is split into directory and file name and rejoined with '/' to form the
        // pack path given to the loader.
        string packPath = Path.GetDirectoryName(editorPath);
        string fileName = Path.GetFileName(editorPath);
        packPath = packPath + "/" + fileName;

        Debug.Log("**[S]editorPath=" + editorPath);
        Debug.Log("**[S]packPath=" + packPath);
        Debug.Log("**[S]fileName=" + fileName);

        // The loader runs as a coroutine on coroutineRoot, so Create must itself be started as a
        // coroutine; onComplete gets null when the asset is missing, otherwise a new instance
        // placed under parent.
        yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<EvlatroMapMenu>(packPath, (_asset) =>
        {
            if (_asset == null)
            {
                NGUIDebug.Log("EvlatroMapMenu#LoadAsset 指定ファイルが見つかりません。path=" + editorPath + " type=" + "EvlatroMapMenu");
                onComplete(null);
                return;
            }
            onComplete(Utility.Instantiate<EvlatroMapMenu>(parent, _asset.gameObject));
        }));
    }

    [SerializeField]
    private UIAtlas atlas;
    [SerializeField]
    private UIPanelAlphaFade panelAlpha;
    [SerializeField]
    private GameObject objectCemetary;      // 墓地
    [SerializeField]
    private GameObject objectMissionroom;   // ミッションルーム
    [SerializeField]
    private GameObject objectKazusaLaboratory;   // カズサ研究室
    [SerializeField]
    private GameObject objectBackyard;      // 裏庭
    [SerializeField]
    private GameObject objectClassroom;     // 教室
    [SerializeField]
    private GameObject objectEntrance;      // エントランス
    [SerializeField]
    private GameObject objectCrystal;       // クリスタル
    [SerializeField]
    private GameObject objectPasture;       // 牧場
    [SerializeField]
    private GameObject objectOpenspace;     // オープンスペース
    [SerializeField]
    private GameObject objectAirport;       // 空き地
    [SerializeField]
    private GameObject objectSalon;         // サロン
    [SerializeField]
    private GameObject objectRefreshroom;   // リフレッシュルーム
    [SerializeField]
    private GameObject objectTerrace;       // テラス
    [SerializeField]
    private GameObject objectMagicoffice;   // 魔法科事務室
    [SerializeField]
    private GameObject objectAltoCrystal;   // AlTO専用クリスタル
    [SerializeField]
    private GameObject objectLabo;          // 研究室

    /// <summary>
    /// Whichever Init overload ran sets one of these; every fade method checks menu first and falls
    /// back to homeMenu's mask collider.
    /// </summary>
    private EvlatroMenu menu;
    private HomeAdditionalContent homeMenu;
    private SceneChangeEvent sceneChangeEvent;      // Lockボタンをイベント遷移後にもかけるため参照を保存しておく
    /// <summary>
    /// Maps content type names such as typeof(TerraceContent).Name to their icon objects; it is
    /// filled in InitIconEffect, and Dictionary.Add throws on a repeated key, so Init must run only
    /// once per instance.
    /// </summary>
    private Dictionary<string, GameObject> mapIconList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Set by OnReturn so that OnCompleteFade knows the finished fade-out was a return and not a
    /// scene change.
    /// </summary>
    private bool isReturn;
    private UnityEngine.ParticleSystem mapIconEffect;       // マップアイコン強調用のエフェクト
    private readonly string EFFECT_PATH = "System/Effect/map_point2";
    /// <summary>
    /// Content type name of the icon carrying the highlight effect; null until some icon matches
    /// the current content.
    /// </summary>
    private string currentSceneId = null;       // 現在のシーンID

    // チュートリアル用オブジェクトフィンガー
    private GameObject tapClassroom;

    //-----------------

    internal void Init(EvlatroMenu parentMenu)
    {
        menu = parentMenu;
        Init();
    }

    internal void Init(HomeAdditionalContent parentMenu)
    {
        homeMenu = parentMenu;
        Init();
    }

    /// <summary>
    /// Starts fully transparent and hooks OnCompleteFade as the fade-completion callback;
    /// InitIconEffect reads the serialized icon fields to build mapIconList.
    /// </summary>
    private void Init()
    {
        panelAlpha.alpha = 0.0f;
        panelAlpha.completeDelegate = OnCompleteFade;

        InitIconEffect();
        Visible = false;
    }

    /// <summary>
    /// Entry for click callbacks that pass a SimpleOnClickCall; the cast throws if another Object
    /// type arrives.
    /// </summary>
    private void OnButtonClick(UnityEngine.Object target)
    {
        OnButtonClick(((SimpleOnClickCall)target).gameObject);
    }

    private void OnButtonClick(GameObject target)
    {
        // Only icons carrying a SceneChangeEvent start the fade-out; the event is kept and started
        // by OnCompleteFade after the panel has faded, and a click on an icon without one leaves
        // sceneChangeEvent null.
        sceneChangeEvent = target.GetComponent<SceneChangeEvent>();
        if (sceneChangeEvent != null)
        {
            // フェード画面突入時、1フレーム定義前のエフェクトが残らないので先に消しておく
            mapIconEffect.renderer.enabled = false;
            FadeOut();
        }
    }

    private void OnReturn()
    {
        // isReturn is read only when no scene change event is pending, so a pending icon click
        // takes precedence over a return.
        isReturn = true;
        FadeOut();
    }

    public void FadeIn()
    {
        // Quest badges are refreshed on every open so they show the quest state at that moment.
        SetQuestIcon();
        Visible = true;
        // フェード画面突入時、1フレーム定義前のエフェクトが残らないので先に消しておく
        mapIconEffect.renderer.enabled = false;

        // Owner input stays locked, or the home mask collider blocks touches, until OnCompleteFade
        // releases it after the fade.
        if (menu != null)
        {
            menu.LockButton(EvlatroMenu.LockChannel.MAP_MENU_IO);
        }
        else if (homeMenu != null)
        {
            homeMenu.mMaskCollider.enabled = true;
        }

        panelAlpha.FadeIn();
    }

    /// <summary>
    /// Mirrors FadeIn: the lock taken here is released in OnCompleteFade, and Visible is cleared
    /// first so that handler treats the finished fade as a close.
    /// </summary>
    public void FadeOut()
    {
        Visible = false;
        // フェード画面離脱時、1フレーム定義前のエフェクトが残らないので先に消しておく
        mapIconEffect.renderer.enabled = false;

        if (menu != null)
        {
            menu.LockButton(EvlatroMenu.LockChannel.MAP_MENU_IO);
        }
        else if (homeMenu != null)
        {
            homeMenu.mMaskCollider.enabled = true;
        }

        panelAlpha.FadeOut();

    }

    /// <summary>
    /// Runs at the end of every fade in either direction. Example: a tap on the classroom icon
    /// stores its SceneChangeEvent and fades out; here the lock is released, the event is started
    /// and cleared, and because Visible is false the effect stays hidden.
    /// </summary>
    private void OnCompleteFade()
    {
        if (menu != null)
        {
            menu.UnlockButton(EvlatroMenu.LockChannel.MAP_MENU_IO);
        }
        else if (homeMenu != null)
        {
            homeMenu.mMaskCollider.enabled = false;
        }

        if (sceneChangeEvent != null)
        {
            sceneChangeEvent.StartEvent();
            sceneChangeEvent = null;
        }
        else if (isReturn)
        {
            isReturn = false;
            if (menu != null)
            {
                menu.OnTop();
            }
            else if (homeMenu != null)
            {
                homeMenu.ChangeMenu(HomeAdditionalContent.MENU.HOME);
            }
        }

        // After a fade-in, the highlight is placed again in case the current content changed since
        // the last open, and it is shown only once some icon has matched.
        if (Visible)
        {
            UpdateMapIconEffect();

            // シーンID持っていればエフェクトを表示する
            if (currentSceneId != null && currentSceneId.Length > 0)
            {
                mapIconEffect.renderer.enabled = true;
            }
        }
        // チュートリアルフィンガー表示制御
        if (tapClassroom != null)
        {
            // The tutorial finger follows the menu's visibility after each fade.
            tapClassroom.gameObject.SetActive(Visible);
        }
    }

    /// <summary>
    /// マップアイコン強調エフェクトの初期化
    /// </summary>
    private void InitIconEffect()
    {
        // The effect prefab is loaded from Resources and instantiated under this object;
        // UpdateMapIconEffect later reparents it onto the matching icon.
        GameObject loadedEffect = Resources.Load(EFFECT_PATH) as GameObject;
        mapIconEffect = Utility.Instantiate<UnityEngine.ParticleSystem>(this.gameObject, loadedEffect);

        // エフェクトつけるマップアイコンのリスト作成
        mapIconList.Add(typeof(CemeteryContent).Name, objectCemetary);
        mapIconList.Add(typeof(MissionRoomContent).Name, objectMissionroom);
        mapIconList.Add(typeof(KazusaLabContent).Name, objectKazusaLaboratory);
        mapIconList.Add(typeof(BackyardContent).Name, objectBackyard);
        mapIconList.Add(typeof(ClassroomContent).Name, objectClassroom);
        mapIconList.Add(typeof(EntranceContent).Name, objectEntrance);
        mapIconList.Add(typeof(CrystalContent).Name, objectCrystal);
        mapIconList.Add(typeof(PastureContent).Name, objectPasture);
        mapIconList.Add(typeof(OpenSpaceContent).Name, objectOpenspace);
        mapIconList.Add(typeof(AirportContent).Name, objectAirport);
        mapIconList.Add(typeof(SalonContent).Name, objectSalon);
        mapIconList.Add(typeof(RefreshRoomContent).Name, objectRefreshroom);
        mapIconList.Add(typeof(TerraceContent).Name, objectTerrace);
        mapIconList.Add(typeof(MagicOfficeContent).Name, objectMagicoffice);
        mapIconList.Add(typeof(AltoCrystalContent).Name, objectAltoCrystal);
        mapIconList.Add(typeof(LaboratoryContent).Name, objectLabo);

        //クエストアイコン配置
        UpdateMapIconEffect();
        SetQuestIcon();

        // Hidden until a fade-in completes, even if a matching icon was found here.
        mapIconEffect.renderer.enabled = false;
    }

    /// <summary>
    /// マップアイコン強調エフェクトの更新
    /// </summary>
    /// <remarks>
    /// エフェクトをまずは消してから、現在のシーンを探して存在する場合はそこに貼り付けて表示する
    /// </remarks>
    private void UpdateMapIconEffect()
    {
        // The search is skipped while the remembered id still matches the current content, so the
        // effect stays on the same icon.
        if (!ContentManager.CheckNowContentId(currentSceneId))
        {

            // マップアイコン情報から現在のシーンに該当するものを探す
            foreach (KeyValuePair<string, GameObject> mapIcon in mapIconList)
            {
                // Stops at the first icon whose key matches the current content.
                if (ContentManager.CheckNowContentId(mapIcon.Key))
                {
                    // シーンIDとエフェクトの配置場所を見つけたのでメモ
                    currentSceneId = mapIcon.Key;
                    // Reparenting and zeroing the local position centres the effect on the icon.
                    mapIconEffect.transform.parent = mapIcon.Value.transform;
                    mapIconEffect.transform.localPosition = Vector3.zero;
                    break;
                }
            }

        }

        // シーンが存在しないまたはIDにヌルがあれば消す
        if (currentSceneId == null || currentSceneId.Length <= 0)
        {
            // If no icon matched, currentSceneId keeps its earlier value, so the effect is hidden
            // only when no icon has matched on any call.
            mapIconEffect.renderer.enabled = false;
        }
    }

    /// <summary>
    /// マップアイコンにQuest用アイコンを設定する
    /// </summary>
    /// <returns>void</returns>
    /// <remarks>毎度作成、削除していると重くなるので最初に作ったやつを表示 / 非表示し続ける</remarks>
    private void SetQuestIcon()
    {
        // マップアイコンの数シーン分（人の位置検索は行わない）
        Dictionary<string, QuestContentState> stateMap = QuestManager.MakeContentState();

        // stateMap must hold an entry for every key in mapIconList, since the dictionary indexer
        // throws KeyNotFoundException for a missing one.
        foreach(KeyValuePair<string,GameObject> iconInfo in mapIconList)
        {
            // コンテントステート情報取得
            QuestContentState state = stateMap[iconInfo.Key];

            // テラス封鎖
            if (iconInfo.Key == typeof(TerraceContent).Name && GameManager.CheckFinisTerraceBlockade())
            {
                // When the terrace blockade check passes, the terrace shows no badges whatever its
                // quest state.
                state = QuestContentState.Non;
            }


            // エフェクト表示状態を変更する
            GameObject parentObject = iconInfo.Value;

            // サブイベント状態
            GameObject iconEvent = GetQuestIcon(parentObject, "Sprite (QuestIcon SubEvent)", "MapIconEvent", -30.0f);
            // Each badge is shown when its flag bit is set in state; for example, a state with
            // QuestAccept and EventBond set shows the accept badge at x = -5 and the bond badge at
            // x = 50 and hides the badges at -30 and 20.
            iconEvent.SetActive((state & QuestContentState.EventSub) != 0);

            // 受注状態
            GameObject iconReceive = GetQuestIcon(parentObject, "Sprite (QuestIcon Accept)", "MapIconQuestAccept", -5f);
            iconReceive.SetActive((state & QuestContentState.QuestAccept) != 0);

            // 戦闘達成状態
            GameObject ianchieve = GetQuestIcon(parentObject, "Sprite (QuestIcon Complete)", "MapIconQuestAchieve", 20f);
            ianchieve.SetActive((state & QuestContentState.QuestComplete) != 0);

            // ボンズチャレンジ状態
            GameObject bondsChallenge = GetQuestIcon(parentObject, "Sprite (QuestIcon Bond)", "MapIconBonds", 50f);
            bondsChallenge.SetActive((state & QuestContentState.EventBond) != 0);
        }
    }

    /// <summary>
    /// parentをターゲットに子オブジェクトのアイコンを取得する。無ければ作成する
    /// </summary>
    /// <returns>GameObject 目的のIcon</returns>
    /// <param name="parent">GameObject 検索親</param>
    /// <param name="objName">string 目的object名</param>
    /// <param name="textureName">string スプライト名</param>
    /// <param name="posX">float 配置X座標</param>
    private GameObject GetQuestIcon(GameObject parent,string objName, string textureName, float posX)
    {
        // An existing child with this name is reused, so each badge object is created once per
        // icon and afterwards only toggled.
        GameObject icon = Utility.SearchGameObjectInChildren(parent, objName, 1);
        if (icon == null)
        {
            icon = Utility.NewGameObject(parent);
            icon.name = objName;
            UISprite sprite = icon.AddComponent<UISprite>();
            sprite.depth = 13;
            MenuUtility.ChangeSpriteAtlas(icon, atlas, textureName);
        }
        //位置設定
        icon.transform.localScale = Vector3.one;
        // Scale and position are reset on every call, so a badge caught mid-tween starts again
        // from scale 1 at (posX, 35).
        icon.transform.localPosition = new Vector3(posX, 35f, 0.0f);

        // Restarts a 0.5 second ping-pong pulse between scale 1 and 1.25 each time the badges are
        // refreshed.
        TweenScale scale = TweenScale.Begin(icon, 0.5f, new Vector3(1.25f, 1.25f, 1));
        scale.style = UITweener.Style.PingPong;
        scale.Reset();
        scale.Play();

        return icon;
    }

    //---------------チュートリアル用---------------------

    internal void SetTutorialState(string objName)
    {
        // ティーチ箇所もフィンガー出すためにしる
        if (tapClassroom != null)
        {
            // Removes the finger from an earlier call before a new one may be made.
            GameObject.Destroy(tapClassroom);
            tapClassroom = null;
        }

        // The classroom icon's event is retargeted. Asking for the tutorial classroom points it at
        // TutorialClassroomContent and highlights the ordinary classroom icon, because mapIconList
        // has no tutorial key. Any other call restores ClassroomContent.
        SceneChangeEvent classEvent = mapIconList[typeof(ClassroomContent).Name].GetComponent<SceneChangeEvent>();
        if (objName == typeof(TutorialClassroomContent).Name)
        {
            classEvent.sceneID = typeof(TutorialClassroomContent).Name;
            objName = typeof(ClassroomContent).Name;
        }
        else if (classEvent.sceneID == typeof(TutorialClassroomContent).Name)
        {
            classEvent.sceneID = typeof(ClassroomContent).Name;
        }

        // A non-empty name greys and disables every sprite and collider under the menu, then
        // brightens and re-enables only the named icon's; null or empty restores them all.
        if (objName != null && 0 < objName.Length)
        {
            UISprite[] spriteList1 = this.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in spriteList1)
            {
                spr.color = Color.gray;
            }
            BoxCollider[] colliderList1 = this.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider col in colliderList1)
            {
                col.enabled = false;
            }

            // The finger is shown only if the menu is currently visible; OnCompleteFade updates it
            // after later fades.
            tapClassroom = MenuUtility.FingerTapToButtonCreate(mapIconList[objName].gameObject);
            tapClassroom.gameObject.SetActive(Visible);


            UISprite[] spriteList2 = mapIconList[objName].gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in spriteList2)
            {
                spr.color = Color.white;
            }
            BoxCollider[] colliderList2 = mapIconList[objName].gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider col in colliderList2)
            {
                col.enabled = true;
            }
        }
        else
        {
            UISprite[] spriteList = this.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in spriteList)
            {
                spr.color = Color.white;
            }
            BoxCollider[] colliderList = this.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider col in colliderList)
            {
                col.enabled = true;
            }
        }
    }

    internal void SetTutorialStateTapObjOnly(string objName)
    {
        // Only manages the finger: colours, colliders and the classroom event are left unchanged;
        // a non-empty name must be a key in mapIconList.
        if (!string.IsNullOrEmpty(objName))
        {
            tapClassroom = MenuUtility.FingerTapToButtonCreate(mapIconList[objName].gameObject);
            tapClassroom.gameObject.SetActive(Visible);
        }
        else
        {
            if (tapClassroom != null)
            {
                GameObject.Destroy(tapClassroom.gameObject);
                tapClassroom = null;
            }
        }
    }

    /// <summary>
    /// Brightens and enables, or greys and disables, the terrace icon alone, using the same colour
    /// and collider scheme as the tutorial methods.
    /// </summary>
    internal void SetTerraceState(bool enable)
    {
        string terraceName = typeof(TerraceContent).Name;
        UISprite[] spriteList = mapIconList[terraceName].gameObject.GetComponentsInChildren<UISprite>();
        BoxCollider[] colliderList = mapIconList[terraceName].gameObject.GetComponentsInChildren<BoxCollider>();

        if (enable)
        {
            foreach (UISprite spr in spriteList)
            {
                spr.color = Color.white;
            }
            foreach (BoxCollider col in colliderList)
            {
                col.enabled = true;
            }
        }
        else
        {
            foreach (UISprite spr in spriteList)
            {
                spr.color = Color.gray;
            }
            foreach (BoxCollider col in colliderList)
            {
                col.enabled = false;
            }
        }
    }
}
