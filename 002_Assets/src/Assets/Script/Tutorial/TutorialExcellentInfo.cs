/*
 * Plays an "excellent" sprite effect with iTween. startIn fades the sprite in while it shrinks
 * from six times its scale, holds it, then fades it out and deactivates it. HideNow fades it out
 * at once. iTween calls SetUISpriteAlpha and SetSpriteOff back by name, so those method names must
 * match the strings.
 */
using UnityEngine;
using System.Collections;

public class TutorialExcellentInfo : MonoBehaviour
{
    [SerializeField]
    private UISprite excellentSprite;

    /// <summary>
    /// True from startIn until SetSpriteOff runs; callers read it to decide whether to cut the
    /// effect short.
    /// </summary>
    internal bool isStart
    {
        get;
        private set;
    }
    internal bool isFade
    {
        get;
        private set;
    }

    void Start()
    {
        // The sprite stays invisible until startIn drives its alpha.
        excellentSprite.alpha = 0f;
    }

    internal void startIn(float delayTime)
    {
        isStart = true;
        excellentSprite.gameObject.SetActive(true);
        SoundUtility.PlaySE("SYSTEM_EXCELENT");
        // Alpha runs from 4 down to 1 over 0.3 s after delayTime, and each value is written
        // straight to the sprite.
        Hashtable alphaTable = iTween.Hash("from", 4f, "to", 1f, "delay", delayTime,
                                  "onupdatetarget", this.gameObject ,
                                  "onupdate", "SetUISpriteAlpha",
                                  "time", 0.3f, "easetype", iTween.EaseType.linear);
        iTween.ValueTo(this.gameObject, alphaTable);

        // The scale tween has no delay, so it starts at once even when delayTime is set.
        Vector3 from = new Vector3(6f, 6f, 6f);
        Hashtable scaleTable = iTween.Hash("scale", from, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc);
        iTween.ScaleFrom(excellentSprite.gameObject, scaleTable);

        // Fade-out begins 1.5 s after the fade-in delay; with delayTime 0.3 it starts at 1.8 s and
        // ends by calling SetSpriteOff.
        alphaTable = iTween.Hash("from", 1f, "to", 0f, "delay", 1.5f + delayTime,
                                  "onupdatetarget", this.gameObject,
                                  "onupdate", "SetUISpriteAlpha",
                                  "time", 0.3f, "easetype", iTween.EaseType.linear,
                                  "oncomplete", "SetSpriteOff");

        iTween.ValueTo(this.gameObject, alphaTable);

    }

    internal void SetUISpriteAlpha(float newValue)
    {
        excellentSprite.alpha = newValue;
    }

    /// <summary>
    /// Fades from 1 to 0 over 0.3 s, then calls SetSpriteOff, which clears isStart.
    /// </summary>
    internal void HideNow()
    {
        Hashtable alphaTable = iTween.Hash("from", 1f, "to", 0f,
                                  "onupdatetarget", this.gameObject,
                                  "onupdate", "SetUISpriteAlpha",
                                  "time", 0.3f, "easetype", iTween.EaseType.linear,
                                  "oncomplete", "SetSpriteOff");
        iTween.ValueTo(this.gameObject, alphaTable);
    }

    internal void SetSpriteOff()
    {
        excellentSprite.gameObject.SetActive( false );
        isStart = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
