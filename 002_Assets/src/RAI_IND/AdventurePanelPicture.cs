/*
 * Loads a picture prefab, fades it in, waits for a click, fades it out and then notifies
 * AdventureManager. show maps three lowercase notice names to their prefab names. Any other name
 * loads the shared "EventPicture" prefab, and the name is still passed to a CommonIconSetter if
 * one is present. iTween calls SetAlpha on each update and calls FadeEnd or SetSpriteOff by name
 * when a fade completes. While the picture is up, the message collider and the character collider
 * are disabled.
 */
using System;
using System.Linq;

using UnityEngine;

namespace RAI_IND {
    internal class AdventurePanelPicture : MonoBehaviour {
        [SerializeField] private string path;
        [SerializeField] private AdventurePanel advPanel;
        private UIButtonMessageDelegater buttonDelegater;
        private UIPanel picturePanel;
        private float fadeTime;

        internal bool isVisible;

        //////////////////////////////
        // ピクチャ表示
        //////////////////////////////
        internal void show(string prefabName, float fadeTime) {
            // For example, "raidgachanotice_01" becomes "RaidGachaNotice_01" and loads path + that
            // name, while "foo" loads path + "EventPicture".
            bool isEvtPic = true;
            if (prefabName.IndexOf("raidawardnotice") != -1) {
                prefabName = prefabName.Replace("raidawardnotice", "RaidAwardNotice");
                isEvtPic = false;
            }
            if (prefabName.IndexOf("raidgachanotice") != -1) {
                prefabName = prefabName.Replace("raidgachanotice", "RaidGachaNotice");
                isEvtPic = false;
            }
            if (prefabName.IndexOf("kizunaresultaddtion") != -1) {
                prefabName = prefabName.Replace("kizunaresultaddtion", "KizunaResultAddtion");
                isEvtPic = false;
            }
            var pathName = path + prefabName;
            if (isEvtPic) {
                pathName = path + "EventPicture";
            }

            this.fadeTime = fadeTime;
            // Input is blocked from the start of show, before the asynchronous load finishes.
            advPanel.MessageCollider.enabled = false;
            if (advPanel.characterSprite.charCollider != null) advPanel.characterSprite.charCollider.enabled = false;
            advPanel.MessageCollider.enabled = false;

            GameObject prefab = null;
            // The load is asynchronous: everything in this callback, including setting isVisible,
            // happens only after the asset arrives.
            StartCoroutine(AdventureManager.LoadAsset<GameObject>(pathName, false, _obj => {
                prefab = _obj;
                // A null prefab is only logged, and the steps below still run.
                if (_obj == null) Debug.LogError("AdventureCommandPicture#AdventurePanelPicture() Failed.");

                //////////////////////////////
                // UnityEngineからpictureインスタンスを作り、親要素に登録
                //////////////////////////////
                GameObject tempObj = Utility.Instantiate( gameObject, prefab );
                 // Only the first UIPanel found in the instance is reparented and faded.
                 picturePanel = tempObj.GetComponentInChildren<UIPanel>();
                if (picturePanel != null) {
                    picturePanel.alpha = 0;
                    // Moved under this object and reset to unit scale at z -1.
                    picturePanel.gameObject.transform.parent = this.transform;
                    //位置設定を整える
                    picturePanel.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    picturePanel.gameObject.transform.localPosition = new Vector3(0, 0, -1f);
                     CommonIconSetter cis = picturePanel.GetComponentInChildren<CommonIconSetter>();
                    if (cis != null)
                    {
                        // Receives the name after the case mapping, so an event picture gets the
                        // name it was requested with.
                        cis.ReqSet(prefabName);
                    }
           
                }
                isVisible = true;

                //fade in
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", 0f,
                    "to", 1f,
                    "time", fadeTime,
                    "onupdate", "SetAlpha",
                    "oncomplete", "FadeEnd"
                ));
            }));
        }

        private void FadeEnd() {
            // The click catcher is built only after the fade in completes, so the picture cannot
            // be dismissed partway through the fade.
            var touchObj = Utility.NewGameObject( advPanel.MessageCollider.transform.parent.gameObject );
            var touchCollider = touchObj.AddComponent<BoxCollider>();
            touchCollider.center = advPanel.MessageCollider.center;
            touchCollider.size = advPanel.MessageCollider.size;
            touchCollider.gameObject.transform.localPosition = advPanel.MessageCollider.transform.localPosition;
            buttonDelegater = touchObj.AddComponent<UIButtonMessageDelegater>();
            buttonDelegater.trigger = UIButtonMessageDelegater.Trigger.OnClick;
            buttonDelegater.onClick += hide;
        }

        //////////////////////////////
        // ピクチャ消去
        //////////////////////////////
        private void hide() {
            // Destroying the catcher first means a second click cannot start another fade out.
            DestroyImmediate(buttonDelegater.gameObject);   // 両方使うとやだなぁ
            // fade out
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 1f,
                "to", 0f,
                "time", fadeTime,
                "onupdate", "SetAlpha",
                "oncomplete", "SetSpriteOff"
            ));
        }

        /// <summary>
        /// Undoes show: turns the colliders back on, notifies AdventureManager and destroys the
        /// picture panel.
        /// </summary>
        private void SetSpriteOff() {
            this.isVisible = false;
            advPanel.MessageCollider.enabled =　true;
            picturePanel.gameObject.SetActive(false);
            if (advPanel.characterSprite.charCollider != null) advPanel.characterSprite.charCollider.enabled = true;
            AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
            Destroy(picturePanel.gameObject);
        }

        private void SetAlpha(float value) {
            // Guards against the case where the loaded instance had no UIPanel.
            if (picturePanel != null) {
                picturePanel.alpha = value;
            }
        }

        private void Start() {
        }

        private void Update() {

        }
    }
}
