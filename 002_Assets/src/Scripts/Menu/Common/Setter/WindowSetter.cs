using UnityEngine;

/// <summary>
/// ウィンドウ (下地・枠・飾り石のスプライト) の設定.
/// </summary>
internal class WindowSetter : MonoBehaviour
{
	[SerializeField] private UISprite spriteBase = null;
	[SerializeField] private UISprite spriteFrame = null;
	[SerializeField] private UISprite spriteStone = null;

	internal UIAtlas Atlas
	{
		get { return Base.atlas; }
	}

	internal string BaseName
	{
		get { return Base.spriteName; }
		set { Base.spriteName = value; }
	}

	internal string FrameName
	{
		get { return Frame.spriteName; }
		set { Frame.spriteName = value; }
	}

	internal string StoneName
	{
		get { return Stone.spriteName; }
		set
		{
			Stone.spriteName = value;
			Stone.enabled = !string.IsNullOrEmpty(value);
		}
	}

	internal int Width
	{
		get { return Base.width; }
		set
		{
			Base.width = value;
			Frame.width = value;
		}
	}

	internal int Height
	{
		get { return Base.height; }
		set
		{
			Base.height = value;
			Frame.height = value;
		}
	}

	internal void SetType(UISprite.Type type)
	{
		Base.type = type;
	}

	internal void SetColor(Color color)
	{
		Base.color = color;
	}

	private UISprite Base { get { return Part(ref spriteBase, "Base"); } }
	private UISprite Frame { get { return Part(ref spriteFrame, "Frame"); } }
	private UISprite Stone { get { return Part(ref spriteStone, "Stone"); } }

	/// <summary>部品のスプライト (無ければ子として作る).</summary>
	private UISprite Part(ref UISprite sprite, string name)
	{
		if (sprite == null)
		{
			GameObject obj = new GameObject(name);
			obj.transform.parent = transform;
			sprite = obj.AddComponent<UISprite>();
		}
		return sprite;
	}
}
