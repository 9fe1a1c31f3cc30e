/*
 * Gacha character sprite built on the NPC list sprite base, with an NPC-and-message Setup hook.
 */
using UnityEngine;
using System;

[Serializable]
internal sealed class GachaContentCharacterMpSprite : NPCListContentCharacterSpriteBase
{
	public GachaContentCharacterMpSprite()
		: base()
	{
	}

	internal void Setup( int npcId, string messageText )
	{
	}
}
