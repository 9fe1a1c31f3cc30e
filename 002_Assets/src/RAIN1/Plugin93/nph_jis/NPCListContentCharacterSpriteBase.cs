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

	internal void SetVisible(bool visible)
	{
		if (mTexture != null)
		{
			mTexture.alpha = visible ? 1f : 0f;
		}
	}

	/// <summary>顔のアニメーションを再生する.</summary>
	internal bool PlayAnimation(int animID, bool isLoop)
	{
		MotionPortraitAccessor.ActivateFace(faceKey);
		return MotionPortraitAccessor.PlayAnimeFile(animID, 0, isLoop);
	}

	/// <summary>片付ける (顔を捨てる).</summary>
	internal void OnReturn()
	{
		if (!string.IsNullOrEmpty(faceKey))
		{
			MotionPortraitAccessor.ActivateFace(faceKey);
			MotionPortraitAccessor.ReleaseFace();
		}
		Init();
	}
}
