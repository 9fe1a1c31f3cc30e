// Written from its subclasses (NPCListContentCharacterSprite, GachaContentCharacterMpSprite): the moving portrait
// of an NPC in a menu; Change shows the given NPC at the given height (its face made by MotionPortraitAccessor).
using System.Collections;
using UnityEngine;

internal class NPCListContentCharacterSpriteBase : MonoBehaviour
{
	[SerializeField]
	UIRootEx mUIRoot = null;

	[SerializeField]
	UITexture mTexture = null;

	protected UIRootEx uiRoot { get { return mUIRoot; } }

	/// <summary>表示中の NPC.</summary>
	internal NpcData npcData { get; private set; }

	/// <summary>表示中の顔のキー (無ければ空).</summary>
	internal string faceKey { get; private set; }

	internal void Init()
	{
		npcData = null;
		faceKey = string.Empty;
		if (mTexture != null)
		{
			mTexture.alpha = 0f;
		}
	}

	/// <summary>NPC を表示する (高さ size).</summary>
	internal IEnumerator Change(NpcData data, float size)
	{
		npcData = data;
		faceKey = (data == null) ? string.Empty : MotionPortraitAccessor.CreateFace(data.key_name);
		yield return null;
		MotionPortraitAccessor.ActivateFace(faceKey);
		if (mTexture != null)
		{
			mTexture.height = Mathf.RoundToInt(size);
			mTexture.width = Mathf.RoundToInt(size);
			mTexture.alpha = (data == null) ? 0f : 1f;
		}
	}
}
