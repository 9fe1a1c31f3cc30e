using UnityEngine;
using System;

/// <summary>
/// ステータス欄のお知らせ (メンテナンス・告知) ボタン.
/// </summary>
internal class MenuStatusMaintenanceAndNewsButton : MonoBehaviour
{
	[SerializeField] private UILabel labelText = null;
	[SerializeField] private GameObject groupText = null;

	private Action<MenuStatusMaintenanceAndNewsButton> onOpen;
	private Action<MenuStatusMaintenanceAndNewsButton> onClosed;

	/// <summary>お知らせの id.</summary>
	internal int dataId { get; private set; }

	/// <summary>本文を開いているか.</summary>
	internal bool IsDispOpen { get; private set; }

	internal void Init(int dataId, MaintenanceInfoCategory type, string text, Vector2 po, Action<MenuStatusMaintenanceAndNewsButton> onOpen, Action<MenuStatusMaintenanceAndNewsButton> onClosed)
	{
		this.dataId = dataId;
		this.onOpen = onOpen;
		this.onClosed = onClosed;
		labelText.text = text;
		MenuUtility.SetLocalPositionXY(gameObject, po.x, po.y);
		SetOpen(false);
	}

	internal void Open()
	{
		if (IsDispOpen)
		{
			return;
		}
		if (onOpen != null)
		{
			onOpen(this);
		}
		SetOpen(true);
		SaveViewed();
	}

	internal void Close()
	{
		if (!IsDispOpen)
		{
			return;
		}
		SetOpen(false);
		if (onClosed != null)
		{
			onClosed(this);
		}
	}

	/// <summary>ボタンを押した: 開閉.</summary>
	void OnClick()
	{
		if (IsDispOpen)
		{
			Close();
		}
		else
		{
			Open();
		}
	}

	private void SetOpen(bool open)
	{
		IsDispOpen = open;
		groupText.SetActive(open);
	}

	/// <summary>見たお知らせとしてセーブする (一度開いたものは次から自動で開かない).</summary>
	private void SaveViewed()
	{
		SaveData saveData = SaveDataManager.Instance;
		int[] viewed = saveData.infomationViewFlag ?? new int[0];
		if (Array.IndexOf(viewed, dataId) >= 0)
		{
			return;
		}
		int[] next = new int[viewed.Length + 1];
		viewed.CopyTo(next, 0);
		next[viewed.Length] = dataId;
		saveData.infomationViewFlag = next;
		SaveDataManager.Instance = saveData;
	}
}
