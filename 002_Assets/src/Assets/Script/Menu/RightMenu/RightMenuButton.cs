/*
 * Drives one button of the right-side menu. Init binds it to a ButtonData entry and a target
 * object, loads its icon from an atlas, creates its badge and NEW icon once, and configures its
 * in/out tween. SetNoticeNum stores the badge count, and RenewActive shows or hides the badge by
 * scale. Disable, HalfEnable and Enable change touch state and tint through the
 * MenuButtonSetterEffective on the same object. OnClick forwards a press to the target by
 * SendMessage while that setter reports IsTouch.
 */
using System;
using UnityEngine;

/// <summary>
/// メニューで使用する右ボタンを管理するコンポーネント。
/// </summary>
[Serializable]
internal sealed class RightMenuButton : MonoBehaviour
{

#region フィールド
    /// <summary>
    /// Both become the tween in and out times in Init; the per-button delays come from ButtonData
    /// instead.
    /// </summary>
    internal static readonly float ButtonInTime = 0.2f;
    internal static readonly float ButtonOutTime = 0.2f;

    #region シリアライズフィールド

    [SerializeField]
    private UISprite spriteButton;                  //! ボタンの画像。

    [SerializeField]
    private GameObject groupBadge;                  //! バッジのグループ。

    [SerializeField]
    private GameObject groupNewIcon;                //! NEWアイコンのグループ

    [SerializeField]
    internal MenuTween menuTween;                   //! 各ボタンのトゥイーン処理 

    [SerializeField]
    private UISprite spriteSaleIcon;                //! セールアイコン。

	#endregion シリアライズフィールド


    private RightMenu.ButtonData data;              //! ボタン情報。
    private GameObject targetObject;                //! ボタンでメッセージを送るオブジェクト。

    private MenuBadge badge;                        //! バッジ。
    /// <summary>
    /// Last count passed to SetNoticeNum, already clamped to 99; RenewActive reads it.
    /// </summary>
    private int badgeValue;                         //! バッジの表示数値。

    private MenuNewIcon newIcon;                    //! NEWアイコン。

#endregion フィールド


#region メソッド
    /// <summary>
    /// NEWアイコンの状態を切り替えます。
    /// </summary>
    internal void SetEnableNewIcon(bool isEnable)
    {
        groupNewIcon.SetActive(isEnable);
    }


    /// <summary>
    /// セールアイコンの状態を切り替えます。
    /// </summary>
    internal void SetEnableSaleIcon(bool isEnable)
    {
        if (spriteSaleIcon != null)
            spriteSaleIcon.gameObject.SetActive(isEnable);
    }
/// <summary>
    /// ボタンを初期化します。
    /// </summary>
    internal void Init(RightMenu.ButtonData data, GameObject targetObject, UIAtlas atlas)
    {
        this.data = data;
        this.targetObject = targetObject;

        // オブジェクト名を変更。
        name = "Button (" + data.baseName + ")";

        // 画像を設定。
        MenuUtility.ChangeSpriteAtlas(spriteButton, atlas, "Icon" + data.baseName);
        
        // 深度を変更。
        spriteButton.depth = 1;        

        // The badge and NEW icon are created only on the first Init, and later calls reuse them.
        // SetNoticeNum and the state methods need Init to have run first.
        if (badge == null)
            badge = MenuBadge.Create(groupBadge, 2, 3);


        if (newIcon == null)
        {
            newIcon = MenuNewIcon.Create(groupNewIcon, 3);
            // The NEW icon group starts hidden until SetEnableNewIcon turns it on.
            this.groupNewIcon.SetActive(false);
        }

        // トゥイーン設定。
        menuTween.InEase = iTween.EaseType.linear;
        menuTween.OutEase = iTween.EaseType.linear;

        menuTween.InTime = RightMenuButton.ButtonInTime;
        menuTween.OutTime = RightMenuButton.ButtonOutTime;

        menuTween.InDelay = data.delayIn;
        menuTween.OutDelay = data.delayOut;

        if (spriteSaleIcon != null)
            spriteSaleIcon.gameObject.SetActive(false);

        menuTween.InDir = MenuTween.Dir.Down;
        menuTween.OutDir = MenuTween.Dir.Down;

        // 親が存在する場合。
        if (data.parentGroupId >= 0)
        {
            // Buttons with a parent group (parentGroupId 0 or more) get 0.1 as in and out scale; a
            // negative id leaves the tween's scale as it was.
            Vector2 vec2 = new Vector2( 0.1f, 0.1f );
            menuTween.InScale = vec2;
            menuTween.OutScale = vec2;
        }
        // ボタンの状態更新。
        RenewActive();
    }


    /// <summary>
    /// ボタンに通知表示を設定します。
    /// </summary>
    internal void SetNoticeNum(int badgeValue)
    {
        // Counts above 99 are clamped, so 150 shows as 99; zero or negative values later hide the
        // badge in RenewActive.
        if (badgeValue > 99)
            badgeValue = 99;

        // 値を覚えておく。
        this.badgeValue = badgeValue;
        badge.Value = this.badgeValue;

        // ボタンの状態更新。
        RenewActive();
    }


    /// <summary>
    /// ボタンを無効化状態にします。
    /// </summary>
	internal void Disable()
	{
        // Needs a MenuButtonSetterEffective on the same GameObject. Touch is turned off, and the
        // icon and any sale icon are tinted to half brightness.
        MenuButtonSetterEffective setter = this.gameObject.GetComponent<MenuButtonSetterEffective>();
        setter.SetTouch( false );

        MenuUtility.SetColorRGB(spriteButton, 0.5f, 0.5f, 0.5f);

        newIcon.Disable();

        if (spriteSaleIcon != null)
        {
            MenuUtility.SetColorRGB(spriteSaleIcon, 0.5f, 0.5f, 0.5f);
        }
	}


    /// <summary>
    /// ボタンを半有効化状態にします。
    /// </summary>
    internal void HalfEnable()
    {
        MenuButtonSetterEffective setter = this.gameObject.GetComponent<MenuButtonSetterEffective>();
        // Passes true with a second false flag, while the tint and NEW icon match Disable.
        setter.SetTouch(true, false);
        MenuUtility.SetColorRGB(spriteButton, 0.5f, 0.5f, 0.5f);

        newIcon.Disable();
        if (spriteSaleIcon != null)
        {
            MenuUtility.SetColorRGB(spriteSaleIcon, 0.5f, 0.5f, 0.5f);
        }
    }


    /// <summary>
    /// ボタンを通常状態にします。
    /// </summary>
	internal void Enable()
	{
        MenuButtonSetterEffective setter = this.gameObject.GetComponent<MenuButtonSetterEffective>();
        setter.SetTouch( true );

        MenuUtility.SetColorRGB(spriteButton, 1, 1, 1);

        newIcon.Enable();
        if (spriteSaleIcon != null)
        {
            MenuUtility.SetColorRGB(spriteSaleIcon, 1, 1, 1);
        }
    }


    /// <summary>
    /// ボタンの描画を変更します。
    /// </summary>
    internal void ChangeTexture(string baseNameAddKey)
    {
        // For example, baseName Shop with key On gives sprite IconShopOn.
        string spriteName = "Icon" + data.baseName + baseNameAddKey;
        MenuUtility.ChangeSpriteTexture(spriteButton, spriteName);
    }


    /// <summary>
    /// ボタンの表示非表示変更のリクエストを送ります。
    /// </summary>
    /// <param name="blIn"> TRUEで表示、FALSEで非表示です。 </param>
    internal void ReqDisp(bool blIn, bool forceDispFlag)
    {
        menuTween.ReqDisp(blIn, 0, forceDispFlag);
    }

	/// <summary>
    /// ボタンの状態を更新します。
    /// </summary>
	internal void RenewActive()
    {
        // The badge group is shown or hidden by scaling it to 1 or 0 rather than by SetActive, so
        // a count of 0 gives scale 0.
        bool flag = (badgeValue > 0);

        float value;
        if (flag)
        {
            value = 1.0f;
        }
        else
        {
            value = 0.0f;
        }

        MenuUtility.SetLocalScaleXY(groupBadge, value, value);
	}


    /// <summary>
    /// ボタンが押された時の処理です。
    /// </summary>
    internal void OnClick()
    {
        _Log.W("RightMenuButton.OnClick() S");

        MenuButtonSetterEffective setter = this.gameObject.GetComponent<MenuButtonSetterEffective>();

        // Forwards only while the setter's IsTouch is true and a target is set. With baseName
        // Shop, the target receives OnRightMenuButtonShop with this button as argument.
        if (setter.IsTouch && targetObject != null)
        {
            _Log.W(" name:" + targetObject.name);
            targetObject.SendMessage("OnRightMenuButton" + data.baseName, this);
        }

        _Log.W("RightMenuButton.OnClick() E");
    }
#endregion メソッド
}
