/*
 * Passes the effective visibility and control flags to a list of camera GameObjects through
 * AdditionalContentAdapterForNGUI on every change hook; the list comes from the inspector or is
 * searched under this GameObject at initialization.
 */
using UnityEngine;

/// <summary>
/// <category>ContentManager</category>
/// NGUI使用プロジェクト用の標準的なContent実装
/// </summary>
internal class StandardContentAdapterForNGUI : StandardContentAdapter
{
    /// <summary>
    /// カメラの自動取得を使用する
    /// </summary>
    [SerializeField]
    bool automaticCameraControl = true;

    /// <summary>
    /// Contents専用カメラリスト
    /// </summary>
    [SerializeField]
    GameObject[] contentCameras = new GameObject[0];

    /// <summary>
    /// 表示フラグ変更イベント
    /// </summary>
    /// <param name="initial">初期設定イベント</param>
    protected override void OnVisibleChanged(bool initial)
    {
        base.OnVisibleChanged(initial);
        AdditionalContentAdapterForNGUI.SetCameraVisible(contentCameras, Visible);
    }

    /// <summary>
    /// 操作フラグ変更イベント
    /// </summary>
    /// <param name="initial">初期設定イベント</param>
    protected override void OnControlChanged(bool initial)
    {
        base.OnControlChanged(initial);
        AdditionalContentAdapterForNGUI.SetCameraControl(contentCameras, Control);
    }

    /// <summary>
    /// 状態遷移「初期化」
    /// </summary>
    public override void OnInitialize(object delivery)
    {
        // The search must precede base.OnInitialize, whose initial hook calls pass contentCameras
        // on; with this option off, the inspector list, empty by default, is used.
        if (automaticCameraControl)
        {
            // カメラの自動取得
            contentCameras = AdditionalContentAdapterForNGUI.SearchCamera(gameObject);
        }

        base.OnInitialize(delivery);
    }
}
