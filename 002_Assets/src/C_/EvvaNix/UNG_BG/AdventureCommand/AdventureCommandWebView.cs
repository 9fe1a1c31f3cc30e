/*
 * Opens the panel's web view from the showwebview command. The first argument is used as a URL,
 * and an optional second argument is passed along as a float time.
 */
using UnityEngine;
using UniLinq;

/// <summary>
/// <!-- 日本語で -->
/// WebViewの実行命令
/// </summary>
sealed class AdventureCommandWebView : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// WebViewの実行に使うコマンド文字列
	/// </summary>
	static readonly internal string COMMAND = "showwebview";
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand (AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (0 < script.GetArgmentCount ()) {
			string url = script.GetArgment (0);
			// The second argument goes through float.Parse, so it must be numeric. When it is
			// absent, the time is 0.
			float time = (1 < script.GetArgmentCount ()) ? float.Parse (script.GetArgment (1)) : 0f;
			if (url == "info_url") {
				adventurePanel.webView.openUrl(AdventureManager.instance.eventData.infoUrl, time);
			} else {
				adventurePanel.webView.open (url, time);
			}
			return true;
		}

		return false;
	}
}
