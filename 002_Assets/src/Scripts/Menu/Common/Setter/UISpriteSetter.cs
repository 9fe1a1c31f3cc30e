using UnityEngine;

/// <summary>
/// UISprite のアトラスとスプライトの設定.
/// </summary>
internal class UISpriteSetter : MonoBehaviour
{
	[SerializeField]
	private string atlasName = string.Empty;

	[SerializeField]
	private string spriteName = string.Empty;

	[SerializeField]
	private int spriteWidth = 0;

	[SerializeField]
	private int spriteHeight = 0;

	/// <summary>Awake() の時点でアトラスを読むか.</summary>
	[SerializeField]
	private bool awakeAtlasLoadFlag = false;

	internal string AtlasName
	{
		get { return atlasName; }
		set { atlasName = value; }
	}

	internal string SpriteName
	{
		get { return spriteName; }
		set { spriteName = value; }
	}

	internal int SpriteWidth
	{
		get { return spriteWidth; }
		set { spriteWidth = value; }
	}

	internal int SpriteHeight
	{
		get { return spriteHeight; }
		set { spriteHeight = value; }
	}

	internal bool AwakeAtlasLoadFlag
	{
		get { return awakeAtlasLoadFlag; }
		set { awakeAtlasLoadFlag = value; }
	}

	/// <summary>
	/// 指定された大きさとアトラス上の元の大きさの比 (指定が無ければ 1).
	/// </summary>
	internal float SpriteScaleRatio
	{
		get
		{
			UISprite sprite = GetComponent<UISprite>();
			if (spriteWidth <= 0 || sprite == null || sprite.atlas == null)
			{
				return 1f;
			}
			UISpriteData data = sprite.atlas.GetSprite(spriteName);
			if (data == null)
			{
				return 1f;
			}
			float width = sprite.atlas.pixelSize * (data.width + data.paddingLeft + data.paddingRight);
			if (width <= 0f)
			{
				return 1f;
			}
			return spriteWidth / width;
		}
	}

	internal void Awake()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			sprite = gameObject.AddComponent<UISprite>();
		}
		if (awakeAtlasLoadFlag)
		{
			Setup();
		}
	}

	void Start()
	{
		Setup();
	}

	/// <summary>
	/// アトラスとスプライト名を反映する.
	/// </summary>
	internal void Setup()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}
		if (sprite.atlas == null && !string.IsNullOrEmpty(atlasName))
		{
			AtlasId atlasId;
			if (System.Enum.TryParse<AtlasId>(atlasName, out atlasId))
			{
				sprite.atlas = AtlasManager.GetAtlas(atlasId);
			}
		}
		if (!string.IsNullOrEmpty(spriteName))
		{
			sprite.spriteName = spriteName;
		}
	}
}
