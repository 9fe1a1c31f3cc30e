/*
 * Shows a gacha's rate detail dialog. RunDisp turns the selected gacha's five rarity weights into
 * percentage labels, hides tiers whose rate is zero and slides the following visible tiers left,
 * and fills a scroll list with one row per item-set entry, giving each row the summed weight. It
 * then tweens the dialog in and keeps running until OnClickReturnButton tweens it out and sets
 * isEnd. After that, RunDisp clears the rows and hands control back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal class GachaDialogGachaDetail : MonoBehaviour, IMenuDisp
{
	[SerializeField]
	private GachaContent gachaContent;
	[SerializeField]
	private MenuTween tween;
	[SerializeField]
	private UISprite spriteWindowBase;
	[SerializeField]
	private GameObject groupSSRare;
	[SerializeField]
	private GameObject groupSRare;
	[SerializeField]
	private GameObject groupRare;
	[SerializeField]
	private GameObject groupUncommon;
	[SerializeField]
	private GameObject groupCommon;
	[SerializeField]
	private UILabel labelRateSSRare;
	[SerializeField]
	private UILabel labelRateSRare;
	[SerializeField]
	private UILabel labelRateRare;
	[SerializeField]
	private UILabel labelRateUncommon;
	[SerializeField]
	private UILabel labelRateCommon;
	[SerializeField]
	private GachaRecordItem prefabRecord;
	[SerializeField]
	private GachaItemDetailDialogController dialogController;
	/// <summary>
	/// Rebuilt on every RunDisp; any list left from an earlier call is destroyed first.
	/// </summary>
	private RecordList recordList;
	/// <summary>
	/// RunDisp resets this to false and then waits on it; only OnClickReturnButton sets it to true,
	/// after the out tween has finished.
	/// </summary>
	private bool isEnd;
	internal void OnDestroy()
	{
		this.prefabRecord = null;
	}
	internal IEnumerator RunDisp(int gachaId)
	{
		this.gachaContent.SetControl(false);
		this.isEnd = false;
		GachaData gachaData = Database<GachaDatabase, GachaData>.Get(gachaContent.selectedGachaId);
		// Every group is shown and its x reset to 0 before the rates are known, so shifts applied
		// by an earlier call do not add up.
		this.groupSSRare.SetActive(true);
		Vector3 localPosition = this.groupSRare.transform.localPosition;
		localPosition.x = 0f;
		this.groupSRare.transform.localPosition = localPosition;
		this.groupSRare.SetActive(true);
		localPosition = this.groupRare.transform.localPosition;
		localPosition.x = 0f;
		this.groupRare.transform.localPosition = localPosition;
		this.groupRare.SetActive(true);
		localPosition = this.groupUncommon.transform.localPosition;
		localPosition.x = 0f;
		this.groupUncommon.transform.localPosition = localPosition;
		this.groupUncommon.SetActive(true);
		localPosition = this.groupCommon.transform.localPosition;
		localPosition.x = 0f;
		this.groupCommon.transform.localPosition = localPosition;
		this.groupCommon.SetActive(true);
		// Rates are kept in hundredths of a percent, where 10000 means 100%. If the five weights
		// sum to zero, the integer division below throws.
		int rateBase = 10000;
		int totalRarityWeight = gachaData.rarity_weight_ssr + gachaData.rarity_weight_sr + gachaData.rarity_weight_r + gachaData.rarity_weight_nplus + gachaData.rarity_weight_n;
		// Integer division truncates. For example, weight 1 out of a total of 3 gives 1*10000/3 =
		// 3333, which is shown as 33.33%.
		int ssrRate = gachaData.rarity_weight_ssr * rateBase / totalRarityWeight;
		int srRate = gachaData.rarity_weight_sr * rateBase / totalRarityWeight;
		int rareRate = gachaData.rarity_weight_r * rateBase / totalRarityWeight;
		int uncommonRate = gachaData.rarity_weight_nplus * rateBase / totalRarityWeight;
		// Common takes whatever the truncated rates leave, so the five rates always add up to
		// exactly 10000.
		int commonRate = rateBase - (ssrRate + srRate + rareRate + uncommonRate);
		// Dividing by 100 gives the whole percent. The remainder is split into a tenths digit and
		// a hundredths digit: 3333 becomes 33, 3 and 3.
		int dispDigit = rateBase / 100;
		int ssrFraction = ssrRate % dispDigit;
		int srFraction = srRate % dispDigit;
		int rareFraction = rareRate % dispDigit;
		int uncommonFraction = uncommonRate % dispDigit;
		int commonFraction = commonRate % dispDigit;
		this.labelRateSSRare.text = this.GetTextDigit(ssrRate / dispDigit, ssrFraction / 10, ssrFraction % 10);
		this.labelRateSRare.text = this.GetTextDigit(srRate / dispDigit, srFraction / 10, srFraction % 10);
		this.labelRateRare.text = this.GetTextDigit(rareRate / dispDigit, rareFraction / 10, rareFraction % 10);
		this.labelRateUncommon.text = this.GetTextDigit(uncommonRate / dispDigit, uncommonFraction / 10, uncommonFraction % 10);
		this.labelRateCommon.text = this.GetTextDigit(commonRate / dispDigit, commonFraction / 10, commonFraction % 10);
		// Each tier that is hidden moves every later visible tier 120 units left. For example,
		// with SSR and SR hidden, Rare shifts by -240. SSR needs no shift because nothing comes
		// before it.
		int hideCount = 0;
		float offsetX = -120f;
		if (ssrRate <= 0)
		{
			this.groupSSRare.SetActive(false);
			hideCount++;
		}
		if (srRate <= 0)
		{
			this.groupSRare.SetActive(false);
			hideCount++;
		}
		else
		{
			localPosition = this.groupSRare.transform.localPosition;
			localPosition.x += (float)hideCount * offsetX;
			this.groupSRare.transform.localPosition = localPosition;
		}
		if (rareRate <= 0)
		{
			this.groupRare.SetActive(false);
			hideCount++;
		}
		else
		{
			localPosition = this.groupRare.transform.localPosition;
			localPosition.x += (float)hideCount * offsetX;
			this.groupRare.transform.localPosition = localPosition;
		}
		if (uncommonRate <= 0)
		{
			this.groupUncommon.SetActive(false);
			hideCount++;
		}
		else
		{
			localPosition = this.groupUncommon.transform.localPosition;
			localPosition.x += (float)hideCount * offsetX;
			this.groupUncommon.transform.localPosition = localPosition;
		}
		if (commonRate <= 0)
		{
			this.groupCommon.SetActive(false);
			hideCount++;
		}
		else
		{
			localPosition = this.groupCommon.transform.localPosition;
			localPosition.x += (float)hideCount * offsetX;
			this.groupCommon.transform.localPosition = localPosition;
		}
		if (this.recordList != null)
		{
			MenuUtility.Destroy(this.recordList.gameObject);
			this.recordList = null;
		}
		this.recordList = RecordList.Create(tween.gameObject);
		GameObject gameObjectRecord = tween.gameObject;
		UIPanel uIPanel = gameObjectRecord.GetComponent<UIPanel>();
		int depthBase = uIPanel.depth;
		// The list's depth is based on the UIPanel depth of the tween object, so the rows draw
		// relative to the dialog's panel.
		this.recordList.InitInside(base.gameObject, this.gachaContent.atlas, 123f, new Rect(0f, -175f, 698f, 365f), new Rect(216f, 175f, 11f, 365f), depthBase);
		MenuUtility.SetLocalPositionXYZ(this.recordList.gameObject, 125f, 34f, -10f);
		GachaItemSetData[] arrayFromGachaId = GachaItemSetDatabase.GetArrayFromGachaId(this.gachaContent.selectedGachaId);
		// Rows can be given their rate only after every entry's weight has been added, so SetRate
		// runs in a second pass over the list.
		int totalItemWeight = 0;
		for (int i = 0; i < arrayFromGachaId.Length; i++)
		{
			GachaItemSetData gachaItemSetData = arrayFromGachaId[i];
			GachaRecordItem gachaRecordItem = UnityEngine.Object.Instantiate(this.prefabRecord) as GachaRecordItem;
			gachaRecordItem.Init(gachaItemSetData, base.gameObject);
			this.recordList.AddRecord(gachaRecordItem.gameObject);
			totalItemWeight += gachaItemSetData.weight;
		}
		this.recordList.ReqScrollMin(0f);
		List<GameObject> list = this.recordList.GetList();
		foreach (GameObject current in list)
		{
			GachaRecordItem component = current.GetComponent<GachaRecordItem>();
			component.SetRate(totalItemWeight);
		}
		// The window base gets a different tint when the friend or event subscene is active.
		if (this.gachaContent.IsSubSceneFriend || gachaContent.IsSubSceneEvent)
		{
			MenuUtility.SetColorRGBA(this.spriteWindowBase, 0.67058825f, 0.22745098f, 0.0941176489f, 1f);
		}
		else
		{
			MenuUtility.SetColorRGBA(this.spriteWindowBase, 0.6745098f, 0.4627451f, 0.0941176489f, 1f);
		}
		// Input stays disabled until the in tween ends. It is then enabled and the loop waits for
		// the return button.
		this.ReqDispIn();
		while (!this.IsDispInEnd())
		{
			yield return null;
		}
		this.gachaContent.SetControl(true);
		while (!this.isEnd)
		{
			yield return null;
		}
		// Runs once isEnd is set, that is, after the out tween has completed.
		this.gachaContent.RetControl();
		this.recordList.RemoveRecordAll();
		this.gachaContent.RetControl();
		yield break;
	}
	/// <summary>
	/// Builds the localized percent text from the whole part and two decimal digits, dropping
	/// trailing zero decimals. For example, (3,3,0) gives "3.3", (3,0,5) gives "3.05" and (3,0,0)
	/// gives "3".
	/// </summary>
	private string GetTextDigit(int digit1, int digit2, int digit3)
	{
		string text = string.Empty;
		if (digit3 > 0)
		{
			text = MenuUtility.GetText("C_MENU_COMMON_PERCENT_NUM", new object[]
			{
				string.Format("{0}.{1}{2}", digit1, digit2, digit3)
			});
		}
		else if (digit2 > 0)
		{
			text = MenuUtility.GetText("C_MENU_COMMON_PERCENT_NUM", new object[]
			{
				string.Format("{0}.{1}", digit1, digit2)
			});
		}
		else
		{
			text = MenuUtility.GetText("C_MENU_COMMON_PERCENT_NUM", new object[]
			{
				string.Format("{0}", digit1)
			});
		}
		return text;
	}
	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}
	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}
	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}
	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}
	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}
	/// <summary>
	/// Activates the tween's object before requesting the tween, so the dialog can animate in even
	/// if it was inactive.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		this.tween.gameObject.SetActive(true);
		this.tween.ReqDisp(blIn);
	}
	public bool IsDispInEnd()
	{
		return this.tween.IsDispInEnd();
	}
	public bool IsDispOutEnd()
	{
		return this.tween.IsDispOutEnd();
	}
	/// <summary>
	/// When a row is clicked, opens the item detail dialog for that row's entry. Rows without entry
	/// data are ignored. The dialog runs as a separate coroutine, so this one returns at once.
	/// </summary>
	private IEnumerator OnClickMenuRecordItem(SimpleOnClickCall obj)
	{
		GachaRecordItem component = obj.GetComponent<GachaRecordItem>();
		GachaItemSetData itemSetData = component.itemSetData;
		if (itemSetData == null)
		{
			yield break;
		}
		base.StartCoroutine(this.dialogController.Run(itemSetData, null));
		yield break;
	}
	/// <summary>
	/// Disables input, waits for the out tween to finish, then sets isEnd, which lets RunDisp clear
	/// the list and finish.
	/// </summary>
	private IEnumerator OnClickReturnButton()
	{
		this.gachaContent.SetControl(false);
		this.ReqDispOut();
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		this.gachaContent.RetControl();
		this.isEnd = true;
		yield break;
	}
}
