/*
 * Drives a test screen for quest lists, where buttons cycle a group id through 1–99 and an NPC
 * choice through the NPC database, updating labels. Start loads every NPC record into an array and
 * runs Init, which shows the sub list, waits for its init coroutine and display-in, then sets up
 * the async content setter. The update button reruns that setup only if the group id changed since
 * the last run. OrderNpcId exposes the chosen NPC id.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

/// <summary>
/// Test quest list content.
/// </summary>
[ObfuscationAttribute(Exclude = true)]
internal class TestQuestListContent : StandardContentAdapterForNGUI
{
	// グループＩＤ最小値
	private static readonly int GROUP_ID_MIN = 1;
	// グループＩＤ最大値
	private static readonly int GROUP_ID_MAX = 99;

	[ObfuscationAttribute(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE = true;
	// 自分で設置したPrefabのリソースパスを適切に設定する（Assets『Resources』に対するパスの指定が必要）
	// ここにいないと見つからない。
	[ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Test/System/Quest/TestQuestListContent/TestQuestListContent";

	// 子リスト
	[SerializeField]
	private TestQuestListContentSubList subList = null;

	// コンテンツ全体の非同期セッター
	[SerializeField]
	private ContentAllSetter contentAllSetter = null;

	// グループＩＤのラベル
	[SerializeField]
	private UILabel labelGroupId = null;

	// ＮＰＣＩＤのラベル
	[SerializeField]
	private UILabel labelNpcId = null;

	// グループＩＤ
	private int groupId = GROUP_ID_MIN;
	// カレントグループＩＤ
	private int currentGroupId = GROUP_ID_MIN;

	// ＮＰＣＩＤ初期値
	private int orderNpcId = 112;
	// ＮＰＣＩＤの配列インデックス
	private int orderNpcIndex = 99;
	// ＮＰＣＩＤの配列インデックス最小値
	private int orderNpcIndexMin = 0;
	// ＮＰＣＩＤの配列インデックス最大値
	private int orderNpcIndexMax = 1;
	// ＮＰＣデータ配列
	private NpcData[] npcDataArray = null;

	// オーダーＮＰＣＩＤ
	internal int OrderNpcId
	{
		get
		{
			return this.orderNpcId;
		}
	} // OrderNpcId

	// スタート
	private void Start()
	{
		// ＵＩ
		this.labelGroupId.text = string.Empty + this.groupId;
		this.npcDataArray = Database<NpcDatabase, NpcData>.AllDataToArray;
		// The maximum is the last valid index; with an empty array it becomes -1.
		this.orderNpcIndexMax = this.npcDataArray.Length - 1;
		// The first label pairs id 112 with the name at index 99, so this needs at least 100 NPC
		// records.
		this.labelNpcId.text = string.Empty + this.orderNpcId + ":" + this.npcDataArray[this.orderNpcIndex].name;
		base.StartCoroutine(this.Init());
	} // Start()

	// 初期化
	private IEnumerator Init()
	{
		this.subList.gameObject.SetActive(true);
		// Waits until the sub list's own init coroutine has finished before asking it to display.
		yield return base.StartCoroutine( this.subList.RunInit() );
		this.subList.ReqDispIn();
		// Checks once per frame until the sub list's display-in finishes; setup runs only after
		// that.
		while(this.subList.IsDispInEnd() == false)
		{
			yield return 0;
		}
		this.contentAllSetter.Setup(false);
	} // Init()

	// クエストリストをリセット
	private IEnumerator ResetQuestList()
	{
		// An unchanged group id skips the setup, so pressing update twice without changing the id
		// does nothing.
		if(this.currentGroupId != this.groupId)
		{
			// コンテンツ全体内の非同期セッター展開
			this.contentAllSetter.Setup(false);
			// Recording the applied id here is what makes the next unchanged press skip the setup.
			this.currentGroupId = this.groupId;
			this.labelGroupId.text = string.Empty + this.groupId;
		}
		yield break;
	} // ResetQuestList()

	// タイトルボタン：押下時
	private void OnClickTitleButton()
	{
		GameManager.GotoLogin();
	} // OnClickTitleButton()
	#region グループＩＤ変更関連
	// グループＩＤ＋
	private void OnClickGroupIdPlusButton()
	{
		this.groupId++;
		// Wraps around: from 99, the next press gives 100, which exceeds the maximum, so the id
		// becomes 1.
		if(this.groupId > TestQuestListContent.GROUP_ID_MAX)
		{
			this.groupId = TestQuestListContent.GROUP_ID_MIN;
		}
		this.labelGroupId.text = string.Empty + this.groupId;
	} // OnClickGroupIdPlusButton()

	// グループＩＤ－
	private void OnClickGroupIdMinusButton()
	{
		this.groupId--;
		// Wraps the other way: from 1, the next press gives 0, so the id becomes 99.
		if(this.groupId < TestQuestListContent.GROUP_ID_MIN)
		{
			this.groupId = TestQuestListContent.GROUP_ID_MAX;
		}
		this.labelGroupId.text = string.Empty + this.groupId;
	} // OnClickGroupIdMinusButton()
	#endregion // グループＩＤ変更関連
	#region ＮＰＣＩＤ変更関連
	// ＮＰＣＩＤ＋
	private void OnClickNpcIdPlusButton()
	{
		this.orderNpcIndex++;
		// Past the last index the choice returns to index 0, looping through every record.
		if(this.orderNpcIndex > this.orderNpcIndexMax)
		{
			this.orderNpcIndex = this.orderNpcIndexMin;
		}
		// The id is taken from the chosen record, so OrderNpcId always follows the current index
		// after any press.
		this.orderNpcId = this.npcDataArray[this.orderNpcIndex].id;
		this.labelNpcId.text = string.Empty + this.orderNpcId + ":" + this.npcDataArray[this.orderNpcIndex].name;
	} // OnClickNpcIdPlusButton()
	
	// ＮＰＣＩＤ－
	private void OnClickNpcIdMinusButton()
	{
		this.orderNpcIndex--;
		// Below index 0 the choice jumps to the last record.
		if(this.orderNpcIndex < this.orderNpcIndexMin)
		{
			this.orderNpcIndex = this.orderNpcIndexMax;
		}
		this.orderNpcId = this.npcDataArray[this.orderNpcIndex].id;
		this.labelNpcId.text = string.Empty + this.orderNpcId + ":" + this.npcDataArray[this.orderNpcIndex].name;
	} // OnClickNpcIdMinusButton()
	#endregion // ＮＰＣＩＤ変更関連
	
	// 更新ボタン：押下時
	private void OnClickUpdateButton()
	{
		// The coroutine is started by its method name, so this string must match ResetQuestList
		// exactly.
		base.StartCoroutine("ResetQuestList");
	} // OnClickUpdateButton
} // TestQuestListContent
