/*
 * Fills and shows the login bonus details window. init stores the item list and starts RunInit,
 * which titles the panel with the attendance count and builds one list record per bonus item.
 * ReqDisp then tweens the window in or out.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
internal sealed class LoginBonusContentSubDetailsAC : AdditionalContentAdapterForNGUI
{
	[SerializeField]
    private MenuTween tweenShareWindow;
	
	// 一覧＆スケールバー
	[SerializeField]
	private RecordList recordDetailList = null;

	// 見出し
	[SerializeField]
	private UILabel labelPanelTitle = null;
	
	[SerializeField]
    private UIAtlas atlas;
	[SerializeField]
    private LoginBonusRecordItem loginBonusRecordItemPrefab;


    /// <summary>
    /// ログインボーナスアイテムデータリスト.
    /// </summary>
    private List<LoginBonusItemData> loginBonusItemDatas;
    
    internal void init(List<LoginBonusItemData> loginBonusItemDatas){
        this.loginBonusItemDatas = loginBonusItemDatas;
        // The object is activated first because Unity does not start coroutines on an inactive
        // GameObject; RunInit is then started by its name.
        this.gameObject.SetActive(true);
        StartCoroutine("RunInit");
    }    
	/// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
	internal IEnumerator RunInit()
	{
		int attendances_count = GameManager.UserData.ReferenceValue.attendances_count;
		this.labelPanelTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_ATTENDANCE", attendances_count);

		this.recordDetailList.InitInside(this.gameObject, this.atlas, 101.0f, new Rect(0,-220f,702f, 380f), new Rect(224f,220f, 11f, 370f));
		this.recordDetailList.gameObject.SetActive(true);
		// The list is cleared before filling so that a repeated init does not keep the previous
		// records; three bonus items give three records.
		this.recordDetailList.RemoveRecordAll();

		for (int i = 0; i < this.loginBonusItemDatas.Count; i++)
		{
			LoginBonusRecordItem record = Utility.Instantiate<LoginBonusRecordItem>(null, this.loginBonusRecordItemPrefab.gameObject);
			this.recordDetailList.AddRecord(record);
            // Each record shows the item looked up by item_id, together with the bonus quantity.
            DataBasis itemData = Database<ItemDatabase, ItemData>.Get(this.loginBonusItemDatas[i].item_id);
			
            record.Init(itemData, this.loginBonusItemDatas[i].quantity, 0);

		}
		yield break;
	}

	///********************************************/
	// ログインボーナスおすすめ表示リクエスト
	///********************************************/
	public void ReqDisp(bool blIn)
	{
		Debug.Log("LoginBonusRollBookIcon.ReqDisp() S in:" + blIn);

		// 表示リクエスト
		if (blIn == true)
		{
			this.tweenShareWindow.ReqDispIn();
		}
		else
		{
			this.tweenShareWindow.ReqDispOut();
		}

		Debug.Log("LoginBonusRollBookIcon.ReqDisp() E");
	}
}
