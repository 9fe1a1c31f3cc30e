/*
 * Shows a countdown label for a timed boost, taken either from a user boost or from an owned
 * equippable item. Create loads and instantiates the prefab, and then one of the two Setup
 * overloads must fill the data. The first overload sets boostData; the second sets
 * ownedEquippableItemData and equippableItemData and chooses between the equipped and not-equipped
 * label groups. Each frame, Update reads the end time and rebuilds the texts when the remaining
 * span changes or reaches zero. On expiry it clears every label, invokes the end callback and
 * drops both data fields, so the next Update destroys the object.
 */
using System;
using UnityEngine;

internal sealed class MenuBoostTimer : MonoBehaviour
{
	[SerializeField]
	private GameObject groupBoost;

	[SerializeField]
	private UISprite spriteBoostIcon;

	[SerializeField]
	private UILabel labelBoostText;

	[SerializeField]
	private UILabel labelRestTimeText;

	[SerializeField]
	private GameObject groupNotEquip;

	[SerializeField]
	private UILabel labelNotEquipBoostText;

	[SerializeField]
	private UILabel labelNotEquipRestTimeText;

	internal static readonly string PREFAB_NAME = "Menu/Common/Misc/MenuBoostTimer";

	/// <summary>
	/// Indexed by category minus one, so categories 1 to 3 map to these three entries in order; any
	/// other category value falls outside the array.
	/// </summary>
	private static readonly string[] IconSpriteNameArray = new string[]
	{
		"BoostIconExp",
		"BoostIconGil",
		"BoostIconCP"
	};

	private UserBoostData boostData;

	private EquippableItemData equippableItemData;

	private OwnedEquippableItemData ownedEquippableItemData;

	private bool isEquippedItem;

	private Action boostEndCallback;

	private bool isBoostEndless;

	/// <summary>
	/// Starts at -1 and the remaining span is never negative, so the first Update with an end time
	/// always builds the texts.
	/// </summary>
	private long lastSpan = -1L;

	internal static MenuBoostTimer Create(GameObject parent)
	{
		// Returns null when the prefab cannot be loaded as a GameObject, so callers must check
		// before calling Setup.
		GameObject original = Resources.Load(MenuBoostTimer.PREFAB_NAME) as GameObject;
		if (original != null)
		{
			return Utility.Instantiate<MenuBoostTimer>(parent, original);
		}
		return null;
	}

	internal void Update()
	{
		// boostData takes priority over equippableItemData. When neither gives an end time, the
		// else branch destroys this object.
		UnixTimeForServer unixTimeForServer = null;
		if (this.boostData != null)
		{
			unixTimeForServer = this.boostData.effect_end_at;
		}
		else if (this.equippableItemData != null)
		{
			unixTimeForServer = this.equippableItemData.BoostEndAtUnixTime;
		}
		if (unixTimeForServer != null)
		{
			long num;
			// Clamps the span to zero once the end is reached: an end of 100 with server time 90
			// gives 10, and a server time of 120 gives 0.
			if (unixTimeForServer <= new UnixTimeForServer(GameManager.ServerTime))
			{
				num = 0L;
			}
			else
			{
				num = unixTimeForServer - new UnixTimeForServer(GameManager.ServerTime);
			}
			// Text is rebuilt only when the span changes, compared as int, or when it is zero so
			// that the expiry branch still runs; a span of 10 on two frames in a row builds the
			// text once.
			if (num == 0L || (int)num != (int)this.lastSpan)
			{
				string text = string.Empty;
				if (this.boostData != null || (this.equippableItemData != null && this.equippableItemData.IsEnableBoost))
				{
					string key = "C_MENU_BOOST_TIMER";
					string text2 = string.Empty;
					float num2 = 0f;
					if (this.boostData != null)
					{
						text2 = this.boostData.category.GetNameText();
						num2 = this.boostData.factor;
					}
					else if (this.equippableItemData != null)
					{
						text2 = this.equippableItemData.boost_category.GetNameText();
						if (!this.isEquippedItem)
						{
							key = "C_MENU_BOOST_TIMER_NOT_EQUIP";
						}
						// The level comes from ownedEquippableItemData, which only the item Setup
						// overload assigns. The shown factor is the item factor multiplied by the
						// reinforcement factor for that group and level.
						ReinforceEquippableItemData reinforceEquippableItemData = ReinforceEquippableItemDatabase.Get(this.equippableItemData.reinforcement_group_id, this.ownedEquippableItemData.Level);
						num2 = MenuUtility.CeilToInt(this.equippableItemData.boost_factor * reinforceEquippableItemData.boost_factor);
					}
					text = MenuUtility.GetText(key, new object[]
					{
						text2,
						MenuUtility.GetBoostPercentNum(num2, true)
					});
				}
				else if (this.equippableItemData != null && !this.equippableItemData.IsEnableBoost)
				{
					// An item whose boost is not enabled shows a fixed text with no category or
					// percentage, in its own equipped or not-equipped wording.
					string key2 = "C_MENU_BOOST_TIMER_SPECIFIC_ONLY";
					if (!this.isEquippedItem)
					{
						key2 = "C_MENU_BOOST_TIMER_SPECIFIC_ONLY_NOT_EQUIP";
					}
					text = MenuUtility.GetText(key2, new object[0]);
				}
				// An endless boost keeps showing its text even at zero span. lastSpan is updated
				// only on this branch.
				if (num > 0L || this.isBoostEndless)
				{
					this.labelBoostText.text = text;
					this.labelNotEquipBoostText.text = text;
					if (this.isBoostEndless)
					{
						string text3 = MenuUtility.GetText("C_MENU_BOOST_TIMER_ENDLESS_TIME", new object[0]);
						this.labelRestTimeText.text = text3;
						this.labelNotEquipRestTimeText.text = text3;
					}
					else
					{
						string text4 = MenuUtility.GetText("C_MENU_BOOST_TIMER_REST_TIME", new object[]
						{
							MenuUtility.GetBoostRestTimeString(unixTimeForServer)
						});
						this.labelRestTimeText.text = text4;
						this.labelNotEquipRestTimeText.text = text4;
					}
					this.lastSpan = num;
				}
				else
				{
					// Expiry path: every label is emptied, including those of the hidden group,
					// before the callback runs.
					this.labelBoostText.text = string.Empty;
					this.labelNotEquipBoostText.text = string.Empty;
					this.labelRestTimeText.text = string.Empty;
					this.labelNotEquipRestTimeText.text = string.Empty;
					if (this.boostEndCallback != null)
					{
						this.boostEndCallback();
					}
					// Nulling both sources makes the next Update find no end time and destroy the
					// object.
					this.boostData = null;
					this.equippableItemData = null;
				}
			}
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// User-boost setup always shows the equipped group and turns endless mode off. With a null
	/// boostData the icon is left unchanged and the next Update destroys the object.
	/// </summary>
	internal void Setup(UserBoostData boostData, UIAtlas atlas, Vector3 localPosition, int depth, Action boostEndCallback)
	{
		if (atlas != null)
		{
			this.spriteBoostIcon.atlas = atlas;
		}
		this.boostData = boostData;
		if (boostData != null)
		{
			UserBoostCategory category = boostData.category;
			MenuUtility.ChangeSpriteTexture(this.spriteBoostIcon, MenuBoostTimer.IconSpriteNameArray[(int)category - 1]);
		}
		this.groupBoost.SetActive(true);
		this.groupNotEquip.SetActive(false);
		this.spriteBoostIcon.depth = depth;
		this.labelBoostText.depth = depth;
		this.labelRestTimeText.depth = depth;
		MenuUtility.SetLocalPositionXYZ(base.gameObject, localPosition.x, localPosition.y, localPosition.z);
		this.boostEndCallback = boostEndCallback;
		this.isBoostEndless = false;
	}

	/// <summary>
	/// ownedEquippableItemData is dereferenced at once, so it must not be null. The icon is hidden
	/// when the item's boost is disabled. Depths are set only on the widgets of the group that is
	/// shown.
	/// </summary>
	internal void Setup(OwnedEquippableItemData ownedEquippableItemData, UIAtlas atlas, Vector3 localPosition, int depth, Action boostEndCallback, bool boostEndless)
	{
		if (atlas != null)
		{
			this.spriteBoostIcon.atlas = atlas;
		}
		this.ownedEquippableItemData = ownedEquippableItemData;
		this.equippableItemData = ownedEquippableItemData.ItemData.equippableItemData;
		this.isEquippedItem = GameManager.CheckItemInUse(ownedEquippableItemData);
		if (this.equippableItemData != null)
		{
			if (this.equippableItemData.IsEnableBoost)
			{
				UserBoostCategory boost_category = this.equippableItemData.boost_category;
				MenuUtility.ChangeSpriteTexture(this.spriteBoostIcon, MenuBoostTimer.IconSpriteNameArray[(int)boost_category - 1]);
			}
			else
			{
				this.spriteBoostIcon.gameObject.SetActive(false);
			}
		}
		if (this.isEquippedItem)
		{
			this.groupBoost.SetActive(true);
			this.groupNotEquip.SetActive(false);
			this.spriteBoostIcon.depth = depth;
			this.labelBoostText.depth = depth;
			this.labelRestTimeText.depth = depth;
		}
		else
		{
			this.groupBoost.SetActive(false);
			this.groupNotEquip.SetActive(true);
			this.labelNotEquipBoostText.depth = depth;
			this.labelNotEquipRestTimeText.depth = depth;
		}
		MenuUtility.SetLocalPositionXYZ(base.gameObject, localPosition.x, localPosition.y, localPosition.z);
		this.boostEndCallback = boostEndCallback;
		this.isBoostEndless = boostEndless;
	}
}
