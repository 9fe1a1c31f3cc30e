// NPCListContentCharacterSpriteBase and NPCListContentSubProfile (missing from the first commit, written from their
// callers NPCListContentCharacterSprite, GachaContentCharacterMpSprite and GachaContentGetBondsAbilityItem): the NPC's standing picture, loaded by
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

	/// <summary>表示の切り替え</summary>
	internal void SetVisible(bool visible)
	{
		if (texture != null)
		{
			texture.gameObject.SetActive(visible);
		}
	}

	/// <summary>いま流しているアニメーション (立ち絵は一枚絵なので番号を覚えるだけ)</summary>
	internal int AnimationId { get; private set; }
	internal bool IsAnimationLoop { get; private set; }

	internal void PlayAnimation(int animationId, bool isLoop)
	{
		AnimationId = animationId;
		IsAnimationLoop = isLoop;
	}

	/// <summary>画像を手放す</summary>
	internal void OnReturn()
	{
		if (texture != null)
		{
			texture.mainTexture = null;
		}
		NpcData = null;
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
