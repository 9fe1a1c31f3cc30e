using UnityEngine;

internal sealed class NPCListContentSubProfile : MonoBehaviour
{
	[SerializeField]
	float mMpCharacterBottomOffset = 0f;

	/// <summary>表示している NPC.</summary>
	internal NpcData npcData { get; set; }

	/// <summary>立ち絵の下端の余白.</summary>
	internal float MpCharacterBottomOffset { get { return mMpCharacterBottomOffset; } }
}
