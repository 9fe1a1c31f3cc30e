/*
 * Shows one to three narration lines over a background and types each line out in turn. It then
 * waits for clicks to skip the typing and to close. fadeIn fills the labels and starts
 * startTextAnimAll. WaitClick stores the AdventurePanel and builds a click catcher in place of the
 * message collider; the end of startTextAnimAll, fadeOut and fadeOutEnd all use that panel, so
 * WaitClick must be called first. The first click during typing completes the text, and a later
 * click fades the narration out. fadeOutEnd restores the message collider, notifies
 * AdventureManager and destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RAI_IND {
    class AdventurePanelNarration : MonoBehaviour {
        [SerializeField] AdventurePanelNarrationLabel label1;
        [SerializeField] AdventurePanelNarrationLabel label2;
        [SerializeField] AdventurePanelNarrationLabel label3;
        [SerializeField] UITexture screenBg;
        [SerializeField] float nextStrTime;

        internal bool isFadeOut;
        bool isCompTextAnim;
        UIButtonMessageDelegater buttonDelegater;
        AdventurePanel advPanel;

        //
        // Public Function.
        // 

        internal void Init() {
            // Resets text and alpha on all three labels. Setlabel sets alpha back to 1 only on the
            // labels it fills.
            label1.textLabel.text = null;
            label2.textLabel.text = null;
            label3.textLabel.text = null;
            label1.textLabel.alpha =
                label2.textLabel.alpha =
                label3.textLabel.alpha = 0;
        }
        internal void fadeIn(string line1) {
            screenBg.gameObject.SetActive(true);
            // A single line goes into the middle slot, label2.
            Setlabel(label2, line1);
            StartCoroutine(startTextAnimAll());
        }
        internal void fadeIn(string line1, string line2) {
            screenBg.gameObject.SetActive(true);
            Setlabel(label1, line1);
            Setlabel(label2, line2);
            StartCoroutine(startTextAnimAll());
        }
        internal void fadeIn(string line1, string line2, string line3) {
            screenBg.gameObject.SetActive(true);
            Setlabel(label1, line1);
            Setlabel(label2, line2);
            Setlabel(label3, line3);
            StartCoroutine(startTextAnimAll());
        }
        internal void SetScreenBgAlpha(float a) {
            this.screenBg.alpha = a;
        }

        private void Setlabel(AdventurePanelNarrationLabel label, string text) {
            label.gameObject.SetActive(true);
            label.textLabel.alpha = 1;
            label.nextStrTime = nextStrTime;
            // Replaces the "<player>" placeholder with the user's character name. text must not be
            // null, because Replace is called on it.
            text = text.Replace("<player>", GameManager.UserData.ReferenceValue.char_name);
            label.SetText(text);
        }

        /// <summary>
        /// Runs the text animation of each active label to its end, one after another, and only
        /// then marks the text complete and shows the content.
        /// </summary>
        internal IEnumerator startTextAnimAll() {
            if (label1.gameObject.activeInHierarchy) {
                yield return StartCoroutine(label1.startTextAnim());
            }
            if (label2.gameObject.activeInHierarchy) {
                yield return StartCoroutine(label2.startTextAnim());
            }
            if (label3.gameObject.activeInHierarchy) {
                yield return StartCoroutine(label3.startTextAnim());
            }
            isCompTextAnim = true;
            // Only content of this adapter type has its LocalVisible flag set here.
            if( ContentManager.NowContent is StandardContentAdapterForNGUI )
            {
                ( ContentManager.NowContent as StandardContentAdapterForNGUI ).LocalVisible = true;
            }
            // Relies on advPanel having been stored by WaitClick.
            advPanel.content.LocalVisible = true;
            yield return ( true );
        }

        internal void WaitClick (AdventurePanel advPanel) {
            this.advPanel = advPanel;
            // Creates a new object under the message collider's parent and copies that collider's
            // center, size and position, so clicks land here.
            var touchObj = Utility.NewGameObject( advPanel.MessageCollider.transform.parent.gameObject );
            touchObj.transform.localPosition += new Vector3( 0, 0, -20f );
            var touchCollider = touchObj.AddComponent<BoxCollider>();
            touchCollider.center = advPanel.MessageCollider.center;
            touchCollider.size = advPanel.MessageCollider.size;
            touchCollider.gameObject.transform.localPosition = advPanel.MessageCollider.transform.localPosition;
            buttonDelegater = touchObj.AddComponent<UIButtonMessageDelegater>();
            buttonDelegater.trigger = UIButtonMessageDelegater.Trigger.OnClick;
            buttonDelegater.onClick += fadeOut;
            // While the narration is up, the message collider is off so clicks reach only the
            // catcher; fadeOutEnd turns it back on.
            advPanel.MessageCollider.enabled = false;
        }

        internal void fadeOutEnd() {
            Debug.Log("Narration fadeOutEnd");
            isFadeOut = false;
            advPanel.MessageCollider.enabled = true;
            AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
            // Clears the panel's reference before this object is destroyed immediately.
            advPanel.narration = null;
            DestroyImmediate(gameObject);
        }

        internal void fadeOut() {
            Debug.Log("Narration fadeOut");
            isFadeOut = true;
            // Two-stage click handling: if the text is still typing, end every label's animation;
            // otherwise start closing.
            if (isCompTextAnim == false) {
                label1.EndTextAnim();
                label2.EndTextAnim();
                label3.EndTextAnim();
                isCompTextAnim = true;
            } else {
                // Removing the catcher stops further clicks from reaching fadeOut.
                DestroyImmediate(buttonDelegater.gameObject);
                label1.fadeOut(0);
                label2.fadeOut(0);
                label3.fadeOut(0);
                // NGUI TweenAlpha takes the background to alpha 0 over one second.
                TweenAlpha.Begin(screenBg.gameObject, 1f, 0f);
            }
        }

        private void Update()
        {
        }
    }
}
