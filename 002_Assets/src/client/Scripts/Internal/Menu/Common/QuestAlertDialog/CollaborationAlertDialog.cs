/*
 * Loads the collaboration alert prefab as an external resource and instantiates it. It then fills
 * the message with the collaboration name, sizes the label to the message's line count, and runs a
 * show sequence. Create must hand back an instance before Setup is called. OnStartShow turns input
 * off until the menu tween reports the end of its in-animation. The base class's CommonButtonClick
 * is reached only after the out-animation reports completion.
 */
using System;
using System.Collections;
using UnityEngine;

internal sealed class CollaborationAlertDialog : Dialog
{
  internal static readonly string PREFAB_PATH = "Menu/Common/QuestAlertDialog/CollaborationAlertDialog";
  [SerializeField]
  private UILabel labelMessage;
  [SerializeField]
  private UIPlayTween titleDispIn;
  [SerializeField]
  private UIPlayTween titleDispOut;
  [SerializeField]
  private MenuTween menuTween;
  private bool isDispInMenu;
  private bool isDispOutMenu;
  private bool isDispInTitle;
  private bool isDispOutTitle;

  /// <summary>
  /// Coroutine that waits on the resource load. onComplete receives null if the asset is missing,
  /// otherwise a fresh copy with no parent, so callers must check for null.
  /// </summary>
  internal static IEnumerator Create(
    MonoBehaviour coroutineRoot,
    Action<CollaborationAlertDialog> onComplete)
  {
    string prefabPath = CollaborationAlertDialog.PREFAB_PATH;
    string editorPath = prefabPath;
    string directoryName = System.IO.Path.GetDirectoryName(editorPath);
    string fileName = System.IO.Path.GetFileName(prefabPath);
    string packPath = directoryName + "/" + fileName;
    Debug.Log((object) ("**[S]editorPath=" + editorPath));
    Debug.Log((object) ("**[S]packPath=" + packPath));
    Debug.Log((object) ("**[S]fileName=" + fileName));
    yield return (object) coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<CollaborationAlertDialog>(packPath, (Action<CollaborationAlertDialog>) (_asset =>
    {
      if ((UnityEngine.Object) _asset == (UnityEngine.Object) null)
      {
        Debug.LogError((object) ("CollaborationAlertDialog#LoadAsset 指定ファイルが見つかりません。path=" + prefabPath + " type=CollaborationAlertDialog"));
        onComplete((CollaborationAlertDialog) null);
        return;
      }
      onComplete(Utility.Instantiate<CollaborationAlertDialog>((GameObject) null, _asset.gameObject));
    }), false, true));
  }

  internal void Setup(CollaborationData collaborationData)
  {
    this.gameObject.SetActive(true);
    string text = MenuUtility.GetText("C_ACHIEVEMENT_ALERT_MESSAGE", (object) collaborationData.name);
    // Each literal backslash-n sequence is two characters, so the length lost when all are
    // removed, halved, is the break count. For example, two breaks give (4/2)+1 = 3 lines of FontH
    // height.
    this.labelMessage.height = this.labelMessage.FontH * ((text.Length - text.Replace("\\n", string.Empty).Length) / 2 + 1);
    this.labelMessage.text = text;
  }

  protected override void OnStartShow()
  {
    this.gameObject.SetActive(true);
    this.menuTween.ReqDispIn();
    this.titleDispIn.Play(true);
    this.LocalControl = false;
    this.StartCoroutine(this.LockButtonDispIn());
  }

  /// <summary>
  /// Polls once per frame until OnMenuTweenEndIn sets isDispInMenu, then turns LocalControl back
  /// on.
  /// </summary>
  private IEnumerator LockButtonDispIn()
  {
    while (!this.isDispInMenu)
      yield return (object) null;
    this.LocalControl = true;
  }

  private void OnButtonClick()
  {
    this.menuTween.ReqDispOut();
    this.titleDispOut.Play(true);
    this.LocalControl = false;
  }

  internal void OnDispInTitleComp() => this.isDispInTitle = true;

  internal void OnDispOutTitleComp() => this.isDispOutTitle = true;

  internal void OnMenuTweenEndIn() => this.isDispInMenu = true;

  internal void OnMenuTweenEndOut()
  {
    this.isDispOutMenu = true;
    this.CommonButtonClick(null);
  }
}
