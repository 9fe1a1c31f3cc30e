/*
 * Runs a scene change as an event. StartEvent starts a fade on whichever content is current,
 * EvlatroContent or HomeContent. When the fade ends, OnCompleteFade requests a content change to
 * sceneID and then invokes completeDelegater.
 */
using UnityEngine;

public class SceneChangeEvent : MonoBehaviour, IFlavumEvent
{
    [SerializeField]
    public string sceneID;

    public delegate void CompleteDelegater();
    public CompleteDelegater completeDelegater {
		get;
    	set;
	}

    public void StartEvent()
    {
        var evlatroContent = ContentManager.NowContent as EvlatroContent;
        var homeContent = ContentManager.NowContent as HomeContent;
        // If the current content is neither type, no fade starts and completeDelegater is not
        // invoked.
        if(evlatroContent != null){
        	evlatroContent.menuContent.fadeScreen.onComplete = OnCompleteFade;
        	evlatroContent.menuContent.fadeScreen.FadeIn();
        } else if(homeContent != null) {
	        homeContent.StartCoroutine(homeContent.FadeOut(OnCompleteFade));
        }
    }

    public void EndEvent()
    {
    }

    private void OnCompleteFade()
    {
        var evlatroContent = ContentManager.NowContent as EvlatroContent;
    	if (evlatroContent != null) {
    		evlatroContent.NextContentId = sceneID;
		}
        ContentManager.ReqChangeContentFromClass(sceneID);
        if (completeDelegater != null)
        {
            completeDelegater();
        }
    }
}
