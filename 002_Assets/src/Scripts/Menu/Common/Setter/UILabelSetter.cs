using UnityEngine;

/// <summary>
/// UILabel のフォントとテキストの設定.
/// </summary>
internal class UILabelSetter : MonoBehaviour
{
	[SerializeField]
	private string fontName = string.Empty;

	[SerializeField]
	private string textId = string.Empty;

	/// <summary>フォント名 (FontId の名前).</summary>
	internal string FontName
	{
		get { return fontName; }
		set { fontName = value; }
	}

	/// <summary>テキストID. 設定するとラベルのテキストが変わる.</summary>
	internal string TextId
	{
		get { return textId; }
		set
		{
			textId = value;
			SetupText();
		}
	}

	/// <summary>対象のラベル (無ければ追加する).</summary>
	internal UILabel Label
	{
		get
		{
			UILabel label = GetComponent<UILabel>();
			if (label == null)
			{
				label = gameObject.AddComponent<UILabel>();
			}
			return label;
		}
	}

	void Awake()
	{
		Setup();
	}

	/// <summary>
	/// フォントとテキストを反映する.
	/// </summary>
	internal void Setup()
	{
		UILabel label = Label;
		if (label.font == null && !string.IsNullOrEmpty(fontName))
		{
			FontId fontId;
			if (System.Enum.TryParse<FontId>(fontName, out fontId))
			{
				label.font = FontManager.Load(fontId);
			}
		}
		SetupText();
	}

	private void SetupText()
	{
		if (!enabled || string.IsNullOrEmpty(textId))
		{
			return;
		}
		Label.text = MenuUtility.GetText(textId);
	}
}
