/*
 * Defines one invite reward tier, validated in AfterSetup. The type must be BeInvited or Conduct,
 * and a Conduct entry must name an invite count from 1 up to the MAX_INVITE_NUM game constant. The
 * binary methods write and read id, invite_num, the type as an int, then the two localized
 * strings, in one fixed order.
 */
using System;

[Serializable]
internal sealed class InviteData : DatabaseData
{
	// 各フィールドはこっちに作るだけで解析してくれます.
	// 同名のものがなければエラーが出ます.

	internal int id;
	internal int invite_num;	// 招待人数
	internal InviteType invite_type;

	[LocalizationField]
	internal string name;

	[LocalizationField]
	internal string description;

	internal InviteData() { }
	private InviteData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// The empty branches let the two known types through; any other value, such as an unmapped
		// int from a column, throws.
		if (this.invite_type == InviteType.BeInvited) { }
		else if (this.invite_type == InviteType.Conduct) { }
		else { throw new Exception("招待種類の指定が異常です. invite_type=[" + this.invite_type + "]"); }

		if (this.invite_type == InviteType.Conduct)
		{
			if (this.invite_num <= 0) { throw new Exception("招待人数0人以下は指定できません. invite_num=[" + this.invite_num + "]"); }

			// Read from GameConstantDatabase on every call, so that table must be set up before
			// invites. For example, with a limit of 5, invite_num 5 passes and 6 throws. BeInvited
			// rows skip both count checks.
			var maxInvite = Database<GameConstantDatabase, GameConstantData>.Get("MAX_INVITE_NUM").IntValue;
			if (this.invite_num > maxInvite) { throw new Exception("招待人数" + maxInvite + "人を超える指定はできません. invite_num=[" + this.invite_num + "]"); }
		}
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		writer.Write(this.id);
		writer.Write(this.invite_num);
		// The enum is converted to a boxed int and written as Int32, matching the ReadInt32 cast
		// in Deserialize.
		writer.Write((int)Convert.ChangeType(this.invite_type, typeof(int)));
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.description);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(InviteData) == baseClassType) { baseClassType = null; }
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		this.id = reader.ReadInt32();
		this.invite_num = reader.ReadInt32();
		this.invite_type = (InviteType)reader.ReadInt32();
		this.name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		int tempInt32 = 0;
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.invite_num, "invite_num", 2);
		this.tryParse(columns, ref tempInt32, "tempInt32", 3);
		// The int column is cast straight to InviteType with no range check here; AfterSetup
		// rejects anything other than the two known types.
		this.invite_type = (InviteType)tempInt32;
		this.tryParse(columns, ref this.name, "name", -1, new int[] { -1, 4, 5 });
		this.tryParse(columns, ref this.description, "description", -1, new int[] { -1, 6, 7 });
	}
}
