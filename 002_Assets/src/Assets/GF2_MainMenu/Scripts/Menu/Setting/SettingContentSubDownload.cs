/*
 * Drives a settings panel that downloads four asset categories (BGM, SE, Voice, MP) and records
 * which ones are done. RunInit adds up the file sizes of the downloadable resources in each
 * category and shows each total in whole megabytes, rounded up. It also sets each button from the
 * saved download flags and hides the MP row when the device setting does not enable talk
 * animation. A click handler starts DownloadProcess, which asks for confirmation, shows a progress
 * dialog, runs the archive download and, if nothing cancelled it, saves the category as downloaded
 * and disables its button. While isDownloading is set, Update feeds progress into that dialog, and
 * the dialog's cancel callback shares isDownloadCancelled with the running coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal class SettingContentSubDownload : MenuContentSubBase
{
    internal static readonly string SPRITE_NAME_BUTTON_DOWNLOAD_ENABLE = "ButtonDownload";
    internal static readonly string SPRITE_NAME_BUTTON_DOWNLOAD_DISABLE = "ButtonDownloadAlready";
    /// <summary>
    /// Replaces the sprite window's height when RunInit hides the MP row.
    /// </summary>
    internal static readonly int SPRITE_WINDOW_HEIGHT_WITHOUT_MP = 420;

    [SerializeField]
    private MenuTween tweenDownloadSettingWindow;
    [SerializeField]
    private UILabel labelDownloadBGM;
    [SerializeField]
    private UILabel labelDownloadSE;
    [SerializeField]
    private UILabel labelDownloadVoice;
    [SerializeField]
    private UILabel labelDownloadMP;
    [SerializeField]
    private UILabel labelDownloadSizeBGM;
    [SerializeField]
    private UILabel labelDownloadSizeSE;
    [SerializeField]
    private UILabel labelDownloadSizeVoice;
    [SerializeField]
    private UILabel labelDownloadSizeMP;
    [SerializeField]
    private UIButton buttonDownloadBGM;
    [SerializeField]
    private UIButton buttonDownloadSE;
    [SerializeField]
    private UIButton buttonDownloadVoice;
    [SerializeField]
    private UIButton buttonDownloadMP;
    [SerializeField]
    private GameObject mpDownloadObjectsRoot;
    [SerializeField]
    private UISprite spriteWindow;

    /// <summary>
    /// Created once in RunInit and reused for every download, so DownloadProcess relies on RunInit
    /// having run first.
    /// </summary>
    private MenuDialogProgress dialogDownloadProgress;
    /// <summary>
    /// Stays false unless the ENABLE_ASSET_DOWNLOAD_CANCEL constant exists and is nonzero; it
    /// decides whether the cancel button is shown and whether controls are handed back during a
    /// download.
    /// </summary>
    private bool isEnableCancelButton;
    /// <summary>
    /// True only while the archive download coroutine runs, which is the only time Update pushes
    /// progress.
    /// </summary>
    private bool isDownloading;
    /// <summary>
    /// Reset at the start of each confirmed download and set by the cancel callback; a true value
    /// skips saving the category as downloaded.
    /// </summary>
    private bool isDownloadCancelled;
    private string strDownloadNameBGM;
    private string strDownloadNameSE;
    private string strDownloadNameVoice;
    private string strDownloadNameMP;

    internal override IEnumerator RunInit()
    {
      this.strDownloadNameBGM = MenuUtility.GetText("C_ASSETDOWNLOAD_CATEGORY_BGM");
      this.strDownloadNameSE = MenuUtility.GetText("C_ASSETDOWNLOAD_CATEGORY_SE");
      this.strDownloadNameVoice = MenuUtility.GetText("C_ASSETDOWNLOAD_CATEGORY_VOICE");
      this.strDownloadNameMP = MenuUtility.GetText("C_ASSETDOWNLOAD_CATEGORY_MP_SHORT");
      // The totals are ulong, so summing many uint file sizes cannot overflow at 32 bits.
      ulong num1 = 0;
      ulong num2 = 0;
      ulong num3 = 0;
      ulong num4 = 0;
      foreach (ExternalResourceVersionData allDataToArray in ExternalResourceVersionDatabase.AllDataToArray)
      {
        string identifier = allDataToArray.identifier;
        ResourceCategory category = allDataToArray.category;
        uint filesize = allDataToArray.filesize;
        // Non-downloadable resources are skipped, and categories other than the four listed add to
        // no total.
        if (ExternalResourceDefinition.IsDownloadableResource(identifier))
        {
          switch (category)
          {
            case ResourceCategory.BGM:
              num1 += (ulong) filesize;
              break;
            case ResourceCategory.SE:
              num2 += (ulong) filesize;
              break;
            case ResourceCategory.Voice:
              num3 += (ulong) filesize;
              break;
            case ResourceCategory.MP:
              num4 += (ulong) filesize;
              break;
          }
        }
      }
      // Adding 1048575 before dividing rounds up to whole MiB: 0 bytes gives 0, 1 byte gives 1,
      // 1048576 gives 1, and 1048577 gives 2.
      ulong num5 = (num1 + 1048575UL) / 1048576UL;
      ulong num6 = (num2 + 1048575UL) / 1048576UL;
      ulong num7 = (num3 + 1048575UL) / 1048576UL;
      ulong num8 = (num4 + 1048575UL) / 1048576UL;
      this.labelDownloadSizeBGM.text = MenuUtility.GetText("C_ASSETDOWNLOAD_SIZE", (object) num5);
      this.labelDownloadSizeSE.text = MenuUtility.GetText("C_ASSETDOWNLOAD_SIZE", (object) num6);
      this.labelDownloadSizeVoice.text = MenuUtility.GetText("C_ASSETDOWNLOAD_SIZE", (object) num7);
      this.labelDownloadSizeMP.text = MenuUtility.GetText("C_ASSETDOWNLOAD_SIZE", (object) num8);
      this.labelDownloadBGM.text = this.strDownloadNameBGM;
      this.labelDownloadSE.text = this.strDownloadNameSE;
      this.labelDownloadVoice.text = this.strDownloadNameVoice;
      this.labelDownloadMP.text = this.strDownloadNameMP;
      SaveData saveData = SaveDataManager.Data;
      this.SetDownloadButton(this.buttonDownloadBGM, saveData.enableBGMDownload);
      this.SetDownloadButton(this.buttonDownloadSE, saveData.enableSEDownload);
      this.SetDownloadButton(this.buttonDownloadVoice, saveData.enableVoiceDownload);
      this.SetDownloadButton(this.buttonDownloadMP, saveData.enableMPDownload);
      // The MP row stays visible only for MPOn or MPOnSettingOn; missing device data hides it.
      bool flag = false;
      InitDeviceSettingData data = InitDeviceSettingDatabase.GetData();
      if (data != null && (data.event_talk_animation == MPInitType.MPOn || data.event_talk_animation == MPInitType.MPOnSettingOn))
        flag = true;
      if (!flag)
      {
        this.mpDownloadObjectsRoot.SetActive(false);
        this.spriteWindow.height = SettingContentSubDownload.SPRITE_WINDOW_HEIGHT_WITHOUT_MP;
      }
      // Casting to UnityEngine.Object uses Unity's equality, so a destroyed dialog also counts as
      // null and is created again, then starts hidden.
      if ((UnityEngine.Object) null == (UnityEngine.Object) this.dialogDownloadProgress)
      {
        this.dialogDownloadProgress = MenuUtility.CreateFromPrefab<MenuDialogProgress>(this.gameObject, "Menu/Common/MenuDialogProgress/MenuDialogProgress");
        this.dialogDownloadProgress.gameObject.SetActive(false);
      }
      GameConstantData data1;
      if (Database<GameConstantDatabase, GameConstantData>.TryGet("ENABLE_ASSET_DOWNLOAD_CANCEL", out data1) && data1.IntValue != 0)
        this.isEnableCancelButton = true;
      // Base initialisation runs after the labels, buttons and dialog are ready.
      yield return (object) this.StartCoroutine(base.RunInit());
    }

    internal override IEnumerator RunEnd()
    {
      yield return (object) this.StartCoroutine(base.RunEnd());
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
      if (blIn)
        this.tweenDownloadSettingWindow.ReqDispIn();
      else
        this.tweenDownloadSettingWindow.ReqDispOut();
    }

    /// <summary>
    /// Shows the "already" sprite and disables the button when flagDownloaded is true; otherwise it
    /// shows the download sprite and enables the button. A button with no child UISprite is left
    /// completely unchanged, including isEnabled.
    /// </summary>
    private void SetDownloadButton(UIButton button, bool flagDownloaded)
    {
      UISprite componentInChildren = button.GetComponentInChildren<UISprite>();
      if (!(bool) ((UnityEngine.Object) componentInChildren))
        return;
      if (flagDownloaded)
      {
        componentInChildren.spriteName = SettingContentSubDownload.SPRITE_NAME_BUTTON_DOWNLOAD_DISABLE;
        button.isEnabled = false;
      }
      else
      {
        componentInChildren.spriteName = SettingContentSubDownload.SPRITE_NAME_BUTTON_DOWNLOAD_ENABLE;
        button.isEnabled = true;
      }
    }

    /// <summary>
    /// Each handler builds the yes/no prompt from the localized category name and passes the same
    /// name on as the title of the progress dialog.
    /// </summary>
    internal void OnClickDownloadBGMButton()
    {
      string dialogMessage = MenuUtility.GetText("C_PROGRESSDIALOG_CONFIRM", (object) this.strDownloadNameBGM);
      this.StartCoroutine(this.DownloadProcess(dialogMessage, this.strDownloadNameBGM, ResourceCategory.BGM));
    }

    internal void OnClickDownloadSEButton()
    {
      string dialogMessage = MenuUtility.GetText("C_PROGRESSDIALOG_CONFIRM", (object) this.strDownloadNameSE);
      this.StartCoroutine(this.DownloadProcess(dialogMessage, this.strDownloadNameSE, ResourceCategory.SE));
    }

    internal void OnClickDownloadVoiceButton()
    {
      string dialogMessage = MenuUtility.GetText("C_PROGRESSDIALOG_CONFIRM", (object) this.strDownloadNameVoice);
      this.StartCoroutine(this.DownloadProcess(dialogMessage, this.strDownloadNameVoice, ResourceCategory.Voice));
    }

    internal void OnClickDownloadMPButton()
    {
      string dialogMessage = MenuUtility.GetText("C_PROGRESSDIALOG_CONFIRM", (object) this.strDownloadNameMP);
      this.StartCoroutine(this.DownloadProcess(dialogMessage, this.strDownloadNameMP, ResourceCategory.MP));
    }

    private void Update()
    {
      // Does nothing outside a download or when the progress dialog has not been created.
      if (!this.isDownloading || !((UnityEngine.Object) null != (UnityEngine.Object) this.dialogDownloadProgress))
        return;
      // Reports loaded amount over total amount, scaled to a percentage.
      this.dialogDownloadProgress.SetProgress(ExternalResourceManager.LoadNowAmount / ExternalResourceManager.LoadTotalAmount * 100f);
    }

    private IEnumerator DownloadProcess(string dialogMessage, string downloadName, ResourceCategory downloadCategory)
    {
      MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.YesNo, dialogMessage);
      yield return (object) this.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
      // Only Button1 counts as yes; any other result just destroys the dialog and ends without
      // locking controls.
      bool yesButtonPressed = dialog.result == MenuSimpleDialog.Result.Button1;
      MenuUtility.Destroy(dialog.gameObject);
      if (yesButtonPressed)
      {
        this.isDownloadCancelled = false;
        // Locks the content's controls before the progress dialog appears; this lock is paired
        // with the RetControl at the end.
        this.content.SetControl(false);
        // The callback requests cancellation only once, so repeated cancel presses make no further
        // requests.
        this.dialogDownloadProgress.Init(downloadName, this.isEnableCancelButton, (Action) (() =>
        {
          if (this.isDownloadCancelled)
            return;
          ExternalResourceManager.RequestCancelDownload();
          this.isDownloadCancelled = true;
          Debug.Log((object) "## DownloadProcess cancelled.");
        }));
        this.dialogDownloadProgress.ReqDispIn();
        // Waits frame by frame until the dialog has finished showing, so the download never starts
        // behind a half-shown dialog.
        while (!this.dialogDownloadProgress.IsDispInEnd())
          yield return (object) 0;
        // When cancel is allowed, control is opened so the dialog's cancel button can be pressed;
        // the RetControl after the download balances it.
        if (this.isEnableCancelButton)
          this.content.SetControl(true);
        this.isDownloading = true;
        yield return (object) this.StartCoroutine(ExternalResourceManager.DownloadInitialArchive(downloadCategory));
        // Cleared as soon as the download coroutine returns, so Update stops writing progress
        // before the dialog hides.
        this.isDownloading = false;
        if (this.isEnableCancelButton)
          this.content.RetControl();
        this.dialogDownloadProgress.ReqDispOut();
        while (!this.dialogDownloadProgress.IsDispOutEnd())
          yield return (object) 0;
        // Counts as success only if neither the local cancel flag nor the manager's cancel state
        // is set; a cancelled download leaves the flag and button as they were.
        if (!this.isDownloadCancelled && !ExternalResourceManager.IsCancelled)
        {
          SaveData saveData = SaveDataManager.Data;
          switch (downloadCategory)
          {
            case ResourceCategory.BGM:
              saveData.enableBGMDownload = true;
              this.SetDownloadButton(this.buttonDownloadBGM, true);
              break;
            case ResourceCategory.SE:
              saveData.enableSEDownload = true;
              this.SetDownloadButton(this.buttonDownloadSE, true);
              break;
            case ResourceCategory.Voice:
              saveData.enableVoiceDownload = true;
              this.SetDownloadButton(this.buttonDownloadVoice, true);
              break;
            case ResourceCategory.MP:
              saveData.enableMPDownload = true;
              this.SetDownloadButton(this.buttonDownloadMP, true);
              break;
          }
          // The options are updated and the data is stored back before saving, so the new flag is
          // persisted.
          saveData.UpdateOptions();
          SaveDataManager.Data = saveData;
          SaveDataManager.Save();
          // After a BGM download, the last played BGM label, if there is one, is played again.
          switch (downloadCategory)
          {
            case ResourceCategory.BGM:
              string lastPlayBgmLabel = SoundUtility.GetLastPlayBGMLabel();
              if (!string.IsNullOrEmpty(lastPlayBgmLabel))
              {
                SoundUtility.PlayBGM(lastPlayBgmLabel);
                break;
              }
              break;
          }
        }
        // Releases the lock taken at the start of the download whether it finished or was
        // cancelled.
        this.content.RetControl();
      }
    }
}
