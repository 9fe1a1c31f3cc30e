/*
 * Shows a number on a badge sprite whose width follows the drawn width of the number. The number
 * child is built lazily by Start, which every value access also calls, so Value works before Unity
 * runs Start; Create sets the digit count and depth before that first call.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class MenuBadge : MonoBehaviour
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MenuBadge/MenuBadge";

    [SerializeField] private UISprite spriteBase;
    [SerializeField] private GameObject groupNumber;

    private MenuNumberSprite number;
    private bool blStart;
    private int initDepth;
    /// <summary>
    /// Maximum digits shown; 2 unless Create passes another count.
    /// </summary>
    private int initMaxDispDigitNum = 2;

    internal int Value
    {
        get { Start(); return number.Value; }
        set { ChangeValue(value); }
    }

    internal static MenuBadge Create(GameObject parent, int dispMaxDigitNum, int depth)
    {
        MenuBadge badge = MenuUtility.CreateFromPrefab<MenuBadge>(parent, PREFAB_NAME);
        badge.initMaxDispDigitNum = dispMaxDigitNum;
        badge.initDepth = depth;
        return badge;
    }

    private void Start()
    {
        if (blStart)
            return;

        MenuUtility.DestroyAllChild(groupNumber);
        GameObject numberObject = Utility.NewGameObject(groupNumber);
        numberObject.name = "Number";
        number = numberObject.AddComponent<MenuNumberSprite>();
        // Digits are right-aligned and drawn at initDepth + 1, one step above the base sprite.
        number.SetStartParam(spriteBase.atlas, "BadgeDigit", 0, initMaxDispDigitNum, 15f, false, 0f, UIWidget.Pivot.Right, initDepth + 1, false, false, new Color(1f, 1f, 1f, 1f));
        groupNumber.SetActive(true);
        spriteBase.depth = initDepth;
        blStart = true;
    }

    private void Update()
    {
        ChangeValue(number.Value);
    }

    private void ChangeValue(int value)
    {
        Start();
        if (number.Value != value)
        {
            float prevWidth = number.CurrentDispWidth;
            number.Value = value;
            float newWidth = number.CurrentDispWidth;
            // The base width is the number width truncated plus 25, so 30.6 gives 55; it is only
            // reset when the width changes.
            if (newWidth != prevWidth)
                spriteBase.width = (int)newWidth + 25;
        }
    }
}
