// NPCListContentCharacterSpriteBase and NPCListContentSubProfile (missing from the first commit, written from their
// callers NPCListContentCharacterSprite and GachaContentCharacterMpSprite): the NPC's standing picture, loaded by
// the NPC's key name and sized to the height the page gives it, and the NPC profile page that places it.
using System.Collections;
using UnityEngine;

/// <summary>
/// NPC の立ち絵
/// </summary>
internal class NPCListContentCharacterSpriteBase : MonoBehaviour
{
	/// <summary>立ち絵の置き場所 (Resources)</summary>
	internal static readonly string TexturePathRoot = "Menu/Common/NpcMp/";

	[SerializeField]
	protected UITexture texture;

	/// <summary>画面の UIRoot (解像度の補正に使う)</summary>
	internal UIRootEx uiRoot;

	internal NpcData NpcData { get; private set; }

	internal void Init()
	{
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		if (content != null)
		{
			uiRoot = content.uiRootEx;
		}
	}

	/// <summary>
	/// 立ち絵を差し替える (size: 表示する高さ)
	/// </summary>
	internal IEnumerator Change(NpcData data, float size)
	{
		NpcData = data;
		if (texture == null || data == null)
		{
			yield break;
		}
		Texture tex = Resources.Load(TexturePathRoot + data.key_name) as Texture;
		texture.mainTexture = tex;
		texture.height = (int)size;
		if (tex != null && tex.height > 0)
		{
			texture.width = (int)(size * tex.width / tex.height);
		}
		yield break;
	}
}

/// <summary>
/// NPC 詳細のプロフィールページ
/// </summary>
internal class NPCListContentSubProfile : MenuContentSubBase
{
	[SerializeField]
	private NPCListContentCharacterSprite characterSprite;
	[SerializeField]
	private float mpCharacterBottomOffset = 0f;

	internal NpcData npcData { get; private set; }

	/// <summary>立ち絵の下端の位置 (画面下から)</summary>
	internal float MpCharacterBottomOffset
	{
		get { return mpCharacterBottomOffset; }
	}

	/// <summary>
	/// 表示する NPC を決めて立ち絵を出す
	/// </summary>
	internal IEnumerator RunSetNpc(NpcData data)
	{
		npcData = data;
		if (characterSprite != null)
		{
			characterSprite.Init(this);
			yield return StartCoroutine(characterSprite.Change());
		}
	}
}
