/*
 * Manages the long-press icon's particle effect and the icon's rotation. Start is a coroutine that
 * waits until Init supplies the parent panel. It then instantiates the effect under a new child at
 * z -1 and scales its start size by the UI root's resolution scale. Enable and Disable record the
 * requested state at any time, but they can only touch the effect once it exists. Start applies
 * whatever state was requested before the effect was created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RAI_IND {
    [System.Serializable]
    public class AdventurePanelPushIcon : MonoBehaviour {
        //////////////////////////////
        // 変数
        //////////////////////////////
        #region Variables
        /// <summary>
        /// 長押しアイコン
        /// </summary>
        [SerializeField]
        [Impl]
        private UISprite mSprite;

        /// <summary>
        /// パーティクル
        /// </summary>
        [SerializeField]
        [Impl]
        private ParticleSystem mEffectPrefab;

        /// <summary>
        /// 親要素
        /// </summary>
        private AdventurePanel parent;
        bool isInit;

        #endregion // Variables
        //////////////////////////////
        // プロパティ.
        //////////////////////////////
        #region Property
        public UISprite uiSprite {
            get {
                return this.mSprite;
            }
        }

        public ParticleSystem effectPrefab {
            get {
                return this.mEffectPrefab;
            }
        }

        /// <summary>
        /// Null until Start has created the effect.
        /// </summary>
        internal ParticleSystem effect { get; private set; }

        internal bool isEnabled { get; private set; }
        #endregion // Property

        //////////////////////////////
        // Public関数.
        //////////////////////////////
        #region Public Function

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="parent"></param>
        public void Init(AdventurePanel parent) {
            // 親要素格納
            this.parent = parent;
            isInit = true;
        }

        IEnumerator Start()
        {
            // Polls once per frame; if Init is never called, the effect is never created.
            while (!isInit)
            {
                yield return null;
            }

            GameObject obj = Utility.NewGameObject(gameObject);
            obj.transform.localPosition = new Vector3(0,0, -1);
            effect = Utility.Instantiate<ParticleSystem>(obj, mEffectPrefab.gameObject);
            // Needs the parent set by Init, which is why Start waits for isInit.
            var startSizeScale = parent.uiRoot.ResolutionCorrespondenceScale.x;
            MenuUtility.SetParticleSystemStartSize(effect.gameObject, startSizeScale);
            // Applies an Enable or Disable call made before the effect existed.
            if (isEnabled) {
                effect.gameObject.SetActive(true);
                effect.Play();
            } else {
                effect.Stop();
                effect.gameObject.SetActive(false);
            }
        }

        public void OnPressWindow(bool isPress) {
            // Passes the press to other components on this object; DontRequireReceiver avoids an
            // error when none handle it.
            gameObject.SendMessage("OnPress", isPress, SendMessageOptions.DontRequireReceiver);
            // The icon stops rotating while held and rotates again on release. This needs a
            // Rotation component on the sprite.
            mSprite.GetComponent<Rotation>().enabled = !isPress;
        }

        public void Enable() {
            isEnabled = true;
            if (effect != null) {
                effect.gameObject.SetActive(true);
                effect.Play();
            }
        }

        public void Disable() {
            isEnabled = false;
            if(effect != null) {
                effect.gameObject.SetActive(false);
                effect.Stop();
            }
        }

        #endregion
        internal void OnDestroy()
        {
            // Drops only the prefab reference; the instantiated effect is not touched here.
            mEffectPrefab = null;
        }
    }
}
