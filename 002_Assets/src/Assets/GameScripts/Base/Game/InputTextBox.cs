/*
 * Wraps an NGUI UIInput with a separate display label and an optional character-count label.
 * SetInputType picks limits, keyboard type and space rules for each input type. Init copies these
 * onto the UIInput and installs Validate, so SetInputType must come first; Init(type) does both in
 * order. Every frame, Update passes the raw input through RenewText, which replaces disabled
 * characters and cuts the text to dispMaxChars text elements. It can also trim the text to its
 * first wrapped line and write that back into the input. It redraws the display label only when
 * the result changed, then refreshes the count. For most text types the raw input has
 * addConversionChars more room than the displayed limit, and GetText returns the cut version.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;

[Serializable]
public class InputTextBox : MonoBehaviour
{
    #region 定数・バリデートパターン定義
    /// <summary>入力タイプ</summary>
    public enum InputType
    {
        /// <summary>
        /// None and Max match no case in SetInputType, so the limits keep their previous or
        /// Inspector values.
        /// </summary>
        None = 0,

        Name,
        IntroductionText,
        BattleComment,
        SerialID,
        Mail,
        MeetingComment,
        SearchName,
        SearchID,
        SearchLevel,
        StyleName,
        InvitationID,
        TakeoverUserID,
        TakeoverPassword,
        GuildName,
        GuildTitle,
        GuildKnowledge,
        GuildIntroduction,

        Max,
    }

    #endregion

    #region 定数(inspector設定上)定義
    /// <summary>追加文字数</summary>
    [SerializeField]
    private int addConversionChars = 50;

    /// <summary>カーソル切り替え時間</summary>
    [SerializeField]
    private float cursorSwitchTime = 0.5f;
    #endregion

    /// <summary>
    /// 入力タイプ
    /// </summary>
    [SerializeField]
    private InputType inputType = InputType.None;

    /// <summary>
    /// 入力TextBox
    /// </summary>
    [SerializeField]
    private UIInput input = null;

    /// <summary>
    /// 入力TextBoxのLabel
    /// </summary>
    [SerializeField]
    private UILabel labelTextInput = null;

    /// <summary>
    /// 表示TextBoxのLabel
    /// </summary>
    [SerializeField]
    private UILabel labelTextDisp = null;

    /// <summary>
    /// 文字数表示
    /// </summary>
    [SerializeField]
    private UILabel labelCharaNum = null;

    /// <summary>文字数表示のメニューテキストキー</summary>
    [SerializeField]
    private string textKeyCharaNum = null;

    /// <summary>
    /// キーボードタイプ
    /// </summary>
    [SerializeField]
    private UIInput.KeyboardType keyboardType;

    /// <summary>
    ///  表示最大文字数
    /// </summary>
    [SerializeField]
    private int dispMaxChars = 0;

    /// <summary>
    /// 入力最大文字数
    /// </summary>
    [SerializeField]
    private int inputMaxChars = 0;

    /// <summary>表示TextBoxで折り返す幅</summary>
    [SerializeField]
    private int wrapWidth = 0;

    /// <summary>
    /// When above 0 and Utility.IsZenkaku returns true for the text, UpdateText keeps only the
    /// first line of wrapping at this width and writes it back to the input.
    /// </summary>
    [SerializeField]
    private int wrapWidthToFullChar = 0;

    /// <summary>カーソル切り替え用の残り時間</summary>
    private float cursorSwitchRestTime = 0.0f;

    /// <summary>丸い点などの特殊文字が入っているので区別する</summary>
    private static readonly char INVALID_INPUT_CHAR = '\0';  //< 入力無効文字

    /// <summary>表示テキスト取得処理への受渡しカーソル表示切り替え状態フラグ</summary>
    private bool isDispCursor = true;

    /// <summary>表示テキスト取得処理への受渡しカーソル点滅フラグ</summary>
    private bool isCursorBlink = true;

    /// <summary>スペース有効</summary>
    private bool isEnableSpace = false;

    /// <summary>表示文字バックアップ(保存比較用)</summary>
    private String textDispBak = null;

    /// <summary>一行の表示幅</summary>
    private int cutWidth = 0;

    #region プロパティ
    /// <summary>表示最大文字数</summary>
    internal int DispMaxChars
    {
        get { return this.dispMaxChars; }
    }

    /// <summary>入力最大文字数</summary>
    internal int InputMaxChars
    {
        get { return this.inputMaxChars; }
    }

    internal bool IsEnableSpace
    {
        get { return this.isEnableSpace; }
    }
    #endregion

    #region Init
    /// <summary>
    /// 初期化処理
    /// </summary>
    internal void Init()
    {
        // Falls back to a UIInput on the same object when none is assigned.
        if (this.input == null)
        {
            this.input = gameObject.GetComponent<UIInput>();
        }

        if (this.input != null)
        {
            this.input.label = this.labelTextInput;
            this.input.validator = new UIInput.Validator(this.Validate);
            // The UIInput's own cap uses inputMaxChars, not dispMaxChars, so the extra room is
            // kept.
            this.input.maxChars = this.inputMaxChars;
            this.input.type = this.keyboardType;
        }
        this.cursorSwitchRestTime = this.cursorSwitchTime;
        this.isDispCursor = true;
    }

    internal void Init(InputType type)
    {
        this.SetInputType(type);
        Init();
    }
    #endregion

    #region SetInputType
    internal void SetInputType(InputType type)
    {
        Debug.Log("InputTextBox.SetInputType( " + type + " )");

        // Cleared on every call, so only the types that set it allow spaces.
        this.isEnableSpace = false;

        this.inputType = type;

        switch (this.inputType)
        {
        case InputType.Name:
            {
                this.dispMaxChars = 8;
                // For example, disp 8 + 50 gives 58 raw characters before Validate refuses more,
                // while display and GetText still cut to 8.
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isEnableSpace = true;
                this.isCursorBlink = false;
                break;
            }
        case InputType.IntroductionText:
            {
                this.dispMaxChars = 30;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                break;
            }
        case InputType.BattleComment:
            {
                this.dispMaxChars = 10;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                break;
            }
        case InputType.SerialID:
            {
                // Numeric ID types get no extra room; the raw and displayed limits are equal.
                this.dispMaxChars = SerialIdInputContentSubSelect.InputCharaNumMax;
                this.inputMaxChars = this.dispMaxChars;
                this.keyboardType = UIInput.KeyboardType.NumberPad;
                break;
            }
        case InputType.Mail:
            {
                this.dispMaxChars = MenuMailDialog.InputCharaNumMax;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                break;
            }
        case InputType.MeetingComment:
            {
                this.dispMaxChars = RaidContentDialogMeetingComment.InputCharaNumMax;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                break;
            }
        case InputType.SearchName:
            {
                this.dispMaxChars = Database<GameConstantDatabase, GameConstantData>.Get("LENGTH_CHARACTER_NAME_MAX").IntValue;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isEnableSpace = true;
                break;
            }
        case InputType.SearchID:
            {
                this.dispMaxChars = MenuSearchDialog.InputNumMaxId;
                this.inputMaxChars = this.dispMaxChars;
                this.keyboardType = UIInput.KeyboardType.NumberPad;
                this.cutWidth = 330;
                break;
            }
        case InputType.SearchLevel:
            {
                this.dispMaxChars = MenuSearchDialog.InputNumMaxLv;
                this.inputMaxChars = this.dispMaxChars;
                this.keyboardType = UIInput.KeyboardType.NumberPad;
                break;
            }
        case InputType.StyleName:
            {
                this.dispMaxChars = 8;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                break;
            }
        case InputType.InvitationID:
            {
                this.dispMaxChars = SocialNetworkingContentSubInvitationIdInput.InputCharaNumMax;
                this.inputMaxChars = this.dispMaxChars; // 制限数に変換は不要
                this.keyboardType = UIInput.KeyboardType.NumberPad;
                break;
            }
        case InputType.TakeoverUserID:
            {
                this.dispMaxChars = 16;
                this.inputMaxChars = this.dispMaxChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isCursorBlink = false;
                break;
            }
        case InputType.TakeoverPassword:
            {
                this.dispMaxChars = 16;
                this.inputMaxChars = this.dispMaxChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isCursorBlink = false;
                break;
            }
        case InputType.GuildName:
            {
                this.dispMaxChars = GuildContent.GuildNameLengthMax;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;

                this.keyboardType = UIInput.KeyboardType.Default;
                this.isEnableSpace = true;
            }
            break;

        case InputType.GuildTitle:
            {
                this.dispMaxChars = GuildContent.GuildGuildTitleLengthMax;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isEnableSpace = true;
            }
            break;

        case InputType.GuildKnowledge:
            {
                this.dispMaxChars = GuildContent.GuildKnowledgeLengthMax;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isEnableSpace = true;
            }
            break;

        case InputType.GuildIntroduction:
            {
                this.dispMaxChars = GuildContent.GuildIntroductionLengthMax;
                this.inputMaxChars = this.dispMaxChars + this.addConversionChars;
                this.keyboardType = UIInput.KeyboardType.Default;
                this.isEnableSpace = true;
            }
            break;

        }
    }
    #endregion

    #region 入力テキスト値操作
    /// <summary>テキストを設定</summary>
    /// <param name="text"></param>
    internal void SetText(string text)
    {
        // Runs UpdateText straight away so the display label matches without waiting for the next
        // frame.
        this.input.value = text;
        UpdateText();
    }

    /// <summary>テキストを取得</summary>
    /// <returns></returns>
    internal string GetText()
    {
        // Returns the processed text, so anything past dispMaxChars is never returned.
        return RenewText(this.input.value);
    }
    #endregion

    #region GetKyeboardType
    /// <summary>キーボードタイプを取得</summary>
    /// <returns></returns>
    internal UIInput.KeyboardType GetKyeboardType()
    {
        return this.input.type;
    }
    #endregion

    #region WrapWidth
    /// <summary>
    /// 折り返し幅を設定
    /// </summary>
    internal void SetWrapWidth(int width)
    {
        // The display label is redrawn only when the text changes, so a new width shows only after
        // the next text change.
        this.wrapWidth = width;
    }

    /// <summary>
    /// 折り返し幅を取得
    /// </summary>
    internal int GetWrapWidth()
    {
        return this.wrapWidth;
    }
    #endregion

    #region CursorSwitchTime
    /// <summary>
    /// カーソル切り替え時間を設定
    /// </summary>
    internal void SetCursorSwitchTime(float time)
    {
        // Only copied into the countdown by Init, so a new value takes effect on the next Init.
        this.cursorSwitchTime = time;
    }

    /// <summary>
    /// カーソル切り替え時間を取得
    /// </summary>
    internal float GetCursorSwitchTime()
    {
        return this.cursorSwitchTime;
    }
    #endregion

    #region WrapWidthToFullChar
    /// <summary>
    /// 半角指定時、折り返し幅を設定
    /// </summary>
    internal void SetWrapWidthToFullChar(int width)
    {
        this.wrapWidthToFullChar = width;
    }
    /// <summary>
    /// 半角指定時、折り返し幅を取得
    /// </summary>
    internal int GetWrapWidthToFullChar()
    {
        return this.wrapWidthToFullChar;
    }
    #endregion

    #region 文字数取得
    /// <summary>
    /// 入力文字数を取得
    /// </summary>
    /// <returns>入力文字数</returns>
    internal int GetCharaNum()
    {
        return GetCharaNum(true);
    }

    internal int GetCharaNum(bool displimit)
    {
        int charaNum = 0;
        if (this.input.value != null)
        {
            // Counts text elements, not UTF-16 units. An emoji made of a surrogate pair counts as
            // 1 here, but as 2 for Validate's text.Length check.
            StringInfo strInfo = new StringInfo(this.input.value);
            charaNum = strInfo.LengthInTextElements;
        }

        // 表示制限あり
        if (displimit)
        {
            // 表示最大文字数を超えているか判定
            if (this.dispMaxChars > 0 && charaNum > this.dispMaxChars)
            {
                // A dispMaxChars of 0 or less means no display cap on the count.
                charaNum = this.dispMaxChars;
            }
        }
        return charaNum;
    }
    #endregion

    #region SetInputPassword
    /// <summary>
    /// テキスト入力中は"●"で表示する
    /// </summary>
    internal void SetInputPassword(bool password)
    {
        this.input.isPassword = password;
    }
    #endregion

    #region OpenKeyboard
    /// <summary>
    /// キーボードを開く
    /// </summary>
    internal void OpenKeyboard()
    {
        Debug.Log("OpenKeyboard");
        // Before selecting, it replaces the raw value with the processed text, so any overflow
        // past dispMaxChars is dropped from the input.
        if (this.input.selected == false)
        {
            this.input.value = this.GetText();
            this.input.selected = true;
        }
    }
    #endregion

    #region RenewText
    /// <summary>
    /// 入力文字を加工
    /// </summary>
    private string RenewText(string text)
    {
        // Null or empty input gives string.Empty, never null, which UpdateText's comparisons rely
        // on.
        string comp = string.Empty;
        if (!string.IsNullOrEmpty(text))
        {
            comp = text;
            // The replaced text comes back through the out parameter into comp.
            MenuUtility.SendTextReplaceDisabledChara(comp, out comp);
            if (this.dispMaxChars > 0)
            {
                StringInfo stringInfo = new StringInfo(comp);
                if (stringInfo.LengthInTextElements > this.dispMaxChars)
                {
                    // With dispMaxChars 8, "abcdefghij" becomes "abcdefgh", cut on text-element
                    // boundaries so no surrogate pair is split.
                    comp = stringInfo.SubstringByTextElements(0, this.dispMaxChars);
                }
            }
        }
        return comp;
    }
    #endregion

    #region Update
    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        float fDelta = Time.deltaTime;

        // 表示テキスト更新
        UpdateText(fDelta);

        // 文字数表示
        DrawCharaNum();
    }
    #endregion

    #region UpdateText
    /// <summary>
    /// 入力状態でテキスト変更時の表示テキスト更新処理
    /// </summary>
    internal void UpdateText()
    {
        UpdateText(0f);
    }

    /// <summary>
    /// Updateでテキストを変更する処理
    /// </summary>
    private void UpdateText(float fDelta)
    {
        if (this.input != null)
        {
            // Only the processed copy is cut here; input.value changes only through the two
            // trimming steps below.
            string comp = RenewText(this.input.value);

            if (this.cutWidth > 0)
            {
                string workText = comp;
                // Wraps at cutWidth and keeps the first line. If that drops anything, the input
                // itself is overwritten so the extra text is removed.
                comp = MenuUtility.WrapText(comp, this.labelTextDisp, this.cutWidth).Split('\n')[0];

                // Writes only on change so the input value is not reassigned every frame.
                if(string.Compare(comp, workText) != 0)
                {
                    this.input.value = comp;
                }
            }

            if(this.wrapWidthToFullChar > 0)
            {
                // 半角文字(英数字・記号)が混ざっていたらフォントサイズに合わせた文字数に削る
                string workText = comp;
                comp = this.CutTextToFullChar(comp, this.labelTextDisp, this.wrapWidthToFullChar);

                if(string.Compare(comp, workText) != 0)
                {
                    this.input.value = comp;
                }
            }

            // 文字入力エリアと異なっていれば表示部分の文字を書き換え
            if (string.Compare(comp, this.textDispBak) != 0)
            {
                // With wrapWidth 0 or less the text is shown on one unwrapped line.
                this.labelTextDisp.text = (this.wrapWidth > 0) ? MenuUtility.WrapText(comp, this.labelTextDisp, this.wrapWidth) : comp;
            }

            this.textDispBak = comp;
        }
        else
        {
            // With no UIInput the display is blanked.
            this.labelTextDisp.text = string.Empty;
            this.textDispBak = string.Empty;
        }

        this.labelTextDisp.RenewWH();
    }
    #endregion

    #region DrawCharaNum
    /// <summary>文字数表示</summary>
    private void DrawCharaNum()
    {
        // 文字数表示処理
        if (this.labelCharaNum != null)
        {
            string str = string.Empty;
            // Uses the display-capped count, so the label never shows more than dispMaxChars.
            int charaNum = this.GetCharaNum();
            if (!string.IsNullOrEmpty(this.textKeyCharaNum))
            {
                // With a text key set, the count is placed into that menu text instead of being
                // shown as a bare number.
                str = MenuUtility.GetText(this.textKeyCharaNum, charaNum);
            }
            else
            {
                str = charaNum.ToString();
            }
            this.labelCharaNum.text = str;
        }
    }
    #endregion

    #region Validate
    /// <summary>
    /// 入力制限処理
    /// </summary>
    private char Validate(string text, char ch)
    {
        // inputMaxChars of 0 or less disables the length check. Otherwise, once the current text
        // is that long in UTF-16 units, every new character is refused.
        if (this.inputMaxChars > 0)
        {
            if (text.Length >= this.inputMaxChars)
            {
                Debug.Log(text.Length + " / " +  this.inputMaxChars);
                return INVALID_INPUT_CHAR;
            }
        }

        // 数値のみ
        if (this.inputType == InputType.SearchLevel
            || this.inputType == InputType.SearchID
            || this.inputType == InputType.InvitationID
            || this.inputType == InputType.SerialID)
        {
            // Only ASCII digits pass; full-width digits are refused too.
            if (!Regex.IsMatch(ch.ToString(), "^[0-9]+$"))
            {
                return INVALID_INPUT_CHAR;
            }
        }
        else if (this.inputType == InputType.TakeoverPassword
                 || this.inputType == InputType.TakeoverUserID)
        {
            // Takeover fields accept only ASCII letters and digits, so spaces and symbols are
            // refused.
            if (!Regex.IsMatch(ch.ToString(), "^[a-zA-Z0-9]+$"))
            {
                return INVALID_INPUT_CHAR;
            }
        }
        else
        {
            if (!this.isEnableSpace)
            {
                // Refuses both the half-width and the full-width space unless the type enabled
                // spaces.
                if (ch == ' ' || ch == '　')
                {
                    return INVALID_INPUT_CHAR;
                }
            }

            if (ch == '\n')
            {
                return INVALID_INPUT_CHAR;
            }


            // A typed backslash is stored as the yen sign instead.
            if (ch == '\\')
            {
                return '¥';
            }
        }

        return ch;
    }
    #endregion

    #region CutTextToFullChar
    /// <summary>
    /// 指定幅とフォントからテキスト加工
    /// 半角文字(英数字・記号)が混ざっていたら、フォントサイズに合わせた文字数に削る
    /// 日本語を対象としてます
    /// </summary>
    private string CutTextToFullChar(string text, UILabel label, int width, bool encoding = false)
    {
        // Text for which Utility.IsZenkaku is false is returned unchanged.
        string result = text;
        if(Utility.IsZenkaku(text)) 
        {
            string comp = MenuUtility.WrapText(text, label, width, encoding);
            string[] array = comp.Split('\n');
            result = array[0];
        }
        return result;
    }
}
#endregion
