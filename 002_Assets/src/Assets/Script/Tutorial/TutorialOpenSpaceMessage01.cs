/*
 * Pops a tutorial message panel in and out with iTween. show waits, activates the size object and
 * scales it up from zero. hide scales it back to zero, then deactivates it and destroys every
 * listed object. While the panel is shown, Update counts down showDuration and hides it once the
 * time runs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary> オープンスペースメッセージ01 </summary>
public class TutorialOpenSpaceMessage01 : MonoBehaviour {

    [SerializeField]
    internal GameObject size;
    [SerializeField]
    protected List<DestroyGameobject> destroyList;
    [SerializeField]
    private UILabelSetter label;

    /// <summary>
    /// Cleared by either hide, after which show does nothing. A WaitShow already delaying checked
    /// the flag before its wait, so that message still appears.
    /// </summary>
    private bool showPermission = true;

    /// <summary>
    /// Counts down only while isShow is true, and is never reset.
    /// </summary>
    [SerializeField]
    private float showDuration = 4f;
    private bool isShow;

    [Serializable]
    protected class DestroyGameobject
    {
        [SerializeField]
        internal GameObject obj;
    }

    void Start ()
    {
	
	}

    internal void show()
    {
        StartCoroutine(WaitShow(0));
    }

    internal void show(float waitTime)
    {
        StartCoroutine(WaitShow(waitTime));
    }

    internal void SetText(string textData)
    {
        // Turns literal backslash-n sequences into real newlines before assigning TextId.
        label.TextId = textData.Replace("\\n", "\n");
    }

    internal void hide()
    {
        showPermission = false;
        isShow = false;
        SoundUtility.PlaySE( "MENU_SYSTEM_CANCEL" );
        // The tween runs on size, so oncompletetarget routes SetActiveOff to this object.
        iTween.ScaleTo(size,
                    iTween.Hash("scale", new Vector3(0f, 0f, 0f),
                                "time", 0.3f,
                                "easeType", iTween.EaseType.easeInOutExpo,
                                "onComplete", "SetActiveOff",
                                "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Same as hide(), but the shrink starts after waitTime seconds; the flags and the sound change
    /// at once.
    /// </summary>
    internal void hide(float waitTime)
    {
        showPermission = false;
        isShow = false;
        SoundUtility.PlaySE( "MENU_SYSTEM_CANCEL" );
        iTween.ScaleTo(size,
                    iTween.Hash("scale", new Vector3(0f, 0f, 0f),
                                "delay" ,waitTime,
                                "time", 0.3f,
                                "easeType", iTween.EaseType.easeInOutExpo, 
                                "onComplete", "SetActiveOff",
                                "oncompletetarget", this.gameObject));
    }

    private void SetActiveOff()
    {
        size.SetActive(false);

        // Entries whose obj is null are skipped.
        foreach (var data in destroyList)
        {
            if(data.obj != null)
            {
                Destroy(data.obj);
                Debug.Log("Destroy target!!");
            }
        }
    }

    private IEnumerator WaitShow(float Time)
    {
        if( showPermission )
        {
            yield return new WaitForSeconds( Time );
            size.SetActive(true);
            SoundUtility.PlaySE( "MENU_SYSTEM_OK" );
            iTween.ScaleFrom(size, new Vector3(0f, 0f, 0f), 0.3f);
            isShow = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isShow)
        {
            // With showDuration 4, hide runs on the first frame after 4 s of display; hide clears
            // isShow, so it fires once.
            showDuration -= Time.deltaTime;
            if( showDuration < 0f )
            {
                hide();
            }
        }
    }
}
