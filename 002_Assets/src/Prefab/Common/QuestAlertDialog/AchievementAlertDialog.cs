/*
 * Loads the achievement alert dialog prefab asynchronously and fills its message from one
 * achievement. Create, run as a coroutine, hands onComplete null when the asset is missing and a
 * new instance otherwise. Setup then formats the localised template with the achievement's name
 * and passes it as the message, with null as the first argument.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;


/// <summary>
/// バッチ中にアチーブメント解除時に発生するダイアログ。基本的にここに変更を加える必要はない。
/// </summary>
sealed internal class AchievementAlertDialog : ApplicationDialog<AchievementAlertDialog>
{
	/// <summary>
	/// <para>[evolution] アチーブメント達成ダイアログ生成 </para>
	/// </summary>
	internal static readonly string PREFAB_PATH = "Menu/Common/QuestAlertDialog/AchievementAlertDialog";

    /// <summary>
    /// Must be started as a coroutine; the path is split and rejoined with '/' before loading.
    /// </summary>
    internal static IEnumerator Create(MonoBehaviour coroutineRoot,Action<AchievementAlertDialog> onComplete)
    {
        var editorPath = PREFAB_PATH;
        var packPath = Path.GetDirectoryName(editorPath);
        var fileName = Path.GetFileName(editorPath);
        packPath = packPath + "/" + fileName;

        Debug.Log("**[S]editorPath=" + editorPath);
        Debug.Log("**[S]packPath=" + packPath);
        Debug.Log("**[S]fileName=" + fileName);

        yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<AchievementAlertDialog>(packPath, (_asset) =>
        {
            if (_asset == null)
            {
                NGUIDebug.Log("AchievementAlertDialog#LoadAsset 指定ファイルが見つかりません。path=" + editorPath + " type=" + "AchievementAlertDialog");
                onComplete(null);
                return;
            }
			onComplete(Utility.Instantiate<AchievementAlertDialog>(null, _asset.gameObject));
        }));
    }

    internal void Setup(AchievementData achievementData)
    {
        //現在のアチーブメント仕様では名称のみ表示するだけでよい
        string alertMessage = TextDatabase.Change("C_ACHIEVEMENT_ALERT_MESSAGE");

		// The name fills the {0} placeholder of the template from TextDatabase; a template without
		// {0} shows no name.
		string message = string.Format(alertMessage, achievementData.name);
        this.Setup(null, message);
    }
}
