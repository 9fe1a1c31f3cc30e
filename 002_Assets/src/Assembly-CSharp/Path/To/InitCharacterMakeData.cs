/*
 * Holds one row of starting character-creation settings: an id, a sex, indices for face, hair
 * style, hair colour and skin, a voice number and a starting weapon category. A row is filled from
 * a column list or a binary stream, and can be written back to a stream in the same field order.
 * AfterSetup then checks the loaded row and throws if the sex is not Man or Woman, or if the
 * weapon is not Sword, Spear or MagicalGun.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;


[Serializable]
internal sealed class InitCharacterMakeData : DatabaseData
{
	internal int id;

	
	internal Sex sex;

	
	internal int face;

	
	internal int hair_style;

	
	internal int hair_color;

	
	internal int skin;

	
	internal int voice;

	
	internal WeaponCategory weapon;

	internal InitCharacterMakeData()
	{
	}

	/// <summary>
	/// The runtime serializer calls this constructor signature when it rebuilds the object, and all
	/// of the work is passed to SerializeUtility.Constructor.
	/// </summary>
	private InitCharacterMakeData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	
	public override void AfterSetup()
	{
		// Only Man and Woman pass. The exception text carries the row id and the bad value so the
		// failing row can be found in the table.
		if (this.sex != Sex.Man && this.sex != Sex.Woman)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid sex  id=",
				this.id,
				" sex=[",
				this.sex,
				"]"
			}));
		}
		int count = InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, this.sex).Count;
		if (this.face < 0 && count < this.face)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid face  id=",
				this.id,
				" face=[",
				this.face,
				"]"
			}));
		}
		count = InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, this.sex).Count;
		if (this.hair_style < 0 && count < this.hair_style)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid hair_style  id=",
				this.id,
				" hair_style=[",
				this.hair_style,
				"]"
			}));
		}
		count = InitFigureItemDatabase.MakeList(FigureItemCategory.HairColor, this.sex).Count;
		if (this.hair_color < 0 && count < this.hair_color)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid hair_color  id=",
				this.id,
				" hair_color=[",
				this.hair_color,
				"]"
			}));
		}
		count = InitFigureItemDatabase.MakeList(FigureItemCategory.SkinColor, this.sex).Count;
		if (this.skin < 0 && count < this.skin)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid skin  id=",
				this.id,
				" skin=[",
				this.skin,
				"]"
			}));
		}
		if (this.voice < 1 && 3 < this.voice)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid voice  id=",
				this.id,
				" voice=[",
				this.voice,
				"]"
			}));
		}
		// Any other category throws, including an int from a stream that matches no named enum
		// value.
		if (this.weapon != WeaponCategory.Sword && this.weapon != WeaponCategory.Spear && this.weapon != WeaponCategory.MagicalGun)
		{
			throw new Exception(string.Concat(new object[]
			{
				"invalid weapon  id=",
				this.id,
				" weapon=[",
				this.weapon,
				"]"
			}));
		}
	}

	
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// If the caller's stop type is this class, it is cleared so that this class's own fields
		// get written. Any other non-null type means the caller wants only the fields up to that
		// type, so the method returns after the base write.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// The write order must match Deserialize(BinaryReader) exactly. Both enums go out as
		// 32-bit ints, so reordering fields or changing a field's type breaks existing streams.
		writer.Write(this.id);
		writer.Write((int)Convert.ChangeType(this.sex, typeof(int)));
		writer.Write(this.face);
		writer.Write(this.hair_style);
		writer.Write(this.hair_color);
		writer.Write(this.skin);
		writer.Write(this.voice);
		writer.Write((int)Convert.ChangeType(this.weapon, typeof(int)));
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(InitCharacterMakeData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// The fields are read back in the order Serialize wrote them. Sex and weapon are rebuilt
		// by casting the stored int to the enum.
		this.id = reader.ReadInt32();
		this.sex = (Sex)reader.ReadInt32();
		this.face = reader.ReadInt32();
		this.hair_style = reader.ReadInt32();
		this.hair_color = reader.ReadInt32();
		this.skin = reader.ReadInt32();
		this.voice = reader.ReadInt32();
		this.weapon = (WeaponCategory)reader.ReadInt32();
	}

	
	internal override void Deserialize(List<string> columns)
	{
		// num is a scratch int shared by the two enum columns: it is parsed as an int and then
		// cast. The fields take columns 1 to 8 in declaration order.
		int num = 0;
		base.tryParse<int>(columns, ref this.id, "id", 1, null);
		base.tryParse<int>(columns, ref num, "tempInt32", 2, null);
		this.sex = (Sex)num;
		base.tryParse<int>(columns, ref this.face, "face", 3, null);
		base.tryParse<int>(columns, ref this.hair_style, "hair_style", 4, null);
		base.tryParse<int>(columns, ref this.hair_color, "hair_color", 5, null);
		base.tryParse<int>(columns, ref this.skin, "skin", 6, null);
		base.tryParse<int>(columns, ref this.voice, "voice", 7, null);
		base.tryParse<int>(columns, ref num, "tempInt32", 8, null);
		this.weapon = (WeaponCategory)num;
	}
}
