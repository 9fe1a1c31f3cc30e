/*
 * Bundles the character-appearance choices (sex, name, voice, skin and hair colour, face and hair
 * items) with a method id; Create copies them from a CharMakeData.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class CharChangeData : DataBasis
{
	internal int method_id;

	internal int skin_color_id;

	internal int hair_color_id;

	internal int face_item_id;

	internal int hair_item_id;

	/// <summary>
	/// These defaults apply only when the object is built without Create.
	/// </summary>
	internal Sex sex = Sex.Man;

	internal string char_name = string.Empty;

	internal int voice = 1;

	public CharChangeData()
	{
	}

	internal static CharChangeData Create(CharMakeData charMakeData, int methodid)
	{
		return new CharChangeData
		{
			method_id = methodid,
			sex = charMakeData.sex,
			char_name = charMakeData.char_name,
			voice = charMakeData.voice,
			skin_color_id = charMakeData.skin_color_id,
			hair_color_id = charMakeData.hair_color_id,
			face_item_id = charMakeData.face_item_id,
			hair_item_id = charMakeData.hair_item_id
		};
	}
}
