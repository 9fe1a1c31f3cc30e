/*
 * Immutable bundle of parameters for opening the shop. It holds which sub-scene to show, whether
 * and how the right menu appears, the content to return to with its finished callback, and the
 * purchase path. The constructor normalises the requested sub-scene once. After that the class
 * only exposes the stored values or tests the purchase path.
 */
using UnityEngine;

internal class ShopContentDelivery
{
    private ShopContent.SubScene reqMode;

    private bool isDispRightMenu = true;

    private RightMenu.BackType rightMenuBackType;

    private IStandardContent popContent;

    private ContentFinishedCallback onPopFinished;

    private PurchasePathType purchasePathType = PurchasePathType.Shop;

    /// <summary>
    /// The default request passes SubScene.Max, so its final mode depends on the remap in the main
    /// constructor. It shows the right menu with back type Home and has no pop content or callback.
    /// </summary>
    internal ShopContentDelivery()
        : this(ShopContent.SubScene.Max, PurchasePathType.Shop, true, RightMenu.BackType.Home, null, null)
    {
    }

    internal ShopContentDelivery(ShopContent.SubScene reqMode, PurchasePathType purchasePathType, bool isDispRightMenu, RightMenu.BackType rightMenuBackType, IStandardContent popContent, ContentFinishedCallback onPopFinished = null)
    {
        // Any mode ordered at or after StarPointCategoryConsume in the enum is replaced by a
        // crystal or consume shop scene. The choice depends on whether the ENABLE_BUY_CRYSTAL game
        // constant is non-zero.
        if (reqMode >= ShopContent.SubScene.StarPointCategoryConsume)
        {
            GameConstantData enable = Database<GameConstantDatabase, GameConstantData>.Get("ENABLE_BUY_CRYSTAL");
            bool isEnableBuyCrystal = enable.IntValue != 0 || false;
            if (isEnableBuyCrystal)
            {
                reqMode = ShopContent.SubScene.ShopCrystal;
            }
            else
            {
                reqMode = ShopContent.SubScene.ShopConsume;
            }
        }
        this.reqMode = reqMode;
        this.isDispRightMenu = isDispRightMenu;
        this.rightMenuBackType = rightMenuBackType;
        this.popContent = popContent;
        this.onPopFinished = onPopFinished;
        this.purchasePathType = purchasePathType;
    }

    internal ShopContent.SubScene ReqMode
    {
        get
        {
            return reqMode;
        }
    }

    internal bool IsDispRightMenu
    {
        get
        {
            return isDispRightMenu;
        }
    }

    internal RightMenu.BackType RightMenuBackType
    {
        get
        {
            return rightMenuBackType;
        }
    }

    internal IStandardContent PopContent
    {
        get
        {
            return popContent;
        }
    }

    internal ContentFinishedCallback OnPopFinished
    {
        get
        {
            return onPopFinished;
        }
    }

    /// <summary>
    /// Each of these three checks compares the stored path against a single value, so callers can
    /// tell the mission select, mission game over and raid game over entry points apart.
    /// </summary>
    internal bool IsFromMissionSelect
    {
        get
        {
            return purchasePathType == PurchasePathType.MissionSelectShortageAct;
        }
    }

    internal bool IsFromMission
    {
        get
        {
            return purchasePathType == PurchasePathType.MissionGameOver;
        }
    }

    internal bool IsFromRaidMission
    {
        get
        {
            return purchasePathType == PurchasePathType.RaidMissionGameOver;
        }
    }

    internal PurchasePathType GetPurchasePathType
    {
        get
        {
            return purchasePathType;
        }
    }
}
