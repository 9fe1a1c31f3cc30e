/*
 * Hosts the open-space tutorial. Open runs full initialization with the menu unopened, then starts
 * the sequence manager's opening navigation. A camera detour runs through CameraPointSetting
 * objects. StartEventCamera remembers the current camera point and starts the event one.
 * OnCompleteEventCameraSetup returns to the remembered point with this transform as completion
 * target. OnCompleteStartEventCamera clears that hook and marks the state End.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary> オープンスペース </summary>
sealed class TutorialOpenSpaceContent : EvlatroContent
{
    [SerializeField]
    internal TutorialOpenSpaceSeqManager SeqManager;
    [SerializeField]
    private EvlatroPlayerTutorial tutorialPlayer;

    [Obfuscation(Exclude = true)]
    internal static readonly bool INTERNAL_RESOURCE;

    [Obfuscation(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Event/Content/TutorialOpenSpaceContent/TutorialOpenSpaceContent";

    [SerializeField]
    private CameraPointSetting eventCameraStartSetting;

    private CameraPointSetting startCameraSetting;

    /// <summary>
    /// Lets the tutorial player start, then resumes the sequence at whatever state it holds.
    /// </summary>
    void StartNaviEnd()
    {
        tutorialPlayer.startTutorial = true;

        SeqManager.CheckStateAndProcessSeq();

    }

    void StartEventCamera()
    {
        startEventCameraState = StartEventCameraState.Wait;
        startCameraSetting = cameraPointManager.nowCameraPoint;
        eventCameraStartSetting.StartCamera();
    }

    /// <summary>
    /// StartEventCamera must run first, because startCameraSetting is assigned only there.
    /// </summary>
    void OnCompleteEventCameraSetup()
    {
        startCameraSetting.completeTaeget = this.transform;
        startCameraSetting.completeFunc = "OnCompleteStartEventCamera";
        startCameraSetting.StartCamera();
    }

    /// <summary>
    /// completeFunc names this method, so clearing it and the target keeps the shared camera point
    /// from calling back here again.
    /// </summary>
    void OnCompleteStartEventCamera()
    {
        startCameraSetting.completeTaeget = null;
        startCameraSetting.completeFunc = string.Empty;
        startCameraSetting = null;
        startEventCameraState = StartEventCameraState.End;
    }

    IEnumerator InitTutorialState()
    {
        // Saves Basic tutorial progress 1 synchronously, then yields once.
        GameManager.SaveTutorialState(TutorialType.Basic, 1);
        yield return true;
    }

    private enum StartEventCameraState
    {
        Wait,
        Move,
        End,
    }

    internal override bool IsTimeVariation
    {
        get
        {
            return false;
      }
    }

    private OpenSpaceContentDelivery mContentDelivery;

    internal OpenSpaceContentDelivery contentDelivery
    {
        get
        {
            return mContentDelivery;
        }
    }

    internal bool isPlayStartEventCamera
    {
        get
        {
            return ( contentDelivery != null ) && ( contentDelivery.isPlayStartEventCamera );
        }
    }

    /// <summary>
    /// Starts at End, so IsEndStartEventCamera stays true until StartEventCamera sets Wait.
    /// </summary>
    StartEventCameraState startEventCameraState = StartEventCameraState.End;

    public override void OnInitialize( object delivery )
    {
        base.OnInitialize( delivery );

        // A null delivery leaves contentDelivery null, which makes isPlayStartEventCamera false; a
        // non-null delivery of another type makes the cast throw.
        mContentDelivery = (OpenSpaceContentDelivery)delivery;
    }

    public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		yield return StartCoroutine( OpenFullInit( onCompleted, true, MenuOpenState.UnOpen ) );
        SeqManager.StartNavi();
    }

    private bool IsEndStartEventCamera()
    {
        return startEventCameraState == StartEventCameraState.End;
    }



}
