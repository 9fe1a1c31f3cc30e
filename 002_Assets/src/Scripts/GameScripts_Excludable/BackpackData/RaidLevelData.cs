/*
 * Holds one row of per-level raid values for a level group: experience, action points, use limits,
 * and three groups of sender and receiver point amounts. The row is filled from binary data or
 * from a column list. AfterSetup is empty, so the row has no derived state or validation.
 * RaidLevelDatabase finds rows by the pair of group_id and level. Serialize and
 * Deserialize(BinaryReader) must list the fields in the same order, since the binary format
 * carries no field names.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class RaidLevelData : DatabaseData
{
	internal int id;

	/// <summary>
	/// Together with level, this forms the lookup key of RaidLevelDatabase.GetFromGroupLv;
	/// GetMaxLvFromGroup scans all rows sharing one group_id.
	/// </summary>
	internal int group_id;

	internal int level;

	internal int raid_exp;

	internal int action_point;

	internal int rescue_action_point;

	internal int ability_used_time_max;

	/// <summary>
	/// Read from column 9 in Deserialize(List&lt;string&gt;), with column 8 skipped.
	/// </summary>
	internal int sight_used_time_max;

	// 良好度で使うもの.

	internal int base_sender_class_point;

	/// <summary>
	/// This group, starting at base_sender_class_point, and the friend and bond groups below each
	/// repeat one eight-field pattern: base, friend, team and lv_gap, each with a sender and a
	/// receiver value.
	/// </summary>
	internal int base_receiver_class_point;

	internal int friend_sender_class_point;

	internal int friend_receiver_class_point;

	internal int team_sender_class_point;

	internal int team_receiver_class_point;

	internal int lv_gap_sender_class_point;

	internal int lv_gap_receiver_class_point;

	// 友好度で使うもの.

	internal int base_sender_friend_point;

	internal int base_receiver_friend_point;

	internal int friend_sender_friend_point;

	internal int friend_receiver_friend_point;

	internal int team_sender_friend_point;

	internal int team_receiver_friend_point;

	internal int lv_gap_sender_friend_point;

	internal int lv_gap_receiver_friend_point;

	// 絆度で使うもの.

	internal int base_sender_bond_point;

	internal int base_receiver_bond_point;

	internal int friend_sender_bond_point;

	internal int friend_receiver_bond_point;

	internal int team_sender_bond_point;

	internal int team_receiver_bond_point;

	internal int lv_gap_sender_bond_point;

	internal int lv_gap_receiver_bond_point;

	/// <summary>
	/// Parameterless constructor used by RaidLevelDatabase.Create before the binary Deserialize
	/// fills the fields.
	/// </summary>
	internal RaidLevelData()
	{
	}

	/// <summary>
	/// Runtime serialization constructor; fields are filled by SerializeUtility.Constructor.
	/// </summary>
	private RaidLevelData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	// データのセットアップ
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Writes this class's 32 int fields at 4 bytes each, so a full record adds 128 bytes after
	/// whatever the base writes.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		writer.Write(id);
		writer.Write(group_id);
		writer.Write(level);
		writer.Write(raid_exp);
		writer.Write(action_point);
		writer.Write(rescue_action_point);
		writer.Write(ability_used_time_max);
		writer.Write(sight_used_time_max);
		// The point fields follow in class, friend, bond order, matching the reads that start at
		// base_sender_class_point.
		writer.Write(base_sender_class_point);
		writer.Write(base_receiver_class_point);
		writer.Write(friend_sender_class_point);
		writer.Write(friend_receiver_class_point);
		writer.Write(team_sender_class_point);
		writer.Write(team_receiver_class_point);
		writer.Write(lv_gap_sender_class_point);
		writer.Write(lv_gap_receiver_class_point);
		writer.Write(base_sender_friend_point);
		writer.Write(base_receiver_friend_point);
		writer.Write(friend_sender_friend_point);
		writer.Write(friend_receiver_friend_point);
		writer.Write(team_sender_friend_point);
		writer.Write(team_receiver_friend_point);
		writer.Write(lv_gap_sender_friend_point);
		writer.Write(lv_gap_receiver_friend_point);
		writer.Write(base_sender_bond_point);
		writer.Write(base_receiver_bond_point);
		writer.Write(friend_sender_bond_point);
		writer.Write(friend_receiver_bond_point);
		writer.Write(team_sender_bond_point);
		writer.Write(team_receiver_bond_point);
		writer.Write(lv_gap_sender_bond_point);
		writer.Write(lv_gap_receiver_bond_point);
	}

	/// <summary>
	/// Clears baseClassType only when it is RaidLevelData itself, letting a direct call fall
	/// through to the field reads and writes.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if ((null != baseClassType) && (baseClassType == typeof(RaidLevelData)))
		{
			// 自分で呼ばれているので破棄しておく(無くても正しく動作するとは思う)
			baseClassType = null;
		}
	}
	/// <summary>
	/// Reads the same 32 Int32 values in the order Serialize wrote them; adding or reordering a
	/// field in one method without the other shifts every later value.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		// When isDeclaredOnly is true the base part is not read, so the reader must already sit
		// past it.
		if (false == isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のデシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		id = reader.ReadInt32();
		group_id = reader.ReadInt32();
		level = reader.ReadInt32();
		raid_exp = reader.ReadInt32();
		action_point = reader.ReadInt32();
		rescue_action_point = reader.ReadInt32();
		ability_used_time_max = reader.ReadInt32();
		sight_used_time_max = reader.ReadInt32();
		base_sender_class_point = reader.ReadInt32();
		base_receiver_class_point = reader.ReadInt32();
		friend_sender_class_point = reader.ReadInt32();
		friend_receiver_class_point = reader.ReadInt32();
		team_sender_class_point = reader.ReadInt32();
		team_receiver_class_point = reader.ReadInt32();
		lv_gap_sender_class_point = reader.ReadInt32();
		lv_gap_receiver_class_point = reader.ReadInt32();
		base_sender_friend_point = reader.ReadInt32();
		base_receiver_friend_point = reader.ReadInt32();
		friend_sender_friend_point = reader.ReadInt32();
		friend_receiver_friend_point = reader.ReadInt32();
		team_sender_friend_point = reader.ReadInt32();
		team_receiver_friend_point = reader.ReadInt32();
		lv_gap_sender_friend_point = reader.ReadInt32();
		lv_gap_receiver_friend_point = reader.ReadInt32();
		base_sender_bond_point = reader.ReadInt32();
		base_receiver_bond_point = reader.ReadInt32();
		friend_sender_bond_point = reader.ReadInt32();
		friend_receiver_bond_point = reader.ReadInt32();
		team_sender_bond_point = reader.ReadInt32();
		team_receiver_bond_point = reader.ReadInt32();
		lv_gap_sender_bond_point = reader.ReadInt32();
		lv_gap_receiver_bond_point = reader.ReadInt32();
	}

	/// <summary>
	/// Column positions skip 8, 10 and 11: sight_used_time_max comes from 9 and
	/// base_sender_class_point from 12.
	/// </summary>
	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref group_id, "group_id", 2);
		tryParse(columns, ref level, "level", 3);
		tryParse(columns, ref raid_exp, "raid_exp", 4);
		tryParse(columns, ref action_point, "action_point", 5);
		tryParse(columns, ref rescue_action_point, "rescue_action_point", 6);
		tryParse(columns, ref ability_used_time_max, "ability_used_time_max", 7);
		tryParse(columns, ref sight_used_time_max, "sight_used_time_max", 9);
		// From here the 24 point fields take positions 12 to 35 in declaration order, one each.
		tryParse(columns, ref base_sender_class_point, "base_sender_class_point", 12);
		tryParse(columns, ref base_receiver_class_point, "base_receiver_class_point", 13);
		tryParse(columns, ref friend_sender_class_point, "friend_sender_class_point", 14);
		tryParse(columns, ref friend_receiver_class_point, "friend_receiver_class_point", 15);
		tryParse(columns, ref team_sender_class_point, "team_sender_class_point", 16);
		tryParse(columns, ref team_receiver_class_point, "team_receiver_class_point", 17);
		tryParse(columns, ref lv_gap_sender_class_point, "lv_gap_sender_class_point", 18);
		tryParse(columns, ref lv_gap_receiver_class_point, "lv_gap_receiver_class_point", 19);
		tryParse(columns, ref base_sender_friend_point, "base_sender_friend_point", 20);
		tryParse(columns, ref base_receiver_friend_point, "base_receiver_friend_point", 21);
		tryParse(columns, ref friend_sender_friend_point, "friend_sender_friend_point", 22);
		tryParse(columns, ref friend_receiver_friend_point, "friend_receiver_friend_point", 23);
		tryParse(columns, ref team_sender_friend_point, "team_sender_friend_point", 24);
		tryParse(columns, ref team_receiver_friend_point, "team_receiver_friend_point", 25);
		tryParse(columns, ref lv_gap_sender_friend_point, "lv_gap_sender_friend_point", 26);
		tryParse(columns, ref lv_gap_receiver_friend_point, "lv_gap_receiver_friend_point", 27);
		tryParse(columns, ref base_sender_bond_point, "base_sender_bond_point", 28);
		tryParse(columns, ref base_receiver_bond_point, "base_receiver_bond_point", 29);
		tryParse(columns, ref friend_sender_bond_point, "friend_sender_bond_point", 30);
		tryParse(columns, ref friend_receiver_bond_point, "friend_receiver_bond_point", 31);
		tryParse(columns, ref team_sender_bond_point, "team_sender_bond_point", 32);
		tryParse(columns, ref team_receiver_bond_point, "team_receiver_bond_point", 33);
		tryParse(columns, ref lv_gap_sender_bond_point, "lv_gap_sender_bond_point", 34);
		tryParse(columns, ref lv_gap_receiver_bond_point, "lv_gap_receiver_bond_point", 35);
	}
}
