using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステータス欄のブースト (使用中の経験値・ギル・CP ブースト) 表示.
/// </summary>
internal class MenuStatusBoostInfo : MonoBehaviour
{
	internal static readonly string PREFAB_NAME = "Menu/Common/Misc/MenuStatusBoostInfo";

	/// <summary>表示位置.</summary>
	internal enum PositionType
	{
		Top,
		Bottom,
	}

	/// <summary>下地のスプライト.</summary>
	internal enum SpriteBaseType
	{
		Normal,
		Raid,
	}

	private static readonly float TimerIntervalY = -40f;

	private PositionType positionType = PositionType.Top;
	private SpriteBaseType spriteBaseType = SpriteBaseType.Normal;
	private UIAtlas boostAtlas;
	private List<MenuBoostTimer> timers = new List<MenuBoostTimer>();

	internal PositionType Position { get { return positionType; } }

	internal SpriteBaseType SpriteBase { get { return spriteBaseType; } }

	/// <summary>表示しているブーストの数.</summary>
	internal int Count { get { return timers.Count; } }

	internal static MenuStatusBoostInfo Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuStatusBoostInfo>(parent, PREFAB_NAME);
	}

	internal void Init(PositionType positionType, SpriteBaseType spriteBaseType, UIAtlas boostAtlas)
	{
		this.positionType = positionType;
		this.spriteBaseType = spriteBaseType;
		this.boostAtlas = boostAtlas;
		UpdateBoostInfoItemList();
	}

	/// <summary>
	/// 使用中のブーストを表示し直す.
	/// </summary>
	internal void UpdateBoostInfoItemList()
	{
		foreach (MenuBoostTimer timer in timers)
		{
			if (timer != null)
			{
				Destroy(timer.gameObject);
			}
		}
		timers.Clear();

		for (int category = (int)UserBoostCategory.Exp; category < (int)UserBoostCategory.LimitValue; category++)
		{
			UserBoostData boostData = MenuUtility.GetUseItemBoostData((UserBoostCategory)category);
			if (boostData == null)
			{
				continue;
			}
			float y = TimerIntervalY * timers.Count;
			if (positionType == PositionType.Bottom)
			{
				y = -y;
			}
			MenuBoostTimer timer = MenuBoostTimer.Create(gameObject);
			timer.Setup(boostData, boostAtlas, new Vector3(0f, y, 0f), 1, UpdateBoostInfoItemList);
			timers.Add(timer);
		}
	}
}
