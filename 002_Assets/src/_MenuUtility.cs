/*
 * Shared static helpers for the menu screens. They build NGUI labels and sprites, resize and
 * recolor widgets, move transforms and box colliders, and spawn tutorial finger prompts. They also
 * turn game data such as owned items, boosts, likes and server times into display text or flags.
 * One piece of state is shared: the current menu content, stored by SetNowMenuContent and read by
 * the screen-size and avatar-position helpers, which fall back to base values while it is null.
 * Most overload families funnel into one full overload that does the work, and text output goes
 * through GetText, which looks up a key and then fills placeholders.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal static partial class MenuUtility {
	internal delegate void DelegateBool(bool _bool);
	internal delegate void DelegateIsError(bool _isError);

	/// <summary>
	/// Default delay in seconds kept with the other shared menu constants; nothing in this class
	/// reads it.
	/// </summary>
	internal static readonly float DefaultInvokeTime = 0.5f;

	/// <summary>
	/// Inline color prefixes for label text; other helpers here prepend one of these to a string
	/// and append TextColorWhite to return to the default color.
	/// </summary>
	internal static readonly string TextColorWhite		= "[FFFFFF]";
	internal static readonly string TextColorRed		= "[FF4545]";
	internal static readonly string TextColorLightBlue	= "[A5FFFE]";
	internal static readonly string TextColorYellow		= "[FFFF00]";
	internal static readonly string TextColorLightYellow	= "[FFFF80]";
	internal static readonly string TextColorLightGreen	= "[00FF00]";
	internal static readonly string TextColorGray		= "[A0A0A0]";

	/// <summary>
	/// Panel tint per rarity tier, written as byte channel values divided by 255 to map them into
	/// Unity's 0..1 color range; the Rare and SSRare entries are identical.
	/// </summary>
	internal static readonly Color PanelColorCommon		= new Color(79f / 255f, 154f / 255f, 193f / 255f, 1f);
	internal static readonly Color PanelColorUncommon	= new Color(248f / 255f, 183f / 255f, 144f / 255f, 1f);
	internal static readonly Color PanelColorRare		= new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
	internal static readonly Color PanelColorSRare		= new Color(255f / 255f, 207f / 255f, 111f / 255f, 1f);
	internal static readonly Color PanelColorSSRare		= new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
	//--------------------------------------------------------------- 

	// 現在の画面
	private static MenuContentBase nowMenuContent = null;
	
	// 曜日表示
	private static string[] dayOfWeekKeyData = new string[] {
		"C_MENU_COMMON_DAY_OF_WEEK_SUN",
		"C_MENU_COMMON_DAY_OF_WEEK_MON",
		"C_MENU_COMMON_DAY_OF_WEEK_TUE",
		"C_MENU_COMMON_DAY_OF_WEEK_WED",
		"C_MENU_COMMON_DAY_OF_WEEK_THU",
		"C_MENU_COMMON_DAY_OF_WEEK_FRI",
		"C_MENU_COMMON_DAY_OF_WEEK_SAT"
	};

	/// <summary>
	/// Returns whatever SetNowMenuContent stored last, or null before any screen has registered
	/// itself.
	/// </summary>
	internal static MenuContentBase GetNowMenuContent() {
		return nowMenuContent;
	}

	/// <summary>
	/// Stores the screen whose uiRootEx the screen-size queries and AvaterGetPosX read; pass null
	/// to make those helpers fall back to their base values.
	/// </summary>
	internal static void SetNowMenuContent(MenuContentBase nowMenuContent) {
		MenuUtility.nowMenuContent = nowMenuContent;
	}

	// 画面の大きさ取得
	internal static float GetScreenWidth() {
		// Starts from the base width so callers get a usable value while no screen is registered;
		// otherwise the width is the root's height times its aspect rate, rounded up.
		float fWidth = GlobalDefinition.BaseScreenWidth;
		if (nowMenuContent != null) {
			UIRootEx rootEx = nowMenuContent.uiRootEx;
			// Example: ScerrnHeight 640 with ScreenRate 1.5 gives Ceil(960.0) = 960; a fractional
			// product such as 959.2 becomes 960.
			fWidth = Mathf.Ceil(rootEx.ScerrnHeight * rootEx.ScreenRate);
		}
		return fWidth;
	}

	internal static float GetScreenHeight() {
		// Same fallback as GetScreenWidth, but the registered root's height is used directly,
		// rounded up.
		float fHeight = GlobalDefinition.BaseScreenHeight;
		if (nowMenuContent != null) {
			fHeight = Mathf.Ceil(nowMenuContent.uiRootEx.ScerrnHeight);
		}
		return fHeight;
	}

	/// <summary>
	/// Returns 1 when no screen is registered, so callers that multiply by it leave values
	/// unchanged.
	/// </summary>
	internal static float GetScreenHeightRate() {
		float fHeight = 1f;
		if (nowMenuContent != null) {
			fHeight = nowMenuContent.uiRootEx.ResolutionCorrespondenceRate;
		}
		return fHeight;
	}

	internal static float GetScreenAdjustHeight() {
		// Extra height above the base design height, never negative: if the current height is 20
		// units above the base this returns 20, and if it is smaller than the base the Max clamps
		// it to the base and this returns 0.
		return Mathf.Max(GlobalDefinition.BaseScreenHeight, GetScreenHeight()) - GlobalDefinition.BaseScreenHeight;
	}

	//--------------------------------------------------------------- 

	internal static int CeilToInt(float value) {
		// Rounds away from zero while ignoring a surplus of up to 0.01, so small float error from
		// a product does not push the result to the next integer.
		int intValue;
		if (value < 0) {
			// Negative branch: -1.5 gives CeilToInt(-150) = -150, then -248 / 100 = -2 because
			// integer division truncates toward zero; -1.0 gives -198 / 100 = -1.
			intValue = (Mathf.CeilToInt(value * 100) - 98) / 100;
		} else {
			// Positive branch: 1.234 gives 124 + 98 = 222, and 222 / 100 = 2; 1.005 gives 101 + 98
			// = 199, and 199 / 100 = 1; 1.011 gives 102 + 98 = 200, and 200 / 100 = 2.
			intValue = (Mathf.CeilToInt(value * 100) + 98) / 100;
		}

		return intValue;
	}

	//--------------------------------------------------------------- 

	// テキスト取得（置き換えを行います）
	internal static string GetText(string key, params object[] args) {
		// An empty or null key skips the lookup and returns an empty string, never null.
		string text = string.Empty;

		// The key is mapped to localized format text by TextDatabase, and ConvertText then expands
		// tags and placeholders in it.
		if (!string.IsNullOrEmpty(key)) {
			string format = TextDatabase.Change(key);
			text = ConvertText(format, args);
		}

		return text;
	}

	// テキストの置き換えを行います
	internal static string ConvertText(string format, params object[] args) {
		// Null or empty format yields an empty string rather than throwing.
		string text = string.Empty;

		// Tag expansion runs before string.Format. A player name containing braces therefore
		// becomes part of the format, and any placeholder index beyond args.Length makes
		// string.Format throw FormatException.
		if (!string.IsNullOrEmpty(format)) {
			// Needs GameManager.UserData to hold a value, because the player-name tag is replaced
			// from it on every call, even when the text has no such tag.
			UserData userData = GameManager.UserData.ReferenceValue;

			format = format.Replace("<player>", userData.char_name);
			format = format.Replace("<lf>", "\n");

			// 引数付きの場合には文字列のフォーマットを実行
			text = string.Format(format, args);
		}

		return text;
	}

	//-------------------------------------------------- 

	// 文字の折り返し（デフォルトは常に解析実行）
	internal static string WrapText(string text, UILabel label) {
		// Wraps to the label's own width, with rich-text parsing enabled.
		return WrapText(text, label, label.width);
	}

	/// <summary>
	/// Defaults encoding to true, so color tags are parsed during wrapping and do not count toward
	/// the line width.
	/// </summary>
	internal static string WrapText(string text, UILabel label, int width) {
		return WrapText(text, label, width, true);
	}

	// 文字の折り返し（ボタン名の改行では、リッチテキスト解析を行わなくて良いためメソッドを用意）
	// widthはUILabel.FontP、FontWの値
	internal static string WrapText(string text, UILabel label, int width, bool encoding) {
		// Stays null when the label, its font or the text is null, so callers must handle a null
		// result.
		string text_result = null;

		// The requested width is converted from the label's display character width into the
		// font's native units before wrapping. Example: width 300, font size 20, FontW 30 gives
		// 300 * 20 / 30 = 200.
		if (label != null && label.font != null && text != null) {
			if ((label.FontW > 0) || (label.FontW > 0)) {
				width = (int)(width * ((float)label.font.size/(float)label.FontW));
			}

			// とりあえず定数のような値を格好良く用いて折り返しを実行する
			label.font.WrapText(text, ref text_result, width, 999999, 999999, encoding, label.symbolStyle);
		}

		// The wrapped text is written into text_result through the ref argument of the font's
		// WrapText; the large limits passed there leave the width as the only constraint that
		// matters.
		return text_result;
	}

	internal static bool SendTextReplaceSpace(string inText, ref string outText, string strReplace) {
		// Returns true when the input holds no half-width or full-width space; otherwise every
		// such space is replaced with strReplace and the result is false.
		bool result = true;
		outText = string.Copy(inText);
		// Both the ASCII space and the ideographic full-width space are checked, so a name typed
		// with either is caught.
		if ((inText.IndexOf(" ") >= 0) || (inText.IndexOf("　") >= 0)) {
			outText = outText.Replace("　", strReplace);
			outText = outText.Replace(" ", strReplace);
			result = false;
		}
		return result;
	}

	internal static bool SendTextReplaceDisabledChara(string inText, out string outText) {
		// Seeds outText with the input before delegating, because the ref overload requires a
		// definitely assigned variable.
		outText = inText;
		return SendTextReplaceDisabledChara(inText, ref outText, string.Empty);
	}

	internal static bool SendTextReplaceDisabledChara(string inText, ref string outText, string strReplace) {
		// outText takes whatever NgWordChecker.CheckUsedFont returns; the result flips to false
		// when the checker's GetResult2 reports true afterwards.
		bool result = true;
		outText = NgWordChecker.CheckUsedFont(inText);
		if (NgWordChecker.GetResult2()) {
			result = false;
		}
		return result;
	}

	internal static void ReplaceDoubleByteNumber(string inText, ref string outText) {
		// Maps each ASCII digit to its full-width form, for example "Lv10" to "Lv１０"; all other
		// characters pass through unchanged.
		outText = string.Copy(inText);
		outText = outText.Replace("0", "０");
		outText = outText.Replace("1", "１");
		outText = outText.Replace("2", "２");
		outText = outText.Replace("3", "３");
		outText = outText.Replace("4", "４");
		outText = outText.Replace("5", "５");
		outText = outText.Replace("6", "６");
		outText = outText.Replace("7", "７");
		outText = outText.Replace("8", "８");
		outText = outText.Replace("9", "９");
	}

	//--------------------------------------------------- 

	// ラベルの生成
	internal static UILabel LabelCreate(GameObject parent, string text, int size) {
		// Square labels: one size is used for both the character width and the character height,
		// centered.
		return LabelCreate(parent, text, size, size, UIWidget.Pivot.Center);
	}

	internal static UILabel LabelCreate(GameObject parent, string text, int size, UIWidget.Pivot pivot) {
		return LabelCreate(parent, text, size, size, pivot);
	}

	internal static UILabel LabelCreate(GameObject parent, string text, int sizeW, int sizeH) {
		return LabelCreate(parent, text, sizeW, sizeH, UIWidget.Pivot.Center);
	}

	/// <summary>
	/// Full overload that the other LabelCreate forms call; the new object is a child of parent
	/// with depth 1.
	/// </summary>
	internal static UILabel LabelCreate(GameObject parent, string text, int sizeW, int sizeH, UIWidget.Pivot pivot) {
		// ラベルを追加
		GameObject labelObj = Utility.NewGameObject(parent);

		// マネージャー化されたUILabelの管理を行うため、ラベルオブジェクト生成時から手を加えていく
		SetLocalScaleXY(labelObj, 1f, 1f);

		// どうやら、コンポーネントが無かったら勝手に追加する、の処理を追加すると、親から持ってくるので、
		// どの道出来ないらしい
		UILabelSetter labelSetter = labelObj.AddComponent<UILabelSetter>();
		// The label's font is chosen by the name of the Default font id; Setup must leave a
		// UILabel on labelObj, because the GetComponent that follows relies on it.
		labelSetter.FontName = FontId.Default.ToString();
		labelSetter.Setup();
		
		// ラベルを取得
		UILabel label = labelObj.GetComponent<UILabel>();

		// アンカー
		label.pivot = pivot;

		// 深さ調整
		label.depth = 1;

		// テキストを格納
		label.text = text;
		// sizeW and sizeH are the per-character font width and height, not the widget's box, and
		// RenewWH applies them afterwards.
		label.SetFontWH(sizeW, sizeH);

		// 設定を反映
		label.RenewWH();

		return label;
	}

	internal static void LabelFontSetup(UILabel label) {
		// Only acts when the label has no font yet, and only if a UILabelSetter is present to load
		// it; a label built some other way is left untouched.
		if (label.font == null) {
			UILabelSetter labelSetter = label.gameObject.GetComponent<UILabelSetter>();
			// フォントを強制でロードさせる
			if (labelSetter != null) {
				labelSetter.Setup();
			}
		}
	}

	internal static float GetLabelW(UILabel label) {
		// Displayed width, which is the widget width times the local X scale; for example a
		// 200-wide label at scale 0.5 occupies 100 units.
		return label.transform.localScale.x * label.width;
	}

	internal static float GetLabelH(UILabel label) {
		return label.transform.localScale.y * label.height;
	}

	internal static void AdjustLabelScaleXY(UILabel label, float maxW, float maxH) {
		// Shrinks both axes by the same factor until the label fits inside maxW by maxH; it never
		// enlarges a label that already fits.
		float nowW = GetLabelW(label);
		float nowH = GetLabelH(label);

		// Example: a 200 by 50 label with a limit of 100 by 40 gives rates 0.5 and 0.8; the
		// smaller rate 0.5 is applied to both axes, giving 100 by 25 and keeping the aspect ratio.
		if ((nowW > maxW) || (nowH > maxH)) {
			float rate;
			{
				float rate1 = maxW/nowW;
				float rate2 = maxH/nowH;

				if (rate1 < rate2) {
					rate = rate1;
				} else {
					rate = rate2;
				}
			}
			
			float localScaleX = label.transform.localScale.x;
			float localScaleY = label.transform.localScale.y;
			// The rate multiplies the current scale rather than replacing it, so a label already
			// scaled to 0.8 and then fitted at rate 0.5 ends at 0.4.
			SetLocalScaleXY(label.gameObject, localScaleX*rate, localScaleY*rate);
		}
	}

	internal static void AdjustLabelScaleX(UILabel label, float maxW) {
		// Single-axis fit: only X is shrunk, so the text may look condensed; Y is untouched.
		float nowW = GetLabelW(label);

		if (nowW > maxW) {
			float rate = maxW/nowW;
			
			float localScaleX = label.transform.localScale.x;
			SetLocalScaleX(label.gameObject, localScaleX*rate);
		}
	}

	internal static void AdjustLabelScaleY(UILabel label, float maxH) {
		// Single-axis fit on Y only; X is untouched.
		float nowH = GetLabelH(label);

		if (nowH > maxH) {
			float rate = maxH/nowH;
			
			float localScaleY = label.transform.localScale.y;
			SetLocalScaleY(label.gameObject, localScaleY*rate);
		}
	}

	internal static float GetLabelPositionU(UILabel label) {
		// Top edge in parent space. A middle-row pivot adds half the displayed height and a
		// bottom-row pivot adds the full height; a top-row pivot already sits on the edge.
		// Example: Center at y 10 with height 40 gives 30.
		float y = label.transform.localPosition.y;
		
		if ((label.pivot == UIWidget.Pivot.Left) || (label.pivot == UIWidget.Pivot.Center) || (label.pivot == UIWidget.Pivot.Right)) {
			y += GetLabelH(label)/2;
		} else if ((label.pivot == UIWidget.Pivot.BottomLeft) || (label.pivot == UIWidget.Pivot.Bottom) || (label.pivot == UIWidget.Pivot.BottomRight)) {
			y += GetLabelH(label);
		}

		return y;
	}

	internal static float GetLabelPositionD(UILabel label) {
		// Bottom edge: a middle-row pivot subtracts half the height and a top-row pivot subtracts
		// the full height. Example: Top at y 10 with height 40 gives -30.
		float y = label.transform.localPosition.y;

		if ((label.pivot == UIWidget.Pivot.Left) || (label.pivot == UIWidget.Pivot.Center) || (label.pivot == UIWidget.Pivot.Right)) {
			y -= GetLabelH(label)/2;
		} else if ((label.pivot == UIWidget.Pivot.TopLeft) || (label.pivot == UIWidget.Pivot.Top) || (label.pivot == UIWidget.Pivot.TopRight)) {
			y -= GetLabelH(label);
		}

		return y;
	}

	internal static float GetLabelPositionL(UILabel label) {
		// Left edge: a center-column pivot subtracts half the displayed width and a right-column
		// pivot subtracts the full width.
		float x = label.transform.localPosition.x;
		
		if ((label.pivot == UIWidget.Pivot.Top) || (label.pivot == UIWidget.Pivot.Center) || (label.pivot == UIWidget.Pivot.Bottom)) {
			x -= GetLabelW(label)/2;
		} else if ((label.pivot == UIWidget.Pivot.TopRight) || (label.pivot == UIWidget.Pivot.Right) || (label.pivot == UIWidget.Pivot.BottomRight)) {
			x -= GetLabelW(label);
		}

		return x;
	}

	internal static float GetLabelPositionR(UILabel label) {
		// Right edge: a center-column pivot adds half the displayed width and a left-column pivot
		// adds the full width.
		float x = label.transform.localPosition.x;
		
		if ((label.pivot == UIWidget.Pivot.Top) || (label.pivot == UIWidget.Pivot.Center) || (label.pivot == UIWidget.Pivot.Bottom)) {
			x += GetLabelW(label)/2;
		} else if ((label.pivot == UIWidget.Pivot.TopLeft) || (label.pivot == UIWidget.Pivot.Left) || (label.pivot == UIWidget.Pivot.BottomLeft)) {
			x += GetLabelW(label);
		}

		return x;
	}
	//--------------------------------------------------- 

	// スプライトの生成

	internal static UISprite SpriteCreate(GameObject parent, UIAtlas atlas, string spriteName) {
		// Centered sprite from an atlas object already in hand; its size is taken from the atlas
		// entry.
		return SpriteCreate(parent, atlas, spriteName, UIWidget.Pivot.Center);
	}

	internal static UISprite SpriteCreate(GameObject parent, AtlasId atlasId, string spriteName) {
		return SpriteCreate(parent, atlasId, spriteName, UIWidget.Pivot.Center);
	}

	/// <summary>
	/// Scale is reset to 1 before the widget is added, and ChangeSpriteAtlas then sets the atlas,
	/// the name and a size rounded up to even numbers from the atlas entry.
	/// </summary>
	internal static UISprite SpriteCreate(GameObject parent, UIAtlas atlas, string spriteName, UIWidget.Pivot pivot) {
		// スプライトを追加
		GameObject spriteObj = Utility.NewGameObject(parent);

		// マネージャー化されたUISpriteの管理を行うため、スプライトオブジェクト生成時から手を加えていく
		SetLocalScaleXY(spriteObj, 1f, 1f);

		// どうやら、コンポーネントが無かったら勝手に追加する、の処理を追加すると、親から持ってくるので、
		// どの道出来ないらしい
		UISprite sprite = spriteObj.AddComponent<UISprite>();

		// アンカー
		sprite.pivot = pivot;

		// 深さ調整
		sprite.depth = 1;

		// スプライトデータ
		ChangeSpriteAtlas(sprite, atlas, spriteName);

		return sprite;
	}

	/// <summary>
	/// This variant goes through UISpriteSetter, which resolves the atlas by the enum name rather
	/// than by an atlas object.
	/// </summary>
	internal static UISprite SpriteCreate(GameObject parent, AtlasId atlasId, string spriteName, UIWidget.Pivot pivot) {
		// スプライトを追加
		GameObject spriteObj = Utility.NewGameObject(parent);

		// マネージャー化されたUISpriteの管理を行うため、スプライトオブジェクト生成時から手を加えていく
		SetLocalScaleXY(spriteObj, 1f, 1f);

		// コンポーネントが無かったら勝手に追加する、の処理を追加すると、親から持ってくるので、どの道出来ないらしい
		UISpriteSetter spriteSetter = spriteObj.AddComponent<UISpriteSetter>();

		// Atlas and sprite names must be set before Awake runs, since Awake is what loads them
		// when AwakeAtlasLoadFlag is set.
		spriteSetter.AtlasName = atlasId.ToString();
		spriteSetter.SpriteName = spriteName;

		// アトラスの取得をAwake()時点で行う
		spriteSetter.AwakeAtlasLoadFlag = true;

		// Awake is called by hand here so the atlas loads now instead of waiting for Unity's
		// lifecycle; the UISprite read just below depends on this call having added it.
		spriteSetter.Awake();

		// アンカー
		UISprite sprite = spriteObj.GetComponent<UISprite>();
		sprite.pivot = pivot;

		// 深さ調整
		sprite.depth = 1;

		return sprite;
	}

	// Side、Bottomが先のようだ。
	internal static void SetTextureBorder(UIAtlas atlas, string texName) {
		// Sets a nine-slice border of one third of the sprite's size on every side. Example: a 90
		// by 60 sprite gets 30 on the left and right and 20 on the top and bottom.
		if (atlas != null && !string.IsNullOrEmpty(texName)) {
			UISpriteData sprite = atlas.GetSprite(texName);
			if (sprite != null) {
				int borderWidth = (int)(sprite.width/3f);
				int borderHeight = (int)(sprite.height/3f);
				
				if (borderWidth < 0) { borderWidth = 1; }
				if (borderHeight < 0) { borderHeight = 1; }
				
				// The argument order here is left, bottom, right, top, matching the call in the
				// explicit overload below.
				sprite.SetBorder(borderWidth, borderHeight, borderWidth, borderHeight);
			}
		}
	}

	// Side、Bottomが先のようだ。
	internal static void SetTextureBorder(UIAtlas atlas, string texName, int left, int right, int top, int bottom) {
		// Callers pass left, right, top, bottom, and the call reorders them into the left, bottom,
		// right, top order SetBorder takes; the change applies to the atlas's sprite data, so
		// every sprite using that entry is affected.
		if (atlas != null && !string.IsNullOrEmpty(texName)) {
			UISpriteData sprite = atlas.GetSprite(texName);
			if (sprite != null) {
				sprite.SetBorder(left, bottom, right, top);
			}
		}
	}

	internal static void ChangeSpriteAtlasAll(GameObject root, UIAtlas atlas) {
		// Includes inactive children, and passes a null name so each sprite keeps its current
		// sprite name in the new atlas.
		UISprite[] sprites = root.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite sprite in sprites) {
			ChangeSpriteAtlas(sprite, atlas, null);
		}
	}

	// 追加

	internal static bool ChangeSpriteAtlas(GameObject obj, UIAtlas atlas, string texName) {
		// Returns false when obj carries no UISprite.
		UISprite sprite = null;

		Utility.IfNullGetComponent<UISprite>(ref sprite, obj);
		if (sprite == null) {
			return false;
		}

		return ChangeSpriteAtlas(sprite, atlas, texName);
	}

	internal static bool ChangeSpriteAtlas(UISprite sprite, UIAtlas atlas, string texName) {
		// nullは、アトラスの変更だけを行いたかったときにのみ使われる。
		string orgSpriteName = sprite.spriteName;
		
		// 未決定だったら、
		if (texName == null) {
			// A null texName means switch only the atlas and keep the current sprite name.
			texName = orgSpriteName;
		}

		// The name is cleared when it changes, or when there was none, so the widget drops its
		// reference to the old atlas entry before the atlas is swapped.
		bool spriteNameIsNeedEmpty = (orgSpriteName == null) || (string.Compare(orgSpriteName, texName) != 0);
		if (spriteNameIsNeedEmpty) {
			// これを行っておけば必ず古い方は消えると思う。
			sprite.spriteName = null;
		}

		// The result is true only if the new atlas contains texName, because ChangeSpriteTexture
		// reports whether it found the entry and sized the widget.
		sprite.atlas = atlas;
		
		// ここで値調整。
		return ChangeSpriteTexture(sprite, texName);
	}

	// w, hにそれぞれ 0 を渡せば、指定分ずれないだけ。
	internal static bool ChangeSpriteTexture(UISprite sprite, string texName, int w, int h) {
		// The atlas-based resize runs first and is then overridden by the requested w and h.
		bool result = ChangeSpriteTexture(sprite, texName);

		// スケール変更の情報を登録する
		UISpriteSetter spriteSetter = sprite.GetComponent<UISpriteSetter>();
		// The unrounded size is recorded on the setter before the even rounding below.
		if (spriteSetter != null) {
			spriteSetter.SpriteWidth = w;
			spriteSetter.SpriteHeight = h;
		}

		// Odd sizes are bumped up by one, for example 75 becomes 76.
		if ((w & 1) == 1) { w++;}
		if ((h & 1) == 1) { h++;}

		SetWH(sprite, w, h);

		return result;
	}

	// scaleRatioは、倍率のこと。
	internal static bool ChangeSpriteTexture(UISprite sprite, string texName, float scaleRatio) {
		// The ratio scales the size that the atlas-based resize just produced, which already
		// includes any SpriteScaleRatio on the setter.
		bool result = ChangeSpriteTexture(sprite, texName);

		// The products are truncated: a 100 by 51 sprite at ratio 0.5 gives 50 by 25, and the even
		// rounding then makes it 50 by 26.
		int w = (int)(sprite.width*scaleRatio);
		int h = (int)(sprite.height*scaleRatio);

		// スケール変更の情報を登録する
		UISpriteSetter spriteSetter = sprite.GetComponent<UISpriteSetter>();
		if (spriteSetter != null) {
			spriteSetter.SpriteWidth = w;
			spriteSetter.SpriteHeight = h;
		}

		if ((w & 1) == 1) { w++;}
		if ((h & 1) == 1) { h++;}
		
		SetWH(sprite, w, h);

		return result;
	}

	internal static bool ChangeSpriteTexture(UISprite sprite, string texName) {
		// Returns true only when both the atlas and its entry for texName exist; the sprite name
		// is assigned even when they don't, and the size is then left as it was.
		bool result = false;

		// スケール変更の情報を登録する
		UISpriteSetter spriteSetter = sprite.GetComponent<UISpriteSetter>();
		// The name is copied onto the setter first, so the setter keeps track of the current
		// sprite even when the atlas is missing.
		if (spriteSetter != null) {
			spriteSetter.SpriteName = texName;
		}
		
		// 対象がなければ、パス
		if ((sprite != null) && (texName != null)) {
			sprite.spriteName = texName;

			// ここで大きさが決まるが、
			UISpriteData data = null;

			// アトラスが未決定の時がある
			if (sprite.atlas != null) {
				data = sprite.atlas.GetSprite(texName);
			}

			if (data != null) {
				// The native size is the atlas entry's size plus its padding on both sides, times
				// the atlas pixel size. Example: pixelSize 1, width 30 with padding 1 and 2 gives
				// 33.
				int width = Mathf.RoundToInt(sprite.atlas.pixelSize * (data.width + data.paddingRight + data.paddingLeft ));
				int height= Mathf.RoundToInt(sprite.atlas.pixelSize * (data.height + data.paddingTop + data.paddingBottom));

				// ここでスケール変更を再現させる
				if (spriteSetter != null) {
					float spriteScaleRatio = spriteSetter.SpriteScaleRatio;

					// The setter's scale ratio is applied here so that changing texture keeps a
					// previously chosen scale; the products are truncated, not rounded.
					width = (int)(width*spriteScaleRatio);
					height = (int)(height*spriteScaleRatio);
				}

				// Continuing the example, 33 is odd and becomes 34, so widget sizes stay even.
				if ((width & 1) == 1) { width++;}
				if ((height & 1) == 1) { height++;}

				SetWH(sprite, width, height);

				result = true;
			}
		}

		return result;
	}

	// 後ろのスプライトチェック用
	internal static bool IsTextureInAtlas(UISprite sprite, string texName) {
		// 対象がなければ、パス
		if ((sprite == null) || (texName == null)) {
			return false;
		}
	
		// Reports false for any sprite without a UISpriteSetter, even when its atlas contains the
		// name.
		UISpriteSetter spriteSetter = sprite.GetComponent<UISpriteSetter>();
		if (spriteSetter == null) {
			return false;
		}

		// ここで大きさが決まるが、
		UISpriteData data = null;
		
		// アトラスが未決定の時がある
		if (sprite.atlas != null) {
			data = sprite.atlas.GetSprite(texName);
		}

		// True only when the atlas is set and has an entry named texName; the sprite itself is not
		// changed.
		return (data != null);
	}

	//--------------------------------------------------
	
	internal static void ChangeSpriteTextureCrossFade(UISprite sprite, string texName, float fadeTime) {
		UISprite newSprite = null;

		// The copy keeps the old image and is placed under the same parent as the original, so
		// both draw in the same place.
		newSprite = MenuUtility.Clone<UISprite>(sprite.transform.parent.gameObject, sprite.gameObject);
		
		// TweenAlpha.Begin targets the original sprite's object, not the copy.
		TweenAlpha colTweenAlpha = TweenAlpha.Begin(sprite.gameObject, fadeTime, 0f);
		colTweenAlpha.method = UITweener.Method.Linear;
		colTweenAlpha.Play(true);

		// コピーの削除をスケジューリング
		// フェードアウトに要する時間を稼ぐ為に0.1秒追加。
		UnityEngine.Object.Destroy(newSprite.gameObject, fadeTime + 0.1f);

		// The original switches to texName and is resized from the atlas while the copy still
		// shows the old picture.
		ChangeSpriteTexture(sprite, texName);

		//オリジナルのアルファをフェードイン
		TweenAlpha tweenAlpha = TweenAlpha.Begin(sprite.gameObject, fadeTime, 0f);
		tweenAlpha.method = UITweener.Method.Linear;
		// Play(false) runs this tween backwards, from its target value back toward its start.
		tweenAlpha.Play(false);
	}

	//--------------------------------------------------- 
	// 色関係

	internal static void SetColorRGBA(UIWidget widget, float r, float g, float b, float a) {
		// Color is a struct, so it is read, changed and written back; the channels of widget.color
		// cannot be assigned in place.
		Color color = widget.color;
		color.r = r;
		color.g = g;
		color.b = b;
		color.a = a;
		widget.color = color;
	}

	internal static void SetColorRGB(UIWidget widget, float r, float g, float b) {
		Color color = widget.color;
		color.r = r;
		color.g = g;
		color.b = b;
		widget.color = color;
	}

	internal static void SetColorR(UIWidget widget, float r) {
		Color color = widget.color;
		color.r = r;
		widget.color = color;
	}

	internal static void SetColorG(UIWidget widget, float g) {
		Color color = widget.color;
		color.g = g;
		widget.color = color;
	}

	internal static void SetColorB(UIWidget widget, float b) {
		Color color = widget.color;
		color.b = b;
		widget.color = color;
	}

	internal static void SetColorA(UIWidget widget, float a) {
		Color color = widget.color;
		color.a = a;
		widget.color = color;
	}

	//---------------------------------------
	// ゲームオブジェクト単位で指定できるやつ
	
	internal static void SetColorRGBAAll(GameObject root, float r, float g, float b, float a) {
		// Applies to every UIWidget under root, including inactive ones, so hidden children match
		// when they are shown later.
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			SetColorRGBA(widget, r, g, b, a);
		}
	}
	
	internal static void SetColorAAll(GameObject root, float a) {
		// Alpha-only variant that keeps each widget's own RGB; RunGameObjectCrossFade uses it for
		// its fades.
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			SetColorA(widget, a);
		}
	}
	
	// ローカル座標系 -------------------------

	internal static void SetLocalPositionX(this GameObject obj, float x) {
		// Declared with this, so it can also be called as obj.SetLocalPositionX(x); only some of
		// these transform helpers are extension methods.
		obj.transform.localPosition = new Vector3(x, obj.transform.localPosition.y, obj.transform.localPosition.z);
	}
	
	internal static void SetLocalPositionY(GameObject obj, float y) {
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, y, obj.transform.localPosition.z);
	}
	
	internal static void SetLocalPositionZ(GameObject obj, float z) {
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, z);
	}

	// (x、y)を(Vector2)で取得
	internal static Vector2 GetLocalPositionXY(GameObject obj) {
		return new Vector2(obj.transform.localPosition.x, obj.transform.localPosition.y);
	}

	/// <summary>
	/// Keeps the current Z, which often carries draw order in UI layouts.
	/// </summary>
	internal static void SetLocalPositionXY(this GameObject obj, float x, float y) {
		obj.transform.localPosition = new Vector3(x, y, obj.transform.localPosition.z);
	}
	
	internal static void SetLocalPositionXYZ(this GameObject obj, float x, float y, float z) {
		obj.transform.localPosition = new Vector3(x, y, z);
	}

	internal static void SetLocalRotateX(GameObject obj, float x) {
		// The untouched axes are read back from localEulerAngles, which Unity reports in the 0 to
		// 360 range, so an angle set as -30 reads back as 330; the resulting rotation is the same.
		obj.transform.localRotation = Quaternion.Euler(x, obj.transform.localEulerAngles.y, obj.transform.localEulerAngles.z);
	}
	
	internal static void SetLocalRotateY(GameObject obj, float y) {
		obj.transform.localRotation = Quaternion.Euler(obj.transform.localEulerAngles.x, y, obj.transform.localEulerAngles.z);
	}
	
	internal static void SetLocalRotateZ(GameObject obj, float z) {
		obj.transform.localRotation = Quaternion.Euler(obj.transform.localEulerAngles.x, obj.transform.localEulerAngles.y, z);
	}

	internal static void SetLocalRotateXY(GameObject obj, float x, float y) {
		obj.transform.localRotation = Quaternion.Euler(x, y, obj.transform.localEulerAngles.z);
	}
	
	internal static void SetLocalRotateXZ(GameObject obj, float x, float z) {
		obj.transform.localRotation = Quaternion.Euler(x, obj.transform.localEulerAngles.y, z);
	}
	
	internal static void SetLocalRotateYZ(GameObject obj, float y, float z) {
		obj.transform.localRotation = Quaternion.Euler(obj.transform.localEulerAngles.x, y, z);
	}
	
	internal static void SetLocalRotateXYZ(GameObject obj, float x, float y, float z) {
		obj.transform.localRotation = Quaternion.Euler(x, y, z);
	}

	/// <summary>
	/// Each scale helper rebuilds the whole vector and keeps the axes it was not given.
	/// </summary>
	internal static void SetLocalScaleX(this GameObject obj, float x) {
		obj.transform.localScale = new Vector3(x, obj.transform.localScale.y, obj.transform.localScale.z);
	}

	internal static void SetLocalScaleY(GameObject obj, float y) {
		obj.transform.localScale = new Vector3(obj.transform.localScale.x, y, obj.transform.localScale.z);
	}


	internal static void SetLocalScaleZ(GameObject obj, float z) {
		obj.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, z);
	}
	
	internal static void SetLocalScaleXY(this GameObject obj, float x, float y) {
		obj.transform.localScale = new Vector3(x, y, obj.transform.localScale.z);
	}
	
	internal static void SetLocalScaleXYZ(this GameObject obj, float x, float y, float z) {
		obj.transform.localScale = new Vector3(x, y, z);
	}

	//-----------------------------------------------
	// コライダー設定

	internal static void SetColliderXYWH(GameObject obj, float cx, float cy, float w, float h) {
		// Only BoxCollider is handled; objects without one are silently skipped, and the
		// collider's Z center and Z depth are preserved.
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 c = collider.center;
			Vector3 s = collider.size;

			collider.center = new Vector3(cx, cy, c.z);
			collider.size = new Vector3(w, h, s.z);
		}
	}

	internal static void SetColliderXY(GameObject obj, float cx, float cy) {
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 c = collider.center;
			collider.center = new Vector3(cx, cy, c.z);
		}
	}

	internal static void SetColliderX(GameObject obj, float cx) {
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 c = collider.center;
			collider.center = new Vector3(cx, c.y, c.z);
		}
	}
	
	internal static void SetColliderY(GameObject obj, float cy) {
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 c = collider.center;
			collider.center = new Vector3(c.x, cy, c.z);
		}
	}
	
	internal static void SetColliderWH(GameObject obj, float w, float h) {
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 s = collider.size;
			collider.size = new Vector3(w, h, s.z);
		}
	}
	
	internal static void SetColliderW(GameObject obj, float w) {
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 s = collider.size;
			collider.size = new Vector3(w, s.y, s.z);
		}
	}
	
	internal static void SetColliderH(GameObject obj, float h) {
		BoxCollider collider = obj.GetComponent<BoxCollider>();
		if (collider != null) {
			Vector3 s = collider.size;
			collider.size = new Vector3(s.x, h, s.z);
		}
	}
	//-----------------------------------------------
	// スプライトデータ

	internal static void SetW(UIWidget widget, int w) {
		widget.width = w;
	}

	internal static void SetH(UIWidget widget, int h) {
		widget.height = h;
	}

	/// <summary>
	/// Width and height are assigned as given, so callers that need even sizes must round before
	/// calling, as the sprite helpers above do.
	/// </summary>
	internal static void SetWH(UIWidget widget, int w, int h) {
		widget.width = w;
		widget.height = h;
	}

	internal static void ButtonSpriteEnable(UISprite sprite, bool sw) {
		// Delegates with coloring on, so disabling a button also dims its sprite.
		ButtonSpriteEnable(sprite, sw, true);
	}

	internal static void ButtonSpriteEnable(UISprite sprite, bool enable, params object[] unused) {
		// Extra arguments are ignored and coloring is always applied.
		ButtonSpriteEnable(sprite, enable, true);
	}

	internal static void ButtonSpriteEnable(UISprite sprite, bool sw, bool colorSw) {
		// Full brightness 1 by default; it drops to 0.5 gray only when ButtonEnable reports that a
		// touch target was actually disabled.
		float colorRGB = 1f;
		if ( ButtonEnable( sprite.gameObject, sw ) ) {
			colorRGB = 0.5f;
		}
		
		if (colorSw) {
			SetColorRGB(sprite, colorRGB, colorRGB, colorRGB);
		}
	}

	/// <summary>
	/// オブジェクトに付いているコライダーのタッチを有効化する
	/// </summary>
	/// <returns><c>true</c>, if enable was set, <c>false</c> otherwise.</returns>
	/// <param name="obj">指定オブジェクト.</param>
	/// <param name="sw">有効化する場合true.</param>
	internal static bool ButtonEnable(GameObject obj, bool sw) {
		// Returns true only when sw is false and a touch target was found and switched off;
		// enabling, or finding nothing, returns false.
		bool eff = false;

		// 親まで調べて MenuButtonSetterSimple.Collider を取得
		MenuButtonSetterSimple setter = Utility.SearchComponrntInParent(obj,typeof(MenuButtonSetterSimple)) as MenuButtonSetterSimple;
		if(setter != null) {
			setter.SetTouch(sw);
			eff = !sw;
		}else{
			// Falls back to the object's own collider, then to its direct parent's collider.
			Collider c = obj.collider;
			if(c == null) {
				c = obj.transform.parent.collider;
			}
			
			if(c != null) {
				c.enabled = sw;
				eff = !sw;
			}
		}
		return eff;
	}

	// スプライトの削除
	internal static void Destroy(GameObject gameObj) {
		// A null object is ignored.
		if (gameObj != null) {
			// The object is deactivated and detached first, so it vanishes at once and no longer
			// counts among its former parent's children.
			gameObj.SetActive(false);
			gameObj.transform.parent=null;
			// Pooled record types are handed back to their caches instead of being destroyed, and
			// the method returns early for them.
			MenuRecordItem recordItem = gameObj.GetComponent<MenuRecordItem>();
			if (recordItem != null) {
				MenuRecordItem.ReleaseCache(recordItem);
				return;
			}else{
				RaidContentRecordChatComment recordItem1 = gameObj.GetComponent<RaidContentRecordChatComment>();
				if (recordItem1 != null) {
					RaidContentRecordChatComment.ReleaseCache(recordItem1);
					return;
				}
			}

			// Any other object is destroyed; Unity carries out Object.Destroy at the end of the
			// frame, which is why the detach above matters for DestroyAllChild.
			UnityEngine.Object.Destroy(gameObj);
		}
	}

	internal static void DestroyAllChild(GameObject objParent) {
		// The child count is taken once at the start. Because Destroy detaches each child
		// immediately, index 0 is always the next remaining child; for example, three children
		// give three calls, each on the current first child.
		Transform tra = objParent.transform;
		for (int i = 0, iLen = tra.childCount; i < iLen; i++) {
			GameObject target = tra.GetChild(0).gameObject;
			Destroy(target);
		}
	}

	// 値に足し込む
	// （配置が終わってから使用しないと、 Start() のタイミングが合わず値が反映されないことがある）
	internal static void InitTweenPosSprite(TweenPosSprite tween, float x, float y) {
		// Offsets the current local position by x and y and makes that the tween's base; it needs
		// to run after layout, as the comment above says.
		Vector2 position = (Vector2)tween.transform.localPosition;
		Vector2 positionNext = new Vector2(position.x + x, position.y + y);

		tween.Init(positionNext);
	}

	// 同じグループのTweenを指定した位置の状態にして止める
	internal static void InitTweenPosSprite(UIPlayTween playTween, float factor) {
		// Only tweens in the same group as playTween are affected; each is sampled at factor,
		// where 0 is the start and 1 the end, then disabled so it holds that pose.
		UITweener[] innerTweens = Utility.SearchComponentsInChildren<UITweener>(playTween.tweenTarget);
		foreach (UITweener innerTween in innerTweens) {
			if (innerTween.tweenGroup != playTween.tweenGroup) {
				continue;
			}

			innerTween.Sample(factor, true);
			innerTween.enabled = false;
		}
	}

	internal static void EraseTween(UIPlayTween playTween, UITweener eraseTarget) {
		// Removes one tween from a group and pulls the later tweens in the same group earlier to
		// close the gap it leaves.
		UITweener[] tweens = Utility.SearchComponentsInChildren<UITweener>(playTween.tweenTarget);
		foreach (UITweener tween in tweens) {
			if (tween.tweenGroup != playTween.tweenGroup) {
				continue;
			}

			if (eraseTarget.delay < tween.delay) {
				// Each later tween moves back by the erased duration, but no further than the gap.
				// Example: erase delay 1, duration 0.5; a tween at delay 3 becomes 2.5, and one at
				// 1.2 becomes 1.0.
				tween.delay -= Mathf.Min(eraseTarget.duration, (tween.delay - eraseTarget.delay));
			}
		}
		
		// Only the tween component is destroyed; its GameObject stays.
		UnityEngine.Object.Destroy(eraseTarget);
	}

	// オブジェクトを複製してアクティブにする
	internal static T Clone<T>(GameObject parent, GameObject source) where T : UnityEngine.Component {
		// Copies source under parent and activates the copy; the layer is set by default.
		return Clone<T>(parent, source, true);
	}

	internal static T Clone<T>(GameObject parent, GameObject source, bool isSetLayer) where T : UnityEngine.Component {
		// Utility.Instantiate produces the copy; a null result is returned as is without
		// activation.
		T newObj = Utility.Instantiate<T>(parent, source, isSetLayer);
		if (newObj != null) {
			newObj.gameObject.SetActive(true);
		}
		return newObj;
	}

	// 複製
	internal static T Clone<T>(GameObject parent, GameObject source, bool blNullInit, bool isSetLayer = true) where T : UnityEngine.Component {
		// blNullInit is ignored. A call passing three arguments binds to the overload above
		// instead of this one, because C# prefers the candidate that needs no default argument
		// filled in.
		return Clone<T>(parent, source, isSetLayer);
	}

	// パスからオブジェクトを生成する
	internal static GameObject CreateFromPrefab(GameObject parent, string prefabPath) {
		// Loads the prefab at prefabPath and instantiates an active copy under parent, with the
		// layer set by default.
		return CreateFromPrefab(parent, prefabPath, true);
	}

	internal static GameObject CreateFromPrefab(GameObject parent, string prefabPath, bool isSetLayer) {
		GameObject newObj = null;
		GameObject src = null;

		// Returns null when the resource does not load.
		Utility.IfNullGetResource(ref src, prefabPath);
		if (src != null) {
			newObj = Utility.Instantiate(parent, src, isSetLayer);
			if (newObj != null) {
				newObj.SetActive(true);
			}
		}
		return newObj;
		
	}

	internal static T CreateFromPrefab<T>(GameObject parent, string prefabPath) where T : UnityEngine.Component {
		// Typed version that returns a component of type T from the new copy.
		return CreateFromPrefab<T>(parent, prefabPath, true);
	}

	// UIPanelなど、GameObject自体は持っているが、それでも生成するコンポーネントを指定したい場合。
	internal static T CreateFromPrefab<T>(GameObject parent, string prefabPath, bool isSetLayer) where T : UnityEngine.Component {
		// For prefabs whose root holds several components, T picks which one is returned.
		GameObject src = null;
		Utility.IfNullGetResource(ref src, prefabPath);

		return Clone<T>(parent, src, isSetLayer);
	}

	internal static System.Collections.IEnumerator RunGameObjectCrossFade(GameObject obj1, GameObject obj2, Vector2 vecPosS, Vector2 vecPosE, Vector2 vecSclS1, Vector2 vecSclE1, Vector2 vecSclS2, Vector2 vecSclE2, float time) {
		// Coroutine that moves and scales both objects from start to end over time seconds while
		// fading obj1 out and obj2 in; both move to the same end position.
		System.Collections.Hashtable tablePos1 = new System.Collections.Hashtable();
		System.Collections.Hashtable tablePos2 = new System.Collections.Hashtable();
		System.Collections.Hashtable tableScl1 = new System.Collections.Hashtable();
		System.Collections.Hashtable tableScl2 = new System.Collections.Hashtable();
		
		// Each object keeps its own Z, so their draw order is preserved during the move.
		tablePos1.Add("position", new Vector3(vecPosE.x, vecPosE.y, obj1.transform.localPosition.z));
		tablePos2.Add("position", new Vector3(vecPosE.x, vecPosE.y, obj2.transform.localPosition.z));
		tablePos1.Add("time", time);
		tablePos2.Add("time", time);
		tablePos1.Add("islocal", true);
		tablePos2.Add("islocal", true);
		tablePos1.Add("easetype", iTween.EaseType.linear);
		tablePos2.Add("easetype", iTween.EaseType.linear);
		
		tableScl1.Add("scale", new Vector3(vecSclE1.x, vecSclE1.y, obj1.transform.localScale.z));
		tableScl2.Add("scale", new Vector3(vecSclE2.x, vecSclE2.y, obj2.transform.localScale.z));
		tableScl1.Add("time", time);
		tableScl2.Add("time", time);
		tableScl1.Add("islocal", true);
		tableScl2.Add("islocal", true);
		tableScl1.Add("easetype", iTween.EaseType.linear);
		tableScl2.Add("easetype", iTween.EaseType.linear);
		
		// Both objects are placed at their start pose before the tweens begin, so the animation
		// does not begin from wherever they were last left.
		MenuUtility.SetLocalPositionXY(obj1, vecPosS.x, vecPosS.y);
		MenuUtility.SetLocalPositionXY(obj2, vecPosS.x, vecPosS.y);
		MenuUtility.SetLocalScaleXY(obj1, vecSclS1.x, vecSclS1.y);
		MenuUtility.SetLocalScaleXY(obj2, vecSclS2.x, vecSclS2.y);
		
		// Any running iTween on either object is stopped first so competing tweens do not fight
		// over position and scale.
		iTween.Stop(obj1);
		iTween.Stop(obj2);
		iTween.MoveTo(obj1, tablePos1);
		iTween.MoveTo(obj2, tablePos2);
		iTween.ScaleTo(obj1, tableScl1);
		iTween.ScaleTo(obj2, tableScl2);
		
		// Alpha advances by frame time over total time. Example: time 0.5 at about 60 fps gives
		// roughly 30 frames; colA is clamped at 1.
		float colA = 0.0f;
		while (colA < 1.0f) {
			MenuUtility.SetColorAAll(obj1, 1.0f - colA);
			MenuUtility.SetColorAAll(obj2, colA);
			colA += Time.deltaTime / time;
			if (colA > 1.0f) { colA = 1.0f; }
			yield return 0;
		}
		
		// After the loop both alphas are written again at colA equal to 1, so obj1 ends fully
		// transparent and obj2 fully opaque even though the last loop pass wrote the value before
		// the clamp.
		MenuUtility.SetColorAAll(obj1, 1.0f - colA);
		MenuUtility.SetColorAAll(obj2, colA);

		yield return 0;
	}

	internal static ActRecoveryDialogAdditionalContent ActRecoveryDialogCreate(GameObject parent){
		// The dialog is registered with ContentManager on creation; ActRecoveryDialogDelete undoes
		// this registration, so the two are meant to be called as a pair.
		ActRecoveryDialogAdditionalContent actRecoveryDialogAdditionalContent =  ActRecoveryDialogAdditionalContent.Create (parent);
		ContentManager.AddContent(actRecoveryDialogAdditionalContent.gameObject);
		return actRecoveryDialogAdditionalContent;
	}

	internal static void ActRecoveryDialogDelete(ActRecoveryDialogAdditionalContent content){
		// Null is ignored; otherwise the content is unregistered before it is destroyed.
		if (content != null) {
			ContentManager.RemoveContent(content.gameObject);
			MenuUtility.Destroy(content.gameObject);
		}
	}
	
	#region Avatar
	
	// 専用のアバターを提供するメソッド
	internal static void AvatarCreate(GameObject parent, AvatarInformation avatarInfo, System.Action<AvatarController> callback) {
		// Defaults to the Menu controller type.
		AvatarCreate(parent, avatarInfo, AvatarControllerType.Menu, callback);
	}

	internal static void AvatarCreate(GameObject parent, AvatarInformation avatarInfo, AvatarControllerType controllerType, System.Action<AvatarController> callback) {
		// The avatar variable is captured by completeDelegate, which fills it once an avatar
		// instance is available.
		var avatar = default(AvatarController);
		// Once the avatar exists, its controller is set up as a coroutine running on the avatar;
		// only after that finishes is the avatar parented, moved to the parent's layer, and handed
		// to callback.
		var completeDelegate = (System.Action<AvatarController>)((AvatarController avt) => {
			avatar = avt;
			avatar.StartCoroutine(avatar.SetController(controllerType, (rac) => {
				Utility.SetParent(parent, avatar.gameObject);
				Utility.SetLayerRecursively(avatar.gameObject, parent.layer);
				if (callback != null) {
					callback(avatar);
				}
			}));
		});
		
		// フレンド用アバターならプリロードが存在するので取得した情報で初期化
		if (controllerType == AvatarControllerType.MissionResultFriend1) {
			// The two friend result types reuse preloaded avatars at slots 0 and 1 instead of
			// building new ones.
			avatar = PreloadManager.RestoreFriendAvatar(0);
		} else if (controllerType == AvatarControllerType.MissionResultFriend2) {
			avatar = PreloadManager.RestoreFriendAvatar(1);
		}
		
		// With no preloaded avatar, AvatarController.Create builds one from avatarInfo and
		// completes asynchronously; otherwise completion runs right away on the preloaded
		// instance.
		if (avatar == null) {
			AvatarController.Create(avatarInfo, (avt) => {
				completeDelegate(avt);
			});
		} else {
			completeDelegate(avatar);
		}
	}
	
	// 動的な座標に対する取得
	internal static float AvaterGetPosX(float orgX) {
		// Returns the input unchanged when no screen is registered.
		float nowX = orgX;
		
		if (nowMenuContent != null) {
			// The factor lies halfway between 1 and ScreenRate/ManualRate. Example: ScreenRate 1.2
			// with ManualRate 1 gives (0.2 / 2 + 1) = 1.1, so x 100 becomes 110.
			UIRootEx rootEx = nowMenuContent.uiRootEx;

			// 動的な画面なので、問答無用でローカル座標を出す（RootUIのsetterに任された領域）
			nowX = orgX * ((rootEx.ScreenRate/rootEx.ManualRate-1f)/2+1f);
		}
		return nowX;
	}
	
	#endregion
	
	//--------------------------------------------------
	
	// タップの足跡を付けたいものに対して設置
	internal static GameObject FingerCreate(GameObject target, float posX, float posY) {
		// A panel depth of -1 keeps the prefab's own panel depths.
		return FingerCreate(target, posX, posY, -1);
	}
	
	internal static GameObject FingerCreate(GameObject target, float posX, float posY, int panelDepth) {
		// The finger is made a sibling of target, so it shares target's coordinate space.
		GameObject parentObj = target.transform.parent.gameObject;
		
		GameObject obj = MenuUtility.CreateFromPrefab(parentObj, "Menu/Common/TapObject/FingerObject");
		
		// Any depth of 0 or more is forced onto every UIPanel in the prefab, inactive ones
		// included.
		if (panelDepth >= 0) {
			UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
			foreach (UIPanel panel in panels) {
				panel.depth = panelDepth;
			}
		}
		
		// posX and posY are offsets from target's local position, not absolute coordinates.
		posX += target.transform.localPosition.x;
		posY += target.transform.localPosition.y;
		
		// Z of -10 puts the marker in front of siblings at Z 0.
		MenuUtility.SetLocalPositionXYZ(obj, posX, posY, -10f);
		
		return obj;
	}
	
	internal static GameObject FingerTapCreate(GameObject target, float posX, float posY) {
		// Tap marker with the default effect, no effect offset, and the prefab's own depths.
		return FingerTapCreate(target, posX, posY, -1);
	}
	
	// タップの足跡を付けたいものに対して設置
	internal static GameObject FingerTapCreate(GameObject target, float posX, float posY, int panelDepth) {
		// Adds no horizontal shift to the effect.
		return FingerTapCreate(target, posX, posY, panelDepth, 0f);
	}
	
	// す~っと入ってくるアニメを入れた指
	internal static GameObject FingerTapCreate(GameObject target, float posX, float posY, int panelDepth, float effectOffsetX) {
		// Uses the touch_tutorial effect and ignores the created effect object.
		return FingerTapCreate(target, posX, posY, panelDepth, "System/Effect/touch_tutorial", effectOffsetX, null);
	}
	
	// タップの足跡を付けたいものに対して設置
	internal static GameObject FingerTapCreate(GameObject target, float posX, float posY, int panelDepth, string effectPath, float effectOffsetX, System.Action<GameObject> onEffectCreated) {
		// Full overload: builds the tap marker beside target and, when an effect path is given,
		// attaches the effect as a child of the marker.
		GameObject parentObj = target.transform.parent.gameObject;
		
		GameObject obj = MenuUtility.CreateFromPrefab(parentObj, "Menu/Common/TapObject/TapObject");

		if (panelDepth >= 0) {
			UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
			foreach (UIPanel panel in panels) {
				panel.depth = panelDepth;
			}
		}
		
		posX += target.transform.localPosition.x;
		posY += target.transform.localPosition.y;
		
		MenuUtility.SetLocalPositionXYZ(obj, posX, posY, -10f);
		
		// A null or empty path builds only the marker, and onEffectCreated is not called.
		if (effectPath != null && effectPath.Length > 0) {
			GameObject effectRoot = MenuUtility.CreateFromPrefab(obj.gameObject, effectPath);
			// The effect sits 120 units right of the marker plus effectOffsetX, in the marker's
			// local space.
			effectRoot.transform.localPosition = new Vector3(120 + effectOffsetX, 0, 0);
			
			// With a forced depth, effect panels go one below the marker's panels so the finger
			// draws over the effect.
			if (panelDepth >= 0) {
				UIPanel[] panels = effectRoot.GetComponentsInChildren<UIPanel>(true);
				foreach (UIPanel panel in panels) {
					panel.depth = panelDepth - 1;
				}
			}
			
			if (onEffectCreated != null) {
				onEffectCreated(effectRoot);
			}
		}
		
		return obj;
	}
	
	// エフェクトの描画順を指に合わせる版
	internal static System.Collections.IEnumerator FingerTapCreate2(GameObject target, float posX, float posY, int panelDepth, float effectOffsetX, System.Action<GameObject> onFinished) {
		// Coroutine form that also aligns the effect's render queue with the finger's sprite;
		// onFinished receives the marker when that is done.
		GameObject effectRoot = null;
		
		// effectRoot is filled by the callback during the synchronous FingerTapCreate call.
		GameObject fingerTap = FingerTapCreate(target, posX, posY, panelDepth, "System/Effect/touch_tutorial", effectOffsetX, (_obj) => {
			effectRoot = _obj;
		});
		
		// One frame passes before the draw call is read; SetParticleSystemMatchRenderQueue changes
		// nothing while the widget's drawCall is null.
		yield return 0;
		
		// Only the first UISprite found under the marker, inactive ones included, is used as the
		// reference.
		UISprite[] sprites = fingerTap.GetComponentsInChildren<UISprite>(true);
		if (sprites.Length > 0) {
			SetParticleSystemMatchRenderQueue(effectRoot, sprites[0]);
		}
		
		if (onFinished != null) {
			onFinished(fingerTap);
		}
	}
	
	// アニメ付き指を生成する(ボタンに付くべき指を作りたいならこっち)
	internal static GameObject FingerTapToButtonCreate(GameObject target) {
		// The marker goes 120 units left of target and the effect 120 right of the marker, so the
		// effect lands exactly on target's position.
		return FingerTapCreate(target, -120f, 0f, -1, "System/Effect/touch_tutorial", 0f, null);
	}
	
	internal static GameObject FingerTapToButtonCreate(GameObject target, int panelDepth) {
		return FingerTapCreate(target, -120f, 0f, panelDepth, "System/Effect/touch_tutorial", 0f, null);
	}
	
	// チュートリアルのバトルチュートリアル画面用
	internal static GameObject FingerTapForBattleCreate(GameObject target, float posX, float posY) {
		// Uses the TapEffect prefab as the effect instead of touch_tutorial.
		return FingerTapCreate(target, posX, posY, -1, "Menu/Common/TapEffect/TapEffect", 0f, null);
	}
	
	internal static GameObject FingerLineMoveCreate(GameObject target, Vector3 fingerStartPos, Vector3 fingerEndPos) {
		// Default-depth form of the line-move finger.
		return FingerLineMoveCreate(target, fingerStartPos, fingerEndPos, -1);
	}
	
	// 足跡の往復移動
	internal static GameObject FingerLineMoveCreate(GameObject target, Vector3 fingerStartPos, Vector3 fingerEndPos, int panelDepth) {
		// Unlike the other finger helpers, the object is put at the parent's origin without
		// target's offset; the movement comes from the start and end points given to
		// FingerLineMove.Setup.
		GameObject parentObj = target.transform.parent.gameObject;
		GameObject obj = MenuUtility.CreateFromPrefab(parentObj, "Menu/Common/TapObject/FingerLineMoveObject");
		if (panelDepth >= 0) {
			UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
			foreach (UIPanel panel in panels) {
				panel.depth = panelDepth;
			}
		}
		
		// The prefab must carry a FingerLineMove component, since Setup is called on it right
		// after placement.
		MenuUtility.SetLocalPositionXYZ(obj, 0, 0, -10f);
		obj.GetComponent<FingerLineMove>().Setup(fingerStartPos, fingerEndPos);
		
		return obj;
	}
	
	// 足跡の交互移動（リストのスワイプゲージを左右に移動）
	internal static GameObject FingerCrossMoveCreate(GameObject target, float posX, float posY) {
		// Default-depth form of the cross-move finger.
		return FingerCrossMoveCreate(target, posX, posY, -1);
	}
	
	internal static GameObject FingerCrossMoveCreate(GameObject target, float posX, float posY, int panelDepth) {
		GameObject parentObj = target.transform.parent.gameObject;
		// Same placement as FingerCreate, with a different prefab.
		GameObject obj = MenuUtility.CreateFromPrefab(parentObj, "Menu/Common/TapObject/FingerCrossMoveObject");
		if (panelDepth >= 0) {
			UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
			foreach (UIPanel panel in panels) {
				panel.depth = panelDepth;
			}
		}
		
		// Position is target's local position plus the given offset.
		posX += target.transform.localPosition.x;
		posY += target.transform.localPosition.y;
		
		MenuUtility.SetLocalPositionXYZ(obj, posX, posY, -10f);
		
		return obj;
	}

	//リストスワイプ方向指示
	internal static GameObject SwipeDirectionMoveCreate(GameObject target, float posX, float posY) {
		// Default-depth form of the swipe direction marker.
		return SwipeDirectionMoveCreate(target, posX, posY, -1);
	}
	
	internal static GameObject SwipeDirectionMoveCreate(GameObject target, float posX, float posY, int panelDepth) {
		// Same placement scheme as the other markers, with a fixed extra shift to the left.
		GameObject parentObj = target.transform.parent.gameObject;
		
		GameObject obj = MenuUtility.CreateFromPrefab(parentObj, "Menu/Common/TapObject/SwipeDirectionMoveObject");
		
		if (panelDepth >= 0) {
			UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
			foreach (UIPanel panel in panels) {
				panel.depth = panelDepth;
			}
		}
		
		// The marker is shifted 150 units left of target's position before posX is added.
		posX += target.transform.localPosition.x - 150;
		posY += target.transform.localPosition.y;
		
		MenuUtility.SetLocalPositionXYZ(obj, posX, posY, -10f);
		
		return obj;
	}

	
	//--------------------------------------------------
	
	// テキストでナビゲーションウィンドウを出す処理（文中のタグでタイミング調整可能）
	// 非アクティブだとコルーチンが止まり動きが止まるので、呼び出し元がコルーチンに対応していないと駄目
	internal static System.Collections.IEnumerator RunNavigation(string textKeyName) {
		// A null key ends the coroutine at once without creating a window.
		if (textKeyName == null) {
			yield break;
		}
		
		// Logs the start and, at the end, the finish of each navigation sequence.
		_Log.W("MenuUtility.RunNavigation() S textKeyName:" + textKeyName);
		
		// アクティブにすると0.25遅れで出てくるので、自然なタイミングにします
		NavigationMenuAdditionalContent naviContent = NavigationMenuAdditionalContent.Create();
		// The window is created, registered and hidden before the first page; the later waits give
		// a frame plus 0.25 seconds before text appears.
		naviContent.contentAllSetter.Setup(false);
		ContentManager.AddContent(naviContent.gameObject);
		naviContent.LocalVisible = false;
		yield return 0;
		yield return new WaitForSeconds(0.25f);
		
		// Each pass shows one page; a <next:KEY> tag in that page sets the key for the following
		// pass, and the loop ends when a page has none.
		while (textKeyName != null) {
			// テキストの初期化
			string text = MenuUtility.GetText(textKeyName);
			// Clearing the key here means the chain stops unless this page's own next tag sets it
			// again.
			textKeyName = null;
			
			// タグ解析用
			NavigationMenu.Voice voiceId = NavigationMenu.Voice.None;
			bool isBottom = false;
			
			// ボイスタグ
			{
				// Example: "Hello<voice:joy><next:KEY2><bottom>" yields voice Joy, next key KEY2,
				// bottom placement, and shows "Hello".
				string regexKey = "<voice:(\\w+)>";
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, regexKey);
				if (match.Success) {
					// The last group is the single capture group, so this is the word after
					// "voice:"; an unknown word leaves the voice at None.
					string strVoice = match.Groups[match.Groups.Count-1].Captures[0].Value;
					if (strVoice.CompareTo("normal") == 0) {
						voiceId = NavigationMenu.Voice.Normal;
					} else if (strVoice.CompareTo("sad") == 0) {
						voiceId = NavigationMenu.Voice.Sad;
					} else if (strVoice.CompareTo("question") == 0) {
						voiceId = NavigationMenu.Voice.Question;
					} else if (strVoice.CompareTo("joy") == 0) {
						voiceId = NavigationMenu.Voice.Joy;
					} else if (strVoice.CompareTo("anger") == 0) {
						voiceId = NavigationMenu.Voice.Anger;
					}
				}
				// Replace removes every voice tag, even though only the first one was read.
				text = System.Text.RegularExpressions.Regex.Replace(text, regexKey, string.Empty);
			}

			// nextタグ
			{
				string regexKey = "<next:(\\w+)>";
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, regexKey);
				if (match.Success) {
					// Only the first next tag is followed; every next tag is removed from the
					// shown text.
					textKeyName = match.Groups[match.Groups.Count-1].Captures[0].Value;
				}
				text = System.Text.RegularExpressions.Regex.Replace(text, regexKey, string.Empty);
			}
			
			// bottomタグ
			{
				string regexKey = "<bottom>";
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, regexKey);
				if (match.Success) {
					// Bottom placement is set only when the tag is present and is never set back,
					// so later pages in the same chain keep it.
					isBottom = true;
				}
				text = System.Text.RegularExpressions.Regex.Replace(text, regexKey, string.Empty);
			}
			
			// Set by the fade callback once the page has faded out, which lets the wait loop below
			// move on.
			bool isDispEnd = false;
			
			naviContent.menu.text = text;
			if (isBottom) {
				naviContent.menu.positionType = NavigationMenu.PositionType.Bottom;
			}
			naviContent.LocalVisible = true;
			// The callback can run for both fade-in and fade-out; checking isFadeIn makes only the
			// fade-out end the page.
			naviContent.menu.StartFade(true, voiceId, () => {
				// フェードアウトが終わったら表示終了
				if (!naviContent.menu.isFadeIn) {
					isDispEnd = true;
				}
			});
			
			while (!isDispEnd) {
				yield return 0;
			}
		}
		
		// After the last page the window is unregistered and then destroyed, in the same order as
		// ActRecoveryDialogDelete.
		ContentManager.RemoveContent(naviContent.gameObject);
		MenuUtility.Destroy(naviContent.gameObject);
		naviContent = null;

		_Log.W("MenuUtility.RunNavigation() E");
	}
	
	//--------------------------------------------------
	// NPCナビゲーション制御
	
	// テキストでナビゲーションを出す
	// 出したら帰ってくる
	internal static System.Collections.IEnumerator RunNavigationNpc(string textKeyName, int npcId) {
		// Starts the navigation flow with a fixed navigation id and the NPC's id; no timeout is
		// requested, so it stays until closed.
		int naviId = 12;
		var args = new Dictionary<string, object>();
		args.Add("text", GetText(textKeyName));
		args.Add("vc", NavigationMenu.Voice.None);
		args.Add("npcId", npcId);
		// autoHide 0 keeps the window open, and the loop below waits for it to close.
		args.Add("autoHide", 0); // 呼び元が不明なのでタイムアウトはさせない
		NavigationManager.StartNavi((NavigationID)naviId, null, args);
		
		// 終了するまで待つ
		while (NavigationManager.instance.menuContent != null) {
			// Polls once per frame until NavigationManager's menuContent becomes null.
			yield return null;
		}
		
		// Yields true once more after the window closes.
		yield return true;
	}
	
	/// <summary>
	/// 指定した消費アイテムの所有データを取得
	/// </summary>
	/// <returns>
	/// 所有していない場合は null
	/// </returns>
	internal static OwnedConsumableItemData GetBoxRecordUseItem(int itemId){
		// Linear search returning the first owned consumable whose master id matches, or null.
		OwnedConsumableItemData boxRecordItem = null;
		var list = GameManager.ConsumableItems.ReferenceValue;
		foreach(var item in list){
			if(item.item_id == itemId){
				boxRecordItem = item;
				break;
			}
		}
		return boxRecordItem;
	}

	internal static OwnedEquippableItemData GetBoxRecordEquip(int itemId){
		// Same first-match search over owned equipment.
		OwnedEquippableItemData boxRecordEquip = null;
		var equiplist = GameManager.EquippableItems.ReferenceValue;
		foreach(var equip in equiplist){
			if(equip.item_id == itemId){
				boxRecordEquip = equip;
				break;
			}
		}
		return boxRecordEquip;
	}

	internal static OwnedMaterialItemData GetBoxRecordMaterial(int itemId){
		// Same first-match search over owned materials.
		OwnedMaterialItemData boxRecordMaterial = null;
		var materiallist = GameManager.MaterialItems.ReferenceValue;
		foreach(var material in materiallist){
			if(material.item_id == itemId){
				boxRecordMaterial = material;
				break;
			}
		}
		return boxRecordMaterial;
	}

	internal static OwnedItemData GetOwnedItemOne(int itemId){
		// Looks up the item's category first so the right owned list is searched; for an id with
		// no master data, itemData is null and its category cannot be read.
		OwnedItemData record = null;

		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);

		// カテゴリに応じた所有リストを取得
		var listVariable = GameManager.GetOwnedList(itemData.category_id);
		var list = listVariable.ListReferenceValue;

		// Returns the first owned record with this master id, or null when none is owned.
		List<OwnedItemData> tempOwnedItemDataList = OwnedItemData.SearchOwnedListFromMasterId( itemId , list);

		// 見つかったら先頭を返す
		if (tempOwnedItemDataList.Count > 0) {
			record = tempOwnedItemDataList[0];
		}

		return record;
	}
	
	internal static OwnedItemData GetOwnItemDataFromOwnItemId(int iOwnItemId, ItemCategory itemCategory) {
		// Searches by the owned record's own id, not the master item id, in the list chosen by
		// category.
		OwnedItemData ownedItemData = null;

		// Categories not handled below return null.
		if (itemCategory == ItemCategory.Consumable) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedConsumableItemData>(
									iOwnItemId, GameManager.ConsumableItems.ReferenceValue );

		} else if (itemCategory == ItemCategory.Equippable) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedEquippableItemData>(
									iOwnItemId, GameManager.EquippableItems.ReferenceValue );

		} else if (itemCategory == ItemCategory.Figure) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedFigureItemData>(
									iOwnItemId, GameManager.FigureItems.ReferenceValue );

		} else if (itemCategory == ItemCategory.Ability) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedAbilityData>(
									iOwnItemId, GameManager.Abilities.ReferenceValue );

		} else if (itemCategory == ItemCategory.Material) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedMaterialItemData>(
									iOwnItemId, GameManager.MaterialItems.ReferenceValue );
			
		} else if (itemCategory == ItemCategory.ItemSynthRecipe) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedItemSynthRecipeData>(
									iOwnItemId, GameManager.ItemSynthRecipes.ReferenceValue );

		} else if (itemCategory == ItemCategory.House) {
			ownedItemData = OwnedItemData.SearchOwnedItemData<OwnedHouseItemData>(
									iOwnItemId, GameManager.HouseItems.ReferenceValue );
		}

		return ownedItemData;
	}

	internal static ItemData GetItemDataFromOwnItemId(int iOwnItemId, ItemCategory itemCategory) {
		ItemData result = null;

		// Resolves the owned record first, then its master data; null when the record is missing.
		OwnedItemData ownedItemData = GetOwnItemDataFromOwnItemId(iOwnItemId, itemCategory);
		if (ownedItemData != null) {
			result = ownedItemData.itemData;
		}

		return result;
	}

	internal static int GetItemIdFromOwnItemId(int iOwnItemId, ItemCategory itemCategory) {
		// -1 means no owned record matched.
		int result = -1;

		ItemData itemData = GetItemDataFromOwnItemId(iOwnItemId, itemCategory);
		if (itemData != null) {
			result = itemData.id;
		}

		return result;
	}

	//--------------------------------------------------
	// ItemDataのチェック関係

	internal static bool IsItemSystem(int itemId) {
		// The int overloads fetch master data and delegate; each check is true when the item has
		// the matching sub-record.
		return IsItemSystem(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	internal static bool IsItemConsumable(int itemId) {
		return IsItemConsumable(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	internal static bool IsItemEquip(int itemId) {
		return IsItemEquip(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	internal static bool IsItemFigure(int itemId) {
		return IsItemFigure(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	internal static bool IsItemAbility(int itemId) {
		return IsItemAbility(Database<ItemDatabase, ItemData>.Get(itemId));
	}
	
	internal static bool IsItemAbilityBond(int itemId) {
		return IsItemAbilityBond(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	internal static bool IsItemMaterial(int itemId) {
		return IsItemMaterial(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	internal static bool IsItemRecipes(int itemId) {
		return IsItemRecipes(Database<ItemDatabase, ItemData>.Get(itemId));
	}
	
	/// <summary>
	/// These checks expect a non-null ItemData.
	/// </summary>
	internal static bool IsItemSystem(ItemData itemData) {
		return itemData.systemItemData != null;
	}

	internal static bool IsItemConsumable(ItemData itemData) {
		return itemData.consumableItemData != null;
	}

	internal static bool IsItemEquip(ItemData itemData) {
		return itemData.equippableItemData != null;
	}

	internal static bool IsItemFigure(ItemData itemData) {
		return itemData.figureItemData != null;
	}

	internal static bool IsItemAbility(ItemData itemData) {
		return itemData.abilityData != null;
	}
	
	internal static bool IsItemAbilityBond(ItemData itemData) {
		// A bond ability is an ability whose category is SummonNpc, so every bond ability also
		// passes IsItemAbility.
		return (itemData.abilityData != null) && (itemData.abilityData.category_id == AbilityCategory.SummonNpc);
	}

	internal static bool IsItemMaterial(ItemData itemData) {
		return itemData.materialItemData != null;
	}

	internal static bool IsItemRecipes(ItemData itemData) {
		return itemData.itemSynthRecipeData != null;
	}

	internal static bool IsItemHouse(ItemData itemData) {
		return itemData.houseItemData != null;
	}
	
	internal static bool IsItemStackable(ItemCategory itemCategory) {
		// Only consumables and materials stack, matching IsItemStackable(ItemData) below.
		return itemCategory == ItemCategory.Consumable || itemCategory == ItemCategory.Material;
	}

	internal static bool IsItemStackable(int itemId) {
		return IsItemStackable(Database<ItemDatabase, ItemData>.Get(itemId));
	}
	
	internal static bool IsItemStackable(ItemData itemData) {
		// Same rule as the category overload, decided from the sub-records present on the item.
		return IsItemConsumable(itemData) || IsItemMaterial(itemData);
	}
	
	// ボックスの関係

	internal static int GetBoxUnusedNumUseItem(UserData userData) {
		// 最大スロットから消費品アイテム数を引く
		return Database<GameConstantDatabase, GameConstantData>.Get("MAX_CONSUMABLE_ITEM_BOX_NUM").IntValue - GameManager.ConsumableItems.ListItemCount;
	}

	internal static int GetBoxUnusedNumEquip(UserData userData) {
		// Free equipment slots are the user's box size minus the equipment count; the result goes
		// negative if the box is over capacity.
		return userData.item_box_num - GameManager.EquippableItems.ListItemCount;
	}

	internal static int GetBoxUnusedNumMaterial(UserData userData) {
		// Materials share the item box size with synthesis recipes, so both counts are subtracted.
		return userData.item_box_num - (GameManager.MaterialItems.ListItemCount + GameManager.ItemSynthRecipes.ListItemCount);
	}

	internal static int GetBoxUnusedNumAbility(UserData userData) {
		return userData.ability_box_num - GameManager.Abilities.ListItemCount;
	}

	internal static int GetBoxUnusedNumFigure(UserData userData) {
		// Figures are measured against a constant from game data rather than the user's box size;
		// userData is not read.
		return Database<GameConstantDatabase, GameConstantData>.Get("INIT_ITEM_BOX_NUM").IntValue - GameManager.FigureItems.ListItemCount;
	}

	//------------------ 

	// 消費アイテムのチェック
	
	// AP、MP回復の効果を持っている
	internal static bool IsItemConsumeRecover(int itemId) {
		// An unknown id gives false instead of throwing.
		bool result = false;
		
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		if (itemData != null) {
			result = IsItemConsumeRecover(itemData);
		}
		
		return result;
	}
	
	// AP、MP回復の効果を持っている
	internal static bool IsItemConsumeRecover(ItemData itemData) {
		// True for consumables in one of the recovery categories listed; any other item gives
		// false.
		bool result = false;
		if (IsItemConsumable(itemData)) {
			ConsumableItemCategory category = itemData.consumableItemData.category_id;
			// The non-short-circuit | evaluates every comparison, but the result is the same as
			// with ||.
			result = (
				  (category == ConsumableItemCategory.RecoverMission)  
				| (category == ConsumableItemCategory.RecoverActionPoint)
				| (category == ConsumableItemCategory.RecoverRescueActionPoint)
				| (category == ConsumableItemCategory.RecoverTradeActionPoint)
				| (category == ConsumableItemCategory.RecoveryMaterialItem)
			);
		}

		return result;
	}

	// サポートアイテム
	internal static bool IsItemConsumeSupport(int itemId) {
		// Unknown id gives false.
		bool result = false;
		
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		if (itemData != null) {
			result = IsItemConsumeSupport(itemData);
		}
		
		return result;
	}
	
	internal static bool IsItemConsumeSupport(ItemData itemData) {
		// Support categories are the probability, catalyst and drop-rate or encounter-rate
		// boosters listed.
		bool result = false;
		if (IsItemConsumable(itemData)) {
			ConsumableItemCategory category = itemData.consumableItemData.category_id;
			result = (
				  (category == ConsumableItemCategory.CompoundProbability)
				| (category == ConsumableItemCategory.ReinforcementCatalyst)
				| (category == ConsumableItemCategory.RareItemDropRateUpper)
				| (category == ConsumableItemCategory.RareMonsterEncounterRateUpper)
			);
		}

		return result;
	}
	
	// ボックス拡張
	internal static bool IsItemConsumeBoxExtension(int itemId) {
		bool result = false;
		
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		if (itemData != null) {
			result = IsItemConsumeBoxExtension(itemData);
		}
		
		return result;
	}
	
	internal static bool IsItemConsumeBoxExtension(ItemData itemData) {
		// True for the item box, ability box and deck extension consumables.
		bool result = false;
		if (IsItemConsumable(itemData)) {
			ConsumableItemCategory category = itemData.consumableItemData.category_id;
			result = (
				  (category == ConsumableItemCategory.ItemBoxExtension)
				| (category == ConsumableItemCategory.AbilityBoxExtension)
				| (category == ConsumableItemCategory.DeckExtension)
			);
		}

		return result;
	}
	
	// クエストチケット
	internal static bool IsItemConsumeTicket(int itemId) {
		bool result = false;
		
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		if (itemData != null) {
			result = IsItemConsumeTicket(itemData);
		}
		
		return result;
	}
	
	internal static bool IsItemConsumeTicket(ItemData itemData) {
		// Only gacha tickets count.
		bool result = false;
		if (IsItemConsumable(itemData)) {
			ConsumableItemCategory category = itemData.consumableItemData.category_id;
			result = (
				  (category == ConsumableItemCategory.GachaTicket)
			);
		}

		return result;
	}
	
	// 各条件補正
	internal static bool IsItemConsumeUpper(int itemId) {
		bool result = false;
		
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		if (itemData != null) {
			result = IsItemConsumeUpper(itemData);
		}
		
		return result;
	}
	
	internal static bool IsItemConsumeUpper(ItemData itemData) {
		// True for the friend point, experience, gil and drop count boosters.
		bool result = false;
		if (IsItemConsumable(itemData)) {
			ConsumableItemCategory category = itemData.consumableItemData.category_id;
			result = (
				  (category == ConsumableItemCategory.FriendPointUpper)
				| (category == ConsumableItemCategory.ExperienceUpper)
				| (category == ConsumableItemCategory.GillUpper)
				| (category == ConsumableItemCategory.ItemDropCountUpper)
			);
		}
		
		return result;
	}

	// ショップアイテムのチェック
	/// <summary>
	/// このアイテムIDがショップにあるかのチェック。
	/// </summary>
	/// <returns><c>true</c>, if item identifier shop was checked, <c>false</c> otherwise.</returns>
	/// <param name="itemId">Item identifier.</param>
	internal static bool CheckItemIdShop(int itemId) {
		// Scans every shop entry; stops at the first entry with this item id.
		bool found = false;
		
		// AllDataToArray is read on every call, so this is a linear scan over the whole shop
		// table.
		ShopItemData[] shopItems = Database<ShopItemDatabase, ShopItemData>.AllDataToArray;
		foreach (ShopItemData item in shopItems) {
			if (itemId == item.item_id) {
				found = true;
				break;
			}
		}
		
		return found;
	}

	/// <summary>
	/// IDと数量が一致する、ショップ情報を返す。
	/// </summary>
	/// <returns>The shop item data.</returns>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="quantity">Quantity.</param>
	internal static ShopItemData GetShopItemData(int itemId, int quantity) {
		// Both the item id and the quantity must match; the first such entry is returned, or null.
		ShopItemData itemData = null;
		
		ShopItemData[] shopItems = Database<ShopItemDatabase, ShopItemData>.AllDataToArray;
		foreach (ShopItemData item in shopItems) {
			if (itemId == item.item_id && quantity == item.quantity) {
				itemData = item;
				break;
			}
		}
		
		return itemData;
	}

	
	//--------------------------------------------------
	// アイテムレベル

	internal static int GetItemInitLv(int itemId) {
		// Unknown ids give level 0, since the ItemData overload treats null as no level.
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		
		return GetItemInitLv(itemData);
	}

	internal static int GetItemInitLv(ItemData itemData) {
		// Equipment is checked before abilities; other items have no level and return 0.
		int lv = 0;

		// 装備とアビリティ
		if (itemData != null) {
			if (itemData.equippableItemData != null) {
				// 装備
				lv = itemData.equippableItemData.init_level;
			} else if (itemData.abilityData != null) {
				// アビリティ
				lv = itemData.abilityData.init_level;
			}
		}

		return lv;
	}

	internal static int GetItemMaxLv(int itemId) {
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		
		return GetItemMaxLv(itemData);
	}


	
	// アイテムの最大レベル。 EquippableItemData, AbilityData
	internal static int GetItemMaxLv(ItemData itemData) {
		// Same equipment-first rule as GetItemInitLv.
		int lv = 0;
		
		// 装備とアビリティ
		if (itemData != null) {
			if (itemData.equippableItemData != null) {
				// 装備
				lv = itemData.equippableItemData.max_level;
			} else if (itemData.abilityData != null) {
				// アビリティ
				lv = itemData.abilityData.max_level;
			}
		}

		return lv;
	}

	internal static int GetItemMaxMaxLv(int itemId) {
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		
		return GetItemMaxMaxLv(itemData);
	}

	internal static int GetItemMaxMaxLv(ItemData itemData) {
		// maxMaxLevel is the cap an item can reach at most; GetLevelString compares against it to
		// color the maximum.
		int lv = 0;
		
		// 装備とアビリティ
		if (itemData != null) {
			if (itemData.equippableItemData != null) {
				// 装備
				lv = itemData.equippableItemData.maxMaxLevel;
			} else if (itemData.abilityData != null) {
				// アビリティ
				lv = itemData.abilityData.maxMaxLevel;
			}
		}
		
		return lv;
	}
	
	//---------------------------
	
	internal static string GetLevelString(ItemData itemData) {
		// Master-data version: shows the initial level over the base maximum.
		return GetLevelString(GetItemInitLv(itemData), GetItemMaxLv(itemData), GetItemMaxMaxLv(itemData));
	}
	
	/// <summary>
	/// Owned version: shows the owned copy's current level and its own maximum.
	/// </summary>
	internal static string GetLevelString(OwnedItemData ownedItemData) {
		// その所有個体が持っている「最大レベル」を表示したいので、こちらの方が正しい
		return GetLevelString(ownedItemData.Level, ownedItemData.MaxLevel, GetItemMaxMaxLv(ownedItemData.itemData));
	}
	
	// 受け取った値から表示用のレベル文字列を作る
	internal static string GetLevelString(int levelNow, int levelMax, int levelMaxMax) {
		// No explicit colors; the maximum is still highlighted when it has reached maxMaxLevel.
		return GetLevelString(levelNow, null, levelMax, levelMaxMax, null);
	}
	
	// 完全版
	internal static string GetLevelString(int levelNow, string strColorNow, int levelMax, int levelMaxMax, string strColorMax)
	{
		// Returns an empty string when levelMax is 0, negative, or 1, so single-level items show
		// no level text.
		string text = string.Empty;

		// 最大レベルが1のものはレベルを表示しない
		if ((levelMax > 0) && (levelMax != 1)) {
			
			// 色指定がなく、最大まで上がっていたら色を付ける
			if (strColorMax == null) { if (levelMax >= levelMaxMax) { strColorMax = TextColorLightYellow; }}

			// Example: now 5, max 10, maxMax 10 gives "Lv5/" followed by TextColorLightYellow,
			// "10" and TextColorWhite.
			string strNow;
			string strMax;

			// A color prefix is always followed by TextColorWhite, so text after the number
			// returns to white.
			if (strColorNow == null) {
				strNow = string.Empty + levelNow;
			} else {
				strNow = strColorNow + levelNow + TextColorWhite;
			}
		
			if (strColorMax == null) {
				strMax = string.Empty + levelMax;
			} else {
				strMax = strColorMax + levelMax + TextColorWhite;
			}

			// Example without colors: now 3, max 10, maxMax 20 gives "Lv3/10".
			text = string.Format("Lv{0}/{1}", strNow, strMax);
		}

		return text;
	}
	
	// 所有アイテムのレベルを取得する。
	internal static int GetOwnedItemLevel(OwnedItemData ownedItemData) {
		// These wrappers read the owned copy's live level values.
		return ownedItemData.Level;
	}
	
	internal static int GetOwnedItemLevelMax(OwnedItemData ownedItemData) {
		return ownedItemData.MaxLevel;
	}

	//次のレベルまでに必要な経験値の取得
	internal static int GetOwnedItemNeedNextLvExp(OwnedItemData ownedItemData){
		// Uses the owned copy's current level.
		return GetOwnedItemNeedNextLvExp(ownedItemData,ownedItemData.Level);
	}
	internal static int GetOwnedItemNeedNextLvExp(OwnedItemData ownedItemData,int levelNow ){

		// Returns 0 at or beyond MaxLevel, since nextLv must be within the cap.
		int needExp = 0;

		// require_exp is read for both levels and the difference is the experience still needed;
		// for example 300 at the current level and 450 at the next gives 150.
		int nextLv = levelNow + 1;
		if(nextLv <= ownedItemData.MaxLevel)
		{
			// 最大レベル内だったら、必要経験値を取ってくる。
			ItemData itemData = ownedItemData.itemData;

			// アイテムのカテゴリを取っとく。
			bool isEquipCategory = MenuUtility.IsItemEquip(itemData);
			// Bond abilities are tested before plain abilities, because a bond ability also passes
			// IsItemAbility and uses the summoned NPC table instead.
			bool isAbilityCategory = MenuUtility.IsItemAbility( itemData );
			bool isAbilityBondCategory = MenuUtility.IsItemAbilityBond(itemData);
			
			int nowExp = 0;
			int tagExp = 0;

			// Missing table rows leave the value at 0.
			if (isEquipCategory) {
				int reinforceGroupId1 = itemData.equippableItemData.reinforcement_group_id;
				
				// 今の経験値
				ReinforceEquippableItemData itemData1 = ReinforceEquippableItemDatabase.Get(reinforceGroupId1, levelNow);
				if( itemData1 != null ){
					nowExp = itemData1.require_exp;
				}
				
				// 目標の経験値
				ReinforceEquippableItemData itemData2 = ReinforceEquippableItemDatabase.Get(reinforceGroupId1, nextLv);
				if( itemData2 != null ){
					tagExp = itemData2.require_exp;
				}
			}
			else if (isAbilityBondCategory) {
				// Bond abilities read their thresholds from SummonedNpcDatabase, keyed by the
				// ability's reinforcement group.
				int reinforceGroupId2 = itemData.abilityData.reinforcement_group_id;
				
				// 今の経験値
				SummonedNpcData itemData1 = SummonedNpcDatabase.Get(reinforceGroupId2, levelNow);
				if( itemData1 != null ){
					nowExp = itemData1.require_exp;
				}
				
				// 目標の経験値
				SummonedNpcData itemData2 = SummonedNpcDatabase.Get(reinforceGroupId2, nextLv);
				if( itemData2 != null ){
					tagExp = itemData2.require_exp;
				}
			}
			else if (isAbilityCategory) {
				int reinforceGroupId1 = itemData.abilityData.reinforcement_group_id;
				
				// 今の経験値
				ReinforceAbilityData itemData1 = ReinforceAbilityDatabase.Get(reinforceGroupId1, levelNow);
				if( itemData1 != null ){
					nowExp = itemData1.require_exp;
				}

				// 目標の経験値
				ReinforceAbilityData itemData2 = ReinforceAbilityDatabase.Get(reinforceGroupId1, nextLv);
				if( itemData2 != null ){
					tagExp = itemData2.require_exp;
				}
			}

			// Clamped at 0 so a missing next-level row cannot produce a negative requirement.
			needExp = tagExp - nowExp;
			if( needExp < 0 ){ needExp = 0; }
		}

		return needExp;
	}

	internal static int GetOwnedItemFailedCount(OwnedItemData ownedItemData) {
		
		// -1 means the item is not a synthesis recipe; only recipes carry a failed count.
		int failedCount = -1;
		
		if (failedCount == -1) {
			var ownedItemSynthRecipeData = ownedItemData as OwnedItemSynthRecipeData;
			if (ownedItemSynthRecipeData != null) {
				failedCount = ownedItemSynthRecipeData.failed_count;
			}
		}
		
		return failedCount;
	}
	
	internal static bool IsBondAbility(OwnedItemData ownedItemData) {
		// False for null input or for a non-ability item.
		bool result = false;
		if (ownedItemData != null) {
			AbilityData abilityData = ownedItemData.itemData.abilityData;
			if (abilityData != null) {
				result = abilityData.category_id == AbilityCategory.SummonNpc;
			}
		}
		return result;
	}
	
	// 属性別の色状態表現
	internal static string GetElementString(AbilityElement element) {
		// "--" is returned for any element not listed; each listed one is its name prefixed with a
		// color tag.
		string text = "--";
		
		if (element == AbilityElement.None) {
			text = TextColorWhite + element.GetNameText();
		} else if (element == AbilityElement.Fire) {
			text = TextColorRed + element.GetNameText();
		} else if (element == AbilityElement.Ice) {
			text = TextColorLightBlue + element.GetNameText();
		} else if (element == AbilityElement.Thunder) {
			text = TextColorYellow + element.GetNameText();
		} else if (element == AbilityElement.Wind) {
			text = TextColorLightGreen + element.GetNameText();
		} else if (element == AbilityElement.Light) {
			text = TextColorLightYellow + element.GetNameText();
		} else if (element == AbilityElement.Dark) {
			text = TextColorGray + element.GetNameText();
		} else if (element == AbilityElement.Cut) {
			text = TextColorWhite + element.GetNameText();
		} else if (element == AbilityElement.Penetration) {
			text = TextColorWhite + element.GetNameText();
		} else if (element == AbilityElement.Shock) {
			text = TextColorWhite + element.GetNameText();
		}
		
		return text;
	}

	// ジョブアイコンの画像
	internal static string GetJobIconName(Job jobId) {
		// Jobs not listed return an empty sprite name.
		string text = string.Empty;

		if (jobId == Job.Knight) {
			text = "JobIconPaladin";
		} else if (jobId == Job.WhiteMage) {
			text = "JobIconWhiteMage";
		} else if (jobId == Job.BlackMage) {
			text = "JobIconBlackMage";
		} else if (jobId == Job.Berserker) {
			text = "JobIconBerserker";
		} else if (jobId == Job.MagicKnight) {
			text = "JobIconMysticKnight";
		}
		
		return text;
	}

	// カテゴリ名にしてくれるやつ
	internal static string GetCategoryName(int itemId) {
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		return GetCategoryName (itemData);
	}

	internal static string GetCategoryName(ItemData itemData) {
		// Picks the most specific category enum and returns its display name; null item gives an
		// empty string.
		string text = string.Empty;
		
		if (itemData != null) {
			// Starts from the item's general category as the fallback.
			Enum category = itemData.category_id;
			
			EquippableItemData equippableItemData = itemData.equippableItemData;
			HouseItemData houseItemData = itemData.houseItemData;
			AbilityData abilityData = itemData.abilityData;
			// For equipment, a weapon reports its weapon type and any other equipment reports its
			// equipment category.
			if (equippableItemData != null) {
				if (equippableItemData.category_id == EquippableItemCategory.Weapon) {
					category = equippableItemData.weapon_category;
				} else {
					category = equippableItemData.category_id;
				}
			}
			// A house category overrides everything else, then an ability category; either one
			// replaces the equipment choice made above.
			if (houseItemData != null) {
				category = houseItemData.house_category_id;
			} else if (abilityData != null) {
				category = abilityData.category_id;
			}
			
			text = category.GetNameText();
		}
		
		return text;
	}
	
	// カテゴリ名に属性を付けて返す
	internal static string GetCategoryElementName(int itemId) {
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		return GetCategoryElementName( itemData );
	}

	internal static string GetCategoryElementName(ItemData itemData) {
		// Only abilities get an element suffix, for example a category name followed by "/" and
		// the colored element name; other items return just the category name.
		string text = string.Empty;
		
		if ((itemData != null) && (itemData.abilityData != null)) {
			text = "/" + MenuUtility.GetElementString(itemData.abilityData.element_type);
		}
		
		return GetCategoryName(itemData) + text;
	}

	//--------------------------------------------------
	// アイテムのレア度

	internal static RarityCategory GetRarityCategory(ItemData itemData) {
		// Reads the rarity from the item's common data; itemData must not be null.
		return itemData.commonItemData.rarityCategory;
	}

	internal static string GetRarityTextureName(ItemData itemData) {
		return GetRarityTextureName(GetRarityCategory(itemData));
	}

	internal static string GetRarityTextureName(RarityCategory rarityCategory) {
		// Returns null for a rarity not listed, so callers get no sprite name.
		string rarityCategoryKey = null;

		if (rarityCategory == RarityCategory.Common) {
			rarityCategoryKey = "RarityCategoryCommon";
		} else if (rarityCategory == RarityCategory.Uncommon) {
			rarityCategoryKey = "RarityCategoryUncommon";
		} else if (rarityCategory == RarityCategory.Rare) {
			rarityCategoryKey = "RarityCategoryRare";
		} else if (rarityCategory == RarityCategory.SuperRare) {
			rarityCategoryKey = "RarityCategorySuperRare";
		} else if (rarityCategory == RarityCategory.SuperSuperRare) {
			rarityCategoryKey = "RarityCategorySuperSuperRare";
		}

		return rarityCategoryKey;
	}

	//--------------------------------------------------
	// 特定の動作に対するコストを含めた計算

	// 強化に要するコスト
	internal static int GetReinforceCost(OwnedItemData ownedItemData) {
		// Returns 0 for null input, unknown master data, or items that are neither equipment nor
		// abilities.
		int reinforceCost = 0;

		if (ownedItemData != null) {
			// The master record is looked up again by item_id rather than taken from the owned
			// record.
			ItemData itemData = Database<ItemDatabase, ItemData>.Get(ownedItemData.item_id);
			if (itemData != null) {
				// The owned record's runtime type decides the formula: equipment and abilities
				// each have their own.
				var ownedEquippableItemData = ownedItemData as OwnedEquippableItemData;
				var ownedAbilityData = ownedItemData as OwnedAbilityData;

				if (ownedEquippableItemData != null) {
					// 強化レート
					var reinforceData = ReinforceEquippableItemDatabase.Get(ownedEquippableItemData);
					// Example: base cost 120 with factor 1.25 gives 150.0, and CeilToInt keeps
					// 150; factor 1.26 gives 151.2, which becomes 152.
					int a = (int)itemData.equippableItemData.reinforcement_cost;
					float b = (float)reinforceData.cost_factor;

					reinforceCost = MenuUtility.CeilToInt((float)a * b);
				} else if (ownedAbilityData != null) {
					// 強化レート
					var reinforceData = itemData.abilityData.GetReinforcementData(GetOwnedItemLevel(ownedItemData));

					// The reinforcement record for the current level is either a common one with a
					// cost factor or a summoned NPC one with a fixed cost.
					var commonReinforceData = reinforceData as CommonReinforceData;
					var summonedNpcData = reinforceData as SummonedNpcData;
					if (commonReinforceData != null) {
						int a = (int)itemData.abilityData.reinforcement_cost;
						float b = (float)commonReinforceData.cost_factor;
						
						reinforceCost = MenuUtility.CeilToInt((float)a * b);
					} else {
						// Any record that is not CommonReinforceData is treated as SummonedNpcData
						// and its fixed cost is used as is.
						reinforceCost = summonedNpcData.reinforce_cost;
					}
				}
			}
		}
		return reinforceCost;
	}
	
	//--------------------------------------------------
	// 日時関係

	internal static string GetRestTimeString(UnixTimeForServer serverTime) {
		// Converts the server timestamp and formats the time left until it.
		return GetRestTimeString(serverTime.ToDateTime());
	}

	private static string GetRestTimeString(DateTime time) {
		// Remaining time is measured against GameManager.ServerTime, so times in the past clamp to
		// zero.
		TimeSpan restTime = time - GameManager.ServerTime;
		
		// Days fold into hours, capped at 99. Example: 1 day 3 hours 20 minutes gives 27 hours,
		// formatted with the HM key as 27 and 20.
		int hours = restTime.Days * 24 + restTime.Hours;	// 日は被らない
		int minutes = restTime.Minutes;
		
		if (hours < 0) {
			hours = 0;
		}
		if (hours > 99) {
			hours = 99;
		}
		if (minutes < 0) {
			minutes = 0;
		}
		
		string text = string.Empty;
		// Under one hour only minutes are shown, with a minimum of 1, so 45 seconds or an already
		// past time still reads as one minute.
		if (hours > 0) {
			text = GetText("C_MENU_COMMON_REST_TIME_HM", hours, minutes);
		} else {
			if (minutes < 1) {
				minutes = 1;
			}
			text = GetText("C_MENU_COMMON_REST_TIME_M", minutes);
		}
		
		return text;
	}
	
	internal static string GetBeforeTimeString(UnixTimeForServer serverTime) {
		// Converts the server timestamp and formats how long ago it was.
		return GetBeforeTimeString(serverTime.ToDateTime());
	}

	private static string GetBeforeTimeString(DateTime time) {
		// Elapsed time is measured from the server clock; each part is clamped at 0 so future
		// times read as zero.
		DateTime now = GameManager.ServerTime;
		TimeSpan beforeTime = now - time;
		
		int days = beforeTime.Days;
		int hours = beforeTime.Hours;
		int minutes = beforeTime.Minutes;
		
		if (days < 0) {
			days = 0;
		}
		if (days > 999) {
			days = 999;
		}
		if (hours < 0) {
			hours = 0;
		}
		if (minutes < 0) {
			minutes = 0;
		}
		
		string text = string.Empty;
		// Under seven days the largest nonzero unit is shown, as days, hours or minutes; minutes
		// here may be 0.
		if (days < 7) {
			if (days > 0) {
				text = GetText("C_MENU_COMMON_DAYS_BEFORE", days);
			} else if (hours > 0) {
				text = GetText("C_MENU_COMMON_HOURS_BEFORE", hours);
			} else {
				text = GetText("C_MENU_COMMON_MINUTES_BEFORE", minutes);
			}
		} else {
			// From seven days on an absolute date is shown, with the year only when it differs
			// from the current year; each field is padded with spaces to its width.
			if (time.Year == now.Year) {
				text = string.Format("{0,2}月{1,2}日", time.Month, time.Day);
			} else {
				text = string.Format("{0,4}年{1,2}月{2,2}日", time.Year, time.Month, time.Day);
			}
		}
		
		return text;
	}
	
	internal static string GetAfterTimeString(UnixTimeForServer serverTime) {
		// Converts the server timestamp and formats the time until it.
		return GetAfterTimeString(serverTime.ToDateTime());
	}

	// 予定日時が3日後なら3日後 とかそういう文字列が作れる
	private static string GetAfterTimeString(DateTime time) {
		// Days, hours and minutes are used separately, not folded together.
		TimeSpan restTime = time - GameManager.ServerTime;
		
		int days = restTime.Days;
		int hours = restTime.Hours;
		int minutes = restTime.Minutes;
		
		if (days < 0) {
			days = 0;
		}
		if (days > 999) {
			days = 999;
		}
		if (hours < 0) {
			hours = 0;
		}
		if (minutes < 0) {
			minutes = 0;
		}
		
		string text = string.Empty;
		// The largest nonzero unit wins: 3 days 5 hours shows only "3 days", and 5 hours 30
		// minutes shows only hours.
		if (days > 0) {
			text = GetText("C_MENU_COMMON_DAYS_AFTER", days);
		} else if (hours > 0) {
			text = GetText("C_MENU_COMMON_HOURS_AFTER", hours);
		} else {
			// The minute case has a minimum of 1, so a time less than a minute away still reads as
			// one minute.
			if (minutes < 1) {
				minutes = 1;
			}
			text = GetText("C_MENU_COMMON_MINUTES_AFTER", minutes);
		}
		
		return text;
	}
	
	internal static string GetLikeAfterTimeString(UnixTimeForServer serverTime) {
		// Converts the server timestamp for the hours-and-minutes countdown used by the like
		// feature.
		return GetLikeAfterTimeString(serverTime.ToDateTime());
	}

	private static string GetLikeAfterTimeString(DateTime time) {
		// Same folding and capping as GetRestTimeString, but with the HM_AFTER key.
		TimeSpan restTime = time - GameManager.ServerTime;
		
		int hours = restTime.Days * 24 + restTime.Hours;	// 日は被らない
		int minutes = restTime.Minutes;
		
		if (hours < 0) {
			hours = 0;
		}
		if (hours > 99) {
			hours = 99;
		}
		if (minutes < 0) {
			minutes = 0;
		}
		
		string text = string.Empty;
		if (hours > 0) {
			text = GetText("C_MENU_COMMON_HM_AFTER", hours, minutes);
		} else {
			if (minutes < 1) {
				minutes = 1;
			}
			text = GetText("C_MENU_COMMON_MINUTES_AFTER", minutes);
		}
		
		return text;
	}
	
	// 曜日
	internal static string GetDayOfWeekString(DayOfWeek dayOfWeek) {
		// DayOfWeek runs from Sunday at 0 to Saturday at 6, matching the order of
		// dayOfWeekKeyData.
		string key = dayOfWeekKeyData[(int)dayOfWeek];
		return GetText(key);
	}

	//--------------------------------------------------
	// パーティクル関係

	internal static void SetParticleSystemStartSize(GameObject root, float startSize) {
		// Sets the start size of every particle system under root, inactive ones included.
		ParticleSystem[] systems = root.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem system in systems) {
			system.startSize = startSize;
		}
	}

	/**
	 * UILabelがUIPanel上で実際に表示される優先順位は(UIDrawCall.renderQueue + Material.renderQueue)で決まる。
	 * root以下のパーティクルのマテリアルにmatchWidgetのそれを合わせる。
	 */
	internal static void SetParticleSystemMatchRenderQueue(GameObject root, UIWidget widget) {
		// Logs its inputs and each material it changes, for tracing draw-order issues.
		_Log.Y("SetParticleSystemMatchRenderQueue() root:" + root + " widget:" + widget);
		
		UIDrawCall uiDrawCall = widget.drawCall;
		if (uiDrawCall != null && uiDrawCall.material != null) {
			// The target queue is the draw call's queue plus its material's queue, following the
			// rule in the block comment above.
			int renderQueue = uiDrawCall.renderQueue + uiDrawCall.material.renderQueue;
			
			_Log.Y(" renderQueue:" + renderQueue);
			
			// Only root's own renderer and its direct children are updated; deeper descendants
			// keep their queues.
			if (root.renderer != null && root.renderer.material != null) {
				root.renderer.material.renderQueue = renderQueue;
				
				_Log.Y(" Set Root");
			}
			
			Transform parent = root.transform;
			// Children without a renderer or material are skipped.
			for (int i = 0; i < parent.childCount; i++) {
				Renderer renderer = parent.GetChild(i).gameObject.renderer;
				if (renderer != null && renderer.material != null) {
					renderer.material.renderQueue = renderQueue;
					
					_Log.Y(" Set Child:" + i);
				}
			}
		}
	}

	//--------------------------------------------------
	// アイテム着脱

	// 装備する
	internal static EquipmentData EquipDress(OwnedItemData ownedData) {
		// Builds the new equipment from the user's current equipment.
		var userData = GameManager.UserData.ReferenceValue;
		return EquipDress(userData.equipment, ownedData);
	}

	// 装備する
	internal static EquipmentData EquipDress(EquipmentData nowEquipment, OwnedItemData ownedData) {
		// Returns null when the item is not equipment; otherwise a copy with the item in its
		// category's slot.
		EquipmentData result = null;
		
		if (ownedData.itemData.equippableItemData != null) {
			result = EquipFitting(nowEquipment, ownedData, ownedData.itemData.equippableItemData.category_id);
		}

		return result;
	}

	// 装備を外す
	internal static EquipmentData EquipUndress(EquipmentData nowEquipment, EquippableItemCategory equipCategoryId) {
		// Sets the slot for equipCategoryId to 0 in a copy; the input equipment is left unchanged.
		return EquipFitting(nowEquipment, null, equipCategoryId);
	}

	// 説明と中身が逆なのと、関数に渡す構造体が厳密には違う（所持アイテムそのものを渡すのでない）ので、Privateに
	private static EquipmentData EquipFitting(EquipmentData nowEquipment, OwnedItemData ownedData, EquippableItemCategory equipCategoryId) {
		// Works on a clone so the caller's equipment stays untouched until the result is
		// committed.
		var result = nowEquipment.Clone() as EquipmentData;

		// 0 marks an empty slot, which is also what undressing uses.
		int equipId = 0;
		// The owned copy's own id, not the master item id, is stored in the slot.
		if ((ownedData != null) && (ownedData.ItemCategory == ItemCategory.Equippable)) {
			equipId = ownedData.id; // 個体ID
		}
		
		// Categories not listed leave the clone unchanged.
		if (equipCategoryId == EquippableItemCategory.Weapon) {
			result.weapon_item_id = equipId;
		} else if (equipCategoryId == EquippableItemCategory.Clothes) {
			result.clothes_item_id = equipId;
		} else if (equipCategoryId == EquippableItemCategory.Hat) {
			result.hat_item_id = equipId;
		} else if (equipCategoryId == EquippableItemCategory.Glasses) {
			result.glasses_item_id = equipId;
		} else if (equipCategoryId == EquippableItemCategory.Mask) {
			result.mask_item_id = equipId;
		} else if (equipCategoryId == EquippableItemCategory.Ring) {
			result.ring_item_id = equipId;
		} else if (equipCategoryId == EquippableItemCategory.Pendant) {
			result.pendant_item_id = equipId;
		}
		
		return result;
	}

	//--------------------------------------------------
	// デッキの編成状態
	
	internal static bool IsDeckSet(OwnedData ownedData) {
		// True if the owned ability's id appears in any slot of any deck; other categories always
		// give false.
		if (ownedData != null && ownedData.ItemCategory == ItemCategory.Ability) {
			List<DeckData> decks = GameManager.Decks.ReferenceValue;
			foreach (DeckData deck in decks) {
				foreach (DeckSlotData slot in deck.slots) {
					foreach (int userAbilityId in slot.user_ability_ids) {
						if (userAbilityId == ownedData.id) {
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}	
	internal static bool IsCurrentDeckSet(OwnedData ownedData) {
		if (ownedData != null && ownedData.ItemCategory == ItemCategory.Ability) {
			// Same as IsDeckSet but checks only the current deck.
			int deckId = DeckData.GetCurrentDeckId();
			var deck = GameManager.Decks.GetListItemAtType(deckId);
			foreach (DeckSlotData slot in deck.slots) {
				foreach (int userAbilityId in slot.user_ability_ids) {
					if (userAbilityId == ownedData.id) {
						return true;
					}
				}
			}
		}
		
		return false;
	}

	//--------------------------------------------------
	// 「すれ違った履歴」の「いいね」処理用チェック
	
	internal static int LikeEnableCheck(MenuRecordFriend record) {
		// Error is the result for a null record or one without data; otherwise the user id is
		// taken from whichever data the record holds.
		int result = (int)LikeEnableStatus.Error;
		if (record != null) {
			if (record.statusData != null) {
				result = LikeEnableCheck(record.statusData);
			} else if (record.pointHistoryData != null) {
				result = LikeEnableCheck(record.pointHistoryData);
			}
		}
		return result;
	}
	
	internal static int LikeEnableCheck(FriendStatusData friendStatusData) {
		// Uses the friend's user id.
		int result = (int)LikeEnableStatus.Error;
		if (friendStatusData != null) {
			result = LikeEnableCheck(friendStatusData.user.id);
		}
		return result;
	}
	
	internal static int LikeEnableCheck(PointHistoryData pointHistoryData) {
		// Uses the target user id stored in the point history.
		int result = (int)LikeEnableStatus.Error;
		if (pointHistoryData != null) {
			result = LikeEnableCheck(pointHistoryData.target_user_id);
		}
		return result;
	}

	//--------------------------------------------------
	// ギルドのメンバー「いいね」処理用チェック
	
	internal static int LikeEnableCheck(MenuRecordGuildMember record) {
		// Guild member records pass their UserId.
		int result = (int)LikeEnableStatus.Error;
		if (record != null) {
			result = LikeEnableCheck(record.UserId);
		}
		return result;
	}
	
	//--------------------------------------------------
	// プラトーンメンバー「いいね」処理用チェック
	
	internal static int LikeEnableCheck(MenuRecordPlatoonMember record) {
		int result = (int)LikeEnableStatus.Error;
		// A platoon record without data gives Error.
		if (record != null && record.data != null) {
			result = LikeEnableCheck(record.data.user_id);
		}
		return result;
	}
	
	internal static int LikeEnableCheck(MenuRecordRaidPlatoonMember record) {
		int result = (int)LikeEnableStatus.Error;
		if (record != null && record.data != null) {
			result = LikeEnableCheck(record.data.user_id);
		}
		return result;
	}
	
	internal static int LikeEnableCheck(int userId) {
		// Drops the last-liked time for callers that only need the status.
		UnixTimeForServer noNeed;
		return LikeEnableCheck(userId, out noNeed);
	}
	
	// Working なら押せる
	internal static int LikeEnableCheck(int userId, out UnixTimeForServer lastLikedAt) {
		// Starts as Working; IntervalTimeout and DayTimeout can replace it, with DayTimeout taking
		// precedence.
		int result = (int)LikeEnableStatus.Working;
		lastLikedAt = null;
		
		// The daily limit and the minimum interval in seconds both come from game constants.
		int likeLimit = Database<GameConstantDatabase, GameConstantData>.Get("DAILY_MAX_LIKE").IntValue;
		TimeSpan interval = System.TimeSpan.FromSeconds(Database<GameConstantDatabase, GameConstantData>.Get("INTERVAL_LIKE").IntValue);
		DateTime? targetTime = null;
		DateTime serverTime = GameManager.ServerTime;
		
		// 初期化とか
		int likeCount = 0;
		
		// Like history entries are walked in list order; the first entry for userId is taken as
		// the last like.
		List<PointHistoryData> likeInfos = GameManager.LikeGrantHistories.ReferenceValue;
		
		// One pass does two jobs: it counts today's likes up to the limit and finds the first
		// entry for this user.
		foreach (PointHistoryData likeInfo in likeInfos) {
			DateTime target = likeInfo.created_at.ToDateTime();
			
			// 取得回数 = 当日中に押した「いいね」の回数
			if (likeCount < likeLimit) {
				// 日をまたいでいないものを数える
				if (GameManager.CheckCrossDays(target, serverTime) == false) {
					// Only entries that do not cross the day boundary relative to the server time
					// count toward the daily limit.
					++likeCount;
				}
			} else {
				// Once the limit is reached and the user's entry has been found, nothing more can
				// change the result, so the loop stops early.
				if (targetTime.HasValue) {
					break;
				}
			}
			
			// 指定IDじゃない場合は次へ
			if (likeInfo.target_user_id != userId) {
				continue;
			}
			
			// 指定IDと一致してたら、取得する
			if (targetTime.HasValue == false) {
				// Only the first matching entry is kept; later ones for the same user are ignored.
				targetTime = target;
			}
		}
		
		if (targetTime.HasValue) {
			// 指定IDのデータが見つかって、インターバル中だったら押せない
			if (targetTime.Value + interval > serverTime) {
				// Example: with a 3600 second interval and a like on this user 20 minutes ago, the
				// result is IntervalTimeout.
				result = (int)LikeEnableStatus.IntervalTimeout;
			}
			
			// The time of that like is returned even when the interval has already passed.
			lastLikedAt = new UnixTimeForServer(targetTime.Value);
		}
		
		// 1日の回数をオーバーしてたら押せない
		if (likeCount >= likeLimit) {
			// Checked last, so reaching the daily limit overrides an interval result.
			result = (int)LikeEnableStatus.DayTimeout;
		}
		
		return result;
	}

	//--------------------------------------------------
	// 名前変更可能時間
	
	internal static UnixTimeForServer GetNameEditEnableTime() {
		// The name may be changed again once the configured number of days has passed since the
		// last change.
		var userData = GameManager.UserData.ReferenceValue;
		DateTime nameChangedAt = userData.char_name_changed_at.ToDateTime();
		// 名前変更日から数えます
		DateTime reuseDate = nameChangedAt.AddDays(Database<GameConstantDatabase, GameConstantData>.Get("CHAR_NAME_CHANGE_IMPOSSIBLE_DAYS").IntValue);
		// The result is wrapped as a server timestamp for comparison and display.
		UnixTimeForServer unixTime = new UnixTimeForServer(reuseDate);
		return unixTime;
	}
	
	internal static bool NameEditEnableCheck() {
		// True when the reuse time is at or before the current server time.
		bool canUseChangeName = true;
		UnixTimeForServer reuseDate = MenuUtility.GetNameEditEnableTime();
		DateTime serverTime = GameManager.ServerTime;
		if (reuseDate != null) {
			UnixTimeForServer now = new UnixTimeForServer(serverTime);
			long reuseTime = reuseDate.ToInt64();
			long nowTime = now.ToInt64();
			// Both times are compared as integers from ToInt64.
			if (reuseTime > nowTime) {
				canUseChangeName = false;
			}
		}
		
		return canUseChangeName;
	}
	
	/// <summary>
	/// 指定した消費アイテムのブーストを利用するのか？
	/// </summary>
	/// <returns><c>true</c>, if use item boost data was gotten, <c>false</c> otherwise.</returns>
	/// <param name="category">Category.</param>
	internal static bool IsUseBoostItem(UserBoostCategory category) {
		// True when an enabled consumable boost of this category is active.
		return GetUseItemBoostData(category) != null;
	}
	
	internal static UserBoostData GetUseItemBoostData(UserBoostCategory category) {
		// Walks every boost without stopping early, so when several match, the last one in the
		// list is returned.
		UserBoostData boostData = null;
		
		var boosts = GameManager.UserData.ReferenceValue.boosts;
		if (boosts != null) {
			// 指定したブーストが使用中かを取得
			foreach (UserBoostData boost in boosts) {
				// Each boost must be non-null, enabled and of the requested category.
				if (boost != null && boost.IsEnable && boost.category == category) {
					// 消費アイテムかを確認
					ItemData itemData = Database<ItemDatabase, ItemData>.Get(boost.item_id);
					// Boosts whose item is not a consumable are skipped.
					if (itemData.category_id == ItemCategory.Consumable) {
						boostData = boost;
					}
				}
			}
		}
		
		return boostData;
	}
	
	internal static bool GetEquippedItemBoostData(out float[] totalFactors, out UnixTimeForServer[] closestEndAts, out bool[] boostEndlesss) {
		// Collects boosts from equipped items per boost category and returns true if any equipped
		// item has a boost enabled.
		bool result = false;
		
		// Four categories; an equipped item whose boost_category is outside 0 to 3 would index
		// past these arrays.
		int length = 4;
		
		totalFactors = new float[length];
		closestEndAts = new UnixTimeForServer[length];
		boostEndlesss = new bool[length];
		
		// 永続化用
		bool[] existBoosts = new bool[length];
		// Tracks whether a category already has an endless flag.
		for (int index = 0; index < length; ++index) {
			existBoosts[index] = false;
		}
		
		UserData userData = GameManager.UserData.ReferenceValue;
		// Walks the equipment parts from EquipmentPartStart up to index 7 and skips empty slots.
		for (int category = GlobalDefinition.EquipmentPartStart; category < 8; ++category) {
			var part = (EquipmentPart)category;
			int userItemId = userData.equipment.Get(part);
			if (userItemId != GlobalDefinition.NONE_DATAID) {
				var ownedItemData = GameManager.EquippableItems.ReferenceListItemAtType(userItemId);
				EquippableItemData equippableData = ownedItemData.ItemData.equippableItemData;
				// Only equipment with a boost enabled contributes.
				if (equippableData.IsEnableBoost == true) {
					int boostCategoryIndex = (int)equippableData.boost_category;
					
					int reinforceGroupId = equippableData.reinforcement_group_id;
					// The item's boost factor is scaled by its reinforcement level's factor, or by
					// 1 when no row exists. Example: factors 10 at 1.2 and 5 at 1 in one category
					// sum to 17.
					var reinforceData = ReinforceEquippableItemDatabase.Get(reinforceGroupId, ownedItemData.Level);
					float reinforceBoostFactor = 1f;
					if (reinforceData != null) {
						reinforceBoostFactor = reinforceData.boost_factor;
					}
					totalFactors[boostCategoryIndex] += (equippableData.boost_factor * reinforceBoostFactor);
					
					// closestEndAt初期設定または、それ以下のカテゴリは入れない
					if (closestEndAts[boostCategoryIndex] == null || closestEndAts[boostCategoryIndex] > equippableData.BoostEndAtUnixTime) {
						// Keeps the earliest end time among items in the same category.
						closestEndAts[boostCategoryIndex] = equippableData.BoostEndAtUnixTime;
					}
					
					if (closestEndAts[boostCategoryIndex] != null) {
						// The first item sets the endless flag, and a later item can change it
						// only while it is true, so a category is endless only if every
						// contributing item is.
						if (existBoosts[boostCategoryIndex] == false || boostEndlesss[boostCategoryIndex] == true) {
							existBoosts[boostCategoryIndex] = true;
							boostEndlesss[boostCategoryIndex] = equippableData.IsBoostEndless;
						}
					}
					
					result = true;
				}
			}
		}
		
		return result;
	}
	
	internal static bool GetDispMaxPriorityUserBoostData(out float[] totalFactors, out UnixTimeForServer[] closestEndAts, out bool[] boostEndlesss) {
		// Adds active consumable boosts and equipped boosts per category; returns true if either
		// source contributes.
		bool result = false;
		
		// 処理個数
		int length = 4;
		
		// 出力用
		totalFactors = new float[length];
		// Arrays are sized four; index 0 is filled only from equipment, because the consumable
		// loop below covers categories 1 to 3.
		closestEndAts = new UnixTimeForServer[length];
		boostEndlesss = new bool[length];
		
		// まずは、現在使用中の消費アイテムを取得する
		for (int category = 1; category < 4; ++category) {
			// ここで現在のカテゴリー設定を変更して検査を行う。
			var itemUseId = (UserBoostCategory)category;
			// Each category gets the single active consumable boost chosen by GetUseItemBoostData.
			var userBoostData = GetUseItemBoostData(itemUseId);
			
			
			// もしユーザがその道具を使っていたなら、現在と持続時間を獲得する。
			if (userBoostData != null) {
				// Consumable factors are added first, and equipment factors are added on top
				// below.
				totalFactors[category] += userBoostData.factor;
				
				// closestEndAt初期設定または、それ以下のカテゴリは入れない
				if (closestEndAts[category] == null || closestEndAts[category] > userBoostData.effect_end_at) {
					// The earliest end time wins across both sources.
					closestEndAts[category] = userBoostData.effect_end_at;
				}
				
				result = true;
			}
		}
		
		// 現在着用中のアイテムを取得する
		float[] tempFactors = null;
		UnixTimeForServer[] tempClosestEndAts = null;
		bool[] tempBoostEndlesss = null;
		// Equipment adds to a category only when it reported an end time there.
		if (GetEquippedItemBoostData(out tempFactors, out tempClosestEndAts, out tempBoostEndlesss)) {
			for (int category = 0; category < tempFactors.Length; ++category) {
				if (tempClosestEndAts[category] != null) {
					totalFactors[category] += tempFactors[category];
					
					// closestEndAt初期設定または、それ以下のカテゴリは入れない
					if (closestEndAts[category] == null || closestEndAts[category] > tempClosestEndAts[category]) {
						closestEndAts[category] = tempClosestEndAts[category];
					}
					
					// The endless flag comes from equipment alone and overwrites the category's
					// value.
					boostEndlesss[category] = tempBoostEndlesss[category];
					result = true;
				}
			}
		}
		
		return result;
	}
	
	internal static bool IsDispUserBoostData() {
		// True when at least one boost, from consumables or equipment, is worth displaying.
		bool result = false;
		float[] totalFactors = null;
		UnixTimeForServer[] closestEndAts = null;
		bool[] boostEndlesss = null;
		if (MenuUtility.GetDispMaxPriorityUserBoostData(out totalFactors, out closestEndAts, out boostEndlesss)) {
			result = true;
		}
		
		return result;
	}
	
	// 指定カテゴリのブースト倍率の合計
	internal static float GetBoostTotalFactorCategory(UserBoostCategory category) {
		// Sum of the active consumable boost and the equipped boosts for one category.
		float result = 0f;
		
		// A missing consumable boost adds nothing.
		var userBoostData = GetUseItemBoostData(category);
		if (userBoostData != null) {
			result += userBoostData.factor;
		}
		
		float[] tempFactors = null;
		UnixTimeForServer[] tempClosestEndAts = null;
		bool[] tempBoostEndlesss = null;
		if (GetEquippedItemBoostData(out tempFactors, out tempClosestEndAts, out tempBoostEndlesss)) {
			// The length check stops a category index past the equipment arrays from throwing.
			if (tempFactors != null && tempFactors.Length > (int)category) {
				result += tempFactors[(int)category];
			}
		}
		
		return result;
	}
	
	// ブーストタイマーを生成する
	internal static MenuBoostTimer CreateBoostTimer(GameObject parent, UserBoostData boostData, UIAtlas atlas, Vector3 localPosition, int depth, System.Action boostEndCallback) {
		// Returns null and creates nothing when boostData is null.
		MenuBoostTimer result = null;
		
		if (boostData != null) {
			result = MenuBoostTimer.Create(parent);
			result.Setup(boostData, atlas, localPosition, depth, boostEndCallback);
		}
		
		return result;
	}

	// 装備ブーストの説明文字列を作る
	internal static string CreateBoostString(EquippableItemData equippableItemData) {
		// Without an enabled boost the item gets the fixed text for specific-use items.
		if (equippableItemData.IsEnableBoost) {
			// カテゴリ
			string nameCategory = equippableItemData.boost_category.GetNameText();
			// ブーストレート
			float factor = equippableItemData.boost_factor;
			// The percent is the factor rounded down, for example 25.7 shows as 25.
			return GetText("C_MENU_BOOST_TIMER_NOT_EQUIP", nameCategory, MenuUtility.GetBoostPercentNum(factor, true));
		}
		return GetText("C_MENU_BOOST_TIMER_SPECIFIC_ONLY_NOT_EQUIP");
	}	

	// OwnedItemの版。装備タイマーを生成する
	internal static MenuBoostTimer CreateBoostTimer(GameObject parent, OwnedEquippableItemData ownedEquippableItemData, UIAtlas atlas, Vector3 localPosition, int depth, System.Action boostEndCallback, bool boostEndless) {
		// Equipment-based timer; null input creates nothing and returns null.
		MenuBoostTimer result = null;
		
		if (ownedEquippableItemData != null) {
			result = MenuBoostTimer.Create(parent);
			result.Setup(ownedEquippableItemData, atlas, localPosition, depth, boostEndCallback, boostEndless);
		}
		
		return result;
	}
	
	// 表示用のパーセント値
	internal static int GetBoostPercentNum(float factor, bool isUp = true) {
		// With isUp true the factor is floored as is; otherwise 100 is added first, so a factor of
		// -20 shows as 80.
		int value = 0;
		
		if (isUp == true) {
			value = Mathf.FloorToInt(factor);
		} else {
			value = Mathf.FloorToInt(100f + factor);
		}
		
		return value;
	}
	
	// ブーストの残り時間の文字列
	internal static string GetBoostRestTimeString(UnixTimeForServer serverTime) {
		// Converts the server timestamp and formats the boost's remaining time.
		return GetBoostRestTimeString(serverTime.ToDateTime());
	}

	// バフとかの残時間を表示する処理
	private static string GetBoostRestTimeString(DateTime time) {
		// Remaining time against the server clock, with each part clamped into its display range.
		TimeSpan restTime = time - GameManager.ServerTime;
		
		int days = restTime.Days;
		// Hours include the days and are capped at 99, but they are shown only when days is 0, so
		// in practice they stay under 24.
		int hours = restTime.Days * 24 + restTime.Hours;
		int minutes = restTime.Minutes;
		
		if (days < 0) {
			days = 0;
		}
		if (days > 99) {
			days = 99;
		}
		if (hours < 0) {
			hours = 0;
		}
		if (hours > 99) {
			hours = 99;
		}
		if (minutes < 0) {
			minutes = 0;
		}
		
		string text = string.Empty;
		// Largest unit wins: 2 days 5 hours shows 2 days, 5 hours 30 minutes shows 5 hours, and 30
		// seconds shows 1 minute.
		if (days > 0) {
			text = GetText("C_MENU_COMMON_REST_TIME_D", days);
		} else if (hours > 0) {
			text = GetText("C_MENU_COMMON_REST_TIME_H", hours);
		} else {
			if (minutes < 1) {
				minutes = 1;
			}
			text = GetText("C_MENU_COMMON_REST_TIME_M", minutes);
		}
		
		return text;
	}
}
