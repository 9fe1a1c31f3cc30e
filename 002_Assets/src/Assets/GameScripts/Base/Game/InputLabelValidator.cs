/*
 * Hooks a per-character validator into the UIInput on the same object. Awake takes the length
 * limit from the serialized input type and installs Validate. Validate rejects a character by
 * returning '\0' once the text has reached the limit. For every type except Name it also rejects
 * half-width and full-width spaces.
 */
using UnityEngine;

/// <summary>
/// InputTextBoxにくっつけて使います。
/// 利用の際にInputTextBoxのバリデートを自動で設定します。
/// </summary>
[RequireComponent(typeof(UIInput))]
public class InputLabelValidator : MonoBehaviour
{
    internal enum InputType
    {
        Name, //< キャラ名
        IntroductionText, //< 自己紹介文
        BattleComment, //< 戦闘アピール

    }
    [SerializeField]
    internal InputType inputType = InputType.Name;

    private int maxLength = 0;
    internal int GetMaxLength
    {
        get { return this.maxLength; }
    }
    private static readonly char INVALID_INPUT_CHAR = '\0';  //< 入力無効文字

    private void Awake()
    {
        this.SetInputType(this.inputType);
        this.GetComponent<UIInput>().validator = new UIInput.Validator(Validate);
    }

    internal void SetInputType(InputType type)
    {
        this.inputType = type;
        switch (this.inputType)
        {
        case InputType.Name:
        {
            // The name limit comes from the game constant database, not from a fixed number.
            this.maxLength =  Database<GameConstantDatabase, GameConstantData>.Get("LENGTH_CHARACTER_NAME_MAX").IntValue;
        }
        break;
        case InputType.IntroductionText:
        {
            this.maxLength = 30;
        }
        break;
        case InputType.BattleComment:
        {
            this.maxLength = 10;
        }
        break;
        }
    }

    private char Validate(string text, char ch)
    {
        // text is the content before ch is added. With BattleComment's limit of 10, the eleventh
        // character is refused.
        if (text.Length >= this.maxLength)
        {
            return INVALID_INPUT_CHAR;
        }

        switch (this.inputType)
        {
        case InputType.Name:
            break;
        default:
            if (ch == ' ' || ch == '　')
            {
                return INVALID_INPUT_CHAR;
            }
             break;
        }

        return ch;
    }
}
