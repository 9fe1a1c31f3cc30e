/*
 * Drives the classroom tutorial. Open initializes with the menu disabled and saves Basic tutorial
 * progress 3000. Entering zone 100 plays the classroom adventure event, whose end callback saves
 * progress 4000 and starts a navigation. When that navigation ends, the menu is limited to
 * return-only.
 */
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

/// <summary> 教室チュートリアル </summary>
sealed class TutorialClassroomContent : EvlatroContent
{
    [Obfuscation(Exclude = true)]
    internal static readonly bool INTERNAL_RESOURCE;

    [Obfuscation(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Event/Content/TutorialClassroomContent/TutorialClassroomContent";

    internal override bool IsTimeVariation
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Set only after the 4000 save coroutine has completed, not when it starts.
    /// </summary>
    private bool endTutorialState;

    internal enum SeqState
    {
        start = 0,
    }

    internal SeqState state = SeqState.start;

    public override void OnFinalize()
    {
        base.OnFinalize();
    }

    public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		yield return StartCoroutine( OpenFullInit( onCompleted, true, MenuOpenState.Disable ) );

        // Progress is saved only after the full initialization has finished.
        yield return StartCoroutine( GameManager.SaveTutorialStateProcess(TutorialType.Basic, 3000) );
    }

    internal void EnterZone(int id)
    {
        // Only zone id 100 is handled; any other id does nothing.
        switch (id)
        {
            case 100:
                state = SeqState.start;
                SeqProgress();
                break;
        }
    }

    internal void AdvEnd()
    {
        StartCoroutine(StartNavi( NavigationID.Classroom , "C_TUTORIAL_CLASS_ROOM_TEXT_03", NavigationMenu.Voice.Joy));
        // Skips the 4000 save once SetTutorialStateEnd has finished it.
        if (!endTutorialState)
        {
            StartCoroutine(SetTutorialStateEnd());
        }
    }

    internal void SeqProgress()
    {
        switch (state)
        {
                //コンロのアドベンチャー
            case SeqState.start:
                Debug.Log("SeqProgress");
                // SetBacktoHome is passed as this event's completion callback.
                AdventureManager.PlayEvent( new EventResultData( EventDefinition.TutorialClassroomEventId, null ), SetBacktoHome );
                break;


        }
    }

    /// <summary>
    /// Starts the 4000 save and navigation text 02 side by side, handing EndNavi2 to StartNavi.
    /// </summary>
    private void SetBacktoHome()
    {
        StartCoroutine(SetTutorialStateEnd());
        StartCoroutine(StartNavi( NavigationID.Classroom, GlobalDefinition.INVALID_ID, EndNavi2 , "C_TUTORIAL_CLASS_ROOM_TEXT_02" ,NavigationMenu.Voice.Joy));
    }

    private IEnumerator SetTutorialStateEnd()
    {
        yield return StartCoroutine(GameManager.SaveTutorialStateProcess(TutorialType.Basic, 4000));
        endTutorialState = true;
    }

    private void SetButtonsTutorial2()
    {

    }

    private void EndNavi2()
    {
        menuContent.menu.tutorialState = EvlatroMenu.TutorialState.ReturnOnly;
    }
}
