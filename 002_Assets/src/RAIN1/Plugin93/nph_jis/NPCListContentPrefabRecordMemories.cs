using System;
using UnityEngine;

/// <summary>
/// サブプロフィールのイベント一覧表示の一項目コンテンツを構成しているモノ
/// </summary>
[Serializable]
internal sealed class NPCListContentPrefabRecordMemories : MonoBehaviour
{
    /// <summary>
    /// カットイン画像
    /// </summary>
    [SerializeField]
    private GameObject objEpisodeImage = null;
    /// <summary>
    /// カットインイベント名
    /// </summary>
    [SerializeField]
    private GameObject objEpsodeName = null;
    /// <summary>
    /// カットイン画像
    /// </summary>
    private UISprite spriteEpisodeImage = null;
    /// <summary>
    /// カットインイベント名
    /// </summary>
    private UILabel labelEpisodeName = null;

    /// <summary>
    /// 取得されていないオブジェクトを取得
    /// </summary>
    private void Start()
    {
        // 取得されていないオブジェクトを取得
        Utility.IfNullGetComponent(ref this.spriteEpisodeImage, this.objEpisodeImage);
        Utility.IfNullGetComponent(ref this.labelEpisodeName, this.objEpsodeName);
    }

    /// <summary>
    /// 変更
    /// </summary>
    /// <param name="strImage"></param>
    /// <param name="strLabel"></param>
    internal void Change(UIAtlas atlas, string strImage, string strLabel)
    {
        // 取得されていないオブジェクトを取得
        Utility.IfNullGetComponent(ref this.spriteEpisodeImage, this.objEpisodeImage);
        // Change can be called before Start has run, so the component lookups are repeated here
        // before they are used.
        Utility.IfNullGetComponent(ref this.labelEpisodeName, this.objEpsodeName);

        // 割り当て
        MenuUtility.ChangeSpriteAtlas(this.objEpisodeImage, atlas, strImage);
        // The label must resolve from objEpsodeName by this point, or this assignment throws.
        this.labelEpisodeName.text = strLabel;
    }
}
