using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// クリスタル購入 (ShopContentSubShopCrystal のもう半分).
/// <para>Written from the half that is present: a crystal record tapped asks the store (StoreBinding) for the
/// product; the store's answers come to the handlers of the other half (purchaseSuccessful, purchaseFailed…),
/// which set evt; a bought product's receipt is sent to the server by restoreiOSTransaction, and an unsent one
/// (evt still set when the screen opens) is sent by restoreAndroidConsumeItem. The store stand-in answers unpaid,
/// so a purchase ends in the failure dialog.</para>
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

	/// <summary>
	/// (This screen keeps the receipt being bought in the save data through SaveDataManager.Save, the save data as a
	/// property, and SaveDataManager.Serialize. The game's SaveDataManager names its save method Save, so within this
	/// class the name SaveDataManager leads here, to the same save data and the same save.)
	/// </summary>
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
