// Written from its caller (NPCListContentCharacterSprite): the profile page of the NPC list; the NPC it shows and
// how far above the screen's bottom the NPC's portrait stands.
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
