/*
 * Loops a swipe hint. Show activates the sprite and starts a cycle that fades alpha up, slides
 * this object to local x 300 over 2.1 s, and fades out from 1.8 s; BackSprite then snaps it back
 * and repeats. Hide only sets a flag, so the current cycle finishes before the sprite is
 * deactivated.
 */
using UnityEngine;
using System.Collections;

/// <summary> スワイプ演出8方向 </summary>
class TutorialSwipeDirection : MonoBehaviour
{

    [SerializeField]
    private UISprite Swipe;

    /// <summary>
    /// Set by Hide and never cleared, so a Show after Hide runs one cycle and then deactivates.
    /// </summary>
    private bool stopMove;

	void Start ()
    {
	
	}

    internal void Show()
    {
        Swipe.gameObject.SetActive(true);
        MoveSprite();
    }

    void MoveSprite()
    {
        Hashtable alphaTable = iTween.Hash("from", 0.5f, "to", 1f,
                                  "onupdatetarget", this.gameObject,
                                  "onupdate", "SetUISpriteAlpha",
                                  "time", 0.2f);

        iTween.ValueTo(this.gameObject, alphaTable);

        iTween.MoveTo(this.gameObject, iTween.Hash( 
                                        "position" , new Vector3( 300 , 0 , 0 ) ,
                                        "time", 2.1f , 
                                        "islocal" , true));

        // The 1.8 s delay plus the 0.4 s fade ends at 2.2 s, just after the 2.1 s move.
        alphaTable = iTween.Hash("from", 1f, "to", 0f , "delay" , 1.8 ,
                                  "onupdatetarget", this.gameObject,
                                  "onupdate", "SetUISpriteAlpha",
                                  "time", 0.4f, "easetype", iTween.EaseType.linear,
                                  "onComplete", "BackSprite");

        iTween.ValueTo(this.gameObject, alphaTable);
    }

    void BackSprite()
    {        
        if(stopMove)
        {
            Swipe.gameObject.SetActive(false);
            return;
        }
        // Snaps back to the local origin whatever the starting position was.
        this.transform.localPosition = new Vector3(0, 0, 0);
        MoveSprite();
    }

    internal void SetUISpriteAlpha(float newValue)
    {
        Swipe.alpha = newValue;
    }

    internal void Hide()
    {
        stopMove = true;
    }

	void Update ()
    {
	
	}
}
