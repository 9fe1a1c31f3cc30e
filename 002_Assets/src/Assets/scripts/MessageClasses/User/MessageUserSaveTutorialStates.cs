using System;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>チュートリアル状況セーブ</summary>
[System.Serializable]
internal sealed class MessageUserSaveTutorialStates : Message
{
    internal MessageUserSaveTutorialStates(TutorialType tutorialType, int tutorialState, FinishedCallback onFinished) : base(
        onFinished)
    {
        this.IsNotErroPopup = true;
        if (tutorialState == 0)
        {
            throw new Exception("wrong tutorial state=" + tutorialState);
        }
        if (tutorialType == TutorialType.none)
        {
            throw new Exception("wrong tutorial type=" + tutorialType);
        }
        var sendData = new MessageSendData();
        sendData.tutorial_states = new Dictionary<int, int>();
        sendData.tutorial_states.Add((int)tutorialType, tutorialState);
        this.Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/save_tutorial_states";

    internal override void ReflectedGame()
    {
        var requestedData = this.Request as MessageSendData;
        var tutorialStateData = GameManager.TutorialStateData.Value;
        foreach (var pair in requestedData.tutorial_states)
        {
            tutorialStateData.tutorial_states[pair.Key] = pair.Value;
        }
        GameManager.TutorialStateData.Value = tutorialStateData;
    }
    /// <summary>リクエストデータ</summary>
    [System.Serializable]
    internal class MessageSendData : DataBasis
    {
        /// <summary>チュートリアル状況</summary>
        internal Dictionary<int, int> tutorial_states;
    }
}
