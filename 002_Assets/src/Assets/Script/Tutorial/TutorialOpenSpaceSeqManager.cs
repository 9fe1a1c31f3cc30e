/*
 * Runs the open-space tutorial as a state machine. Zone triggers write state and call
 * CheckStateAndProcessSeq, which acts on that state and moves it to a follow-up state; navigation
 * callbacks drive the first and last steps. The camera zone turns on swipe checking, and Update
 * then watches the camera controller's delta until it moves more than 5 units from its recorded
 * start. The goto zone starts the closing navigation, locks the joystick and menu, and saves
 * progress 2010.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary> オープンスペースシーケンスマネージャ </summary>
class TutorialOpenSpaceSeqManager : MonoBehaviour
{
    [SerializeField]
    internal TutorialOpenSpaceContent mainContent;
    private List<string> naviText1;
    private string naviText3;

    private string massageText1;
    private string massageText2;
    
    [SerializeField]
    internal TutorialOpenSpaceMessage01 Massage01;
    [SerializeField]
    internal TutorialOpenSpaceMessage01 Massage02;
    [SerializeField]
    internal TutorialOpenSpaceMessage01 Massage03;
    [SerializeField]
    internal TutorialOpenSpaceMessage01 Massage04;
    [SerializeField]
    private TutorialExcellentInfo ExcellentInfo;
    [SerializeField]
    private TutorialOpenSpaceArrow arrow;
    [SerializeField]
    private TutorialSwipeDirection swipe;
    [SerializeField]
    private bool checkSwipeMode;
    [SerializeField]
    private float test_x;

    [SerializeField]
    private TutorialOpenSpaceArrow3D uiArrow;

    private float startDeltaX;
    private float startDeltaY;

    /// <summary>
    /// From 201 the values are explicit: enterGotoZone is 201, queenDialog03 through Massage02hide
    /// are 202 to 205, and enterMessage02zone is 206. TargetState fields serialized in scenes store
    /// these integers, so renumbering changes what existing zones send.
    /// </summary>
    public enum SeqState
    {
        start = 1,
        queenDialog01,
        message01show,
        enterTheMovezone,
        Massage02show,
        enterTalkzone,
        Talk,
        enterCamerazone,
        queenDialog02,
        enterGotoZone  = 201, 
        queenDialog03 ,
        MoveToclassroom ,
        Massage01hide ,
        Massage02hide,

        enterMessage02zone = 206,

        end = -1,
    }

    /// <summary>
    /// Zone checkers write this directly before calling CheckStateAndProcessSeq.
    /// </summary>
    public SeqState state;

    private void Init()
    {
        
    }

    /// <summary>
    /// Must run before StartNavi, because it builds naviText1.
    /// </summary>
    void Start ()
    {
        massageText1 = TextDatabase.Change("C_TUTORIAL_OPENSPACE_TEXT_02");
        massageText2 = TextDatabase.Change("C_TUTORIAL_OPENSPACE_TEXT_03");
        naviText1 = new List<string>();
        naviText1.Add(MenuUtility.GetText("C_TUTORIAL_OPENSPACE_TEXT_01_1"));
        naviText1.Add(MenuUtility.GetText("C_TUTORIAL_OPENSPACE_TEXT_01_2"));
        naviText1.Add(MenuUtility.GetText("C_TUTORIAL_OPENSPACE_TEXT_01_3"));
        naviText3 = TextDatabase.Change("C_TUTORIAL_OPENSPACE_TEXT_05");

        state = SeqState.start;
    }
	
    void Update()
    {
        // Polled every frame while swipe checking is on.
        if(checkSwipeMode)
        {
            CheckSwipe();
        }
    }

    void CheckSwipe()
    {
        // Succeeds once either delta axis moves more than 5 from its recorded start; with a start
        // x of 10, it triggers at 15.1 or 4.9. Success turns checking off, so this fires once.
        float SwipeDi = 5f;
        if (mainContent.menuContent.cameraController.getDelta.x > startDeltaX + SwipeDi || mainContent.menuContent.cameraController.getDelta.x < startDeltaX - SwipeDi ||
           mainContent.menuContent.cameraController.getDelta.y > startDeltaY + SwipeDi || mainContent.menuContent.cameraController.getDelta.y < startDeltaY - SwipeDi)
        {
            Massage03.hide();
            swipe.Hide();
            ExcellentInfo.startIn(0.3f);
            checkSwipeMode = false;
        }
    }

    internal void TouchMoveMassage()
    {

    }

    /// <summary>
    /// CheckStateAndProcessSeq is the navigation's completion callback; while state is still start,
    /// it shows the first message and the arrow.
    /// </summary>
    internal void StartNavi()
    {
        NavigationManager.StartNavi(NavigationID.Classroom, CheckStateAndProcessSeq, new Dictionary<string, object>()
        {
            {"texts", naviText1 },
            {"vc", NavigationMenu.Voice.Normal },
        });
    }

    internal void CheckStateAndProcessSeq()
    {
        // States not listed, including every follow-up state set below, do nothing, so a repeated
        // call without a new zone state has no effect.
        switch (state)
        {
            case SeqState.start:
                // 初めて起動
                Massage01.SetText(massageText1);
                Massage01.show();
                uiArrow.gameObject.SetActive( true );
                state = SeqState.queenDialog01;
                break;
            case SeqState.enterTheMovezone:
                ExcellentInfo.startIn(0.3f);
                Massage01.hide();
                state = SeqState.Massage01hide;
                break;
            case SeqState.enterMessage02zone:
                StartCoroutine(enterMassage02zone());
                state = SeqState.Massage02show;
                break;
            case SeqState.enterTalkzone:
                // Massage02 is hidden only if active, so reaching the talk zone without seeing it
                // plays no cancel sound.
                if(Massage02.gameObject.activeSelf)
                {
                    Massage02.hide();
                }
                state = SeqState.Talk;
                break;
            case SeqState.enterCamerazone:
                StartCoroutine(enterCamerazone());
                state = SeqState.queenDialog02;
                break;
            case SeqState.enterGotoZone:
                uiArrow.hide();
                StartCoroutine(enterGotoZone());
                state = SeqState.queenDialog03;
                break; 
        }
    }

    private IEnumerator enterMassage02zone()
    {
        // Cuts the excellent effect short if it is still running.
        if(ExcellentInfo.isStart)
        {
            ExcellentInfo.HideNow();
        }
        Massage02.SetText(massageText2);
        Massage02.show();
        yield return true;
    }

    private IEnumerator enterCamerazone()
    {
        swipDirection();
        yield return true;
    }

    private void swipDirection()
    {
        swipe.Show();
        Massage03.show();
        checkSwipeMode = true;
        
        //実行
        mainContent.cameraController.StopResetDefaultPosition();
        //今の位置から動いたら成功になるように記録しておく
        startDeltaX = mainContent.menuContent.cameraController.getDelta.x;
        startDeltaY = mainContent.menuContent.cameraController.getDelta.y;
    }

    private IEnumerator enterGotoZone()
    {
        Massage03.hide();
        swipe.Hide();
        NavigationManager.StartNavi(NavigationID.Classroom, MoveToClassroom, new Dictionary<string, object>()
        {
            {"text", naviText3 },
            {"vc", NavigationMenu.Voice.Joy },
        });

        // The joystick is locked and the menu is set to Disable until MoveToClassroom switches it
        // to MapOnly when the navigation ends.
        mainContent.menuContent.menu.joystic.isCtrl = false;
        mainContent.menuContent.menu.tutorialState = EvlatroMenu.TutorialState.Disable;
        mainContent.menuContent.menu.MenuIn();
        // Progress 2010 is saved when the goto zone is entered, not when the navigation ends.
        GameManager.SaveTutorialState(TutorialType.Basic, 2010);
        yield return true;
    }

    /// <summary>
    /// Completion callback of the navigation started in enterGotoZone.
    /// </summary>
    internal void MoveToClassroom()
    {
        mainContent.menuContent.menu.tutorialState = EvlatroMenu.TutorialState.MapOnly;
        state = SeqState.MoveToclassroom;
    }

}
