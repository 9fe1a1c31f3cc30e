using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ヘルプ画面.
/// </summary>
internal sealed class HelpContent : MenuContentBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/HelpContent/HelpContent";

	private static readonly float RecordH = 90f;
	private static readonly Rect RectClip = new Rect(0f, -40f, 740f, 560f);
	private static readonly Rect RectScrollBar = new Rect(380f, 240f, 11f, 480f);

	internal enum SubScene
	{
		Category,
		HelpList,
		Description,
		Max,
	}

	[SerializeField] private GameObject groupList = null;
	[SerializeField] private HelpCategoryListItem prefabCategory = null;
	[SerializeField] private HelpCategorySubListItem prefabHelp = null;
	[SerializeField] private MenuTween tweenDescription = null;
	[SerializeField] private UILabel labelDescriptionTitle = null;
	[SerializeField] private UILabel labelDescription = null;

	private RecordList recordList = null;
	private SubScene subScene = SubScene.Max;
	private HelpCategoryData selectedCategory = null;
	private HelpData selectedHelp = null;

	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[0];

	/// <summary>今のサブ画面.</summary>
	internal SubScene NowSubScene { get { return subScene; } }

	/// <summary>選んでいるカテゴリ.</summary>
	internal HelpCategoryData SelectedCategory { get { return selectedCategory; } }

	/// <summary>表示しているヘルプ.</summary>
	internal HelpData SelectedHelp { get { return selectedHelp; } }

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);

		MenuBgCreate();
		RightMenuCreate(buttonData);
		TitleAmountCreate();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));

		ContentManager.CallCompleted(onCompleted);

		recordList = RecordList.Create(groupList);
		recordList.InitOutside(groupList, atlas, RecordH, RectClip, RectScrollBar);
		recordList.SetStringRecordNone(MenuUtility.GetText("C_MENU_HELP_LIST_NONE"), true);

		TitleAmountChange(MenuTitleAmount.Type.Help);
		TitleAmountReqDisp(true);
		RightMenuReqDisp(true);

		yield return StartCoroutine(RunChangeSubScene(SubScene.Category));
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>
	/// カテゴリを選んだ: そのカテゴリのヘルプ一覧へ.
	/// </summary>
	internal void OnClickHelpCategoryPanel(HelpCategoryData data)
	{
		if (!IsControl() || data == null)
		{
			return;
		}
		selectedCategory = data;
		StartCoroutine(RunChangeSubScene(SubScene.HelpList));
	}

	/// <summary>
	/// ヘルプを選んだ: 説明を表示.
	/// </summary>
	internal void OnClickHelpPanel(HelpData data)
	{
		if (!IsControl() || data == null)
		{
			return;
		}
		selectedHelp = data;
		StartCoroutine(RunChangeSubScene(SubScene.Description));
	}

	internal IEnumerator OnRightMenuButtonBack()
	{
		SubScene back = SubScene.Max;
		if (subScene == SubScene.Description)
		{
			back = SubScene.HelpList;
		}
		else if (subScene == SubScene.HelpList)
		{
			back = SubScene.Category;
		}
		yield return StartCoroutine(RunChangeSubScene(back));
	}

	private IEnumerator RunChangeSubScene(SubScene next)
	{
		SetControl(false);

		// 今の表示を消す
		if (subScene == SubScene.Description)
		{
			tweenDescription.ReqDispOut();
			while (!tweenDescription.IsDispOutEnd())
			{
				yield return 0;
			}
			tweenDescription.gameObject.SetActive(false);
		}
		else if (subScene != SubScene.Max && next != SubScene.Description)
		{
			recordList.ReqDispOut();
			while (!recordList.IsDispOutEnd())
			{
				yield return 0;
			}
		}

		subScene = next;

		switch (subScene)
		{
		case SubScene.Category:
			recordList.RemoveRecordAll();
			foreach (HelpCategoryData category in HelpCategoryDatabase.HelpCategoryList)
			{
				HelpCategoryListItem item = Instantiate(prefabCategory) as HelpCategoryListItem;
				item.SetParam(category, this);
				recordList.AddRecord(item.gameObject);
			}
			recordList.ReqDispIn();
			break;

		case SubScene.HelpList:
			recordList.RemoveRecordAll();
			foreach (HelpData help in selectedCategory.HelpList)
			{
				HelpCategorySubListItem item = Instantiate(prefabHelp) as HelpCategorySubListItem;
				item.SetParam(help, this);
				recordList.AddRecord(item.gameObject);
			}
			recordList.ReqDispIn();
			break;

		case SubScene.Description:
			labelDescriptionTitle.text = selectedHelp.item_name;
			labelDescription.text = MenuUtility.ConvertText(selectedHelp.description);
			tweenDescription.gameObject.SetActive(true);
			tweenDescription.ReqDispIn();
			while (!tweenDescription.IsDispInEnd())
			{
				yield return 0;
			}
			break;

		default:
			ContentManager.ReqChangeContentFromClass(backContentId, null, null);
			break;
		}

		RetControl();
	}
}
