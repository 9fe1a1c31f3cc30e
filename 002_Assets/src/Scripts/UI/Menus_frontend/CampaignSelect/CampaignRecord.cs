/*
 * Shows one campaign entry in a selectable list. Init stores the target object and the campaign
 * data, then shows either the banner image or the name label. SetDisable records the flag and
 * greys the entry out, and OnClick forwards a click to the target. Init must run before OnClick,
 * since the target is only set there.
 */
using UnityEngine;
    sealed class CampaignRecord : MonoBehaviour
    {
        [SerializeField]
        Expicondraw banner;

        /// <summary>
        /// クリック時にメッセージを通知するオブジェクト
        /// </summary>
        private GameObject _objTarget = null;

        /// <summary>
        /// ダウンロードされていないなどの理由で無効
        /// </summary>
        private bool _disable = false;
        internal bool Disable
        {
            get { return _disable; }
        }
        /// <summary>
        /// キャンペーンデータ
        /// </summary>
        internal CampaignData record;
        
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="objTarget">クリック時にメッセージを通知するオブジェクト</param>
        /// <param name="i_record">キャンペーンデータ</param>
        internal void Init(GameObject objTarget, CampaignData i_record)
        {
            this._objTarget = objTarget;
            this.record = i_record;


            // Requires a direct child named Label holding a UILabel. An icon of null or "-1" means
            // no image, so the campaign name is shown instead.
            UILabel label = transform.FindChild("Label").gameObject.GetComponent<UILabel>();
            if ((this.record.icon != null) && (this.record.icon != "-1"))
            {
                this.banner.imageSet(this.record.icon);
                label.text = string.Empty;
                Debug.Log("image file = " + this.record.icon);
            }
            else
            {
                label.text = this.record.name;
            }
        }

        /// <summary>
        /// 無効状態のセット
        /// </summary>
        /// <param name="flg">無効にするか</param>
        internal void SetDisable(bool flg)
        {
            // Only the flag and the tint of Label and Base change here; OnClick does not read the
            // flag.
            this._disable = flg;

            Color color = Color.white;
            if (flg)
            {
                color = Color.gray;
            }
            UILabel label = transform.FindChild("Label").gameObject.GetComponent<UILabel>();
            label.color = color;

            UISprite sprite = transform.FindChild("Base").gameObject.GetComponent<UISprite>();
            sprite.color = color;

        }

        //クリックされたら通知先へメッセージを送る
        internal void OnClick()
        {
            Debug.Log("CampaignRecord.OnClick() S");

            if (this._objTarget != null)
            {
                this._objTarget.SendMessage("OnClickCampaignItem", this.gameObject);
            }

            Debug.Log("CampaignRecord.OnClick() E");
        }

    }
