/*
 * Shows a character name plate and fades it in and out. SetCharacterName turns a character state
 * into label text: renamed characters take their text from TextDatabase, others take the short
 * name from NpcDatabase, and if neither lookup succeeds the raw string is shown. When the plate
 * switches between shown and hidden, SetCharacterName starts a 0.2-second fade of the label only.
 * StartFade sets up the tween component that Init fetches, so Init must run before any fade or
 * fadeTime call. UpdateFade applies a 0–1 value to the alphas, and the key "none" marks the hidden
 * state.
 */
using System;
using System.Linq;
using UnityEngine;

namespace RAI_IND {
    /// <summary>
    /// ネームウィンドウクラス
    /// </summary>
    [System.Serializable]
    internal sealed class AdventurePanelNameWindow : MonoBehaviour {

        /// <summary>
        /// Label
        /// </summary>
        [SerializeField]
        [Impl]
        private UILabel mLabel;

        /// <summary>
        /// window
        /// </summary>
        [SerializeField]
        [Impl]
        private UISprite mWindow;

        /// <summary>
        /// Gear
        /// </summary>
        [SerializeField]
        [Impl]
        private UISprite mGear;

        /// <summary>
        /// Fade用のTween
        /// </summary>
        private iTweenSettingValueFloat fadeTween;

        /// <summary>
        /// 名前のキー
        /// </summary>
        private string mNameKey = string.Empty;

        /// <summary>
        /// 親要素
        /// </summary>
        private AdventurePanel parent { get; set; }

        /// <summary>
        /// Labelプロパティ
        /// </summary>
        public UILabel label {
            get {
                return this.mLabel;
            }
        }

        /// <summary>
        /// windowプロパティ
        /// </summary>
        public UISprite window {
            get {
                return this.mWindow;
            }
        }
        public UISprite gear {
            get{
                return this.mGear;
            }
        }

        /// <summary>
        /// Passes straight through to the tween component's time, so it needs the fadeTween that
        /// Init looks up.
        /// </summary>
        public float fadeTime {
            get {
                return this.fadeTween.time;
            }
            set {
                this.fadeTween.time = value;
            }
        }

        public string characterName {
            get {
                return mLabel.text;
            }
        }

        public string nameKey {
            get {
                return mNameKey;
            }
        }

        /// <summary>
        /// When true, UpdateFade moves the label, window and gear together; when false, it moves
        /// only the label.
        /// </summary>
        public bool isFadeAll {
            get;
            set;
        }

        /// <summary>
        /// Direction used by UpdateFade in full mode: true only ever raises alphas, and false only
        /// ever lowers them.
        /// </summary>
        public bool isFadeIn {
            get;
            set;
        }

        /// <summary>
        /// Clears only the text. mNameKey and the alphas stay as they are, so RefreshCharacterName
        /// can restore the text later.
        /// </summary>
        internal void clearDispName()
        {
            mLabel.text = string.Empty;
        }

        /// <summary>
        /// formatting using CharacterName
        /// </summary>
        public void RefreshCharacterName()
        {
            NpcData npcData;
            // If NpcDatabase has no entry, the key itself is shown; for example, an unknown key
            // "abc" displays "abc".
            if(NpcDatabase.TryGetFromKey(mNameKey, out npcData) == true)
            {
                this.mLabel.text = npcData.name_short;
            }
            else
            {
                this.mLabel.text = mNameKey;
            }
        }

        /// <summary>
        /// ネームウィンドウ文字列設定
        /// </summary>
        public void SetCharacterName(AdventureManager.CharacterState state)
        {            
            // 表示しておきたくないのに表示されている場合
            if(state == null && mNameKey != "none")
            {
                // Going from shown to hidden. mNameKey starts as an empty string rather than
                // "none", so a first call with null also takes this branch.
                StopFade();
                // all=false fades only the label; the window and gear alphas are not touched by
                // this fade.
                StartFade(false, false, 0.2f);
            }
            // 表示していないのに表示しておきたい場合(入る前にnoneにされた)
            else if(state != null && mNameKey == "none")
            {
                // 入り込みフェードトラへ
                StopFade();
                // Going from hidden to shown. A first call with a non-null state takes neither
                // branch, because the key is still empty, so no fade starts.
                StartFade(true, false, 0.2f);
            }

            // A null state is stored as "none", which this method and DispIn treat as hidden on
            // later calls.
            mNameKey = state != null ? state.key : "none";

            if (mNameKey != "none")
            {
                // Renamed characters use textDBLabel as a TextDatabase key; if there is no entry,
                // the label string itself is shown.
                if (state.isChangeName == true)
                {
                    Debug.Log("キャラ名変更中");
                    TextData textData;
                    if (TextDatabase.TryGet(state.textDBLabel, out textData))
                    {
                        this.mLabel.text = textData.text;
                    }
                    else
                    {
                        this.mLabel.text = state.textDBLabel;
                    }
                }
                else
                {
                    RefreshCharacterName();
                }
            }
            else
            {
                this.mLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="parent"></param>
        public void Init(AdventurePanel parent)
        {
            this.parent = parent;
            // The tween component must sit on the label's parent object, because every fade method
            // reads fadeTween.
            fadeTween = label.transform.parent.GetComponent<iTweenSettingValueFloat>();
            isFadeAll = true;

            // All three parts start fully transparent, so nothing shows until a fade in or DispIn.
            this.mLabel.alpha = 0;
            this.mWindow.alpha = 0;
            mGear.alpha = 0;
        }

        public void SetStartCharacter(AdventureManager.CharacterState nameKey)
        {
            SetCharacterName(nameKey);
        }

        /// <summary>
        /// フェードの開始
        /// </summary>
        public void StartFade(bool fadeIn, bool all, float time)
        {
            isFadeIn = fadeIn;
            isFadeAll = all;
            fadeTime = time;

            if (all == true) {
                // A full fade starts from whichever of label and window is furthest from the
                // target, so the tween covers both. For example, with the label at 0.3 and the
                // window at 0.8, fading in runs from 0.3 to 1, and fading out runs from 0.8 to 0.
                fadeTween._from = fadeIn == true ? Mathf.Min(label.alpha, window.alpha) : Mathf.Max(label.alpha, window.alpha);
            }
            else {
                fadeTween._from = this.label.alpha;
            }
            fadeTween._to = fadeIn == true ? 1f : 0f;
            // Runs until it finishes or until StopFade halts it.
            this.fadeTween.StartITween();
        }

        /// <summary>
        /// フェードを止める
        /// </summary>
        public void StopFade()
        {
            fadeTween.Stop();
        }

        /// <summary>
        /// フェード更新
        /// </summary>
        /// <param name="val">更新値</param>
        public void UpdateFade(float val)
        {
            if (isFadeAll == true)
            {
                // In full mode, Max and Min stop any part from moving backwards. Fading in at val
                // 0.5 leaves a label already at 0.8 at 0.8 and raises a gear at 0.2 to 0.5.
                label.alpha = isFadeIn == true ? Mathf.Max(val, label.alpha) : Mathf.Min(val, label.alpha);
                window.alpha = isFadeIn == true ? Mathf.Max(val, window.alpha) : Mathf.Min(val, window.alpha);
                mGear.alpha = isFadeIn == true ? Mathf.Max(val, mGear.alpha) : Mathf.Min(val, mGear.alpha);
            }
            else 
            {
                // Label-only mode sets the value directly, in either direction.
                this.label.alpha = val;
            }
        }

        public void DispIn()
        {
            // Shows everything at once unless the key is "none". With isFadeIn true, Max(1, alpha)
            // gives 1 for each part.
            if (mNameKey != "none") {
                isFadeIn = isFadeAll = true;
                UpdateFade(1);
            }
        }

        public void DispOut()
        {
            // Always hides everything: with isFadeIn false, Min(0, alpha) gives 0 for alphas in
            // 0..1.
            isFadeAll = true;
            isFadeIn = false;
            UpdateFade(0);
        }
    }
}
