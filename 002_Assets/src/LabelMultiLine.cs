/*
 * Shows text that may span several lines by splitting it on real line breaks or on the
 * two-character sequence backslash-n and giving each line its own UILabel. The component's own
 * label holds the first line, and copies made beside it hold the rest, stacked downward by offset.
 * Changing LabelText or Offset rebuilds the stack only when the new value differs from the stored
 * one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LabelMultiLine : MonoBehaviour
{
	// Inspector.
	[SerializeField] private string startTextId;
	[SerializeField] private float offset = 32.0f;

	// Other.
	private string labelText = string.Empty;
	private List<UILabel> labels = new List<UILabel>();


	internal string LabelText
	{
		set
		{
			var renew = labelText != value;
			labelText = value;
			if (renew) {
				Renew();
			}
		}
		get
		{
			return labelText;
		}
	}

	internal float Offset
	{
		set
		{
			var renew = offset != value;
			offset = value;
			if (renew) {
				Renew();
			}
		}
		get
		{
			return offset;
		}
	}

	// Use this for initialization.
	void Start()
	{
		// A fetched text reaches Renew through the setter only if it differs from the initial
		// empty text, so an empty result triggers no layout.
		if (string.IsNullOrEmpty(startTextId) == false) {
			LabelText = MenuUtility.GetText(startTextId);
		}
		else {
			Renew();
		}
	}

	// 新規.
	private void Renew()
	{
		// The label on this object is always entry 0 and the anchor that every other line is
		// positioned from.
		var label = gameObject.GetComponent<UILabel>();

		if (labels.Count == 0) {
			labels.Add(label);
		}

		string[] splitter = new string[] { "\n", "\\n" };
		// Empty text still splits into one empty line, so one label always remains.
		var lines = labelText.Split(splitter, System.StringSplitOptions.None);

		while (labels.Count < lines.Length) {
			var newLabelMultiLine = Utility.Instantiate<LabelMultiLine>(transform.parent.gameObject, gameObject);
			// The copy is disabled so its own Start never runs Renew on the serialized start text
			// it was cloned with.
			newLabelMultiLine.enabled = false;
			var setter = newLabelMultiLine.GetComponent<LabelDoubleSetter>();
			if (setter != null) {
				setter.doubleLabel = null;
			}

			labels.Add(newLabelMultiLine.GetComponent<UILabel>());
		}

		// The first label is never destroyed, even when fewer lines remain.
		while (labels.Count > lines.Length && labels.Count > 1) {
            UnityEngine.Object.Destroy(labels[labels.Count - 1].gameObject);
			labels.RemoveAt(labels.Count - 1);
		}

		for (int i = 0; i < lines.Length; i++) {
			labels[i].text = lines[i];
			// With offset 32 and three lines, labels sit at y 0, -32 and -64 relative to the first
			// label.
			labels[i].gameObject.transform.localPosition = label.gameObject.transform.localPosition + new Vector3(0, -offset*i, 0);
		}
	}

}
