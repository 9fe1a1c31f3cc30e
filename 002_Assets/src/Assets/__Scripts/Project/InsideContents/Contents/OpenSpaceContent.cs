/*
 * A content screen that can play an opening camera sequence before its menu opens. OnInitialize
 * casts the delivery object to OpenSpaceContentDelivery and keeps it. MenuBeforeOpenAction runs
 * only when the previous content is HomeContent or TitleContent, or the loaded scene is OpenSpace.
 * If the delivery asks for it, the current camera point is saved and the event camera starts. The
 * saved point is then restarted with a by-name callback to OnCompleteStartEventCamera. The menu
 * waits until that callback sets the state to End, and the delivery flag is then cleared so the
 * sequence plays only once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The object passed to OpenSpaceContent.OnInitialize. Its flag is cleared after the camera
/// sequence plays, so reusing it does not replay the sequence.
/// </summary>
class OpenSpaceContentDelivery
{
    internal bool isPlayStartEventCamera;

    internal OpenSpaceContentDelivery( bool isPlayStartEventCamera )
    {
        this.isPlayStartEventCamera = isPlayStartEventCamera;
    }
}

/// <summary>
/// オープンスペース
/// </summary>
sealed class OpenSpaceContent : EvlatroContent
{
    private enum StartEventCameraState
    {
        Wait,
        Move,
        End
    }

    [System.Reflection.ObfuscationAttribute( Exclude = true )]
    internal static readonly bool INTERNAL_RESOURCE = false;
    [System.Reflection.ObfuscationAttribute( Exclude = true )]
    internal static readonly string PREFAB_NAME = "Event/Content/OpenSpaceContent/OpenSpaceContent";

    #region フィールド

    [SerializeField]
    private CameraPointSetting eventCameraStartSetting;

    private CameraPointSetting startCameraSetting;

    private OpenSpaceContentDelivery mContentDelivery;

    /// <summary>
    /// Starts at End, so the wait loop in MenuBeforeOpenAction passes at once when no camera
    /// sequence is started.
    /// </summary>
    private StartEventCameraState startEventCameraState = StartEventCameraState.End;
    #endregion

    #region プロパティ
    internal OpenSpaceContentDelivery contentDelivery{
        get { return this.mContentDelivery;}
    }

    internal bool isPlayStartEventCamera{
        get{ 
            // Gives false when no delivery was supplied.
            return this.contentDelivery != null && this.contentDelivery.isPlayStartEventCamera;
        }
    }

    #endregion プロパティ

    #region コンストラクタ
    public OpenSpaceContent()
    {
    }
    #endregion

    #region 公開メソッド

    public override void OnInitialize(object delivery)
    {
        base.OnInitialize(delivery);

        // A null delivery is stored as null. A delivery of any other type throws
        // InvalidCastException here.
        this.mContentDelivery = (OpenSpaceContentDelivery)delivery;
    }

    public override IEnumerator Open( ContentCompletedCallback onCompleted )
    {
        yield return this.StartCoroutine( this.OpenFullInit( onCompleted ) );
    }
        
    protected override IEnumerator MenuBeforeOpenAction()
    {
        // In any other case the method returns without touching the camera.
        if ( (ContentManager.PrevContentId == "HomeContent") || 
            (UnityEngine.Application.loadedLevelName == "OpenSpace") ||
            (ContentManager.PrevContentId == "TitleContent") ){
            if ( this.contentDelivery != null ){
                if ( this.contentDelivery.isPlayStartEventCamera ) {
                    this.StartEventCamera();
                }
            }
            else{
                // With no delivery there is nothing to play, so the state is forced to End.
                this.startEventCameraState = StartEventCameraState.End;
            }

            // カメラ演出の終了待ち
            while( this.IsEndStartEventCamera() == false){
                yield return null;
            }
            
            if ( this.contentDelivery != null ){
                // Cleared only after the wait ends, so a later open with the same delivery skips
                // the sequence.
                this.contentDelivery.isPlayStartEventCamera = false;
            }
        }
    }

    #endregion

    private void StartEventCamera()
    {
        this.startEventCameraState = StartEventCameraState.Wait;

        // Keeps the camera point in use before the event camera, so it can be restored afterwards.
        this.startCameraSetting = this.cameraPointManager.nowCameraPoint;

       
        this.eventCameraStartSetting.StartCamera();
    }

    private void OnCompleteEventCameraSetup()
    {
        // The completion is wired by target and method name, so renaming
        // OnCompleteStartEventCamera breaks this link silently.
        this.startCameraSetting.completeTaeget = this.transform;
        this.startCameraSetting.completeFunc = "OnCompleteStartEventCamera";
        this.startCameraSetting.StartCamera();
    }

    private void OnCompleteStartEventCamera()
    {
        this.startCameraSetting.completeTaeget = null;
        this.startCameraSetting.completeFunc = string.Empty;
        // Clears the callback fields and drops the reference, then marks End, which releases the
        // wait loop.
        this.startCameraSetting = null;

        this.startEventCameraState = StartEventCameraState.End;
    }

    private bool IsEndStartEventCamera()
    {
        return this.startEventCameraState == StartEventCameraState.End;
    }
}
