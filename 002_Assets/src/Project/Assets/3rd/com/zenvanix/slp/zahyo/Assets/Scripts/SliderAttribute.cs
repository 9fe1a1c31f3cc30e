// Written from its callers (AdventurePanelCharacterSprite, TestPropertyDraw): shows a number field as a slider
// between minValue and maxValue in the inspector; an optional mark ("Impl" or its attribute type) goes with it.
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
internal sealed class SliderAttribute : Attribute
{
	internal readonly float minValue;
	internal readonly float maxValue;
	internal readonly string mark;

	internal SliderAttribute(float minValue, float maxValue)
		: this(minValue, maxValue, (string)null)
	{
	}

	internal SliderAttribute(float minValue, float maxValue, string mark)
	{
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.mark = mark;
	}

	internal SliderAttribute(float minValue, float maxValue, Type mark)
		: this(minValue, maxValue, mark == null ? null : mark.Name)
	{
	}
}
