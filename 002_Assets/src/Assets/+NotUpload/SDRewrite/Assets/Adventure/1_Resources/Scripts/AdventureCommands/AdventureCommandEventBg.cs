/*
 * Handles eventbg. Its first argument must be key=<name>, naming a ScreenshotDatabase entry, and
 * an optional second argument gives a y offset. It starts LoadAndSetBg on the panel, registers
 * itself with StartContinueCommand, shows DispOffScreen and returns true. endFlag reports
 * isLoadFinished, which LoadAndSetBg sets once the background is in place. Any other form is
 * logged as unsupported.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// 背景更新用のコマンド
/// </summary>
class AdventureCommandEventBg : AdventureCommandBase
{
    /// <summary>
    /// コマンド名
    /// </summary>
    internal static readonly string COMMAND = "eventbg";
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
    /// False from the start of a load until LoadAndSetBg finishes.
    /// </summary>
    private bool isLoadFinished = false;
    /// <summary>
    /// フラグが立つまで停止するかどうか
    /// </summary>
    public override bool endFlag
    {
        get
        {
            return isLoadFinished;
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
        if (0 < script.GetArgmentCount())
        {
            string val = script.GetArgment(0);

            // An argument without '=' falls through to the unsupported-command log, as does any
            // key other than key.
            if (-1 != val.IndexOf('='))
            {
                string[] arr = val.Split('=');
                switch (arr[0])
                {
                    case "key":
                        ScreenshotData specifyData = null;
                        specifyData = ScreenshotDatabase.GetFromKey(arr[1]);

                        float yOffset = 0f;
                        if (2 <= script.GetArgmentCount())
                        {
                            // float.Parse throws if the second argument is not a number.
                            yOffset = float.Parse(script.GetArgment(1));
                        }

                        // Reset before the load starts so that a true left from an earlier load on
                        // this object does not end the wait early.
                        this.isLoadFinished = false;
                        adventurePanel.StartCoroutine(this.LoadAndSetBg(adventurePanel, specifyData, yOffset));
                        adventurePanel.StartContinueCommand(this);
                        adventurePanel.DispOffScreen.gameObject.SetActive(true);
                        return true;
                }
            }
        }
        DebugLogNotSupportedCommand(script);
        return false;
    }

    private IEnumerator LoadAndSetBg(AdventurePanel adventurePanel, ScreenshotData specifyData, float yOffset)
    {
        yield return adventurePanel.StartCoroutine(adventurePanel.bg.SetEventBG(specifyData, yOffset));
        // 画面表示オフ
        if (adventurePanel.bg.isEnable)
        {
            // Content display is turned off only when the background reports it is enabled, but
            // isLoadFinished is set either way.
            AdventureCommandBG.NowContentDispOff(adventurePanel);
        }
        this.isLoadFinished = true;
    }
}
