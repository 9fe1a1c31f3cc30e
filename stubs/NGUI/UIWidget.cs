// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite and its kinds, UITexture) and their data
// (UIAtlas, UISpriteData, UIFont, UIDrawCall), written from the game's callers (NGUI is not rebuilt).
// A widget keeps its state (text, colour, alpha, sprite name, size) and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mDepth;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	// No draw calls are made: the stand-in renders nothing.
	public UIDrawCall drawCall
	{
		get { return null; }
	}

	public void SetW(int w)
	{
		width = w;
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		transform.localPosition = pos;
	}

	public void ParentHasChanged()
	{
	}
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField]
	string mText = "";
	[SerializeField]
	UIFont mFont;
	[SerializeField]
	int mFontW = 20;
	[SerializeField]
	int mFontH = 20;

	public bool password;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;
	public Overflow overflowMethod = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int FontW
	{
		get { return mFontW; }
		set { mFontW = value; }
	}

	public int FontH
	{
		get { return mFontH; }
		set { mFontH = value; }
	}

	public void SetFontWH(int w, int h)
	{
		mFontW = w;
		mFontH = h;
	}

	// Size of the label as laid out: each character FontW wide, each line FontH high.
	public void RenewWH()
	{
		Vector2 size = GetTextSize(processedText);
		width = Mathf.RoundToInt(size.x);
		height = Mathf.RoundToInt(size.y);
	}

	public string processedText
	{
		get { return password ? new string('*', mText.Length) : mText; }
	}

	public Vector2 processedTextSize
	{
		get
		{
			Vector2 size = GetTextSize(processedText);
			Vector3 scale = transform.localScale;
			return new Vector2(size.x * scale.x, size.y * scale.y);
		}
	}

	public Vector2 GetTextSize(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return Vector2.zero;
		}
		string[] lines = str.Replace("\\n", "\n").Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
		}
		return new Vector2(longest * mFontW, lines.Length * mFontH);
	}
}

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName = string.Empty;
	[SerializeField]
	float mFillAmount = 1f;

	public Type type = Type.Simple;
	public bool fillCenter = true;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public UISpriteData GetAtlasSprite()
	{
		return (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	public void ChangeSpriteTexture(string name)
	{
		spriteName = name;
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData data = GetAtlasSprite();
		if (data != null && type != Type.Sliced && type != Type.Tiled)
		{
			width = data.width + data.paddingLeft + data.paddingRight;
			height = data.height + data.paddingTop + data.paddingBottom;
		}
	}
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
}

public class UITiledSprite : UISlicedSprite
{
}

public class UITexture : UIWidget
{
	[SerializeField]
	Texture mTexture;
	[SerializeField]
	Material mMaterial;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null)
		{
			width = mTexture.width;
			height = mTexture.height;
		}
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
	public int borderLeft;
	public int borderRight;
	public int borderTop;
	public int borderBottom;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;

	public void SetBorder(int left, int bottom, int right, int top)
	{
		borderLeft = left;
		borderBottom = bottom;
		borderRight = right;
		borderTop = top;
	}
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public float pixelSize = 1f;

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (UISpriteData data in spriteList)
		{
			if (data != null && data.name == name)
			{
				return data;
			}
		}
		return null;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	public int size = 20;
	public int verticalSpacing;

	// Breaks the text into lines no wider than width (each character is size wide), at most maxLines lines
	// (and height / size); answers whether all of it fitted.
	public bool WrapText(string text, ref string finalText, int width, int height, int maxLines, bool encoding, SymbolStyle symbolStyle)
	{
		int perLine = Mathf.Max(1, width / Mathf.Max(1, size));
		int lineLimit = Mathf.Max(1, Mathf.Min(maxLines, height / Mathf.Max(1, size + verticalSpacing)));
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		int lines = 1;
		int column = 0;
		bool fitted = true;
		foreach (char c in text ?? "")
		{
			if (c == '\n' || column >= perLine)
			{
				if (lines >= lineLimit)
				{
					fitted = false;
					break;
				}
				sb.Append('\n');
				++lines;
				column = 0;
				if (c == '\n')
				{
					continue;
				}
			}
			sb.Append(c);
			++column;
		}
		finalText = sb.ToString();
		return fitted;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}

	public Material material;
	public int renderQueue;
}
