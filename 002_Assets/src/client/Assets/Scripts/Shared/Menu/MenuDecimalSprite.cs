/*
 * Renders a float as sprite digits from three child objects created on first Start: an integer
 * MenuNumberSprite, a point sprite and a decimal MenuNumberSprite. Setting Value calls
 * ChangeValue, and so does a change to the serialized value, which Update detects by comparing it
 * with preValue. ChangeValue splits the number into integer and truncated fraction digits, then
 * positions the three pieces in a row according to pivot.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
internal sealed class MenuDecimalSprite : MonoBehaviour
{
	[SerializeField]
	private UIWidget.Pivot pivot = UIWidget.Pivot.Left;

	[SerializeField]
	private float value;

	[SerializeField]
	private int depth;

	[SerializeField]
	private Color spriteColor = Color.white;

	[SerializeField]
	private UIAtlas atlas;

	[SerializeField]
	private string pointTexName;

	[SerializeField]
	private string integerTexName = string.Empty;

	[SerializeField]
	private int integerMaxDispDigitNum = 1;

	[SerializeField]
	private float integerDigitIntervalW = 20f;

	[SerializeField]
	private float integerH = 20f;

	[SerializeField]
	private float pointIntervalW = 10f;

	[SerializeField]
	private string decimalTexName = string.Empty;

	[SerializeField]
	private int decimalMaxDispDigitNum = 1;

	[SerializeField]
	private float decimalDigitIntervalW = 20f;

	[SerializeField]
	private float decimalH = 20f;

	private MenuNumberSprite numberInteger;

	private MenuNumberSprite numberDecimal;

	private UISprite spritePoint;

	private float preValue;

	private bool blStart;

	[SerializeField]
	private bool dispUpperZero;

	[SerializeField]
	private bool dispPlus;

	internal float Value
	{
		get
		{
			return this.value;
		}
		set
		{
			this.ChangeValue(value);
		}
	}

	/// <summary>
	/// Guarded so it runs once. ChangeValue calls it, so Value can be set before Unity's own Start
	/// runs.
	/// </summary>
	private void Start()
	{
		if (this.blStart)
		{
			return;
		}
		// Both digit counts are clamped to at least 1; the decimal count also sets how many
		// fraction characters ChangeValue reads.
		if (this.integerMaxDispDigitNum < 1)
		{
			this.integerMaxDispDigitNum = 1;
		}
		if (this.decimalMaxDispDigitNum < 1)
		{
			this.decimalMaxDispDigitNum = 1;
		}
		this.preValue = this.value;
		if (this.numberInteger == null)
		{
			GameObject gameObject = Utility.NewGameObject(base.gameObject);
			gameObject.name = "Number (Integer)";
			this.numberInteger = gameObject.AddComponent<MenuNumberSprite>();
			// The integer part is anchored bottom-right and the point and decimal bottom-left, so
			// all three meet at the x positions ChangeValue sets. The decimal part always shows
			// leading zeros, without plus sign and in white, so 0.05 with two digits reads 05.
			this.numberInteger.SetStartParam(this.atlas, this.integerTexName, 0, this.integerMaxDispDigitNum, this.integerDigitIntervalW, false, 0f, UIWidget.Pivot.BottomRight, this.depth, this.dispUpperZero, this.dispPlus, this.spriteColor);
		}
		if (this.numberDecimal == null)
		{
			GameObject gameObject2 = Utility.NewGameObject(base.gameObject);
			gameObject2.name = "Number (Decimal)";
			this.numberDecimal = gameObject2.AddComponent<MenuNumberSprite>();
			this.numberDecimal.SetStartParam(this.atlas, this.decimalTexName, 0, this.decimalMaxDispDigitNum, this.decimalDigitIntervalW, false, 0f, UIWidget.Pivot.BottomLeft, this.depth, true, false, new Color(1f, 1f, 1f, 1f));
		}
		if (this.spritePoint == null)
		{
			GameObject gameObject3 = Utility.NewGameObject(base.gameObject);
			gameObject3.name = "Sprite (Point)";
			this.spritePoint = gameObject3.AddComponent<UISprite>();
			this.spritePoint.pivot = UIWidget.Pivot.BottomLeft;
			this.spritePoint.depth = this.depth;
			this.spritePoint.color = this.spriteColor;
			MenuUtility.ChangeSpriteAtlas(this.spritePoint, this.atlas, this.pointTexName);
		}
		this.blStart = true;
		this.ChangeValue(this.value);
	}

	private void Update()
	{
		if (this.value != this.preValue)
		{
			this.ChangeValue(this.value);
		}
	}

	private void ChangeValue(float value)
	{
		this.Start();
		this.value = value;
		this.preValue = this.value;
		// F9 with the invariant culture gives nine fraction digits after a '.'. The fraction is
		// then cut, not rounded, to decimalMaxDispDigitNum characters, so counts above 9 make
		// Substring throw. Example: 3.14159 with two digits gives 3 and 14.
		string[] array = string.Format(CultureInfo.InvariantCulture, "{0:F9}", value).Split(new char[]
		{
			'.'
		});
		this.numberInteger.Value = int.Parse(array[0]);
		this.numberDecimal.Value = int.Parse(array[1].Substring(0, this.decimalMaxDispDigitNum));
		float num = 0f;
		float num2 = this.numberInteger.DispWidth;
		float num3 = this.pointIntervalW;
		float num4 = this.numberDecimal.DispWidth;
		// Total row width is the integer width, plus the point gap, plus the decimal width.
		float num5 = num2 + num3 + num4;
		// Right pivots shift the row left by its full width and middle-column pivots by half; left
		// pivots start at 0. Widths 40, 10 and 20 with a centered pivot start at -35.
		if (this.pivot == UIWidget.Pivot.Right || this.pivot == UIWidget.Pivot.TopRight || this.pivot == UIWidget.Pivot.BottomRight)
		{
			num = -num5;
		}
		else if (this.pivot == UIWidget.Pivot.Top || this.pivot == UIWidget.Pivot.Center || this.pivot == UIWidget.Pivot.Bottom)
		{
			num = -(num5 / 2f);
		}
		float num6 = 0f;
		float num7;
		// Uses the larger of the two heights. Top pivots shift the row down by it, middle-row
		// pivots by half of it, and bottom pivots not at all.
		if (this.integerH > this.decimalH)
		{
			num7 = this.integerH;
		}
		else
		{
			num7 = this.decimalH;
		}
		float num8 = num7;
		if (this.pivot == UIWidget.Pivot.TopLeft || this.pivot == UIWidget.Pivot.Top || this.pivot == UIWidget.Pivot.TopRight)
		{
			num6 = -num8;
		}
		else if (this.pivot == UIWidget.Pivot.Left || this.pivot == UIWidget.Pivot.Center || this.pivot == UIWidget.Pivot.Right)
		{
			num6 = -(num8 / 2f);
		}
		// The integer's right edge and the point's left edge share the same x; the decimal starts
		// pointIntervalW after that. Continuing the example: -35 + 40 = 5, then 15.
		num += num2;
		MenuUtility.SetLocalPositionXY(this.numberInteger.gameObject, num, num6);
		MenuUtility.SetLocalPositionXY(this.spritePoint.gameObject, num, num6);
		num += num3;
		MenuUtility.SetLocalPositionXY(this.numberDecimal.gameObject, num, num6);
	}
}
