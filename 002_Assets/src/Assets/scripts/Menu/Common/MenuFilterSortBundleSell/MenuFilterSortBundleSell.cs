using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 一覧の絞り込み・並べ替え・一括売却の帯.
/// </summary>
internal class MenuFilterSortBundleSell : MonoBehaviour, IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuFilterSortBundleSell/MenuFilterSortBundleSell";

	/// <summary>表示する一覧.</summary>
	internal enum DispType
	{
		ConsumeItem,
		Equip,
		Ability,
		Material,
		Recipe,
		House,
		GenerateEquip,
		GenerateAbility,
		GenerateSynthItem,
		ReinforceEquipBase,
		ReinforceEquipMaterial,
		ReinforceAbilityBase,
		ReinforceAbilityMaterial,
		GuildMember,
		Max,
	}

	/// <summary>絞り込み.</summary>
	internal enum FilterType
	{
		All,
		Max,
	}

	/// <summary>並べ替え.</summary>
	internal enum SortType
	{
		GetEarly,		// 取得順(古い順)
		GetLate,		// 取得順(新しい順)
		RarityHigh,		// レアリティ順(高い順)
		RarityLow,		// レアリティ順(低い順)
		LevelHigh,		// レベル順(高い順)
		LevelLow,		// レベル順(低い順)
		CostHigh,		// コスト順(高い順)
		CostLow,		// コスト順(低い順)
		Max,
	}

	[SerializeField] internal MenuTween tween = null;
	[SerializeField] internal UIAnchor anchor = null;
	[SerializeField] private GameObject buttonBundleSell = null;
	[SerializeField] private GameObject buttonSell = null;

	private DispType dispType = DispType.Max;
	private GameObject eventTarget;
	private FilterType filterType = FilterType.All;
	private SortType sortType = SortType.GetLate;
	private bool isBundleSell = false;

	/// <summary>一括売却モードか.</summary>
	internal bool IsBundleSell { get { return isBundleSell; } }

	internal static MenuFilterSortBundleSell Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuFilterSortBundleSell>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 初期化: 保存されている絞り込み・並べ替えを読む (initFilterType を指定すればそれ).
	/// </summary>
	internal void Init(DispType dispType, GameObject eventTarget, FilterType initFilterType = FilterType.Max)
	{
		this.dispType = dispType;
		this.eventTarget = eventTarget;
		isBundleSell = false;

		SaveData saveData = SaveDataManager.Instance;
		filterType = LoadSaved<FilterType>(saveData, "filterType", FilterType.All);
		sortType = LoadSaved<SortType>(saveData, "sortType", SortType.GetLate);
		if (initFilterType != FilterType.Max)
		{
			filterType = initFilterType;
		}
		RenewDispTop(false);
	}

	/// <summary>
	/// 絞り込みと並べ替えをした一覧.
	/// </summary>
	internal List<T> Filtering<T>(List<T> list)
	{
		List<T> result = new List<T>(list);
		Comparison<MenuRecordItemBase> comparison = GetComparison();
		if (comparison != null)
		{
			result.Sort((a, b) =>
			{
				MenuRecordItemBase recordA = a as MenuRecordItemBase;
				MenuRecordItemBase recordB = b as MenuRecordItemBase;
				if (recordA == null || recordB == null)
				{
					return 0;
				}
				return comparison(recordA, recordB);
			});
		}
		else if (sortType == SortType.GetLate)
		{
			result.Reverse();
		}
		return result;
	}

	/// <summary>並べ替えを変えて、一覧に知らせる.</summary>
	internal void ChangeSort(SortType sort)
	{
		sortType = sort;
		SaveSort();
		Send("OnMenuFilterSortBundleSellFiltering");
	}

	/// <summary>一括売却のボタンを出すか (売れる物があるか).</summary>
	internal void RenewDispTop(bool isExistsBundlableItem)
	{
		if (buttonBundleSell != null)
		{
			buttonBundleSell.SetActive(isExistsBundlableItem || isBundleSell);
		}
		if (buttonSell != null)
		{
			buttonSell.SetActive(isBundleSell);
		}
	}

	/// <summary>
	/// 一括売却ボタン (左): 一括売却モードの開始・終了.
	/// </summary>
	internal IEnumerator OnClickButtonBundleSellLeft()
	{
		isBundleSell = !isBundleSell;
		RenewDispTop(true);
		Send(isBundleSell ? "OnMenuFilterSortBundleSellChangeModeSell" : "OnMenuFilterSortBundleSellChangeModeNormal");
		yield break;
	}

	/// <summary>売却ボタン: 一覧に選んだ物を売らせる.</summary>
	private IEnumerator OnClickButtonSell()
	{
		Send("OnMenuFilterSortBundleSellClickSell");
		yield break;
	}

	/// <summary>
	/// 一括売却をサーバに送る.
	/// </summary>
	internal IEnumerator RunBundleSell(MessageItemSellItem.MessageSendData sendData, Action<bool> onFinished)
	{
		bool isSuccess = false;
		if (sendData != null && sendData.sell_items.Count > 0)
		{
			MessageItemSellItem msg = new MessageItemSellItem(sendData, null);
			yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, (MessageResultCodeUtility.AfterExpectAction _afterAction) =>
			{
				isSuccess = _afterAction == MessageResultCodeUtility.AfterExpectAction.Success;
			}));
		}
		if (isSuccess)
		{
			isBundleSell = false;
			RenewDispTop(false);
		}
		if (onFinished != null)
		{
			onFinished(isSuccess);
		}
	}

	public void ReqDispIn() { ReqDisp(true, 0f); }
	public void ReqDispIn(float addDelay) { ReqDisp(true, addDelay); }
	public void ReqDispOut() { ReqDisp(false, 0f); }
	public void ReqDispOut(float addDelay) { ReqDisp(false, addDelay); }
	public void ReqDisp(bool blIn) { ReqDisp(blIn, 0f); }

	public void ReqDisp(bool blIn, float addDelay)
	{
		tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		return tween.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return tween.IsDispOutEnd();
	}

	private Comparison<MenuRecordItemBase> GetComparison()
	{
		switch (sortType)
		{
		case SortType.GetEarly:		return (a, b) => OwnId(a) - OwnId(b);
		case SortType.GetLate:		return (a, b) => OwnId(b) - OwnId(a);
		case SortType.RarityHigh:	return (a, b) => Then((int)b.RarityCategory - (int)a.RarityCategory, a, b);
		case SortType.RarityLow:	return (a, b) => Then((int)a.RarityCategory - (int)b.RarityCategory, a, b);
		case SortType.LevelHigh:	return (a, b) => Then(b.LevelNow - a.LevelNow, a, b);
		case SortType.LevelLow:		return (a, b) => Then(a.LevelNow - b.LevelNow, a, b);
		case SortType.CostHigh:		return (a, b) => Then(b.AbilityCost - a.AbilityCost, a, b);
		case SortType.CostLow:		return (a, b) => Then(a.AbilityCost - b.AbilityCost, a, b);
		}
		return null;
	}

	private static int OwnId(MenuRecordItemBase record)
	{
		return record.ownedData != null ? record.ownedData.id : 0;
	}

	/// <summary>同じなら新しい順.</summary>
	private static int Then(int cmp, MenuRecordItemBase a, MenuRecordItemBase b)
	{
		return cmp != 0 ? cmp : OwnId(b) - OwnId(a);
	}

	private void Send(string message)
	{
		if (eventTarget != null)
		{
			eventTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>SaveData の filterType… / sortType… の名前の後ろ (一覧ごと).</summary>
	private string SaveSuffix()
	{
		switch (dispType)
		{
		case DispType.ReinforceEquipBase:	return "ReinforceEquip";
		case DispType.ReinforceAbilityBase:	return "ReinforceAbility";
		case DispType.GuildMember:
		case DispType.Max:					return null;
		}
		return dispType.ToString();
	}

	private T LoadSaved<T>(SaveData saveData, string prefix, T defaultValue) where T : struct
	{
		string suffix = SaveSuffix();
		if (saveData == null || suffix == null)
		{
			return defaultValue;
		}
		FieldInfo field = typeof(SaveData).GetField(prefix + suffix, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (field == null)
		{
			return defaultValue;
		}
		object value = field.GetValue(saveData);
		if (value == null || Convert.ToInt32(value) == Convert.ToInt32(Enum.Parse(typeof(T), "Max")))
		{
			return defaultValue;
		}
		return (T)value;
	}

	private void SaveSort()
	{
		string suffix = SaveSuffix();
		if (suffix == null)
		{
			return;
		}
		SaveData saveData = SaveDataManager.Instance;
		FieldInfo sortField = typeof(SaveData).GetField("sortType" + suffix, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		FieldInfo filterField = typeof(SaveData).GetField("filterType" + suffix, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (sortField != null)
		{
			sortField.SetValue(saveData, sortType);
		}
		if (filterField != null)
		{
			filterField.SetValue(saveData, filterType);
		}
		SaveDataManager.Instance = saveData;
	}
}
