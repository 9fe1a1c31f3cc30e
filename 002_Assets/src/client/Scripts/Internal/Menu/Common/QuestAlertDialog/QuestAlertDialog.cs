/*
 * Shows a quest alert popup in one of two layouts. The message layout covers a quest being
 * accepted, having its conditions met or being completed; the item layout lists granted items in a
 * scrolling record list. Create loads and instantiates the prefab, then one Setup method picks the
 * title sprite, base sprite and sound effect by Type index, sets the text and window size, and
 * plays the sound at once. OnStartShow and the tween callbacks gate input like the collaboration
 * alert: off until the in-tween ends, off again on button click, and handed to CommonButtonClick
 * after the out-tween.
 */
using SMRpgGameConstants;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class QuestAlertDialog : Dialog
{
  internal static readonly string PREFAB_PATH = "Menu/Common/QuestAlertDialog/QuestAlertDialog";
  /// <summary>
  /// The three tables are indexed by the Type enum value, from 0 Accepted to 5 ItemGet_NoTitle, so
  /// their order must match the enum. The last entries are empty, so the no-title variant sets
  /// blank sprite names. The light sprite name is the title name plus Light.
  /// </summary>
  internal static readonly string[] TITLE_TEXTURE_NAME = new string[6]
  {
    "uiQuesGet",
    "uiQuestPointClear",
    "uiQuestClear",
    "uiQuesItemget",
    "uiQuesItemget2",
    string.Empty
  };
  internal static readonly string[] TITLE_BASE_TEXTURE_NAME = new string[6]
  {
    "uiQuestPointClearBase",
    "uiQuestPointClearBase",
    "uiQuesItemgetBase",
    "uiQuesItemgetBase",
    "uiQuesItemgetBase",
    string.Empty
  };
  /// <summary>
  /// Index 5 reuses the prize sound, so the no-title variant still plays audio.
  /// </summary>
  internal static readonly string[] SE_NAME = new string[6]
  {
    "SYSTEM_QUEST_RECEIVE",
    "SYSTEM_QUEST_CONDITION_ACHIVE",
    "SYSTEM_QUEST_ACHIVE",
    "SYSTEM_QUEST_PRIZE_GET",
    "SYSTEM_QUEST_PRIZE_GET",
    "SYSTEM_QUEST_PRIZE_GET"
  };
  [SerializeField]
  private UILabel labelMessage;
  [SerializeField]
  private UILabel labelItemGet;
  [SerializeField]
  private GameObject groupMessage;
  [SerializeField]
  private GameObject groupItemGet;
  [SerializeField]
  private GameObject groupTitle;
  [SerializeField]
  private UISprite titleTitle;
  [SerializeField]
  private UISprite titleLight;
  [SerializeField]
  private UISprite titleBase;
  [SerializeField]
  private UIPlayTween titleDispIn;
  [SerializeField]
  private UIPlayTween titleDispOut;
  [SerializeField]
  private MenuTween menuTween;
  [SerializeField]
  private UISprite windowS;
  [SerializeField]
  private UISprite windowL;
  [SerializeField]
  private GameObject[] windowOffsetTargets;
  [SerializeField]
  private QuestAlertItem itemPrefb;
  [SerializeField]
  private GameObject itemListParent;
  [SerializeField]
  private UISprite itemListBase;
  [SerializeField]
  private UIAtlas atlas;
  /// <summary>
  /// Created anew on each item-list setup under itemListParent, and holds the QuestAlertItem rows.
  /// </summary>
  private RecordList recordList;
  private bool isDispInMenu;
  private bool isDispOutMenu;
  private bool isDispInTitle;
  private bool isDispOutTitle;

  /// <summary>
  /// Same load pattern as the collaboration alert: onComplete receives null when the prefab is
  /// missing, so callers must check before calling any Setup method.
  /// </summary>
  internal static IEnumerator Create(
    MonoBehaviour coroutineRoot,
    Action<QuestAlertDialog> onComplete)
  {
    string prefabPath = QuestAlertDialog.PREFAB_PATH;
    string editorPath = prefabPath;
    string directoryName = System.IO.Path.GetDirectoryName(editorPath);
    string fileName = System.IO.Path.GetFileName(prefabPath);
    string packPath = directoryName + "/" + fileName;
    Debug.Log((object) ("**[S]editorPath=" + editorPath));
    Debug.Log((object) ("**[S]packPath=" + packPath));
    Debug.Log((object) ("**[S]fileName=" + fileName));
    yield return (object) coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<QuestAlertDialog>(packPath, (Action<QuestAlertDialog>) (_asset =>
    {
      if ((UnityEngine.Object) _asset == (UnityEngine.Object) null)
      {
        Debug.LogError((object) ("QuestAlertDialog#LoadAsset 指定ファイルが見つかりません。path=" + prefabPath + " type=QuestAlertDialog"));
        onComplete((QuestAlertDialog) null);
        return;
      }
      onComplete(Utility.Instantiate<QuestAlertDialog>((GameObject) null, _asset.gameObject));
    }), false, true));
  }

  /// <summary>
  /// Message-layout setup shared by the three quest states. It shows the message group and small
  /// window, hides the item group, writes the localized text sized by its escaped line breaks, and
  /// plays the state's sound right away rather than when shown.
  /// </summary>
  internal void SetupAccepted(QuestData questData)
  {
    this.gameObject.SetActive(true);
    this.groupMessage.SetActive(true);
    this.groupItemGet.SetActive(false);
    this.windowS.gameObject.SetActive(true);
    this.windowL.gameObject.SetActive(false);
    string text = MenuUtility.GetText("C_QUEST_ALERT_ACCEPTED_MESSAGE", (object) questData.name);
    // Line count is the number of two-character backslash-n sequences plus one; one break gives
    // (2/2)+1 = 2 lines.
    this.labelMessage.height = this.labelMessage.FontH * ((text.Length - text.Replace("\\n", string.Empty).Length) / 2 + 1);
    this.labelMessage.text = text;
    this.titleTitle.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[0];
    this.titleLight.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[0] + "Light";
    this.titleBase.spriteName = QuestAlertDialog.TITLE_BASE_TEXTURE_NAME[0];
    SoundUtility.PlaySE(QuestAlertDialog.SE_NAME[0]);
  }

  /// <summary>
  /// Reads the name through statusData.questData, so that reference must be set.
  /// </summary>
  internal void SetupMet(QuestStatusData statusData)
  {
    this.gameObject.SetActive(true);
    this.groupMessage.SetActive(true);
    this.groupItemGet.SetActive(false);
    this.windowS.gameObject.SetActive(true);
    this.windowL.gameObject.SetActive(false);
    string text = MenuUtility.GetText("C_QUEST_ALERT_MET_MESSAGE", (object) statusData.questData.name);
    this.labelMessage.height = this.labelMessage.FontH * ((text.Length - text.Replace("\\n", string.Empty).Length) / 2 + 1);
    this.labelMessage.text = text;
    this.titleTitle.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[1];
    this.titleLight.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[1] + "Light";
    this.titleBase.spriteName = QuestAlertDialog.TITLE_BASE_TEXTURE_NAME[1];
    SoundUtility.PlaySE(QuestAlertDialog.SE_NAME[1]);
  }

  internal void SetupCompleted(QuestData questData)
  {
    this.gameObject.SetActive(true);
    this.groupMessage.SetActive(true);
    this.groupItemGet.SetActive(false);
    this.windowS.gameObject.SetActive(true);
    this.windowL.gameObject.SetActive(false);
    string text = MenuUtility.GetText("C_QUEST_ALERT_COMPLETED_MESSAGE", (object) questData.name);
    this.labelMessage.height = this.labelMessage.FontH * ((text.Length - text.Replace("\\n", string.Empty).Length) / 2 + 1);
    this.labelMessage.text = text;
    this.titleTitle.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[2];
    this.titleLight.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[2] + "Light";
    this.titleBase.spriteName = QuestAlertDialog.TITLE_BASE_TEXTURE_NAME[2];
    SoundUtility.PlaySE(QuestAlertDialog.SE_NAME[2]);
  }

  /// <summary>
  /// Copies the dictionary into a list in enumeration order and picks the Type. ItemGet is the
  /// default. A completed quest with a positive id keeps ItemGet and takes precedence; only
  /// otherwise does an event with any of its five item counts above zero switch to ItemGet2.
  /// </summary>
  internal void SetupItemGet(
    QuestData questData,
    EventData eventData,
    Dictionary<int, int> itemInfo,
    bool isQuestCompleted)
  {
    QuestAlertDialog.Type type = QuestAlertDialog.Type.ItemGet;
    if (questData != null && questData.id > 0 && isQuestCompleted)
      type = QuestAlertDialog.Type.ItemGet;
    else if (eventData != null && (eventData.item_1_count > 0 || eventData.item_2_count > 0 || eventData.item_3_count > 0 || eventData.item_4_count > 0 || eventData.item_5_count > 0))
      type = QuestAlertDialog.Type.ItemGet2;
    List<KeyValuePair<int, int>> itemInfo1 = new List<KeyValuePair<int, int>>();
    using (Dictionary<int, int>.Enumerator enumerator = itemInfo.GetEnumerator())
    {
      while (enumerator.MoveNext())
        itemInfo1.Add(enumerator.Current);
    }
    this.SetupItemGet(questData, eventData, itemInfo1, type);
  }

  internal void SetupItemGet(
    QuestData questData,
    EventData eventData,
    List<KeyValuePair<int, int>> itemInfo,
    QuestAlertDialog.Type type)
  {
    // count decides the layout below. Exactly one entry uses the small window; any other count,
    // zero included, uses the large window with the list base.
    int count = itemInfo.Count;
    this.gameObject.SetActive(true);
    this.groupMessage.SetActive(false);
    this.groupItemGet.SetActive(true);
    int num1 = 0;
    int num2 = 0;
    // Tallies ability items and other items, looking up every key in the item database.
    // System-category items are left out of both counts.
    foreach (KeyValuePair<int, int> keyValuePair in itemInfo)
    {
      int key = keyValuePair.Key;
      switch (Database<ItemDatabase, ItemData>.Get(key).category_id)
      {
        case ItemCategory.Ability:
          ++num2;
          continue;
        case ItemCategory.System:
          continue;
        default:
          ++num1;
          continue;
      }
    }
    // Message priority: abilities plus other items give the mixed text, abilities alone the
    // ability text, and other items alone the item text. Only system items or an empty list give
    // the fallback text.
    if (num2 > 0)
    {
      if (num1 > 0)
        this.labelItemGet.text = MenuUtility.GetText("C_QUEST_ALERT_ITEM_ABILITY_MIX_GET_MESSAGE");
      else
        this.labelItemGet.text = MenuUtility.GetText("C_QUEST_ALERT_ABILITY_GET_MESSAGE");
    }
    else if (num1 > 0)
      this.labelItemGet.text = MenuUtility.GetText("C_QUEST_ALERT_ITEM_GET_MESSAGE");
    else
      this.labelItemGet.text = MenuUtility.GetText("C_QUEST_ALERT_ETC_GET_MESSAGE");
    if (count == 1)
    {
      this.windowS.gameObject.SetActive(true);
      this.windowL.gameObject.SetActive(false);
      this.itemListBase.gameObject.SetActive(false);
    }
    else
    {
      this.windowS.gameObject.SetActive(false);
      this.windowL.gameObject.SetActive(true);
      this.itemListBase.gameObject.SetActive(true);
      // dy is the vertical offset between the large and small window positions, less half their
      // height difference in integer division. For example, large at y 40 with height 500 and
      // small at y 0 with height 300 gives 40 - 0 - 100 = -60.
      float dy = this.windowL.transform.localPosition.y - this.windowS.transform.localPosition.y - (float) ((this.windowL.height - this.windowS.height) / 2);
      // The shift is added to each target's current position rather than set absolutely.
      foreach (GameObject gameObject in this.windowOffsetTargets)
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + dy, gameObject.transform.localPosition.z);
      this.itemListParent.transform.localPosition = this.itemListBase.transform.localPosition;
      this.groupTitle.transform.localPosition = new Vector3(0.0f, 250f, 0.0f);
    }
    switch (type)
    {
      case QuestAlertDialog.Type.ItemGet:
        this.titleTitle.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[3];
        this.titleLight.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[3] + "Light";
        this.titleBase.spriteName = QuestAlertDialog.TITLE_BASE_TEXTURE_NAME[3];
        SoundUtility.PlaySE(QuestAlertDialog.SE_NAME[3]);
        break;
      case QuestAlertDialog.Type.ItemGet2:
        this.titleTitle.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[4];
        this.titleLight.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[4] + "Light";
        this.titleBase.spriteName = QuestAlertDialog.TITLE_BASE_TEXTURE_NAME[4];
        // ItemGet2 overrides the category message chosen above with the recipe text.
        this.labelItemGet.text = MenuUtility.GetText("C_QUEST_ALERT_RECIPE_GET_MESSAGE");
        SoundUtility.PlaySE(QuestAlertDialog.SE_NAME[4]);
        break;
      case QuestAlertDialog.Type.ItemGet_NoTitle:
        this.titleTitle.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[5];
        this.titleLight.spriteName = QuestAlertDialog.TITLE_TEXTURE_NAME[5] + "Light";
        this.titleBase.spriteName = QuestAlertDialog.TITLE_BASE_TEXTURE_NAME[5];
        SoundUtility.PlaySE(QuestAlertDialog.SE_NAME[5]);
        break;
    }
    // List viewport height is 100 for a single entry and 260 otherwise. Both rectangles below are
    // that tall, and the first is centred on y 0; for example, 260 spans -130 to 130.
    int num3 = count != 1 ? 260 : 100;
    this.recordList = RecordList.Create(this.itemListParent);
    this.recordList.transform.localPosition = Vector3.zero;
    this.recordList.InitInside(this.gameObject, this.atlas, 100f, new Rect(0.0f, (float) (-num3 / 2), GlobalDefinition.MENU_SCREEN_WIDTH, (float) num3), new Rect(300f, (float) (num3 / 2), 11f, (float) num3));
    // Each entry becomes a row instantiated under the dialog and added to the record list. It is
    // then initialised with its item data and the dictionary value as the quantity.
    foreach (KeyValuePair<int, int> keyValuePair in itemInfo)
    {
      int key = keyValuePair.Key;
      int num4 = keyValuePair.Value;
      QuestAlertItem questAlertItem = Utility.Instantiate<QuestAlertItem>(this.gameObject, this.itemPrefb.gameObject);
      ItemData itemData = Database<ItemDatabase, ItemData>.Get(key);
      this.recordList.AddRecord((MenuRecordBase) questAlertItem);
      questAlertItem.Init(itemData, num4);
    }
  }

  /// <summary>
  /// Turns LocalControl off and starts the menu and title in-tweens. LockButtonDispIn turns it back
  /// on once the menu tween reports completion.
  /// </summary>
  protected override void OnStartShow()
  {
    this.gameObject.SetActive(true);
    this.menuTween.ReqDispIn();
    this.titleDispIn.Play(true);
    this.LocalControl = false;
    this.StartCoroutine(this.LockButtonDispIn());
  }

  private IEnumerator LockButtonDispIn()
  {
    while (!this.isDispInMenu)
      yield return (object) null;
    this.LocalControl = true;
  }

  /// <summary>
  /// Starts both out-tweens and turns LocalControl off for the rest of the dialog's life.
  /// </summary>
  private void OnButtonClick()
  {
    this.menuTween.ReqDispOut();
    this.titleDispOut.Play(true);
    this.LocalControl = false;
  }

  internal void OnDispInTitleComp() => this.isDispInTitle = true;

  internal void OnDispOutTitleComp() => this.isDispOutTitle = true;

  internal void OnMenuTweenEndIn() => this.isDispInMenu = true;

  /// <summary>
  /// Called when the menu out-tween ends. The base class's CommonButtonClick runs only here, after
  /// the animation, rather than on the click itself.
  /// </summary>
  internal void OnMenuTweenEndOut()
  {
    this.isDispOutMenu = true;
    this.CommonButtonClick(null);
  }

  internal enum Type
  {
    Accepted,
    Met,
    Completed,
    ItemGet,
    ItemGet2,
    ItemGet_NoTitle,
  }
}
