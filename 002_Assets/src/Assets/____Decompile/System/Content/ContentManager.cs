/*
 * Manages the game's screen contents. There is one current standard content, a stack of pushed
 * standard contents, and a list of additional contents layered by priority. Change, push and pop
 * requests all start the coroutine ProcessChangeContent on the singleton. It receives a Function
 * value, a prefab path or name, an optional bundle URL, a tip condition, and the caller's delivery
 * object and finish callback. Busy and modal locks are reference counts: each busy add also adds
 * one modal, and each change refreshes the ResidentTopView indicators and reruns
 * UpdateContentState. That pass hands visibility and input flags down from the highest-priority
 * additional content to the current standard content.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


/// コンテンツ管理クラス
internal sealed partial class ContentManager : SingletonMonoBehaviour<ContentManager>
{
    /// <summary>
    /// Number of outstanding AddModal calls; IsModal is true while it is above zero. AddBusy also
    /// raises it, so with balanced calls it is never below busyCount.
    /// </summary>
    private int modalCount;
    /// カテゴリごとのbusy数
    private readonly int[] categoryBusyCount = new int[(int)BusyCategory.Kind];
    /// <summary>
    /// Total busy count across all categories. AddBusy and SubBusy move it together with the
    /// matching categoryBusyCount slot, so it equals the slot sum while calls are balanced.
    /// </summary>
    private int busyCount;
    /// <summary>
    /// Number of Loading busies taken through AddEasyBusy; ResetEasyBusy releases exactly this
    /// many.
    /// </summary>
    private int easyBusyCount;
    /// 読み込みtipCondition設定
    private TipCondition tipCondition;
    /// <summary>
    /// Number of standard content changes in progress, raised by AddStandardProcess and lowered by
    /// SubStandardProcess.
    /// </summary>
    private int standardCount;
    /// <summary>
    /// Current standard content, read and written through NowContent; null when there is none.
    /// </summary>
    private IStandardContent nowContent;
    /// <summary>
    /// Identifier of the previous standard content, exposed through PrevContentId.
    /// </summary>
    private string prevContentId;
    /// スタック
    private readonly List<IStandardContent> standardStack = new List<IStandardContent>();
    /// リスト
    private readonly List<IAdditionalContent> additionalList = new List<IAdditionalContent>();

    //-------------------------------------------------------------------------
    /// シングルトンで使用
    internal ContentManager() : base(false) {}

    //-------------------------------------------------------------------------
    /// ダミーUICameraプレハブパス
    private static readonly string DUMMY_UICAMERA_PREFAB = "System/Content/DummyUICamera/DummyUICamera";

    //-------------------------------------------------------------------------
    /// 初期化
    protected override void OnInitialize()
    {
        // 常駐オブジェクト登録
        ResidentRoot.Add(ContentManager.Instance);

        // ダミーUICameraの生成
        GameObject dummyUICamera = UnityEngine.Object.Instantiate(Resources.Load(DUMMY_UICAMERA_PREFAB, typeof(GameObject))) as GameObject;
        // Parenting the dummy camera under the manager ties it to the manager's hierarchy, so it
        // is deactivated and destroyed along with the manager.
        dummyUICamera.transform.parent = ContentManager.Instance.transform;
    }

    //-------------------------------------------------------------------------
    /// 毎フレーム更新
    void Update()
    {
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // コンテンツ － 指定されているか確認
    //-------------------------------------------------------------------------
    /** @brief                          アクティブかどうかを確認
     *  @param[in]  contentId           コンテンツID
     *  @retval     nowかそうでないか
     */
    internal static bool CheckNowContentId(string contentId)
    {
        // With no current content, NowContentId is null, so this is true only when contentId is
        // null as well.
        return (NowContentId == contentId);
    }
    
    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // コンテンツ － 現在と前のコンテンツ
    //-------------------------------------------------------------------------
    /** @brief                              今現在のコンテンツのIDを確認
     *  @retval     コンテンツがnullの場合はnull
     */
    internal static string NowContentId
    {
        get
        {
            ContentManager.GetInstance();
            // A missing current content yields a null identifier rather than an exception.
            if(ContentManager.Instance.nowContent == null){
                return null;
            }
            return ContentManager.Instance.nowContent.Identifier;
        }
    }
    
    /** @brief                              今現在のコンテンツ
     *  @return     nil                     コンテンツがないnull
     */
    internal static IStandardContent NowContent
    {
        get
        {
            ContentManager.GetInstance();
            return ContentManager.Instance.nowContent;
        }
        private set
        {
            ContentManager.GetInstance();
            // The setter is private, so only this class can replace the current content.
            ContentManager.Instance.nowContent = value;
        }
    }
    
    /** @brief                              一つ前のコンテンツのIDを取得
     *  @return                             コンテンツがないnull
     */
    internal static string PrevContentId
    {
        get
        {
            ContentManager.GetInstance();
            return ContentManager.Instance.prevContentId;
        }
        private set
        {
            ContentManager.GetInstance();
            ContentManager.Instance.prevContentId = value;
        }
    }

    //-------------------------------------------------------------------------
    /** @brief                              クラス指定の変更
     *  @param[in]  contentName             クラス名
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    internal static void ReqChangeContentFromClass(string contentName, object delivery, ContentFinishedCallback onFinished)
    {
        // This overload never stacks: isStack is false, so the request uses Function.Change and
        // replaces the current content.
        ReqChangeContentFromClass(false, contentName, delivery, onFinished);
    }

    /** @brief                              クラス指定の変更
     *  @param[in]  isStack                 スタック方式かどうか
     *  @param[in]  contentName             クラス名
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    private static void ReqChangeContentFromClass(bool isStack, string contentName, object delivery, ContentFinishedCallback onFinished)
    {
        try{
            // Type.GetType with a plain name searches only the calling assembly and mscorlib, so
            // contentName must be namespace-qualified, or assembly-qualified for types in other
            // assemblies.
            Type type = Type.GetType(contentName);
            if(type == null){
                FatalError.Printf(ErrorCode.ContentManager_StartChangeContent, null, "notfound class\n" + contentName);
            }
            ReqChangeContentFromClass(isStack, type, delivery, onFinished);
        }catch(Exception err){
            // Exceptions raised while resolving the name are reported with the name as the
            // message.
            FatalError.Printf(ErrorCode.ContentManager_StartChangeContent, null, string.Empty + contentName, err);
        }
    }
    /// @}
    
    /** @brief                              クラス指定の変更
     *  @param[in]  contentType             クラスの種類
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    internal static void ReqChangeContentFromClass(Type contentType, object delivery, ContentFinishedCallback onFinished)
    {
        // Like the string overload, this replaces the current content rather than pushing it.
        ReqChangeContentFromClass(false, contentType, delivery, onFinished);
    }

    /** @brief                              クラス指定の変更
     *  @param[in]  isStack                 スタック方式かどうか
     *  @param[in]  contentType             クラス
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    private static void ReqChangeContentFromClass(bool isStack, Type contentType, object delivery, ContentFinishedCallback onFinished)
    {
        try{
            //**********************************************
            // isInternal
            FieldInfo fieldISR = Utility.SearchField(contentType, "INTERNAL_RESOURCE", false, typeof(bool), false);
            // INTERNAL_RESOURCE is an optional static bool on the content class; without it the
            // content is treated as non-internal.
            bool isInternal = false;
            if(fieldISR != null){
                // GetValue(null) reads a static field, so these settings must be declared static
                // on the content class.
                isInternal = (bool)fieldISR.GetValue(null);
            }
            
            //**********************************************
            // prefab名
            FieldInfo fieldName = Utility.SearchField(contentType, "PREFAB_NAME", false, typeof(string), false);
            // PREFAB_NAME is required; its value is the prefab passed to both the Resources route
            // and the asset bundle route.
            if(fieldName == null){
                FatalError.Printf(ErrorCode.ContentManager_ChangeContent, null, string.Empty + contentType);
            }
            string prefabName = (string)fieldName.GetValue(null);
            
            //**********************************************
            // 読み込みtipCondition設定
            string nowContentId = NowContentId;
            // The next id given to TipConditionUtility.Calc is the class's short Name, without
            // namespace, while the current id comes from the current content's Identifier
            // property.
            string nextContentId = contentType.Name;
            TipCondition tipCondition = TipConditionUtility.Calc(nowContentId, nextContentId);
            
            //**********************************************
            // BUNDLE名があるとき
            FieldInfo fieldBundle = Utility.SearchField(contentType, "BUNDLE_PATH", false, typeof(string), false);
            // A BUNDLE_PATH field switches loading to an asset bundle; INTERNAL_RESOURCE is then
            // ignored, because the bundle route always passes false for it.
            if(fieldBundle != null){
                string bundlePath = (string)fieldBundle.GetValue(null);
                //**********************************************
                ReqChangeContentFromAssetBundle(isStack, prefabName, bundlePath, tipCondition, delivery, onFinished);
                // Returning here keeps the Resources route from also being started.
                return;
            }
            ReqChangeContentFromResources(isStack, isInternal, prefabName, tipCondition, delivery, onFinished);
        }catch(Exception err){
            // Reflection failures, such as a field of the wrong type, are reported with the type
            // name.
            FatalError.Printf(ErrorCode.ContentManager_StartChangeContent, null, string.Empty + contentType, err);
        }
    }
    /// @}

    //-------------------------------------------------------------------------
    /** @brief                              リソースから変更
     *  @param[in]  isInternal              本体リソースIDフラグ
     *  @param[in]  prefabPath              プレハブまでのパス
     *  @param[in]  tipCondition            読み込みtip条件設定
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    internal static void ReqChangeContentFromResources(bool isInternal, string prefabPath, TipCondition tipCondition, object delivery, ContentFinishedCallback onFinished)
    {
        // Public Resources requests always replace the current content rather than pushing it.
        ReqChangeContentFromResources(false, isInternal, prefabPath, tipCondition, delivery, onFinished);
    }

    /** @brief                              リソースから変更
     *  @param[in]  isStack                 キューで変更
     *  @param[in]  isInternal              本体リソースIDフラグ
     *  @param[in]  prefabPath              プレハブまでのパス
     *  @param[in]  tipCondition            読み込みtip条件設定
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    private static void ReqChangeContentFromResources(bool isStack, bool isInternal, string prefabPath, TipCondition tipCondition, object delivery, ContentFinishedCallback onFinished)
    {
        ContentManager.GetInstance();
        // Control returns at once and the change runs as a coroutine on the singleton. The caller
        // learns of completion through onFinished, not by this call returning. A null bundle URL
        // marks the load as coming from Resources.
        ContentManager.Instance.StartCoroutine(ContentManager.Instance.ProcessChangeContent(
            (isStack) ? Function.StackPush : Function.Change,
            isInternal, prefabPath,
            null,
            tipCondition,
            delivery, onFinished)
        );
    }
    /// @}

    //-------------------------------------------------------------------------
    /** @brief                              AssetBundleから変更
     *  @param[in]  prefabName              プレハブまでの名前
     *  @param[in]  bundleUrl               ベースURL
     *  @param[in]  tipCondition            読み込みtip条件設定
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    internal static void ReqChangeContentFromAssetBundle(string prefabName, string bundleUrl, TipCondition tipCondition, object delivery, ContentFinishedCallback onFinished)
    {
        ReqChangeContentFromAssetBundle(false, prefabName, bundleUrl, tipCondition, delivery, onFinished);
    }

    /** @brief                              AssetBundleから変更
     *  @param[in]  isStack                 キューで変更
     *  @param[in]  prefabName              プレハブまでの名前
     *  @param[in]  bundleUrl               ベースURL
     *  @param[in]  tipCondition            読み込みtip条件設定
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    /// @{
    private static void ReqChangeContentFromAssetBundle(bool isStack, string prefabName, string bundleUrl, TipCondition tipCondition, object delivery, ContentFinishedCallback onFinished)
    {
        // A null bundle URL is reported here. On this route the URL is the value passed on to
        // ProcessChangeContent; the Resources route always passes null.
        if(bundleUrl == null){
            FatalError.Printf(ErrorCode.ContentManager_StartChangeContent, null, "nothing bundleUrl\n" + prefabName);
        }
        ContentManager.GetInstance();
        // isInternal is always false on the bundle route.
        ContentManager.Instance.StartCoroutine(ContentManager.Instance.ProcessChangeContent(
            (isStack) ? Function.StackPush : Function.Change,
            false, prefabName,
            bundleUrl,
            tipCondition,
            delivery, onFinished)
        );
    }
    /// @}

    //-------------------------------------------------------------------------
    /** @brief                          リソースのクリア待ち
     */
    internal static IEnumerator WaitCleanupResource()
    {
        // Waits one frame before UnloadUnusedAssets and one before GC.Collect, then three more,
        // five frames in total. Callers yield this enumerator from a coroutine.
        yield return 0;
        // UnloadUnusedAssets returns an AsyncOperation that is not yielded here; the following
        // frame waits are the time it runs in.
        Resources.UnloadUnusedAssets();
        yield return 0;
        System.GC.Collect();
        // とりあえず3フレーム待つ
        for(int i = 0; i < 3; ++i){
            yield return 0;
        }
    }

    //-------------------------------------------------------------------------
    /** @brief                              busy/Modal
     *  @param[in]  tipCondition            tip条件
     */
    private void AddStandardProcess(TipCondition tipCondition)
    {
        // Each call must be matched by SubStandardProcess with the same tipCondition, because the
        // condition chooses which busy category is raised and later released.
        standardCount++;
        if(tipCondition != TipCondition.Non){
            // Only the long-loading branch sets IsUpdateTip, and SubStandardProcess does not reset
            // it.
            ResidentTopView.IsUpdateTip = true;
            // A condition other than Non shows the long-loading indicator and records the
            // condition for UpdateBusy; Non takes a plain Loading busy.
            AddBusyForLongLoading(tipCondition);
        }else{
            AddBusyForLoading();
        }
    }
    
    /** @brief                              busy/Modal
     *  @param[in]  tipCondition            tip条件
     */
    private void SubStandardProcess(TipCondition tipCondition)
    {
        standardCount--;
        // A negative count means more Sub calls than Add calls; it is reported, not clamped.
        if(standardCount < 0){
            FatalError.Printf(ErrorCode.ContentManager_ChangeContent, null, "wrong standardCount=" + standardCount);
        }
        if(tipCondition != TipCondition.Non){
            SubBusyForLongLoading();
        }else{
            SubBusyForLoading();
        }
    }

    //-------------------------------------------------------------------------
    /** @brief                              コンテンツの解放
     *  @param[in]  content                 解放するコンテンツ
     */
    private static void DestroyStandardContent(IStandardContent content)
    {
        // The cast throws for any content that is not a Component, so standard contents are
        // expected to be components on GameObjects.
        Component component = (Component)content;
        // The object leaves the manager's hierarchy before OnFinalize runs. Unity defers
        // GameObject.Destroy to the end of the frame.
        component.transform.parent = null;
        content.OnFinalize();
        GameObject.Destroy(component.gameObject);
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // スタックして見る
    //-------------------------------------------------------------------------
    /** @brief                              スタックされていれば
     *  @return    trueはコンテンツが  false コンテンツがない 
     */
    internal static bool IsStacked
    {
        get
        {
            ContentManager.GetInstance();
            // Looks at standardStack only; NowContent is held separately.
            return (ContentManager.Instance.standardStack.Count > 0);
        }
    }
    
    /** @brief                              最後のコンテンツ
     *  @exception  コンテンツがない場合例外
     *  @return     コンテンツ
     */
    internal static IStandardContent LastContent
    {
        get
        {
            ContentManager.GetInstance();
            if(IsStacked == false){
                // The last list element is the top of the stack. An empty stack throws here, so
                // callers check IsStacked first, as CheckLastContentId does.
                throw new Exception("nothing stack");
            }
            return ContentManager.Instance.standardStack.Last();
        }
    }
    
    /** @brief                          最後のコンテンツかどうかを知る
     *  @param[in]  contentId           コンテンツID
     *  @return     trueは一致 falseは一致しない
     */
    internal static bool CheckLastContentId(string contentId)
    {
        ContentManager.GetInstance();
        // Returns false on an empty stack instead of letting LastContent throw.
        if(IsStacked == false){
            return false;
        }
        return (LastContent.Identifier == contentId);
    }
    
    /** @brief                          このスタックコンテンツがあるかどうかを知る
     *  @param[in]  contentId           コンテンツID
     *  @retval     coontentがある場合はtrue
     */
    internal static bool CheckContentIdInStacked(string contentId)
    {
        ContentManager.GetInstance();
        // Searches the whole stack by Identifier, not only the top; NowContent is not part of this
        // search.
        IStandardContent content = ContentManager.Instance.standardStack.Find(data => data.Identifier == contentId);
        return (content != null);
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // スタックしてコンテンツを変える
    //-------------------------------------------------------------------------
    /** @brief                              クラス指定の変更
     *  @param[in]  contentName                 クラス名
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    internal static void ReqPushContentFromClass(string contentName, object delivery, ContentFinishedCallback onFinished)
    {
        // Push requests use the same reflection path as changes; isStack true selects
        // Function.StackPush.
        ReqChangeContentFromClass(true, contentName, delivery, onFinished);
    }
    
    /** @brief                              クラス指定の変更
     *  @param[in]  contentType             クラスの種類
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    internal static void ReqPushContentFromClass(Type contentType, object delivery, ContentFinishedCallback onFinished)
    {
        ReqChangeContentFromClass(true, contentType, delivery, onFinished);
    }
    
    /** @brief                              前のコンテンツに戻す
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    internal static void ReqPopContent(object delivery = null, ContentFinishedCallback onFinished = null)
    {
        ContentManager.GetInstance();
        // Pops carry no prefab path, bundle URL or tip condition into ProcessChangeContent.
        if(IsStacked == false){
            FatalError.Printf(ErrorCode.ContentManager_StartChangeContent, null, "nothing stack");
        }
        ContentManager.Instance.StartCoroutine(ContentManager.Instance.ProcessChangeContent(
            Function.StackPop,
            false, null,
            null,
            TipCondition.Non,
            delivery, onFinished)
        );
    }

    /** @brief                              前のコンテンツまで戻す
     *  @param[in]  contentId               コンテンツID
     *  @param[in]  delivery                送る値
     *  @param[in]  onFinished              完成したときのコールバック
     */
    internal static void ReqPopToContent(string contentId, object delivery, ContentFinishedCallback onFinished)
    {
        ContentManager.GetInstance();
        int count = ContentManager.Instance.standardStack.Count;
        int popCount;
        // Walks from the top down, destroying each content above the first match. Example: stack
        // [A, B, C] with contentId "A" destroys C, then B, and stops at index 0. RemoveRange(1, 2)
        // then leaves [A] before the pop coroutine starts.
        for(popCount = count - 1; popCount >= 0; --popCount){
            IStandardContent content = ContentManager.Instance.standardStack[popCount];
            if(content.Identifier == contentId){
                break;
            }
            DestroyStandardContent(content);
        }
        // With no match, popCount ends at -1 and startIdx is 0, so every stacked content has been
        // destroyed and removed before the error is reported.
        int startIdx = popCount + 1;
        ContentManager.Instance.standardStack.RemoveRange(startIdx, (count - startIdx));
        if(popCount < 0){
            FatalError.Printf(ErrorCode.ContentManager_StartChangeContent, null, "notfound stack contentId=[" + contentId + "]");
        }
        // Same pop request as ReqPopContent, issued after the contents above the match are gone.
        ContentManager.Instance.StartCoroutine(ContentManager.Instance.ProcessChangeContent(
            Function.StackPop,
            false, null,
            null,
            TipCondition.Non,
            delivery, onFinished)
        );
    }
    
    /** @brief                              スタックしてあるコンテンツを全て破棄
     */
    internal static void DestroyAllStackedContent()
    {
        ContentManager.GetInstance();
        int count = ContentManager.Instance.standardStack.Count;
        // The list is cleared only after the loop, so indexing stays valid while contents are
        // destroyed top to bottom.
        for(int popCount = count - 1; popCount >= 0; --popCount){
            IStandardContent content = ContentManager.Instance.standardStack[popCount];
            DestroyStandardContent(content);
        }
        ContentManager.Instance.standardStack.Clear();
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // サブ扱いするコンテンツ付け加えるや見る
    //-------------------------------------------------------------------------
    /** @brief                              一番トップにあるサブコンテンツ
     *  @return nil                        サブコンテンツがない
     */
    internal static IAdditionalContent TopContent
    {
        get
        {
            ContentManager.GetInstance();
            // Index 0 is the highest priority only as of the last ProcessUpdateContentState sort.
            // AddContent and RemoveContent rerun that sort, but a later change to a content's
            // Priority does not.
            if(ContentManager.Instance.additionalList.Count > 0){
                return ContentManager.Instance.additionalList[0];
            }else{
                return null;
            }
        }
    }

    //-------------------------------------------------------------------------
    /** @brief                              サブコンテンツを付け加える
     *  @param[in]  contentObject           通常コンテンツインターフェースより実装
     */
    internal static void AddContent(GameObject contentObject)
    {
        try{
            Debug.Log("AddContent: content=[" + contentObject + "]");
            ContentManager.GetInstance();
            //
            if(contentObject == null){
                FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, "null object");
            }
            
            // Finds the IAdditionalContent component on the object; each check below reports
            // through FatalError with the AddSubContent code.
            IAdditionalContent content = Utility.SearchComponent<IAdditionalContent>(contentObject);
            if(content == null){
                FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, "null content");
            }
            // Adding the same content twice is reported as an error.
            if(ContentManager.Instance.additionalList.Contains(content)){
                FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, "exist content=" + content.Identifier);
            }
            // 追加
            ContentManager.Instance.additionalList.Add(content);
            // 親にしてOnAttachを呼ぶ
            {
                Component c = (Component)content;
                // The content is parented under the manager before it is activated and before
                // OnAttach.
                c.transform.parent = ContentManager.Instance.transform;
            }
            // Activation comes before OnAttach, so OnAttach runs on an active object.
            contentObject.SetActive(true);
            
            content.OnAttach();
            
            // 識別子の確認
            if(content.Identifier == null){
                // The identifier is checked only after OnAttach has run.
                FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, "null identifier\n" + contentObject);
            }
            // Re-sorts by priority and recomputes visibility and control for every content, the
            // new one included.
            UpdateContentState();
        }catch(Exception err){
            FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, string.Empty + contentObject, err);
        }
    }
    
    /** @brief                              サブコンテンツを外す
     *  @param[in]  contentObject           通常コンテンツインターフェースより実装
     */
    internal static void RemoveContent(GameObject contentObject)
    {
        try{
            Debug.Log("RemoveContent: content=[" + contentObject + "]");
            ContentManager.GetInstance();
            //
            if(contentObject == null){
                FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, "null object");
            }
            IAdditionalContent content = Utility.SearchComponent<IAdditionalContent>(contentObject);
            // Removing a content that was never added, or was already removed, is reported.
            if(ContentManager.Instance.additionalList.Contains(content) == false){
                FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, "notfound content=" + content.Identifier);
            }
            // 削除
            ContentManager.Instance.additionalList.Remove(content);
            
            // Both management flags are cleared before the parent is removed and OnDetach runs.
            content.ManagementControl = false;
            
            content.ManagementVisible = false;
            
            // 親を外してOnDetachを呼ぶ
            {
                Component c = (Component)content;
                c.transform.parent = null;
            }
            content.OnDetach();
            // Deactivation comes after OnDetach, the reverse of AddContent's
            // activate-then-OnAttach order.
            contentObject.SetActive(false);

            // Recomputes flags for the remaining contents, so content that was below the removed
            // one may become visible or controllable again.
            UpdateContentState();
        }catch(Exception err){
            FatalError.Printf(ErrorCode.ContentManager_AddSubContent, null, string.Empty + contentObject, err);
        }
    }
    
    //-------------------------------------------------------------------------
    /** @brief                              変更
     */
    internal static void UpdateContentState()
    {
        ContentManager.GetInstance();
        ContentManager.Instance.ProcessUpdateContentState();
    }
    
    /** @brief                              変更処理
     */
    private void ProcessUpdateContentState()
    {
        try{
            // 優先度で降順
            additionalList.Sort((a, b) => {
                float aP = a.Priority;
                float bP = b.Priority;
                if(aP < bP){
                    return 1;
                }else if(aP > bP){
                    return -1;
                }else{
                    return 0;
                }
            });
            // oldVisible and oldControl are the flags handed to the next lower content. Control
            // starts false while IsModal is true.
            bool oldVisible = true;
            bool oldControl = (IsModal == false);
            // 背景画面の残留が有るコンテンツ表示チェック用フラグ
            bool isCheckResidentTopViewBg = true;
            // Example: priorities 30 and 10, where the 30 content has LowerVisible false. The 30
            // content gets visible true and oldVisible becomes false, so the 10 content and
            // NowContent both get visible false. Control follows the same rule through
            // LowerControl.
            foreach(IAdditionalContent content in additionalList){
                // Flags are written only when they differ, so setters run only on a real change.
                if(content.ManagementVisible != oldVisible){
                    content.ManagementVisible = oldVisible;
                }
                // Because the list is sorted descending, only the first content can take this
                // branch, and only if its Priority exceeds DepthDefinition.ResidentTopView. It is
                // made controllable even while modal. Clearing the flag sends all later contents
                // to the normal rule.
                if(isCheckResidentTopViewBg && (content.Priority > DepthDefinition.ResidentTopView)){
                    isCheckResidentTopViewBg = false;
                    // 操作可能にする
                    if(content.ManagementControl == false){
                        content.ManagementControl = true;
                    }
                }else if(content.ManagementControl != oldControl){
                    content.ManagementControl = oldControl;
                }
                // AND-accumulation: once any content hides or blocks lower ones, every content
                // after it and NowContent receive false.
                oldVisible &= content.LowerVisible;
                oldControl &= content.LowerControl;
            }
            // NowContent sits below all additional contents and receives whatever flags remain
            // after the loop.
            IStandardContent nowContent = NowContent;
            if(nowContent != null){
                if(nowContent.ManagementVisible != oldVisible){
                    nowContent.ManagementVisible = oldVisible;
                }
                if(nowContent.ManagementControl != oldControl){
                    nowContent.ManagementControl = oldControl;
                }
            }
        }catch(Exception err){
            // Any exception during sorting or flag updates is reported with the UpdateContentState
            // code.
            FatalError.Printf(ErrorCode.ContentManager_UpdateContentState, null, null, err);
        }
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // 強制入力ロック
    //-------------------------------------------------------------------------
    /** @brief                              Modal中かどうかのフラグ取得
     *  @retval     trueはModal中 falseはModalでない
     */
    internal static bool IsModal
    {
        get
        {
            ContentManager.GetInstance();
            // Every busy holds one modal through AddBusy, so IsBusy implies IsModal when counts
            // are balanced.
            return (ContentManager.Instance.modalCount > 0);
        }
    }

    /** @brief                              Modal
     */
    internal static void AddModal()
    {
        ContentManager.GetInstance();
        // The count is raised before UpdateModal and UpdateContentState, so control is taken from
        // lower contents in the same call.
        ContentManager.Instance.modalCount++;
        ContentManager.Instance.UpdateModal();
        UpdateContentState();
    }

    /** @brief                              Modal解除
     */
    internal static void SubModal()
    {
        ContentManager.GetInstance();
        ContentManager.Instance.modalCount--;
        // A negative modal count means an unmatched SubModal and is reported.
        if(ContentManager.Instance.modalCount < 0){
            FatalError.Printf(ErrorCode.ContentManager_Modal, null, "wrong modalCount=" + ContentManager.Instance.modalCount);
        }
        ContentManager.Instance.UpdateModal();
        UpdateContentState();
    }
    
    /** @brief                              Modalの更新
     */
    private void UpdateModal()
    {
        bool isModalView;
        // The modal view is shown only when the highest active busy category is Loading or
        // LongLoading. Example: AddModal with no busy gives NoView, so input is blocked with no
        // view; a Connecting busy also blocks without the view.
        if(IsModal == false){
            isModalView = false;
        }else{
            BusyCategory category = NowBusyCategory;
            switch(category){
            case BusyCategory.NoView:
            case BusyCategory.Connecting:
                isModalView = false;
                break;
            case BusyCategory.Loading:
            case BusyCategory.LongLoading:
                isModalView = true;
                break;
            default:
                throw new Exception("wrong category=" + category);
            }
        }
        ResidentTopView.SetModalView(isModalView);
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // busyロック
    //-------------------------------------------------------------------------
    /** @brief                              busy中かどうかのフラグ取得
     *  @retval     trueはbusy中 falseはbusy中でない
     */
    internal static bool IsBusy
    {
        get
        {
            ContentManager.GetInstance();
            return (ContentManager.Instance.busyCount > 0);
        }
    }

    /** @brief                              現在の切り替え中のカテゴリー取得
     *  @retval     今現在切り替え中のカテゴリー(None:いない)
     */
    private static BusyCategory NowBusyCategory
    {
        get
        {
            // Scans from LongLoading down to Connecting, and the first nonzero slot wins, so
            // LongLoading outranks Loading, which outranks Connecting. Index 0 is never read;
            // NoView is the fallback. Example: counts [0, 1, 2, 0] give Loading. Instance is read
            // directly because only instance methods call this.
            for(int i = (int)BusyCategory.Kind - 1; i > 0; --i){
                if(ContentManager.Instance.categoryBusyCount[i] > 0){
                    return (BusyCategory)i;
                }
            }
            return BusyCategory.NoView;
        }
    }
    
    /** @brief                              NoView           追加
     */
    internal static void AddBusyForNoView()
    {
        ContentManager.GetInstance();
        // NoView busies block input through the modal count but show no busy indicator and no
        // modal view.
        AddBusy(BusyCategory.NoView);
    }
    
    /** @brief                              NoView           解除
     */
    internal static void SubBusyForNoView()
    {
        ContentManager.GetInstance();
        SubBusy(BusyCategory.NoView);
    }
    
    /** @brief                              Connecting       追加
     */
    internal static void AddBusyForConnecting()
    {
        ContentManager.GetInstance();
        // Connecting shows the connecting indicator but no modal view.
        AddBusy(BusyCategory.Connecting);
    }

    /** @brief                              Connecting       解除
     */
    internal static void SubBusyForConnecting()
    {
        ContentManager.GetInstance();
        SubBusy(BusyCategory.Connecting);
    }

    /** @brief                              Loading          追加
     */
    internal static void AddBusyForLoading()
    {
        Debug.Log("AddBusyForLoading");
        ContentManager.GetInstance();
        // Loading shows both the loading indicator and the modal view.
        AddBusy(BusyCategory.Loading);
    }
   
    /** @brief                              Loading          解除
     */
    internal static void SubBusyForLoading()
    {
        Debug.Log("SubBusyForLoading");
        ContentManager.GetInstance();
        SubBusy(BusyCategory.Loading);
    }
    
    /** @brief                              LongLoading      追加
     *  @param[in]  condition               予想する読み込み条件設定
     */
    internal static void AddBusyForLongLoading(TipCondition condition)
    {
        ContentManager.GetInstance();
        // LongLoading needs a real tip condition; Non throws a plain exception here rather than
        // going through FatalError.
        if(condition == TipCondition.Non){
            throw new Exception("wrong tip-condition");
        }
        // Set before AddBusy so UpdateBusy passes the new condition to SetBusyView. A later call
        // overwrites an earlier one while both are active.
        ContentManager.Instance.tipCondition = condition;
        AddBusy(BusyCategory.LongLoading);
    }
    
    /** @brief                              LongLoading      解除
     */
    internal static void SubBusyForLongLoading()
    {
        ContentManager.GetInstance();
        SubBusy(BusyCategory.LongLoading);
        // The condition is kept until the last LongLoading busy is released; SubBusy has already
        // refreshed the view with the old condition by this point.
        if(ContentManager.Instance.categoryBusyCount[(int)BusyCategory.LongLoading] <= 0){
            ContentManager.Instance.tipCondition = TipCondition.Non;
        }
    }
    
    /** @brief                              busy切り替え
     *  @param[in]  category                読み込みカテゴリー
     */
    private static void AddBusy(BusyCategory category)
    {
        int index = (int)category;
        // Counts are raised before UpdateBusy and AddModal, so both see the new category when
        // choosing views.
        ContentManager.Instance.busyCount++;
        ContentManager.Instance.categoryBusyCount[index]++;
        ContentManager.Instance.UpdateBusy();
        // Each busy also holds one modal, which in turn reruns UpdateContentState.
        ContentManager.AddModal();
    }
    
    /** @brief                              busy切り替え解除
     *  @param[in]  category                読み込みカテゴリー
     */
    private static void SubBusy(BusyCategory category)
    {
        int index = (int)category;
        ContentManager.Instance.busyCount--;
        // Going below zero means an unmatched Sub call and is reported.
        if(ContentManager.Instance.busyCount < 0){
            FatalError.Printf(ErrorCode.ContentManager_Modal, null, "wrong busyCount=" + ContentManager.Instance.busyCount);
        }
        // The caller must pass the same category it added, or a different slot is lowered and
        // NowBusyCategory picks the wrong indicator.
        ContentManager.Instance.categoryBusyCount[index]--;
        if(ContentManager.Instance.categoryBusyCount[index] < 0){
            FatalError.Printf(ErrorCode.ContentManager_Modal, null, "wrong categoryBusyCount=" + ContentManager.Instance.categoryBusyCount[index] + " category=" + category);
        }
        ContentManager.Instance.UpdateBusy();
        // Releases the modal taken in AddBusy.
        ContentManager.SubModal();
    }
    
    /** @brief                              busyの更新
     */
    private void UpdateBusy()
    {
        ResidentTopView.BusyCategory resultCategory;
        // Both "not busy" and a NoView-only busy map to Non, so no indicator is shown.
        if(IsBusy == false){
            resultCategory = ResidentTopView.BusyCategory.Non;
        }else{
            BusyCategory category = NowBusyCategory;
            switch(category){
            case BusyCategory.NoView:
                resultCategory = ResidentTopView.BusyCategory.Non;
                break;
            case BusyCategory.Connecting:
                resultCategory = ResidentTopView.BusyCategory.Connecting;
                break;
            case BusyCategory.Loading:
                resultCategory = ResidentTopView.BusyCategory.Loading;
                break;
            case BusyCategory.LongLoading:
                resultCategory = ResidentTopView.BusyCategory.LongLoading;
                break;
            default:
                throw new Exception("wrong category=" + category);
            }
        }
        // tipCondition is passed whatever the category; it is Non unless a LongLoading busy has
        // set it.
        ResidentTopView.SetBusyView(resultCategory, tipCondition);
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // easy-busyロック
    //-------------------------------------------------------------------------
    /** @brief                              EasyBusyを解除
     */
    internal static void ResetEasyBusy()
    {
        ContentManager.GetInstance();
        Debug.Log("ResetEasyBusy");
        // Each SubEasyBusy releases one Loading busy and one modal. This removes as many Loading
        // busies as AddEasyBusy took, and Loading busies added directly stay counted.
        while(ContentManager.Instance.easyBusyCount > 0){
            ContentManager.SubEasyBusy();
        }
    }

    /** @brief                              EasyBusy
     */
    internal static void AddEasyBusy()
    {
        ContentManager.GetInstance();
        ContentManager.Instance.easyBusyCount++;
        // An easy busy is a Loading busy tracked separately, so ResetEasyBusy can release all of
        // them at once.
        ContentManager.AddBusyForLoading();
    }

    /** @brief                              EasyBusy解除
     */
    internal static void SubEasyBusy()
    {
        ContentManager.GetInstance();
        // Unlike SubBusy, an unmatched call only logs a warning and returns, leaving all busy
        // counts untouched.
        if(ContentManager.Instance.easyBusyCount <= 0){
            Debug.LogWarning("wrong easyBusyCount");
            return;
        }
        ContentManager.Instance.easyBusyCount--;
        ContentManager.SubBusyForLoading();
    }

    //-------------------------------------------------------------------------
    /** @brief                              完了
     *  @param[in]  onCompleted             コールバック
     */
    internal static void CallCompleted(ContentCompletedCallback onCompleted)
    {
        try{
            // A null callback is a no-op.
            if(onCompleted != null){
                // Exceptions thrown by the callback are reported through FatalError instead of
                // escaping into the caller or coroutine.
                onCompleted();
            }
        }catch(Exception err){
            FatalError.Printf(ErrorCode.ContentManager_CompletedCallback, null, null, err);
        }
    }
    
    //-------------------------------------------------------------------------
    /** @brief                              完了
     *  @param[in]  onFinished              コールバック
     *  @param[in]  success                 処理の成功失敗
     */
    internal static void CallFinished(ContentFinishedCallback onFinished, bool isSuccess = true)
    {
        try{
            if(onFinished != null){
                // isSuccess defaults to true and is passed to the delegate unchanged.
                onFinished(isSuccess);
            }
        }catch(Exception err){
            FatalError.Printf(ErrorCode.ContentManager_CompletedCallback, null, null, err);
        }
    }

    //-------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    // 情報から探し出す系
    //-------------------------------------------------------------------------
    /** @brief                              IDから探す作業
     *  @param[in]  contentId               探し出したいコンテンツのID
     *  @retval     IContent            検索したコンテンツ ない場合はnull
     */
    internal static IContent SearchFromId(string contentId)
    {
        ContentManager.GetInstance();
        IContent target = null;
        //********************************
        // アディショナルリスト
        target = ContentManager.Instance.additionalList.Find(data => data.Identifier == contentId);
        if(target != null){
            return target;
        }
        
        //********************************
        // ノーマル
        target = NowContent;
        if(target != null){
            if(target.Identifier == contentId){
                return target;
            }
            // Cleared so a non-matching NowContent is never returned after the stack loop.
            target = null;
        }
        // Reverse<IStandardContent>() selects the LINQ extension. Plain List<T>.Reverse() would
        // reverse the list in place and return nothing.
        foreach(IStandardContent content in ContentManager.Instance.standardStack.Reverse<IStandardContent>()){
            if(content.Identifier == contentId){
                target = content;
                break;
            }
        }
        if(target != null){
            return target;
        }

        // Null when no additional, current or stacked content matches.
        return null;
    }

    //-------------------------------------------------------------------------
    /** @brief                              クラスタイプから探す作業
     *  @param[in]  contentType             クラスの種類
     *  @param[in]  isSame                  サブクラスは含めない
     *  @retval     IContent            検索したコンテンツ ない場合はnull
     */
    internal static IContent SearchFromClass(Type contentType, bool isSame)
    {
        ContentManager.GetInstance();
        IContent target = null;
        //********************************
        // アディショナルリスト
        target = ContentManager.Instance.additionalList.Find(
            (data) => {
                // isSame requires the exact runtime type. Otherwise IsAssignableFrom also matches
                // subclasses and, for an interface type, any implementer.
                if(isSame){
                    return (contentType == data.GetType());
                }else{
                    return contentType.IsAssignableFrom(data.GetType());
                }
            }
        );
        if(target != null){
            return target;
        }
        
        //********************************
        // ノーマル
        target = NowContent;
        if(target != null){
            if(isSame){
                if(contentType == target.GetType()){
                    return target;
                }
            }else if(contentType.IsAssignableFrom(target.GetType())){
                return target;
            }
            // Cleared so a non-matching NowContent is not returned after the stack loop.
            target = null;
        }
        // The stack is searched top to bottom, the same order as SearchFromId.
        foreach(IStandardContent content in ContentManager.Instance.standardStack.Reverse<IStandardContent>()){
            if(isSame){
                if(contentType == content.GetType()){
                    target = content;
                    break;
                }
            }else if(contentType.IsAssignableFrom(content.GetType())){
                target = content;
                break;
            }
        }
        if(target != null){
            return target;
        }

        return null;
    }

    /// busyカテゴリー
    private enum BusyCategory : int
    {
        /// <summary>
        /// Values double as categoryBusyCount indices and as ranking in NowBusyCategory, where
        /// higher values win.
        /// </summary>
        NoView = 0,
        Connecting = 1,
        Loading = 2,
        LongLoading = 3,
        /// <summary>
        /// Kind is the number of categories and sizes categoryBusyCount, so it must stay after the
        /// last real category.
        /// </summary>
        Kind = 4,
    }

    /// 変更方式
    private enum Function : int
    {
        /// <summary>
        /// Chosen from isStack at request time: Change for plain requests and StackPush for pushes.
        /// StackPop is used only by ReqPopContent and ReqPopToContent.
        /// </summary>
        Change = 0,
        StackPush = 1,
        StackPop = 2,
    }
}
