/*
 * Counter shown in the battle UI for dropped items of one rarity. Setup picks the rarity sprite,
 * shows a count of 0 and hides the widget. CountUp adds one for each arriving item effect and
 * shows the widget. SetupCount rebuilds the total from MissionController's getDropItems and also
 * shows it.
 */
using UnityEngine;

/// <summary>
/// UI戦闘中のドロップアイテム取得数表示
/// </summary>
internal sealed class DropItemNum : MonoBehaviour
{
    /// <summary>
    /// アイテムタイプ
    /// </summary>
    internal enum Type
    {
        None = -1,

        Common,                      // 通常
        Rare,                        // レア

        Max
    }
    /// <summary>
    /// Indexed by the rarity's integer value minus one in Setup.
    /// </summary>
    private static readonly string[] ItemTypeSpriteName = new string[]
    {
        "uiItemCommon",         // 通常
        "uiItemUnCommon",       // 激レア
        "uiItemRare",           // 超激レア
        "uiItemSRare",          // Sレア
        "dummy",                // ダミー
    };

    /// <summary>
    /// アイテムのレアリティスプライト
    /// </summary>
    [SerializeField]
    internal UISprite spriteItemType;

    /// <summary>
    /// 取得個数ラベル
    /// </summary>
    [SerializeField]
    internal UILabel labelNum;

    /// <summary>
    /// 取得個数
    /// </summary>
    private int getItemNum = 0;

    /// <summary>
    /// Stored by Setup so that SetupCount can filter dropped items by it.
    /// </summary>
    private RarityCategory rarity = RarityCategory.Common;

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="rarity">アイテムのレアリティ</param>
    internal void Setup(RarityCategory rarity)
    {
        // The rarity's integer value minus one picks the sprite, so a value of 1 uses the first
        // entry; a value of 0 or above 5 throws.
        MenuUtility.ChangeSpriteTexture(this.spriteItemType, ItemTypeSpriteName[(int)rarity - 1]);

        this.labelNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", 0);

        this.rarity = rarity;

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 取得個数増やす
    /// </summary>
    internal void CountUp()
    {
        this.getItemNum++;
        this.labelNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", this.getItemNum);

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 取得個数数え直し（確認用コルーチン後）
    /// </summary>
    internal void SetupCount()
    {
        MissionController mission = MissionController.Instance;
        this.getItemNum = 0;
        // Sums the quantities of every dropped item id whose rarity matches this counter,
        // replacing the running count kept by CountUp. For example, ids 10 → 2 and 11 → 1, both
        // Common, give 3 on the Common counter.
        foreach (int id in mission.getDropItems.Keys)
        {
            RarityCategory rare = ItemDatabase.GetRarityCategory(id);

            if (this.rarity == rare)
            {
                this.getItemNum += mission.getDropItems[id];
            }
        }

        this.labelNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", this.getItemNum);

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    private void OnDestroy()
    {
    }
}
