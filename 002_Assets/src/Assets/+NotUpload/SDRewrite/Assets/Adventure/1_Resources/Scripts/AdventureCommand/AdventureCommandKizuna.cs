/*
 * Handles the kizuna command. start sets up the bond window on the panel. tap starts TapStart as a
 * coroutine on the panel and returns true. Any other argument returns false without a log.
 * TapStart shows the tap-start news message and hides the push icon, waits half a second, then
 * shows the tap sight, slides the gauge in and turns off the character collider. Exist reports
 * whether a kizuna command appears later in the script.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// 絆コマンド
/// </summary>
sealed class AdventureCommandKizuna : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "kizuna";
	/// <summary>
	/// このクラスのコマンド名
	/// </summary>
	public override string command
	{
		get
		{
			return COMMAND;
		}
	}


	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel">AdventurePanelのインスタンス</param>
	/// <param name="script">実行中のスクリプト</param>
	/// <returns>コマンドが次フレーム以降も継続するか</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		Debug.Log(script.nowData);
		switch (script.GetFirstArgment())
		{
		case "start":
			{
				adventurePanel.setBondWindowUI();
				return false;
			}
		case "tap":
			{
				adventurePanel.StartCoroutine(TapStart(adventurePanel));
				return true;
			}
		default:
			return false;
		}
	}

	/// <summary>
	/// タップ初期設定
	/// </summary>
	/// <param name="panel">アドベンチャーパネルのインスタンス</param>
	internal IEnumerator TapStart(AdventurePanel panel)
	{
		panel.sightNews.gameObject.SetActive(true);

		panel.sightNews.labelSetter.TextId = "C_EVENT_TAP_MESSAGE_TAP_START";
		panel.sightNews.labelSetter.Setup();
		panel.sightNews.NewsStart();
		panel.pushIcon.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		panel.ShowTapSight(true);
		panel.KizunaGauge.gameObject.SetActive(true);
		// The gauge starts at local x -200 and eases back to its current position over 0.5
		// seconds.
		iTween.MoveFrom(panel.KizunaGauge.gameObject, iTween.Hash("x", -200f, "islocal", true, "easetype", iTween.EaseType.easeOutQuart, "time", 0.5f));
		if (null != panel.characterCollider)
		{
			panel.characterCollider.enabled = false;
		}
		yield return true;
	}

	private void Start()
	{

	}

	private void Update()
	{

	}

	public static bool Exist(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		// The search starts from the node after the current one, so the running command itself is
		// not counted.
		AdventureManager.Script.Data nowData = script.Get().next;
		while (null != nowData)
		{
			if (nowData.command == AdventureCommandKizuna.COMMAND)
			{
				return true;
			}

			nowData = nowData.next;
		}

		return false;
	}
}
