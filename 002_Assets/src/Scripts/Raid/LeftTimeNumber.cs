/*
 * Holds a label and lets callers set its text and color; the empty Start and Update do nothing.
 */
using UnityEngine;

internal class LeftTimeNumber : MonoBehaviour
{
	[SerializeField]
	internal UILabel NumberLabel;

	internal void DrawLeftTimeNumber(string timeText)
	{
		this.NumberLabel.text = timeText;
	}

	internal void ChengeColor(Color color)
	{
		this.NumberLabel.color = color;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
