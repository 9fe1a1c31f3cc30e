/*
 * Slides and optionally scales a menu object between an off-screen point and its resting pose
 * using iTween, tracking progress through a four-state cycle Idle → In → Disp → Out → Idle. Start
 * records the resting position and scale (unless they were already set), parks the object far away
 * and deactivates it; ReqDisp calls Start first, so the recording happens even if Unity has not
 * run Start yet. ReqDisp works out the entry and exit points from the direction settings, resets
 * the transform to the start pose and launches the tweens. The move tween's start and completion
 * callbacks play the sound effects, advance the state, notify callTarget by SendMessage and
 * deactivate the object once it is fully out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メニューのトゥイーンを管理
/// </summary>
[System.Serializable]
internal sealed class MenuTween : MonoBehaviour, IMenuDisp
{
    /// <summary>
    /// 状態管理
    /// </summary>
    internal enum Status
    {
        Idle,       // 何もしていない
        In,         // 入ってる
        Disp,       // 表示している
        Out,        // 出てる
        Max,
    }

    /// <summary>
    /// トゥイーンの方向
    /// </summary>
    internal enum Dir
    {
        Up,
        Down,
        Left,
        Right,
        /// <summary>
        /// RenewInPos and RenewOutPos apply the custom offset vector in their final else branch, so
        /// Custom and any value other than the four screen directions are handled the same way.
        /// </summary>
        Custom,
    }

    #region 変数
    /// <summary>
    /// デフォルトの入る表示時間
    /// </summary>
    static readonly float DefaultInTime = 0.2f;

    /// <summary>
    /// デフォルトの入る表示までのディレイ
    /// </summary>
    static readonly float DefaultInDelay = 0.0f;

    /// <summary>
    /// デフォルトの入る時のイージングタイプ
    /// </summary>
    static readonly iTween.EaseType DefaultInEase = iTween.EaseType.easeOutQuart;

    
    
    /// <summary>
    /// デフォルトの消える表示時間
    /// </summary>
    static readonly float DefaultOutTime = 0.2f;

    /// <summary>
    /// デフォルトの消える表示までのディレイ
    /// </summary>
    static readonly float DefaultOutDelay = 0.0f;

    /// <summary>
    /// デフォルトの消える時のイージングタイプ
    /// </summary>
    static readonly iTween.EaseType DefaultOutEase = iTween.EaseType.easeInQuart;
    


    /// <summary>
    /// コールするオブジェクト先
    /// </summary>
    [SerializeField]
    GameObject callTarget;

    /// <summary>
    /// 表示座標
    /// </summary>
    Vector3 dispPos;

    /// <summary>
    /// 表示時の拡大率
    /// </summary>
    Vector3 dispScl;

    /// <summary>
    /// 発射方向
    /// </summary>
    [SerializeField]
    Dir inDir = Dir.Down;

    /// <summary>
    /// 入る時のカスタム配置追加量
    /// </summary>
    [SerializeField]
    Vector2 inCustomAddPos = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// 入る時のX,Yの倍率
    /// </summary>
    [SerializeField]
    Vector2 inScale = new Vector2(1.0f, 1.0f);

    /// <summary>
    /// 最初の表示までのディレイ時間
    /// </summary>
    [SerializeField]
    float inDelay = DefaultInDelay;

    /// <summary>
    /// 最初の表示時間
    /// </summary>
    [SerializeField]
    float inTime = DefaultInTime;

    /// <summary>
    /// 入る時のイージングタイプ
    /// </summary>
    [SerializeField]
    iTween.EaseType inEase = DefaultInEase;

    /// <summary>
    /// 入り終わった時のコール関数名
    /// </summary>
    [SerializeField]
    string inFinishCall = "OnMenuTweenEndIn";

    /// <summary>
    /// 入る時の効果音の名前
    /// </summary>
    [SerializeField]
    string inSE = "MENU_WINDOW_OPEN";



    /// <summary>
    /// 画面外に消える方向
    /// </summary>
    [SerializeField]
    Dir outDir = Dir.Down;

    /// <summary>
    /// 出る時のカスタム配置追加量
    /// </summary>
    [SerializeField]
    Vector2 outCustomAddPos = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// 出る時のX,Yの倍率
    /// </summary>
    [SerializeField]
    Vector2 outScale = new Vector2(1.0f, 1.0f);

    /// <summary>
    /// 最後の表示までのディレイ時間
    /// </summary>
    [SerializeField]
    float outDelay = DefaultOutDelay;

    /// <summary>
    /// 最後の表示時間
    /// </summary>
    [SerializeField]
    float outTime = DefaultOutTime;
    
    /// <summary>
    /// 出る時のイージングタイプ
    /// </summary>
    [SerializeField]
    iTween.EaseType outEase = DefaultOutEase;

    /// <summary>
    /// 出終わった時のコール関数名
    /// </summary>
    [SerializeField]
    string outFinishCall = "OnMenuTweenEndOut";

    /// <summary>
    /// 出る時の効果音の名前
    /// </summary>
    [SerializeField]
    string outSE = "MENU_WINDOW_CLOSE";


    /// <summary>
    /// 入る座標
    /// </summary>
    Vector3 inPos;

    /// <summary>
    /// 出る座標
    /// </summary>
    Vector3 outPos;

    /// <summary>
    /// 状態
    /// </summary>
    Status status = Status.Idle;

    /// <summary>
    /// 表示座標を設定しているかどうか
    /// </summary>
    bool isSetDispPos;

    /// <summary>
    /// 表示時の拡大率を設定しているかどうか
    /// </summary>
    bool isSetDispScl;

    /// <summary>
    /// スタートしているかどうか
    /// </summary>
    bool blStart;
    #endregion

    #region プロパティ

    /// <summary>
    /// 状態を取得
    /// </summary>
    internal Status GetStatus
    {
        get
        {
            return status;
        }
        // Writing the state here bypasses the tweens, yet ReqDisp's guard and OnComplate both read
        // it, so forcing a value changes which requests are accepted next and which finish
        // callback fires.
        set
        {
            status = value;
        }
    }

    /// <summary>
    /// コールするオブジェクト先
    /// </summary>
    internal GameObject CallTarget
    {
        get
        {
            return callTarget;
        }
        set
        {
            callTarget = value;
        }
    }



    /// <summary>
    /// 表示座標
    /// </summary>
    internal Vector3 DispPos
    {
        get
        {
            return dispPos;
        }

        set
        {
            dispPos = value;
            // The flag stops Start from overwriting this value with the current localPosition, so
            // a position assigned before the first ReqDisp survives initialisation.
            isSetDispPos = true;
        }
    }

    /// <summary>
    /// 表示時の拡大率
    /// </summary>
    Vector3 DispScl
    {
        get
        {
            return dispScl;
        }

        set
        {
            dispScl = value;
            // Same idea as DispPos: once set, Start keeps this scale instead of capturing
            // transform.localScale.
            isSetDispScl = true;
        }
    }



    /// <summary>
    /// 発射方向
    /// </summary>
    internal Dir InDir
    {
        get
        {
            return inDir;
        }
        set
        {
            inDir = value;
        }
    }

    /// <summary>
    /// カスタム配置量
    /// </summary>
    internal Vector2 InCustom
    {
        get
        {
            return inCustomAddPos;
        }
        set
        {
            inCustomAddPos = value;
            // Assigning an offset also switches the entry direction to Custom, because RenewInPos
            // reads the offset only in its non-directional branch.
            inDir = Dir.Custom;
        }
    }

    /// <summary>
    /// X,Yの倍率
    /// </summary>
    internal Vector2 InScale
    {
        get
        {
            return inScale;
        }
        set
        {
            inScale = value;
        }
    }

    /// <summary>
    /// 最初の表示までのディレイ時間
    /// </summary>
    internal float InDelay
    {
        get
        {
            return inDelay;
        }
        set
        {
            inDelay = value;
        }
    }

    /// <summary>
    /// 最初の表示時間
    /// </summary>
    internal float InTime
    {
        get
        {
            return inTime;
        }
        set
        {
            inTime = value;
        }
    }

    /// <summary>
    /// 最初の表示までの合計時間
    /// </summary>
    internal float InTotalTime
    {
        get
        {
            // The sum excludes the extra delay passed to ReqDisp, so a caller that adds delay must
            // add it to this total as well.
            return inDelay + inTime;
        }
    }

    /// <summary>
    /// 入る時のイージングタイプ
    /// </summary>
    internal iTween.EaseType InEase
    {
        get
        {
            return inEase;
        }
        set
        {
            inEase = value;
        }
    }

    /// <summary>
    /// 入り終わった時のコール関数名
    /// </summary>
    internal string InFinishCall
    {
        get
        {
            return inFinishCall;
        }
        set
        {
            inFinishCall = value;
        }
    }

    /// <summary>
    /// 入る時の効果音の名前
    /// </summary>
    internal string InSE
    {
        get
        {
            return inSE;
        }
        set
        {
            inSE = value;
        }
    }



    /// <summary>
    /// 発射方向
    /// </summary>
    internal Dir OutDir
    {
        get
        {
            return outDir;
        }
        set
        {
            outDir = value;
        }
    }

    /// <summary>
    /// カスタム配置量
    /// </summary>
    internal Vector2 OutCustom
    {
        get
        {
            return outCustomAddPos;
        }
        set
        {
            outCustomAddPos = value;
            // Like InCustom, setting the offset switches the exit direction to Custom so
            // RenewOutPos actually uses it.
            outDir = Dir.Custom;
        }
    }

    /// <summary>
    /// X,Yの倍率
    /// </summary>
    internal Vector2 OutScale
    {
        get
        {
            return outScale;
        }
        set
        {
            outScale = value;
        }
    }

    /// <summary>
    /// 最後の表示までのディレイ時間
    /// </summary>
    internal float OutDelay
    {
        get
        {
            return outDelay;
        }
        set
        {
            outDelay = value;
        }
    }

    /// <summary>
    /// 最後の表示時間
    /// </summary>
    internal float OutTime
    {
        get
        {
            return outTime;
        }
        set
        {
            outTime = value;
        }
    }

    /// <summary>
    /// 最後の表示までの合計時間
    /// </summary>
    internal float OutTotalTime
    {
        get
        {
            // Does not include any extra delay passed to ReqDispOut or ReqDisp.
            return outDelay + outTime;
        }
    }

    /// <summary>
    /// 出る時のイージングタイプ
    /// </summary>
    internal iTween.EaseType OutEase
    {
        get
        {
            return outEase;
        }
        set
        {
            outEase = value;
        }
    }

    /// <summary>
    /// 出終わった時のコール関数名
    /// </summary>
    internal string OutFinishCall
    {
        get
        {
            return outFinishCall;
        }
        set
        {
            outFinishCall = value;
        }
    }

    /// <summary>
    /// 出る時の効果音の名前
    /// </summary>
    internal string OutSE
    {
        get
        {
            return outSE;
        }
        set
        {
            outSE = value;
        }
    }
    #endregion

    /// <summary>
    /// スタート
    /// </summary>
    void Start()
    {
        // The guard makes Start run at most once, whether Unity calls it or ReqDisp does first; a
        // second run would otherwise capture the parked off-screen position as the display
        // position.
        if (blStart) {
            return;
        }

        // 表示状態の座標を入れてない場合は初期位置を使用
        if (!isSetDispPos) {
            // Captures the pose the object has in the scene before it gets moved away, so the
            // resting position defaults to where it was placed.
            DispPos = new Vector3(transform.localPosition.x,
                                  transform.localPosition.y,
                                  transform.localPosition.z);
        }

        // 表示状態の拡大率を入れてない場合は初期サイズを使用
        if (!isSetDispScl) {
            DispScl = new Vector3(transform.localScale.x,
                                  transform.localScale.y,
                                  transform.localScale.z);
        }

        
        
        // 初期状態は遠方に
        MenuUtility.SetLocalPositionXY(gameObject,
                                       GlobalDefinition.FORWARD_SCREEN_WIDTH  * 10.0f,
                                       MenuUtility.GetScreenHeight() * 10.0f);

        // 非表示にしておく
        this.gameObject.SetActive(false);

        // The flag is set last, after the object is parked and deactivated, so a later Unity Start
        // call leaves that state alone.
        blStart = true;
    }

    /// <summary>
    /// コールするオブジェクトを設定
    /// </summary>
    /// <param name="callTarget">コールするオブジェクト</param>
    /// <param name="inFinishCall">入り終わった時のコール関数名</param>
    /// <param name="outFinishCall">出終わった時のコール関数名</param>
    internal void SetCallTarget(GameObject callTarget, string inFinishCall, string outFinishCall = "OnMenuTweenEndOut")
    {
        // Replaces all three values together; when outFinishCall is left out, the out-finish name
        // goes back to the default rather than keeping any earlier custom value.
        this.callTarget   = callTarget;
        this.inFinishCall = inFinishCall;
        this.outFinishCall = outFinishCall;
    }
    
    /// <summary>
    /// 入る座標を修正
    /// </summary>
    void RenewInPos()
    {
        // The offset is measured from dispPos, so changing DispPos after Start moves the entry
        // point on the next request, for example dispPos (0, 100, 0) with a screen height of 720
        // and direction Down gives inPos (0, -620, 0).
        float posX = dispPos.x;
        float posY = dispPos.y;
        float height = MenuUtility.GetScreenHeight();

        if (inDir == Dir.Up) {
            posY += height;
        }
        else if (inDir == Dir.Down) {
            posY -= height;
        }
        else if (inDir == Dir.Left) {
            posX -= GlobalDefinition.FORWARD_SCREEN_WIDTH;
        }
        else if (inDir == Dir.Right) {
            posX += GlobalDefinition.FORWARD_SCREEN_WIDTH;
        }
        else {
            posX += inCustomAddPos.x;
            posY += inCustomAddPos.y;
        }

        // The z value is kept from dispPos, so the slide happens only in x and y.
        this.inPos = new Vector3(posX, posY, dispPos.z);
    }


    /// <summary>
    /// 出る座標を修正
    /// </summary>
    void RenewOutPos()
    {
        // Same calculation as RenewInPos but driven by the exit settings; for example, Right with
        // dispPos.x 0 puts outPos.x at FORWARD_SCREEN_WIDTH.
        float posX = dispPos.x;
        float posY = dispPos.y;
        float height = MenuUtility.GetScreenHeight();

        if (outDir == Dir.Up) {
            posY += height;
        }
        else if (outDir == Dir.Down) {
            posY -= height;
        }
        else if (outDir == Dir.Left) {
            posX -= GlobalDefinition.FORWARD_SCREEN_WIDTH;
        }
        else if (outDir == Dir.Right) {
            posX += GlobalDefinition.FORWARD_SCREEN_WIDTH;
        }
        else {
            posX += outCustomAddPos.x;
            posY += outCustomAddPos.y;
        }

        this.outPos = new Vector3(posX, posY, dispPos.z);
    }

    /// <summary>
    /// 表示要求(IN)
    /// </summary>
    public void ReqDispIn()
    {
        // Runs without extra delay and without forcing, so it is ignored unless the state is Idle.
        ReqDisp(true);
    }

    /// <summary>
    /// 表示要求(IN)
    /// </summary>
    /// <param name="addDelay">追加ディレイ</param>
    public void ReqDispIn(float addDelay)
    {
        // This two-argument call also passes forceDisp as false.
        ReqDisp(true, addDelay);
    }

    /// <summary>
    /// 表示要求(OUT)
    /// プレハブのアクティブ状態は変更しない
    /// </summary>
    public void ReqDispOut()
    {
        // Ignored unless the state is Disp; the object stays active until the move tween
        // completes, and OnComplate deactivates it at that point.
        ReqDisp(false);
    }

    /// <summary>
    /// 表示要求
    /// プレハブのアクティブ状態は変更しない
    /// </summary>
    /// <param name="addDelay">追加ディレイ</param>
    public void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay, false);
    }

    /// <summary>
    /// 表示要求
    /// </summary>
    /// <param name="blIn">入ってくるか</param>
    public void ReqDisp(bool blIn)
    {
        // Every public overload ends up in the three-argument form with forceDisp false; only a
        // direct call with true can interrupt a tween in progress.
        ReqDisp(blIn, 0.0f, false);
    }

    /// <summary>
    /// 表示要求
    /// </summary>
    /// <param name="blIn">入ってくるか</param>
    /// <param name="addDelay">追加ディレイ</param>
    public void ReqDisp(bool blIn, float addDelay)
    {
        ReqDisp(blIn, addDelay, false);
    }

    /// <summary>
    /// 表示要求
    /// </summary>
    /// <param name="blIn">入ってくるか</param>
    /// <param name="addDelay">追加ディレイ</param>
    /// <param name="forceDisp">強制トゥイーン実行</param>
    public void ReqDisp(bool blIn, float addDelay, bool forceDisp)
    {
        // Calling Start here makes sure dispPos and dispScl have been captured and the object has
        // been parked, even when the object has been inactive since loading and Unity has not run
        // Start yet.
        Start();

        // トゥイーン状態ではない場合
        if (!forceDisp) {
            // Without forcing, an In request is accepted only from Idle and an Out request only
            // from Disp, so repeated calls or calls during a tween are dropped silently and the
            // state is left unchanged.
            if (!((blIn && status == Status.Idle) || (!blIn && status == Status.Disp))) {
                return;
            }
        }

        // 状態を設定
        if (blIn) status = Status.In;
        else      status = Status.Out;

        // Both points are recalculated on every request so that changes to DispPos, the
        // directions, the custom offsets or the screen height take effect.
        RenewInPos();
        RenewOutPos();

        // Activation must come before iTween.MoveTo, since the object is inactive while Idle and
        // the tween runs on it.
        if (status == Status.In) {
            // 表示
            gameObject.SetActive(true);
        }

        Vector3 from        = (blIn ? inPos  : dispPos );
        Vector3 to          = (blIn ? dispPos : outPos  );
        // inScale is used as the absolute x and y scale at the start of the entry, not multiplied
        // by dispScl; z always comes from dispScl, so only x and y ever change.
        Vector3 fromScl     = (blIn ? new Vector3(inScale.x, inScale.y,  dispScl.z) : dispScl                              );
        Vector3 toScl       = (blIn ? dispScl : new Vector3(outScale.x, outScale.y,  dispScl.z)                            );
        Hashtable moveHash  = null;
        Hashtable scaleHash = null;
        // Time, delay and ease are chosen per direction, so entry and exit can be tuned
        // separately.
        float  time        = blIn ? inTime : outTime;
        float  delay       = blIn ? inDelay : outDelay;
        iTween.EaseType ease = blIn ? inEase : outEase;

        // Example: outDelay 0.0 with an addDelay of 0.3 makes the exit start after 0.3 seconds,
        // which OutTotalTime does not reflect.
        delay += addDelay;

        moveHash = new Hashtable();
        moveHash.Add("position",            to             );
        moveHash.Add("time",                time           );
        moveHash.Add("delay",               delay          );
        moveHash.Add("islocal",             true           );
        moveHash.Add("easetype",            ease           );
        moveHash.Add("oncompletetarget",    this.gameObject);
        // With no onstarttarget given, iTween sends OnStart to the tweened object itself, which is
        // this object; oncompletetarget sends OnComplate here explicitly.
        moveHash.Add("onstart",             "OnStart"      );
        moveHash.Add("oncomplete",          "OnComplate"   );
        // Ignoring the time scale keeps menus animating when Time.timeScale is 0, for example
        // while the game is paused.
        moveHash.Add("ignoretimescale",     true           );

        // A scale tween is created only when x or y actually differ; with the default inScale of
        // (1, 1) and a display scale of 1, only the move runs. The scale tween has no callbacks,
        // so state changes follow the move tween alone.
        if (fromScl.x != toScl.x || fromScl.y != toScl.y) {
            scaleHash = new Hashtable();
            scaleHash.Add("scale",          toScl          );
            scaleHash.Add("time",           time           );
            scaleHash.Add("delay",          delay          );
            scaleHash.Add("islocal",        true           );
            scaleHash.Add("easetype",       ease           );
            scaleHash.Add("ignoretimescale",true           );
        }



        // 初期化
        gameObject.transform.localPosition = from;
        // The start pose is applied immediately, so during any delay the object already sits at
        // the entry point, or at the resting pose for an exit.
        gameObject.transform.localScale    = fromScl;
        // Stopping existing tweens first keeps a forced request from leaving an earlier move or
        // scale still running against the new one.
        iTween.Stop(gameObject);

        if (moveHash != null) {
            iTween.MoveTo(gameObject, moveHash);
        }
        if (scaleHash != null) {
            iTween.ScaleTo(gameObject, scaleHash);
        }
    }

    /// <summary>
    /// 表示が完了しているか
    /// </summary>
    /// <returns>表示が完了しているかどうか</returns>
    public bool IsDispInEnd()
    {
        // True only after the entry move has completed and before an exit is requested.
        return (status == Status.Disp);
    }

    /// <summary>
    /// 非表示が完了しているか
    /// </summary>
    /// <returns>非表示が完了しているかどうか</returns>
    public bool IsDispOutEnd()
    {
        // Idle is also the state before the first entry, so this returns true for a menu that has
        // never been shown.
        return (status == Status.Idle);
    }
    
    /// <summary>
    /// 状態がアイドルかどうか
    /// </summary>
    /// <returns>アイドル状態かどうか</returns>
    internal bool IsStatusIdle()
    {
        return (status == Status.Idle);
    }

    /// <summary>
    /// 入っている最中かどうか
    /// </summary>
    /// <returns>入っている最中かどうか</returns>
    internal bool IsStatusIn()
    {
        return (status == Status.In);
    }

    /// <summary>
    /// 表示が終わっているかどうか
    /// </summary>
    /// <returns>表示が終わったかどうか</returns>
    internal bool IsStatusDisp()
    {
        return (status == Status.Disp);
    }

    /// <summary>
    /// 出ている最中かどうか
    /// </summary>
    /// <returns>出ている最中かどうか</returns>
    internal bool IsStatusOut()
    {
        return (status == Status.Out);
    }
    
    /// <summary>
    /// スタートした時の動作
    /// </summary>
    void OnStart()
    {
        // 効果音を再生
        if (IsStatusIn() && !string.IsNullOrEmpty(InSE)) {
            // The state is already In or Out here, because ReqDisp sets it before starting the
            // tween; with a delay, the sound plays when the move actually begins.
            SoundUtility.PlaySE(InSE);
        }
        else if (IsStatusOut() && !string.IsNullOrEmpty(OutSE)) {
            // 効果音を再生
            SoundUtility.PlaySE(OutSE);
        }
    }

    /// <summary>
    /// コンプリートした時の動作
    /// </summary>
    void OnComplate()
    {
        // The name has to be picked before the state advances, because afterwards In has become
        // Disp and the choice would fall through to outFinishCall.
        string funcName = (status == Status.In) ? inFinishCall : outFinishCall;

        if (status == Status.In) status = Status.Disp;
        else                     status = Status.Idle;

        if (callTarget != null) {
            // The message carries this GameObject so one receiver can tell several menus apart;
            // DontRequireReceiver means no error is raised when the target has no method by that
            // name.
            callTarget.SendMessage(funcName, this.gameObject, SendMessageOptions.DontRequireReceiver);
        }

        // なにもしていない時は非アクティブにしておく
        if (status == Status.Idle) {
            // Deactivation happens after the message is sent, so the receiver still sees the
            // object active and can, for example, request a new entry right away.
            this.gameObject.SetActive(false);
        }
    }
}
