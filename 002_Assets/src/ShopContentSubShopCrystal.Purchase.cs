using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// クリスタル購入 (ShopContentSubShopCrystal のもう半分).
/// </summary>
internal sealed partial class ShopContentSubShopCrystal
{
	/// <summary>ストアが最後に返したエラー.</summary>
	private string lastStoreError = string.Empty;

	void OnEnable()
	{
		StoreBinding.purchaseFailedEvent += OnStorePurchaseFailed;
		StoreBinding.purchaseSuccessfulEvent += purchaseSuccessful;
	}

	void OnDisable()
	{
		StoreBinding.purchaseFailedEvent -= OnStorePurchaseFailed;
		StoreBinding.purchaseSuccessfulEvent -= purchaseSuccessful;
	}

	private void OnStorePurchaseFailed(string error)
	{
		lastStoreError = error ?? string.Empty;
		purchaseFailed(error);
	}

	/// <summary>
	/// クリスタルの商品を押した: ストアで購入する.
	/// </summary>
	internal override IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		ShopContent content = this.content as ShopContent;
		if (isClickMenuRecord || record == null || record.premiumItemData == null)
		{
			yield break;
		}
		isClickMenuRecord = true;
		content.SetControl(false);
		content.SetCanTouchSubScene(false);

		evt = 0;
		receipt = string.Empty;
		transaction_code = string.Empty;
		lastStoreError = string.Empty;
		StoreBinding.purchaseProduct(GetReplacedBundleID() + "." + record.premiumItemData.product_id, 1);
		while (evt == 0)
		{
			yield return 0;
		}

		if (evt == EVT_purchaseSuccessful)
		{
			evt = 0;
			PutPartyTrack(record);
			yield return StartCoroutine(restoreiOSTransaction(transaction_code, receipt));
		}
		else
		{
			evt = 0;
			if (!string.IsNullOrEmpty(lastStoreError))
			{
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(lastStoreError, this.gameObject);
				yield return 0;
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
		}

		content.ResetCanTouchSubScene();
		content.RetControl();
		isClickMenuRecord = false;
	}

	/// <summary>
	/// 買ったのにサーバへ送れていない購入があれば送る.
	/// </summary>
	private IEnumerator restoreAndroidConsumeItem(MenuRecordItem record)
	{
		if ((evt == EVT_purchaseSuccessful || evt == EVT_restoreSuccessful) && !string.IsNullOrEmpty(receipt))
		{
			evt = 0;
			yield return StartCoroutine(restoreiOSTransaction(transaction_code, receipt));
		}
	}

	private static class SaveDataManager
	{
		internal static SaveData Save
		{
			get { return global::SaveDataManager.saveData; }
			set { global::SaveDataManager.saveData = value; }
		}

		internal static void Serialize()
		{
			global::SaveDataManager.Save();
		}
	}
}
