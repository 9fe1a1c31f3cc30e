/*
 * Reveals a narration line in a UILabel one character at a time while keeping any <...> markup
 * tags whole, and fades the label in and out with iTween. SetText stores the text, shifts the
 * label left by half its visible length and empties the label. startTextAnim then runs as a
 * coroutine to build the text back up. EndTextAnim cuts the reveal short by writing the whole
 * stored text and setting isFullDraw, and fadeOut ends by calling fadeOutEnd on the owning
 * narration panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;

namespace RAI_IND {
    /// <summary>
    /// 独白ラベル汎用処理
    /// </summary>
    /// <created>2015/09/30</created>
    /// <summary>
    internal class AdventurePanelNarrationLabel : MonoBehaviour {
        [SerializeField] internal UILabel textLabel;
        [SerializeField] internal AdventurePanelNarration NarrationPanel;
        /// <summary>
        /// 文字をすべて描画しているか
        /// </summary>
        internal bool isFullDraw;
        private string tempText = string.Empty;
        /// <summary>
        /// Seconds between characters before frame-rate scaling; zero or less reveals the whole
        /// text in a single frame with no sound.
        /// </summary>
        internal float nextStrTime;

         private void Start() {

        }

        internal void SetText(string text) {
            tempText = text;
            Vector3 labelPos = gameObject.transform.localPosition;
            float fontSize = -33;
            // Shifts the label left by 33 units times half the visible length, so 10 visible
            // characters give x = -165.
            float posX =  fontSize * (GetTextLength(text)/2f);
            labelPos.x = posX;
            // Cleared so the reveal coroutine starts from an empty label.
            textLabel.text = string.Empty;
            gameObject.transform.localPosition = labelPos;
        }

        private int GetTextLength(string text)
        {
            // タグを除いた文字列と文字長
            var cleanedText = Regex.Replace(text, "<.*?>", String.Empty);
            // The non-greedy pattern strips each tag on its own, so "<b>ab</b>" counts as 2.
            return cleanedText.Length;
        }

        internal void fadeIn(float delayTime) {
            // iTween calls setAlpha by name every frame with a value rising from 0 to 1 over 0.4
            // seconds once the delay has passed.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", 0.4f,
                "onupdate", "setAlpha",
                "delay", delayTime
            ));
        }

        internal void fadeOut(float delayTime) {
            gameObject.SetActive(true);
            // Stopping this object's tweens first keeps a running fadeIn from fighting this fade,
            // and forcing alpha to 1 makes the fade always start fully visible.
            iTween.Stop(gameObject);
            setAlpha(1f);
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 1f,
                "to", 0f,
                "time", 1f,
                "onupdate", "setAlpha",
                "delay", delayTime,
                "oncomplete", "SetSpriteOff"
                ));
        }

        private void setAlpha(float value) {
            this.textLabel.alpha = value;
        }

        private void SetSpriteOff() {
            // Reached through iTween's oncomplete once the one-second fade has finished.
            NarrationPanel.fadeOutEnd();
        }

        internal IEnumerator startTextAnim() {
            
            for (int pos = 0; pos < tempText.Length; ++pos) {
                // A true isFullDraw ends the loop before the next character is added, which is how
                // EndTextAnim stops the reveal.
                if (isFullDraw) break;

                // A tag is appended whole and pos jumps to its '>', so the label never holds half
                // a tag; opening, closing, ruby and other tags are all copied the same way.
                if (tempText.Substring(pos, 1) == "<") {
                    int tagClosePos = tempText.IndexOf(">", pos);
                    string addText = string.Empty;
                    if (tagClosePos > 0) {
                        string tag = tempText.Substring(pos + 1, tagClosePos- pos -1);
                        if (tag.IndexOf('/') != 0) {
                            string[] command = tag.Split(new []{'='});
                            switch( command[0].ToLower()) {
                            case "ruby" : // Ruby処理
                                 addText = tempText.Substring(pos, tagClosePos - pos + 1);
                                pos = tagClosePos;
                                break;
                            default : // 通常char/Color処理
                                addText = tempText.Substring(pos, tagClosePos - pos + 1);
                                pos = tagClosePos;
                                break;
                            }
                        } else {
                            addText = tempText.Substring(pos, tagClosePos - pos + 1);
                            pos = tagClosePos;
                        }
                    } else {
                        Debug.LogError("不完全なタグ");
                    }
                    this.textLabel.text += addText;
                } else {
                    this.textLabel.text += tempText[pos];
                }

                if (this.nextStrTime > 0) {
                    // The wait is multiplied by FpsMeasurement.Value over the target frame rate,
                    // and each visible step plays the message sound.
                    var rate = FpsMeasurement.Value / Application.targetFrameRate;
                    // SEパス
                    SoundUtility.PlaySE("SYSTEM_MESSAGE_DISPLAY");
                    yield return new WaitForSeconds(this.nextStrTime * rate);
                }
            }

            yield return (true);
        }

        internal void EndTextAnim() {
            if (tempText != null) {
                // Writing the raw text, tags included, shows the final state at once, and setting
                // isFullDraw makes the coroutine stop at its next check.
                this.textLabel.text = tempText;
            }

            this.isFullDraw = true;
        }

        private void Update() {

        }
    }
}
