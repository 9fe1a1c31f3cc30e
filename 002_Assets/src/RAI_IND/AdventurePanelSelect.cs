/*
 * Builds a vertical list of choice buttons from an array of messages, slides them in from
 * off-screen with iTween and records which message index each button stands for. Init must supply
 * the AdventurePanel before Create or SightCreate. Both of those register each button with the
 * panel's content setter and point its click message at the panel's object. selectNoList maps each
 * spawned button to its index so GetSelectNo can report which choice a button means, and Clear
 * destroys the buttons and empties that map. The background sprite fades through ColorFade, which
 * hides it once its alpha reaches 0.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace RAI_IND {
    /// <summary>
    /// 選択肢表示クラス
    /// </summary>
    /// <created>2015/08/13</created>
    /// <summary>
    [System.Serializable]
    public class AdventurePanelSelect : MonoBehaviour {

        //////////////////////////////
        // 定数
        //////////////////////////////
        #region Constant

        /// <summary>
        /// APを飛ばして登場する時間
        /// </summary>
        private const float selectInTime = 0.6f;

        #endregion // Constant

        //////////////////////////////
        // 変数
        //////////////////////////////
        #region Variables

        /// <summary>
        /// 選択肢部品
        /// </summary>
        [SerializeField]
        [Impl]
        private GameObject mPartsPrefab;

        /// <summary>
        /// 選択肢親要素
        /// </summary>
        [SerializeField]
        [Impl]
        private GameObject mPartsParent;

        /// <summary>
        /// 選択肢LIstのスプライト
        /// </summary>
        [SerializeField]
        [Impl]
        private UISprite mSprite;

        /// <summary>
        /// 選択パーツの詰め幅
        /// </summary>
        [SerializeField]
        [Impl]
        private float mPartsOffsetY = 100f;

        /// <summary>
        /// 選択番号リスト
        /// </summary>
        Dictionary<GameObject, int> selectNoList = new Dictionary<GameObject, int>();

        /// <summary>
        /// 親要素
        /// </summary>
        private AdventurePanel parent { get; set; }

        #endregion // Variables

        //////////////////////////////
        // プロパティ.
        //////////////////////////////
        #region Property
        /// <summary>
        /// 選択肢部品prefab
        /// </summary>
        public GameObject partsPrefab {
            get {
                return this.mPartsPrefab;
            }
        }

        /// <summary>
        /// 選択肢部品親
        /// </summary>
        public GameObject partsParent {
            get {
                return this.mPartsParent;
            }
        }

        /// <summary>
        /// 選択パーツの詰め幅
        /// </summary>
        public float partsOffsetY {
            get {
                return mPartsOffsetY;
            }
        }

        /// <summary>
        /// ボタンに対応する値を
        /// </summary>
        public int GetSelectNo(GameObject obj) {
            // Throws KeyNotFoundException for any object not spawned since the last Clear.
            return selectNoList[obj];
        }

        /// <summary>
        /// 背景画像のアルファ値非透明値
        /// </summary>
        public UISprite uiSprite
        {
            get
            {
                return this.mSprite;
            }
        }

        #endregion // Property
        #region Public Function
        /// <summary>
        // * 初期化
        /// </summary>
        /// <param name="parent"></param>
        public void Init(AdventurePanel parent) {
            this.parent = parent;
        }

        /// <summary>
        /// 提示されたメッセージで選択肢を作る
        /// </summary>
        /// <param name="messages"></param>
        public void Create(string[] messages)
        {
            //初期位置
            Vector3 tempPos = new Vector3(0f, 0f, 0f);
            // Buttons start 1100 units to the left and slide to x = 0. The top y is (count / 2) *
            // partsOffsetY with integer division: 3 messages at 100 give y = 100, 0, -100, and 4
            // give 200, 100, 0, -100.
            tempPos.x = -1100;
            tempPos.z = -20f;
            //offset値
            tempPos.y += (messages.Length / 2) * partsOffsetY;
            // The background is shown at alpha 0 and then raised to 0.5 through ColorFade over
            // selectInTime.
            uiSprite.alpha = 0;
            uiSprite.gameObject.SetActive(true);
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0.01f,
                "to", 0.5f,
                "onupdate", "ColorFade",
                "time", selectInTime,
                "easetype", iTween.EaseType.easeOutQuad
                ));
            // With an empty array no buttons are made, though the background still fades in.
            for (int i = 0, max = messages.Length; i != max; i++)
            {
                // Each button is spawned under mPartsParent and registered with the panel's
                // content setter before its label is filled.
                var obj = Utility.Instantiate( mPartsParent, mPartsPrefab );
                // The collider stays off until this button's slide finishes and MoveEnd turns it
                // back on, so a choice cannot be picked while it is moving.
                obj.GetComponent<BoxCollider>().enabled = false;
                // parentに登録
                parent.content.contentAllSetter.Setup(obj);

                //テキスト（ラベル）取得
                var tempUILabel = obj.GetComponentInChildren<UILabel>();
                var tempUISelectButton = obj.GetComponent<UIButtonMessage>();
                //自身の自動設定オフ
                ((UILabelSetter)tempUILabel.gameObject.GetComponent( typeof( UILabelSetter ) )).enabled = false;

                //親の中心位置を決定
                obj.transform.localPosition = tempPos;
                // Each later button sits one partsOffsetY lower than the one before.
                tempPos.y -= partsOffsetY;

                //メッセージ描画
                tempUILabel.text = messages[i];
                //デバッグ
                Debug.Log("<color=cyan>" + i + ":" + messages[i] + "</color>");

                // 選択ボタンに生成元オブジェクトを登録
                tempUISelectButton.target = parent.gameObject;

                // 選択番号リストに登録
                selectNoList.Add(obj, i);

                // Each button starts 0.3 seconds after the one above it, so the third starts at
                // 0.6 s; the button itself is passed to MoveEnd on this component.
                iTween.MoveTo(obj, iTween.Hash(
                    "x", 0,
                    "islocal", true,
                    "time", selectInTime,
                    "delay", i * 0.3f,
                    "easetype", iTween.EaseType.easeOutQuart,
                    "oncompletetarget", gameObject,
                    "oncomplete", "MoveEnd",
                    "oncompleteparams", obj
                ));
            }
        }

        /// <summary>
        /// 移動完了時の呼び出しメソッド
        /// </summary>
        /// <param name="target">移動させた対象</param>
        internal void MoveEnd(GameObject target)
        {
            // Receives the moved button through oncompleteparams; in this class it is the only
            // place that enables a collider.
            target.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// 提示されたメッセージ通りに選択肢を表示しはじめる
        /// </summary>
        /// <param name="messages">表示する選択肢メッセージ群</param>
        public void SightCreate(string[] messages)
        {
            //初期位置
            Vector3 tempPos = new Vector3(0f, 0f, 0f);
            // Uses the same layout as Create but enters from the right, with every button moving
            // at once, no collider toggling, and the background left at alpha 0 without a fade.
            tempPos.x = 1100;
            tempPos.z = -20f;
            //offset値
            tempPos.y += (messages.Length / 2) * partsOffsetY;
            uiSprite.alpha = 0;
            // Half the time the messages are laid out top to bottom, otherwise bottom to top.
            if (UnityEngine.Random.value > 0.5)
            {
                for (int i = 0, max = messages.Length; i != max; i++)
                {

                    var obj = Utility.Instantiate( mPartsParent, mPartsPrefab );
                    parent.content.contentAllSetter.Setup(obj);

                    //テキスト（ラベル）取得
                    var tempUILabel = obj.GetComponentInChildren<UILabel>();
                    var partSprite = obj.GetComponentInChildren<UISprite>();
                    // Each part's first child sprite is switched to "uiNoBase" in both branches.
                    partSprite.spriteName = "uiNoBase";
                    var tempUISelectButton = obj.GetComponent<UIButtonMessage>();
                    //自身の自動設定オフ
                    ((UILabelSetter)tempUILabel.gameObject.GetComponent( typeof( UILabelSetter ) )).enabled = false;

                    //親の中心位置を決定
                    obj.transform.localPosition = tempPos;
                    tempPos.y -= partsOffsetY;

                    //メッセージ描画
                    tempUILabel.text = messages[i];
                    //デバッグ
                    Debug.Log("<color=cyan>" + i + ":" + messages[i] + "</color>");

                    // 選択ボタンに生成元オブジェクトを登録
                    tempUISelectButton.target = parent.gameObject;

                    // 選択番号リストに登録
                    selectNoList.Add(obj, i);

                    iTween.MoveTo(obj, iTween.Hash(
                        "x", 0,
                        "islocal", true,
                        "time", selectInTime,
                        "easetype", iTween.EaseType.easeOutQuart,
                        "oncompletetarget", gameObject,
                        "oncomplete", "MoveEnd",
                        "oncompleteparams", obj
                    ));
                }

            }
            else
            {
                //適当にボタンを配置
                for (int i = messages.Length - 1; i > -1; i--)
                {

                    // Walking the array backwards puts the last message at the top, so with 3
                    // messages y = 100 holds messages[2]. The stored number is still i, so
                    // GetSelectNo returns the original index whatever the order.
                    var obj = Utility.Instantiate( mPartsParent, mPartsPrefab );
                    parent.content.contentAllSetter.Setup(obj);

                    //テキスト（ラベル）取得
                    var tempUILabel = obj.GetComponentInChildren<UILabel>();
                    var partSprite = obj.GetComponentInChildren<UISprite>();
                    partSprite.spriteName = "uiNoBase";
                    var tempUISelectButton = obj.GetComponent<UIButtonMessage>();
                    //自身の自動設定オフ
                    ((UILabelSetter)tempUILabel.gameObject.GetComponent( typeof( UILabelSetter ) )).enabled = false;

                    //親の中心位置を決定
                    obj.transform.localPosition = tempPos;
                    tempPos.y -= partsOffsetY;

                    //メッセージ描画
                    tempUILabel.text = messages[i];
                    //デバッグ
                    Debug.Log("<color=cyan>" + i + ":" + messages[i] + "</color>");

                    // 選択ボタンに生成元オブジェクトを登録
                    tempUISelectButton.target = parent.gameObject;

                    // 選択番号リストに登録
                    selectNoList.Add(obj, i);

                    iTween.MoveTo(obj, iTween.Hash(
                        "x", 0,
                        "islocal", true,
                        "time", selectInTime,
                        "easetype", iTween.EaseType.easeOutQuart,
                        "oncompletetarget", gameObject,
                        "oncomplete", "MoveEnd",
                        "oncompleteparams", obj
                    ));
                }
            }
            //ちょい待ち設定
            StartCoroutine(StartSight(selectInTime));
        }

        /// <summary>
        /// ちょい待つ
        /// </summary>
        /// <param name="waitTime">待つ時間</param>
        /// <returns>待ち時間</returns>
        private System.Collections.IEnumerator StartSight( float waitTime )
        {
            yield return new WaitForSeconds( waitTime );
        }
        /// <summary>
        /// 選択肢のクリア
        /// </summary>
        public void Clear()
        {
            // The fade-out runs only while the background is active in the hierarchy, going from
            // 0.5 to 0 so that ColorFade hides it at the end.
            if (mSprite.gameObject.activeInHierarchy)
            {
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", 0.5f,
                    "to", 0f,
                    "onupdate", "ColorFade",
                    "time", selectInTime,
                    "easetype", iTween.EaseType.easeOutQuad
                ));
            }
            // Keys are copied to a list first and then destroyed from its front until the list is
            // empty; Unity completes each Destroy at the end of the frame.
            List<GameObject> tmpObj = new List<GameObject>();
            foreach (KeyValuePair<GameObject, int> Kvp in selectNoList)
            {
                tmpObj.Add(Kvp.Key);
            }
            while (tmpObj.Count > 0)
            {
                Destroy(tmpObj[0]);
                tmpObj.RemoveAt(0);
            }
            // Emptying the map makes GetSelectNo fail for the destroyed buttons and lets the next
            // Create start from an empty list.
            selectNoList.Clear();
        }
        #endregion // Public Function

        /// <summary>
        /// Public so iTween's onupdate can reach it by name; it does nothing when no sprite is
        /// assigned.
        /// </summary>
        public void ColorFade(float val) {
            if (this.mSprite != null) {
                this.mSprite.alpha = val;
                // Only an exact 0 deactivates the sprite; Create's fade-in runs from 0.01 to 0.5,
                // so the sprite stays active during it.
                if (val == 0)
                {
                    // 完全に透明になったら非アクティブにする
                    this.mSprite.gameObject.SetActive(false); 
                }
            }

        }

        //////////////////////////////
        // Private関数.
        //////////////////////////////
    }
}
