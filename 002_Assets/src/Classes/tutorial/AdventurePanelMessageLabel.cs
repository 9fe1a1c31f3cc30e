using UnityEngine;

public abstract class AdventurePanelMessageLabel : MonoBehaviour
{
	[SerializeField]
	UILabel mLabel = null;

	[SerializeField]
	UILabel mLabeldouble = null;

	string mText = string.Empty;
	int drawCount;
	int baseLineWidth;

	protected AdventurePanel parent { get; private set; }

	/// <summary>文字を描く UILabel.</summary>
	internal UILabel label { get { return mLabel; } }

	/// <summary>縁取り用に重ねた UILabel.</summary>
	internal UILabel Labeldouble { get { return mLabeldouble; } }

	/// <summary>全文.</summary>
	internal string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			lineWidth = baseLineWidth;
			drawCount = 0;
			Draw();
		}
	}

	/// <summary>行の幅.</summary>
	internal int lineWidth { get; set; }

	/// <summary>全文を描き終えたか.</summary>
	internal bool isFullDraw { get { return drawCount >= mText.Length; } }

	internal void Init(AdventurePanel panel)
	{
		parent = panel;
		baseLineWidth = lineWidth = (label != null) ? label.width : 0;
	}

	internal Vector2 GetTextSize(string str)
	{
		return label.GetTextSize(str);
	}

	/// <summary>描き始める.</summary>
	internal void StartMessage()
	{
		drawCount = 0;
		Draw();
	}

	/// <summary>次の一文字を描く.</summary>
	internal void NextMessage()
	{
		if (!isFullDraw)
		{
			++drawCount;
		}
		Draw();
	}

	/// <summary>全文を描く.</summary>
	internal void SkipMessage()
	{
		drawCount = mText.Length;
		Draw();
	}

	void Draw()
	{
		string shown = mText.Substring(0, Mathf.Min(drawCount, mText.Length));
		label.text = shown;
		if (Labeldouble != null)
		{
			Labeldouble.text = shown;
		}
	}
}
