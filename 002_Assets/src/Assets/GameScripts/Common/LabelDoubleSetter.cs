/*
 * Keeps a second label under the UILabel on this object, shifted down and to the right and drawn
 * one depth lower, to give a double-line look. Start creates that label as a sibling when none is
 * assigned. Each LateUpdate copies transform, font, pivot, size, alpha and overflow, forces
 * setColor, and copies the text without colour codes or angle-bracket tags whenever it differs
 * from the last text copied.
 */
using System;
using UnityEngine;

/// <summary>
/// 別のラベルの参照を持ち"二重アンダーライン"を描く為に使います。
/// </summary>
public class LabelDoubleSetter : MonoBehaviour
{
    /// <summary>
    /// 二重用ラベル
    /// </summary>
    [SerializeField]
    internal UILabel doubleLabel;

    [SerializeField]
    internal float displaceOffset = 2.0f;

    [SerializeField]
    internal Color setColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

    private string textBak = string.Empty;

    private void Start()
    {
        UILabel labelObj = this.gameObject.GetComponent<UILabel>();
        if (labelObj != null)
        {
            if (this.doubleLabel == null)
            {
                // 二重用ラベルを生成
                GameObject solubleObject = Utility.NewGameObject(this.transform.parent.gameObject);
                solubleObject.AddComponent<UILabelSetter>();
                this.doubleLabel = solubleObject.GetComponent<UILabel>();
                solubleObject.name = "DoubleLabel";

                // Copies the encoding setting so both labels treat markup the same way.
                this.doubleLabel.supportEncoding = labelObj.supportEncoding;
            }
        }
    }

    /// <summary>
    /// Runs in LateUpdate so it picks up text and transform changes made during Update.
    /// </summary>
    private void LateUpdate()
    {
        UILabel labelObj = this.gameObject.GetComponent<UILabel>();
        if (labelObj != null)
        {
            // SetText系制御はゲーム実行中に実装するのでUpdateで値を上書き
            this.doubleLabel.gameObject.transform.localScale = this.gameObject.transform.localScale;
            // The world position is copied before the offset is added, so the offset does not pile
            // up from frame to frame.
            this.doubleLabel.gameObject.transform.position = this.gameObject.transform.position;

            this.doubleLabel.font = labelObj.font;
            this.doubleLabel.pivot = labelObj.pivot;

            // テキスト変更認識の時だけ記述
            if (labelObj.text != null)
            {
                if (string.Compare(labelObj.text, this.textBak) != 0)
                {
                    string comp = labelObj.text;
                    // Removes six-digit hex colour codes such as "[ff0000]", so "[ff0000]Hi"
                    // becomes "Hi".
                    comp = System.Text.RegularExpressions.Regex.Replace(comp, @"\[[0-9a-fA-F]{6}\]", string.Empty);
                    // The non-greedy match removes each <...> tag on its own instead of everything
                    // between the first "<" and the last ">".
                    comp = System.Text.RegularExpressions.Regex.Replace(comp, @"<.+?>", string.Empty);
                    this.textBak = comp;
                    this.doubleLabel.text = comp;
                }
            }

            this.doubleLabel.color = this.setColor;
            this.doubleLabel.alpha = labelObj.alpha;
            // One depth lower, so the copy is drawn behind the original.
            this.doubleLabel.depth = labelObj.depth - 1;
            this.doubleLabel.overflowMethod = labelObj.overflowMethod;

            this.doubleLabel.width = labelObj.width;
            this.doubleLabel.height = labelObj.height;

            // 右下にずらす
            Vector3 disp = new Vector3(1.0f, -1.0f, 0.0f);
            // Normalising (1, -1) gives about (0.707, -0.707). With displaceOffset 2 the shift is
            // about (1.41, -1.41) local units.
            disp.Normalize();
            this.doubleLabel.gameObject.transform.localPosition += disp * this.displaceOffset;
        }
    }
}
