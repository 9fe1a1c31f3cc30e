/*
 * Holds one row of raid enemy parameter table data and moves it between three forms: a list of
 * text columns, a binary stream, and the .NET serialization constructor path. The text path fills
 * each field from a named column with a numbered position from 1 to 210. The binary Serialize and
 * Deserialize methods write and read the same 210 values in the same fixed order, after
 * DatabaseData has handled its own part. Strings pass through a pair of helpers that swap null for
 * a SerializeUtility sentinel on the way out and swap it back on the way in. The writer, the
 * binary reader and the column parser must stay in lockstep, because adding, removing or
 * reordering a field in one of them without the others shifts every value after it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The attribute marks the record for runtime serialization, which pairs with the private
/// SerializationInfo constructor below. The fields fall into runs: 55 leading ints and floats, five
/// ability blocks of 2 ints plus 15 strings, 33 common and chant strings, one int, 30 final
/// strings, and 8 closing ints. That is 72 fixed-size values and 138 strings, 210 columns in all.
/// </summary>
[global::System.Serializable]
internal sealed class RaidEnemyParamerterData : DatabaseData
{
	/// <summary>
	/// This is the first of the record's own values. In the binary form it is a 4-byte int placed
	/// straight after whatever the base class writes. In the column form it is parsed from "id" at
	/// position 1.
	/// </summary>
	internal int id;

	/// <summary>
	/// Starts the close camera group of five floats in the order position x, y, z, then rotate x,
	/// y. There is no rotate z. The middle and far groups repeat this exact shape, so the three
	/// groups fill columns 2–6, 7–11 and 12–16.
	/// </summary>
	internal float close_camera_position_x;

	internal float close_camera_position_y;

	internal float close_camera_position_z;

	internal float close_camera_rotate_x;

	internal float close_camera_rotate_y;

	/// <summary>
	/// The middle camera group has the same five-float shape as the close group and occupies
	/// columns 7–11. It is written and read directly after close_camera_rotate_y.
	/// </summary>
	internal float middle_camera_position_x;

	internal float middle_camera_position_y;

	internal float middle_camera_position_z;

	internal float middle_camera_rotate_x;

	internal float middle_camera_rotate_y;

	/// <summary>
	/// The far camera group is the last of the three five-float groups and takes columns 12–16. The
	/// binary writer and reader reach it after ten camera floats, which is 40 bytes past id.
	/// </summary>
	internal float far_camera_position_x;

	internal float far_camera_position_y;

	internal float far_camera_position_z;

	internal float far_camera_rotate_x;

	internal float far_camera_rotate_y;

	/// <summary>
	/// A float at column 17 that follows all three camera groups. The neighbouring exception_camera
	/// is an int even though it sits among floats, so the reader must switch from ReadSingle to
	/// ReadInt32 for that one slot and back again for add_position_z.
	/// </summary>
	internal float target_field_of_view;

	/// <summary>
	/// Column 18. It is the only int between the camera floats and add_position_z, so it is written
	/// with the int overload of BinaryWriter.Write and read with ReadInt32.
	/// </summary>
	internal int exception_camera;

	/// <summary>
	/// The last float in the record, at column 19. Every field declared after it is either an int
	/// or a string, so from here on ReadSingle no longer appears in the binary reader.
	/// </summary>
	internal float add_position_z;

	/// <summary>
	/// Opens a run of three ints, time, hp and condition, at columns 20–22. They sit between the
	/// camera block and the attack groups.
	/// </summary>
	internal int ai_change_time;

	internal int ai_change_hp;

	internal int ai_change_condition;

	/// <summary>
	/// The first attack slots form a group of 11 ints at columns 23–33. Slot 1 has only type and
	/// preference, while slots 2–4 each add a continue value, so the count is 2 + 3 × 3 = 11. The
	/// second attack group repeats the same shape.
	/// </summary>
	internal int first_attack_1_type;

	internal int first_attack_1_preference;

	internal int first_attack_2_type;

	internal int first_attack_2_preference;

	/// <summary>
	/// Within slots 2–4 the order is always type, preference, continue. For slot 2 that gives
	/// columns 25, 26 and 27, and the binary methods follow the same order.
	/// </summary>
	internal int first_attack_2_continue;

	internal int first_attack_3_type;

	internal int first_attack_3_preference;

	internal int first_attack_3_continue;

	internal int first_attack_4_type;

	internal int first_attack_4_preference;

	internal int first_attack_4_continue;

	/// <summary>
	/// The second attack group mirrors the first: slot 1 without continue, then slots 2–4 with it.
	/// That makes 11 ints at columns 34–44.
	/// </summary>
	internal int second_attack_1_type;

	internal int second_attack_1_preference;

	internal int second_attack_2_type;

	internal int second_attack_2_preference;

	internal int second_attack_2_continue;

	internal int second_attack_3_type;

	internal int second_attack_3_preference;

	internal int second_attack_3_continue;

	internal int second_attack_4_type;

	internal int second_attack_4_preference;

	internal int second_attack_4_continue;

	/// <summary>
	/// Five ints for the final ability, in the order no, time, hp, condition, preference, at
	/// columns 45–49.
	/// </summary>
	internal int final_ability_no;

	internal int final_ability_time;

	internal int final_ability_hp;

	internal int final_ability_condition;

	internal int final_ability_preference;

	/// <summary>
	/// Two no/preference pairs for the other abilities at columns 50–53. Here the index is a suffix
	/// (_1, _2), unlike the ability_N_ fields, and the names are parsed exactly as written.
	/// </summary>
	internal int other_ability_no_1;

	internal int other_ability_preference_1;

	internal int other_ability_no_2;

	internal int other_ability_preference_2;

	/// <summary>
	/// Opens the first of five 17-column ability blocks, each made of no, type and 15 strings. The
	/// column of ability_k_no is 54 + 17 × (k − 1). For k = 3 that gives 88, and ability_3_e_low
	/// then lands on 88 + 16 = 104.
	/// </summary>
	internal int ability_1_no;

	/// <summary>
	/// Column 55, which is the last of the 55 fixed-size values that lead the record. At 4 bytes
	/// each, the binary form has 220 bytes of this record's data before its first string.
	/// </summary>
	internal int ability_1_type;

	/// <summary>
	/// Starts 15 strings laid out as letters a–e, each with high, normal and low in that order, at
	/// columns 56–70. In the binary form a null here is written as the SerializeUtility sentinel
	/// and read back as null.
	/// </summary>
	internal string ability_1_a_high;

	internal string ability_1_a_normal;

	internal string ability_1_a_low;

	internal string ability_1_b_high;

	internal string ability_1_b_normal;

	internal string ability_1_b_low;

	internal string ability_1_c_high;

	internal string ability_1_c_normal;

	internal string ability_1_c_low;

	internal string ability_1_d_high;

	internal string ability_1_d_normal;

	internal string ability_1_d_low;

	internal string ability_1_e_high;

	internal string ability_1_e_normal;

	internal string ability_1_e_low;

	/// <summary>
	/// Block 2 repeats block 1's layout at columns 71–87. Its two ints sit between the string runs
	/// of blocks 1 and 2, so the binary reader alternates ReadInt32 and readStringWithNull at these
	/// boundaries.
	/// </summary>
	internal int ability_2_no;

	internal int ability_2_type;

	internal string ability_2_a_high;

	internal string ability_2_a_normal;

	internal string ability_2_a_low;

	internal string ability_2_b_high;

	internal string ability_2_b_normal;

	internal string ability_2_b_low;

	internal string ability_2_c_high;

	internal string ability_2_c_normal;

	internal string ability_2_c_low;

	internal string ability_2_d_high;

	internal string ability_2_d_normal;

	internal string ability_2_d_low;

	internal string ability_2_e_high;

	internal string ability_2_e_normal;

	internal string ability_2_e_low;

	/// <summary>
	/// Block 3, at columns 88–104.
	/// </summary>
	internal int ability_3_no;

	internal int ability_3_type;

	internal string ability_3_a_high;

	internal string ability_3_a_normal;

	internal string ability_3_a_low;

	internal string ability_3_b_high;

	internal string ability_3_b_normal;

	internal string ability_3_b_low;

	internal string ability_3_c_high;

	internal string ability_3_c_normal;

	internal string ability_3_c_low;

	internal string ability_3_d_high;

	internal string ability_3_d_normal;

	internal string ability_3_d_low;

	internal string ability_3_e_high;

	internal string ability_3_e_normal;

	internal string ability_3_e_low;

	/// <summary>
	/// Block 4, at columns 105–121.
	/// </summary>
	internal int ability_4_no;

	internal int ability_4_type;

	internal string ability_4_a_high;

	internal string ability_4_a_normal;

	internal string ability_4_a_low;

	internal string ability_4_b_high;

	internal string ability_4_b_normal;

	internal string ability_4_b_low;

	internal string ability_4_c_high;

	internal string ability_4_c_normal;

	internal string ability_4_c_low;

	internal string ability_4_d_high;

	internal string ability_4_d_normal;

	internal string ability_4_d_low;

	internal string ability_4_e_high;

	internal string ability_4_e_normal;

	internal string ability_4_e_low;

	/// <summary>
	/// Block 5, at columns 122–138. Its e_low string is the last field of the five ability blocks.
	/// </summary>
	internal int ability_5_no;

	internal int ability_5_type;

	internal string ability_5_a_high;

	internal string ability_5_a_normal;

	internal string ability_5_a_low;

	internal string ability_5_b_high;

	internal string ability_5_b_normal;

	internal string ability_5_b_low;

	internal string ability_5_c_high;

	internal string ability_5_c_normal;

	internal string ability_5_c_low;

	internal string ability_5_d_high;

	internal string ability_5_d_normal;

	internal string ability_5_d_low;

	internal string ability_5_e_high;

	internal string ability_5_e_normal;

	internal string ability_5_e_low;

	/// <summary>
	/// Ten high/normal/low string triples with no int header, unlike the ability blocks. The column
	/// of common_k_high is 139 + 3 × (k − 1). For k = 10 that gives 166, so common_10_low is at
	/// 168.
	/// </summary>
	internal string common_1_high;

	internal string common_1_normal;

	internal string common_1_low;

	internal string common_2_high;

	internal string common_2_normal;

	internal string common_2_low;

	internal string common_3_high;

	internal string common_3_normal;

	internal string common_3_low;

	internal string common_4_high;

	internal string common_4_normal;

	internal string common_4_low;

	internal string common_5_high;

	internal string common_5_normal;

	internal string common_5_low;

	internal string common_6_high;

	internal string common_6_normal;

	internal string common_6_low;

	internal string common_7_high;

	internal string common_7_normal;

	internal string common_7_low;

	internal string common_8_high;

	internal string common_8_normal;

	internal string common_8_low;

	internal string common_9_high;

	internal string common_9_normal;

	internal string common_9_low;

	internal string common_10_high;

	internal string common_10_normal;

	internal string common_10_low;

	/// <summary>
	/// A single high/normal/low triple at columns 169–171. It directly follows common_10_low with
	/// no int between them.
	/// </summary>
	internal string chant_high;

	internal string chant_normal;

	internal string chant_low;

	/// <summary>
	/// A lone int at column 172 between two string runs. The binary reader must switch from
	/// readStringWithNull to ReadInt32 for exactly this slot.
	/// </summary>
	internal int final_type;

	/// <summary>
	/// Ten more high/normal/low triples. The column of final_k_high is 173 + 3 × (k − 1), so
	/// final_10_high is 200 and final_10_low is 202.
	/// </summary>
	internal string final_1_high;

	internal string final_1_normal;

	internal string final_1_low;

	internal string final_2_high;

	internal string final_2_normal;

	internal string final_2_low;

	internal string final_3_high;

	internal string final_3_normal;

	internal string final_3_low;

	internal string final_4_high;

	internal string final_4_normal;

	internal string final_4_low;

	internal string final_5_high;

	internal string final_5_normal;

	internal string final_5_low;

	internal string final_6_high;

	internal string final_6_normal;

	internal string final_6_low;

	internal string final_7_high;

	internal string final_7_normal;

	internal string final_7_low;

	internal string final_8_high;

	internal string final_8_normal;

	internal string final_8_low;

	internal string final_9_high;

	internal string final_9_normal;

	internal string final_9_low;

	internal string final_10_high;

	internal string final_10_normal;

	internal string final_10_low;

	/// <summary>
	/// Eight ints close the record at columns 203–210, in the order final, other 1, other 2, then
	/// abilities 1–5. Their names use ability1 rather than ability_1 and are matched as written.
	/// </summary>
	internal int final_ability_name_disp;

	internal int other_ability1_name_disp;

	internal int other_ability2_name_disp;

	internal int ability1_name_disp;

	internal int ability2_name_disp;

	internal int ability3_name_disp;

	internal int ability4_name_disp;

	internal int ability5_name_disp;

	/// <summary>
	/// Leaves every field at its default, with numbers at 0 and strings null, until one of the
	/// Deserialize methods or the serialization constructor fills it.
	/// </summary>
	internal RaidEnemyParamerterData()
	{
	}

	/// <summary>
	/// Has the constructor signature that .NET's ISerializable deserialization looks for. It is
	/// private, so only that runtime path and this class can use it.
	/// </summary>
	private RaidEnemyParamerterData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
	{
		// All field values on this path come from SerializeUtility.Constructor. The constructor
		// sets nothing itself before or after the call.
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// An empty override: no derived state is built after setup, and the base implementation is not
	/// invoked from here.
	/// </summary>
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Writes the base part first (unless isDeclaredOnly), then the 210 own values in declaration
	/// order. The baseClassType argument names a type at which output stops. If it names an
	/// ancestor, this class's values are omitted. If it is null or this class, they are written.
	/// </summary>
	internal override void Serialize(global::System.IO.BinaryWriter writer, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
	{
		// Turns "stop at this class" into "no stop", so this class still writes its own fields.
		// Trace: Serialize(w, false, typeof(RaidEnemyParamerterData)) sets baseClassType to null,
		// calls base.Serialize(w, false, null), and then writes all 210 values.
		RaidEnemyParamerterData.checkBaseClassType(ref baseClassType);
		// With isDeclaredOnly true, the base part is skipped, and the output holds only the values
		// declared in this class.
		if (!isDeclaredOnly)
		{
			// Writing the base part first puts its bytes ahead of this class's bytes. Deserialize
			// calls base.Deserialize at the same point so that the reader stays aligned.
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// A type that is still non-null here was not this class, so the caller asked to stop at an
		// ancestor. For example, Serialize(w, false, typeof(DatabaseData)) passes that type on to
		// the base and then returns before writing anything below.
		if (baseClassType != null)
		{
			return;
		}
		// Begins the 55 leading fixed-size values. Each BinaryWriter.Write call for an int or a
		// float emits exactly 4 little-endian bytes, so this run always takes 220 bytes.
		writer.Write(this.id);
		// Floats are written as 4-byte IEEE single-precision values. The reader must use
		// ReadSingle at this position to get the same bits back.
		writer.Write(this.close_camera_position_x);
		writer.Write(this.close_camera_position_y);
		writer.Write(this.close_camera_position_z);
		writer.Write(this.close_camera_rotate_x);
		writer.Write(this.close_camera_rotate_y);
		writer.Write(this.middle_camera_position_x);
		writer.Write(this.middle_camera_position_y);
		writer.Write(this.middle_camera_position_z);
		writer.Write(this.middle_camera_rotate_x);
		writer.Write(this.middle_camera_rotate_y);
		writer.Write(this.far_camera_position_x);
		writer.Write(this.far_camera_position_y);
		writer.Write(this.far_camera_position_z);
		writer.Write(this.far_camera_rotate_x);
		writer.Write(this.far_camera_rotate_y);
		writer.Write(this.target_field_of_view);
		// An int amid floats. The matching read is ReadInt32, and using ReadSingle there would not
		// shift later positions but would give a meaningless value.
		writer.Write(this.exception_camera);
		writer.Write(this.add_position_z);
		writer.Write(this.ai_change_time);
		writer.Write(this.ai_change_hp);
		writer.Write(this.ai_change_condition);
		writer.Write(this.first_attack_1_type);
		writer.Write(this.first_attack_1_preference);
		writer.Write(this.first_attack_2_type);
		writer.Write(this.first_attack_2_preference);
		writer.Write(this.first_attack_2_continue);
		writer.Write(this.first_attack_3_type);
		writer.Write(this.first_attack_3_preference);
		writer.Write(this.first_attack_3_continue);
		writer.Write(this.first_attack_4_type);
		writer.Write(this.first_attack_4_preference);
		writer.Write(this.first_attack_4_continue);
		writer.Write(this.second_attack_1_type);
		writer.Write(this.second_attack_1_preference);
		writer.Write(this.second_attack_2_type);
		writer.Write(this.second_attack_2_preference);
		writer.Write(this.second_attack_2_continue);
		writer.Write(this.second_attack_3_type);
		writer.Write(this.second_attack_3_preference);
		writer.Write(this.second_attack_3_continue);
		writer.Write(this.second_attack_4_type);
		writer.Write(this.second_attack_4_preference);
		writer.Write(this.second_attack_4_continue);
		writer.Write(this.final_ability_no);
		writer.Write(this.final_ability_time);
		writer.Write(this.final_ability_hp);
		writer.Write(this.final_ability_condition);
		writer.Write(this.final_ability_preference);
		writer.Write(this.other_ability_no_1);
		writer.Write(this.other_ability_preference_1);
		writer.Write(this.other_ability_no_2);
		writer.Write(this.other_ability_preference_2);
		writer.Write(this.ability_1_no);
		writer.Write(this.ability_1_type);
		// The first string. BinaryWriter.Write(string) emits a 7-bit encoded length followed by
		// the UTF-8 bytes, so "abc" takes 1 + 3 = 4 bytes. Because the lengths vary, every later
		// field's byte offset depends on the string contents.
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_a_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_a_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_a_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_b_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_b_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_b_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_c_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_c_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_c_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_d_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_d_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_d_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_e_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_e_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_1_e_low);
		// Each ability block writes its two ints, then its 15 strings. This layout repeats
		// unchanged for blocks 3, 4 and 5 below.
		writer.Write(this.ability_2_no);
		writer.Write(this.ability_2_type);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_a_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_a_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_a_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_b_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_b_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_b_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_c_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_c_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_c_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_d_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_d_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_d_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_e_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_e_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_2_e_low);
		writer.Write(this.ability_3_no);
		writer.Write(this.ability_3_type);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_a_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_a_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_a_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_b_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_b_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_b_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_c_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_c_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_c_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_d_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_d_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_d_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_e_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_e_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_3_e_low);
		writer.Write(this.ability_4_no);
		writer.Write(this.ability_4_type);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_a_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_a_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_a_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_b_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_b_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_b_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_c_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_c_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_c_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_d_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_d_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_d_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_e_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_e_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_4_e_low);
		writer.Write(this.ability_5_no);
		writer.Write(this.ability_5_type);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_a_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_a_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_a_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_b_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_b_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_b_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_c_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_c_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_c_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_d_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_d_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_d_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_e_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_e_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.ability_5_e_low);
		// The common triples have no leading int, so the string run continues straight on from
		// ability_5_e_low.
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_1_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_1_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_1_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_2_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_2_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_2_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_3_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_3_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_3_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_4_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_4_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_4_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_5_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_5_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_5_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_6_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_6_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_6_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_7_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_7_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_7_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_8_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_8_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_8_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_9_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_9_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_9_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_10_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_10_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.common_10_low);
		// The chant triple comes next, still in the same string run.
		RaidEnemyParamerterData.writeStringWithNull(writer, this.chant_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.chant_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.chant_low);
		// The only int between the chant triple and the final triples. It is the sole break in a
		// run of 63 strings.
		writer.Write(this.final_type);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_1_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_1_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_1_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_2_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_2_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_2_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_3_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_3_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_3_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_4_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_4_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_4_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_5_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_5_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_5_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_6_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_6_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_6_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_7_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_7_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_7_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_8_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_8_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_8_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_9_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_9_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_9_low);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_10_high);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_10_normal);
		RaidEnemyParamerterData.writeStringWithNull(writer, this.final_10_low);
		// The eight closing ints. Across the whole record, 72 values are fixed at 4 bytes (288
		// bytes) and 138 are length-prefixed strings.
		writer.Write(this.final_ability_name_disp);
		writer.Write(this.other_ability1_name_disp);
		writer.Write(this.other_ability2_name_disp);
		writer.Write(this.ability1_name_disp);
		writer.Write(this.ability2_name_disp);
		writer.Write(this.ability3_name_disp);
		writer.Write(this.ability4_name_disp);
		writer.Write(this.ability5_name_disp);
	}

	/// <summary>
	/// Compares by exact Type equality. Only this class's own Type is cleared, and any ancestor
	/// type passes through unchanged. The class is sealed, so no derived type can reach this
	/// method.
	/// </summary>
	private static void checkBaseClassType(ref global::System.Type baseClassType)
	{
		// The null test comes first, so a null argument is left null without comparison.
		if (baseClassType != null && typeof(RaidEnemyParamerterData) == baseClassType)
		{
			// Clearing the ref argument changes what the caller's later code sees. Both the base
			// call and the early-return check in Serialize and Deserialize use the cleared value.
			baseClassType = null;
		}
	}

	/// <summary>
	/// Reads the binary form written by Serialize, with the same base-first rule and the same
	/// stop-type handling. The reads go in the identical order and must use the identical types.
	/// </summary>
	internal override void Deserialize(global::System.IO.BinaryReader reader, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
	{
		// The same normalization as in Serialize, so a writer and reader given the same arguments
		// agree on whether this class's part is present.
		RaidEnemyParamerterData.checkBaseClassType(ref baseClassType);
		// With isDeclaredOnly true, the base part is not read, so the stream must start directly
		// at id. That matches a stream written by Serialize with the same flag.
		if (!isDeclaredOnly)
		{
			// The base consumes its bytes first, leaving the stream positioned at this class's id.
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		// A stop type that names an ancestor means no bytes for this class are expected. Returning
		// here leaves every field with whatever value it already had.
		if (baseClassType != null)
		{
			return;
		}
		// Reads go in exactly the writer's order. Since ints and floats are both 4 bytes, a type
		// mismatch would not misalign the stream but would reinterpret the bits. For example, 1.0f
		// read as an int gives 1065353216.
		this.id = reader.ReadInt32();
		this.close_camera_position_x = reader.ReadSingle();
		this.close_camera_position_y = reader.ReadSingle();
		this.close_camera_position_z = reader.ReadSingle();
		this.close_camera_rotate_x = reader.ReadSingle();
		this.close_camera_rotate_y = reader.ReadSingle();
		this.middle_camera_position_x = reader.ReadSingle();
		this.middle_camera_position_y = reader.ReadSingle();
		this.middle_camera_position_z = reader.ReadSingle();
		this.middle_camera_rotate_x = reader.ReadSingle();
		this.middle_camera_rotate_y = reader.ReadSingle();
		this.far_camera_position_x = reader.ReadSingle();
		this.far_camera_position_y = reader.ReadSingle();
		this.far_camera_position_z = reader.ReadSingle();
		this.far_camera_rotate_x = reader.ReadSingle();
		this.far_camera_rotate_y = reader.ReadSingle();
		this.target_field_of_view = reader.ReadSingle();
		// ReadInt32, matching the int written for this slot among the camera floats.
		this.exception_camera = reader.ReadInt32();
		this.add_position_z = reader.ReadSingle();
		this.ai_change_time = reader.ReadInt32();
		this.ai_change_hp = reader.ReadInt32();
		this.ai_change_condition = reader.ReadInt32();
		this.first_attack_1_type = reader.ReadInt32();
		this.first_attack_1_preference = reader.ReadInt32();
		this.first_attack_2_type = reader.ReadInt32();
		this.first_attack_2_preference = reader.ReadInt32();
		this.first_attack_2_continue = reader.ReadInt32();
		this.first_attack_3_type = reader.ReadInt32();
		this.first_attack_3_preference = reader.ReadInt32();
		this.first_attack_3_continue = reader.ReadInt32();
		this.first_attack_4_type = reader.ReadInt32();
		this.first_attack_4_preference = reader.ReadInt32();
		this.first_attack_4_continue = reader.ReadInt32();
		this.second_attack_1_type = reader.ReadInt32();
		this.second_attack_1_preference = reader.ReadInt32();
		this.second_attack_2_type = reader.ReadInt32();
		this.second_attack_2_preference = reader.ReadInt32();
		this.second_attack_2_continue = reader.ReadInt32();
		this.second_attack_3_type = reader.ReadInt32();
		this.second_attack_3_preference = reader.ReadInt32();
		this.second_attack_3_continue = reader.ReadInt32();
		this.second_attack_4_type = reader.ReadInt32();
		this.second_attack_4_preference = reader.ReadInt32();
		this.second_attack_4_continue = reader.ReadInt32();
		this.final_ability_no = reader.ReadInt32();
		this.final_ability_time = reader.ReadInt32();
		this.final_ability_hp = reader.ReadInt32();
		this.final_ability_condition = reader.ReadInt32();
		this.final_ability_preference = reader.ReadInt32();
		this.other_ability_no_1 = reader.ReadInt32();
		this.other_ability_preference_1 = reader.ReadInt32();
		this.other_ability_no_2 = reader.ReadInt32();
		this.other_ability_preference_2 = reader.ReadInt32();
		this.ability_1_no = reader.ReadInt32();
		this.ability_1_type = reader.ReadInt32();
		// Each string read uses the helper, so the sentinel comes back as null. ReadString
		// consumes the length prefix, which keeps the stream aligned for the next field.
		this.ability_1_a_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_a_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_a_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_b_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_b_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_b_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_c_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_c_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_c_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_d_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_d_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_d_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_e_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_e_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_1_e_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_no = reader.ReadInt32();
		this.ability_2_type = reader.ReadInt32();
		this.ability_2_a_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_a_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_a_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_b_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_b_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_b_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_c_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_c_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_c_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_d_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_d_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_d_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_e_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_e_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_2_e_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_no = reader.ReadInt32();
		this.ability_3_type = reader.ReadInt32();
		this.ability_3_a_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_a_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_a_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_b_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_b_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_b_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_c_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_c_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_c_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_d_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_d_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_d_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_e_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_e_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_3_e_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_no = reader.ReadInt32();
		this.ability_4_type = reader.ReadInt32();
		this.ability_4_a_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_a_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_a_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_b_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_b_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_b_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_c_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_c_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_c_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_d_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_d_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_d_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_e_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_e_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_4_e_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_no = reader.ReadInt32();
		this.ability_5_type = reader.ReadInt32();
		this.ability_5_a_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_a_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_a_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_b_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_b_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_b_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_c_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_c_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_c_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_d_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_d_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_d_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_e_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_e_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.ability_5_e_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_1_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_1_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_1_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_2_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_2_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_2_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_3_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_3_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_3_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_4_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_4_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_4_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_5_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_5_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_5_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_6_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_6_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_6_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_7_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_7_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_7_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_8_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_8_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_8_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_9_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_9_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_9_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_10_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_10_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.common_10_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.chant_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.chant_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.chant_low = RaidEnemyParamerterData.readStringWithNull(reader);
		// Reads the lone int between the chant and final string runs.
		this.final_type = reader.ReadInt32();
		this.final_1_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_1_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_1_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_2_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_2_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_2_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_3_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_3_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_3_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_4_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_4_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_4_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_5_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_5_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_5_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_6_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_6_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_6_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_7_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_7_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_7_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_8_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_8_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_8_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_9_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_9_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_9_low = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_10_high = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_10_normal = RaidEnemyParamerterData.readStringWithNull(reader);
		this.final_10_low = RaidEnemyParamerterData.readStringWithNull(reader);
		// The eight closing ints. Reading stops after ability5_name_disp, and any bytes that
		// follow stay in the stream for the caller.
		this.final_ability_name_disp = reader.ReadInt32();
		this.other_ability1_name_disp = reader.ReadInt32();
		this.other_ability2_name_disp = reader.ReadInt32();
		this.ability1_name_disp = reader.ReadInt32();
		this.ability2_name_disp = reader.ReadInt32();
		this.ability3_name_disp = reader.ReadInt32();
		this.ability4_name_disp = reader.ReadInt32();
		this.ability5_name_disp = reader.ReadInt32();
	}

	/// <summary>
	/// Fills the fields from one row of text columns through base.tryParse. This path does not call
	/// the base Deserialize and does not touch the base part. Each call gets the column list, the
	/// field by ref, its column name, a position and a trailing null.
	/// </summary>
	internal override void Deserialize(global::System.Collections.Generic.List<string> columns)
	{
		// The positions run from 1 to 210 in declaration order, which is also the binary order.
		// Inserting a field in the middle means renumbering every later call.
		base.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.close_camera_position_x, "close_camera_position_x", 2, null);
		base.tryParse(columns, ref this.close_camera_position_y, "close_camera_position_y", 3, null);
		base.tryParse(columns, ref this.close_camera_position_z, "close_camera_position_z", 4, null);
		base.tryParse(columns, ref this.close_camera_rotate_x, "close_camera_rotate_x", 5, null);
		base.tryParse(columns, ref this.close_camera_rotate_y, "close_camera_rotate_y", 6, null);
		base.tryParse(columns, ref this.middle_camera_position_x, "middle_camera_position_x", 7, null);
		base.tryParse(columns, ref this.middle_camera_position_y, "middle_camera_position_y", 8, null);
		base.tryParse(columns, ref this.middle_camera_position_z, "middle_camera_position_z", 9, null);
		base.tryParse(columns, ref this.middle_camera_rotate_x, "middle_camera_rotate_x", 10, null);
		base.tryParse(columns, ref this.middle_camera_rotate_y, "middle_camera_rotate_y", 11, null);
		base.tryParse(columns, ref this.far_camera_position_x, "far_camera_position_x", 12, null);
		base.tryParse(columns, ref this.far_camera_position_y, "far_camera_position_y", 13, null);
		base.tryParse(columns, ref this.far_camera_position_z, "far_camera_position_z", 14, null);
		base.tryParse(columns, ref this.far_camera_rotate_x, "far_camera_rotate_x", 15, null);
		base.tryParse(columns, ref this.far_camera_rotate_y, "far_camera_rotate_y", 16, null);
		// Column 17 is a float and column 18 an int. The type of the ref argument decides which
		// tryParse is bound, so a field's declared type governs how its column text is parsed.
		base.tryParse(columns, ref this.target_field_of_view, "target_field_of_view", 17, null);
		base.tryParse(columns, ref this.exception_camera, "exception_camera", 18, null);
		base.tryParse(columns, ref this.add_position_z, "add_position_z", 19, null);
		base.tryParse(columns, ref this.ai_change_time, "ai_change_time", 20, null);
		base.tryParse(columns, ref this.ai_change_hp, "ai_change_hp", 21, null);
		base.tryParse(columns, ref this.ai_change_condition, "ai_change_condition", 22, null);
		base.tryParse(columns, ref this.first_attack_1_type, "first_attack_1_type", 23, null);
		base.tryParse(columns, ref this.first_attack_1_preference, "first_attack_1_preference", 24, null);
		base.tryParse(columns, ref this.first_attack_2_type, "first_attack_2_type", 25, null);
		base.tryParse(columns, ref this.first_attack_2_preference, "first_attack_2_preference", 26, null);
		base.tryParse(columns, ref this.first_attack_2_continue, "first_attack_2_continue", 27, null);
		base.tryParse(columns, ref this.first_attack_3_type, "first_attack_3_type", 28, null);
		base.tryParse(columns, ref this.first_attack_3_preference, "first_attack_3_preference", 29, null);
		base.tryParse(columns, ref this.first_attack_3_continue, "first_attack_3_continue", 30, null);
		base.tryParse(columns, ref this.first_attack_4_type, "first_attack_4_type", 31, null);
		base.tryParse(columns, ref this.first_attack_4_preference, "first_attack_4_preference", 32, null);
		base.tryParse(columns, ref this.first_attack_4_continue, "first_attack_4_continue", 33, null);
		base.tryParse(columns, ref this.second_attack_1_type, "second_attack_1_type", 34, null);
		base.tryParse(columns, ref this.second_attack_1_preference, "second_attack_1_preference", 35, null);
		base.tryParse(columns, ref this.second_attack_2_type, "second_attack_2_type", 36, null);
		base.tryParse(columns, ref this.second_attack_2_preference, "second_attack_2_preference", 37, null);
		base.tryParse(columns, ref this.second_attack_2_continue, "second_attack_2_continue", 38, null);
		base.tryParse(columns, ref this.second_attack_3_type, "second_attack_3_type", 39, null);
		base.tryParse(columns, ref this.second_attack_3_preference, "second_attack_3_preference", 40, null);
		base.tryParse(columns, ref this.second_attack_3_continue, "second_attack_3_continue", 41, null);
		base.tryParse(columns, ref this.second_attack_4_type, "second_attack_4_type", 42, null);
		base.tryParse(columns, ref this.second_attack_4_preference, "second_attack_4_preference", 43, null);
		base.tryParse(columns, ref this.second_attack_4_continue, "second_attack_4_continue", 44, null);
		base.tryParse(columns, ref this.final_ability_no, "final_ability_no", 45, null);
		base.tryParse(columns, ref this.final_ability_time, "final_ability_time", 46, null);
		base.tryParse(columns, ref this.final_ability_hp, "final_ability_hp", 47, null);
		base.tryParse(columns, ref this.final_ability_condition, "final_ability_condition", 48, null);
		base.tryParse(columns, ref this.final_ability_preference, "final_ability_preference", 49, null);
		base.tryParse(columns, ref this.other_ability_no_1, "other_ability_no_1", 50, null);
		base.tryParse(columns, ref this.other_ability_preference_1, "other_ability_preference_1", 51, null);
		base.tryParse(columns, ref this.other_ability_no_2, "other_ability_no_2", 52, null);
		base.tryParse(columns, ref this.other_ability_preference_2, "other_ability_preference_2", 53, null);
		base.tryParse(columns, ref this.ability_1_no, "ability_1_no", 54, null);
		base.tryParse(columns, ref this.ability_1_type, "ability_1_type", 55, null);
		// From here the ref arguments are strings, so the string form of tryParse handles columns
		// 56–70 and every other string column.
		base.tryParse(columns, ref this.ability_1_a_high, "ability_1_a_high", 56, null);
		base.tryParse(columns, ref this.ability_1_a_normal, "ability_1_a_normal", 57, null);
		base.tryParse(columns, ref this.ability_1_a_low, "ability_1_a_low", 58, null);
		base.tryParse(columns, ref this.ability_1_b_high, "ability_1_b_high", 59, null);
		base.tryParse(columns, ref this.ability_1_b_normal, "ability_1_b_normal", 60, null);
		base.tryParse(columns, ref this.ability_1_b_low, "ability_1_b_low", 61, null);
		base.tryParse(columns, ref this.ability_1_c_high, "ability_1_c_high", 62, null);
		base.tryParse(columns, ref this.ability_1_c_normal, "ability_1_c_normal", 63, null);
		base.tryParse(columns, ref this.ability_1_c_low, "ability_1_c_low", 64, null);
		base.tryParse(columns, ref this.ability_1_d_high, "ability_1_d_high", 65, null);
		base.tryParse(columns, ref this.ability_1_d_normal, "ability_1_d_normal", 66, null);
		base.tryParse(columns, ref this.ability_1_d_low, "ability_1_d_low", 67, null);
		base.tryParse(columns, ref this.ability_1_e_high, "ability_1_e_high", 68, null);
		base.tryParse(columns, ref this.ability_1_e_normal, "ability_1_e_normal", 69, null);
		base.tryParse(columns, ref this.ability_1_e_low, "ability_1_e_low", 70, null);
		base.tryParse(columns, ref this.ability_2_no, "ability_2_no", 71, null);
		base.tryParse(columns, ref this.ability_2_type, "ability_2_type", 72, null);
		base.tryParse(columns, ref this.ability_2_a_high, "ability_2_a_high", 73, null);
		base.tryParse(columns, ref this.ability_2_a_normal, "ability_2_a_normal", 74, null);
		base.tryParse(columns, ref this.ability_2_a_low, "ability_2_a_low", 75, null);
		base.tryParse(columns, ref this.ability_2_b_high, "ability_2_b_high", 76, null);
		base.tryParse(columns, ref this.ability_2_b_normal, "ability_2_b_normal", 77, null);
		base.tryParse(columns, ref this.ability_2_b_low, "ability_2_b_low", 78, null);
		base.tryParse(columns, ref this.ability_2_c_high, "ability_2_c_high", 79, null);
		base.tryParse(columns, ref this.ability_2_c_normal, "ability_2_c_normal", 80, null);
		base.tryParse(columns, ref this.ability_2_c_low, "ability_2_c_low", 81, null);
		base.tryParse(columns, ref this.ability_2_d_high, "ability_2_d_high", 82, null);
		base.tryParse(columns, ref this.ability_2_d_normal, "ability_2_d_normal", 83, null);
		base.tryParse(columns, ref this.ability_2_d_low, "ability_2_d_low", 84, null);
		base.tryParse(columns, ref this.ability_2_e_high, "ability_2_e_high", 85, null);
		base.tryParse(columns, ref this.ability_2_e_normal, "ability_2_e_normal", 86, null);
		base.tryParse(columns, ref this.ability_2_e_low, "ability_2_e_low", 87, null);
		base.tryParse(columns, ref this.ability_3_no, "ability_3_no", 88, null);
		base.tryParse(columns, ref this.ability_3_type, "ability_3_type", 89, null);
		base.tryParse(columns, ref this.ability_3_a_high, "ability_3_a_high", 90, null);
		base.tryParse(columns, ref this.ability_3_a_normal, "ability_3_a_normal", 91, null);
		base.tryParse(columns, ref this.ability_3_a_low, "ability_3_a_low", 92, null);
		base.tryParse(columns, ref this.ability_3_b_high, "ability_3_b_high", 93, null);
		base.tryParse(columns, ref this.ability_3_b_normal, "ability_3_b_normal", 94, null);
		base.tryParse(columns, ref this.ability_3_b_low, "ability_3_b_low", 95, null);
		base.tryParse(columns, ref this.ability_3_c_high, "ability_3_c_high", 96, null);
		base.tryParse(columns, ref this.ability_3_c_normal, "ability_3_c_normal", 97, null);
		base.tryParse(columns, ref this.ability_3_c_low, "ability_3_c_low", 98, null);
		base.tryParse(columns, ref this.ability_3_d_high, "ability_3_d_high", 99, null);
		base.tryParse(columns, ref this.ability_3_d_normal, "ability_3_d_normal", 100, null);
		base.tryParse(columns, ref this.ability_3_d_low, "ability_3_d_low", 101, null);
		base.tryParse(columns, ref this.ability_3_e_high, "ability_3_e_high", 102, null);
		base.tryParse(columns, ref this.ability_3_e_normal, "ability_3_e_normal", 103, null);
		base.tryParse(columns, ref this.ability_3_e_low, "ability_3_e_low", 104, null);
		base.tryParse(columns, ref this.ability_4_no, "ability_4_no", 105, null);
		base.tryParse(columns, ref this.ability_4_type, "ability_4_type", 106, null);
		base.tryParse(columns, ref this.ability_4_a_high, "ability_4_a_high", 107, null);
		base.tryParse(columns, ref this.ability_4_a_normal, "ability_4_a_normal", 108, null);
		base.tryParse(columns, ref this.ability_4_a_low, "ability_4_a_low", 109, null);
		base.tryParse(columns, ref this.ability_4_b_high, "ability_4_b_high", 110, null);
		base.tryParse(columns, ref this.ability_4_b_normal, "ability_4_b_normal", 111, null);
		base.tryParse(columns, ref this.ability_4_b_low, "ability_4_b_low", 112, null);
		base.tryParse(columns, ref this.ability_4_c_high, "ability_4_c_high", 113, null);
		base.tryParse(columns, ref this.ability_4_c_normal, "ability_4_c_normal", 114, null);
		base.tryParse(columns, ref this.ability_4_c_low, "ability_4_c_low", 115, null);
		base.tryParse(columns, ref this.ability_4_d_high, "ability_4_d_high", 116, null);
		base.tryParse(columns, ref this.ability_4_d_normal, "ability_4_d_normal", 117, null);
		base.tryParse(columns, ref this.ability_4_d_low, "ability_4_d_low", 118, null);
		base.tryParse(columns, ref this.ability_4_e_high, "ability_4_e_high", 119, null);
		base.tryParse(columns, ref this.ability_4_e_normal, "ability_4_e_normal", 120, null);
		base.tryParse(columns, ref this.ability_4_e_low, "ability_4_e_low", 121, null);
		base.tryParse(columns, ref this.ability_5_no, "ability_5_no", 122, null);
		base.tryParse(columns, ref this.ability_5_type, "ability_5_type", 123, null);
		base.tryParse(columns, ref this.ability_5_a_high, "ability_5_a_high", 124, null);
		base.tryParse(columns, ref this.ability_5_a_normal, "ability_5_a_normal", 125, null);
		base.tryParse(columns, ref this.ability_5_a_low, "ability_5_a_low", 126, null);
		base.tryParse(columns, ref this.ability_5_b_high, "ability_5_b_high", 127, null);
		base.tryParse(columns, ref this.ability_5_b_normal, "ability_5_b_normal", 128, null);
		base.tryParse(columns, ref this.ability_5_b_low, "ability_5_b_low", 129, null);
		base.tryParse(columns, ref this.ability_5_c_high, "ability_5_c_high", 130, null);
		base.tryParse(columns, ref this.ability_5_c_normal, "ability_5_c_normal", 131, null);
		base.tryParse(columns, ref this.ability_5_c_low, "ability_5_c_low", 132, null);
		base.tryParse(columns, ref this.ability_5_d_high, "ability_5_d_high", 133, null);
		base.tryParse(columns, ref this.ability_5_d_normal, "ability_5_d_normal", 134, null);
		base.tryParse(columns, ref this.ability_5_d_low, "ability_5_d_low", 135, null);
		base.tryParse(columns, ref this.ability_5_e_high, "ability_5_e_high", 136, null);
		base.tryParse(columns, ref this.ability_5_e_normal, "ability_5_e_normal", 137, null);
		base.tryParse(columns, ref this.ability_5_e_low, "ability_5_e_low", 138, null);
		base.tryParse(columns, ref this.common_1_high, "common_1_high", 139, null);
		base.tryParse(columns, ref this.common_1_normal, "common_1_normal", 140, null);
		base.tryParse(columns, ref this.common_1_low, "common_1_low", 141, null);
		base.tryParse(columns, ref this.common_2_high, "common_2_high", 142, null);
		base.tryParse(columns, ref this.common_2_normal, "common_2_normal", 143, null);
		base.tryParse(columns, ref this.common_2_low, "common_2_low", 144, null);
		base.tryParse(columns, ref this.common_3_high, "common_3_high", 145, null);
		base.tryParse(columns, ref this.common_3_normal, "common_3_normal", 146, null);
		base.tryParse(columns, ref this.common_3_low, "common_3_low", 147, null);
		base.tryParse(columns, ref this.common_4_high, "common_4_high", 148, null);
		base.tryParse(columns, ref this.common_4_normal, "common_4_normal", 149, null);
		base.tryParse(columns, ref this.common_4_low, "common_4_low", 150, null);
		base.tryParse(columns, ref this.common_5_high, "common_5_high", 151, null);
		base.tryParse(columns, ref this.common_5_normal, "common_5_normal", 152, null);
		base.tryParse(columns, ref this.common_5_low, "common_5_low", 153, null);
		base.tryParse(columns, ref this.common_6_high, "common_6_high", 154, null);
		base.tryParse(columns, ref this.common_6_normal, "common_6_normal", 155, null);
		base.tryParse(columns, ref this.common_6_low, "common_6_low", 156, null);
		base.tryParse(columns, ref this.common_7_high, "common_7_high", 157, null);
		base.tryParse(columns, ref this.common_7_normal, "common_7_normal", 158, null);
		base.tryParse(columns, ref this.common_7_low, "common_7_low", 159, null);
		base.tryParse(columns, ref this.common_8_high, "common_8_high", 160, null);
		base.tryParse(columns, ref this.common_8_normal, "common_8_normal", 161, null);
		base.tryParse(columns, ref this.common_8_low, "common_8_low", 162, null);
		base.tryParse(columns, ref this.common_9_high, "common_9_high", 163, null);
		base.tryParse(columns, ref this.common_9_normal, "common_9_normal", 164, null);
		base.tryParse(columns, ref this.common_9_low, "common_9_low", 165, null);
		base.tryParse(columns, ref this.common_10_high, "common_10_high", 166, null);
		base.tryParse(columns, ref this.common_10_normal, "common_10_normal", 167, null);
		base.tryParse(columns, ref this.common_10_low, "common_10_low", 168, null);
		base.tryParse(columns, ref this.chant_high, "chant_high", 169, null);
		base.tryParse(columns, ref this.chant_normal, "chant_normal", 170, null);
		base.tryParse(columns, ref this.chant_low, "chant_low", 171, null);
		// An int parse between two runs of string columns. The argument order matches the binary
		// slot order.
		base.tryParse(columns, ref this.final_type, "final_type", 172, null);
		base.tryParse(columns, ref this.final_1_high, "final_1_high", 173, null);
		base.tryParse(columns, ref this.final_1_normal, "final_1_normal", 174, null);
		base.tryParse(columns, ref this.final_1_low, "final_1_low", 175, null);
		base.tryParse(columns, ref this.final_2_high, "final_2_high", 176, null);
		base.tryParse(columns, ref this.final_2_normal, "final_2_normal", 177, null);
		base.tryParse(columns, ref this.final_2_low, "final_2_low", 178, null);
		base.tryParse(columns, ref this.final_3_high, "final_3_high", 179, null);
		base.tryParse(columns, ref this.final_3_normal, "final_3_normal", 180, null);
		base.tryParse(columns, ref this.final_3_low, "final_3_low", 181, null);
		base.tryParse(columns, ref this.final_4_high, "final_4_high", 182, null);
		base.tryParse(columns, ref this.final_4_normal, "final_4_normal", 183, null);
		base.tryParse(columns, ref this.final_4_low, "final_4_low", 184, null);
		base.tryParse(columns, ref this.final_5_high, "final_5_high", 185, null);
		base.tryParse(columns, ref this.final_5_normal, "final_5_normal", 186, null);
		base.tryParse(columns, ref this.final_5_low, "final_5_low", 187, null);
		base.tryParse(columns, ref this.final_6_high, "final_6_high", 188, null);
		base.tryParse(columns, ref this.final_6_normal, "final_6_normal", 189, null);
		base.tryParse(columns, ref this.final_6_low, "final_6_low", 190, null);
		base.tryParse(columns, ref this.final_7_high, "final_7_high", 191, null);
		base.tryParse(columns, ref this.final_7_normal, "final_7_normal", 192, null);
		base.tryParse(columns, ref this.final_7_low, "final_7_low", 193, null);
		base.tryParse(columns, ref this.final_8_high, "final_8_high", 194, null);
		base.tryParse(columns, ref this.final_8_normal, "final_8_normal", 195, null);
		base.tryParse(columns, ref this.final_8_low, "final_8_low", 196, null);
		base.tryParse(columns, ref this.final_9_high, "final_9_high", 197, null);
		base.tryParse(columns, ref this.final_9_normal, "final_9_normal", 198, null);
		base.tryParse(columns, ref this.final_9_low, "final_9_low", 199, null);
		base.tryParse(columns, ref this.final_10_high, "final_10_high", 200, null);
		base.tryParse(columns, ref this.final_10_normal, "final_10_normal", 201, null);
		base.tryParse(columns, ref this.final_10_low, "final_10_low", 202, null);
		// The eight closing int columns at 203–210, named exactly as the fields are.
		base.tryParse(columns, ref this.final_ability_name_disp, "final_ability_name_disp", 203, null);
		base.tryParse(columns, ref this.other_ability1_name_disp, "other_ability1_name_disp", 204, null);
		base.tryParse(columns, ref this.other_ability2_name_disp, "other_ability2_name_disp", 205, null);
		base.tryParse(columns, ref this.ability1_name_disp, "ability1_name_disp", 206, null);
		base.tryParse(columns, ref this.ability2_name_disp, "ability2_name_disp", 207, null);
		base.tryParse(columns, ref this.ability3_name_disp, "ability3_name_disp", 208, null);
		base.tryParse(columns, ref this.ability4_name_disp, "ability4_name_disp", 209, null);
		// The last column, position 210. It matches the last value written by Serialize.
		base.tryParse(columns, ref this.ability5_name_disp, "ability5_name_disp", 210, null);
	}

	/// <summary>
	/// The new modifier marks this as hiding any inherited member of the same name. That way the
	/// class-qualified calls in Serialize bind to this version.
	/// </summary>
	private new static void writeStringWithNull(global::System.IO.BinaryWriter writer, string str)
	{
		// BinaryWriter.Write(string) throws ArgumentNullException for null, so null is replaced by
		// the sentinel before writing. That lets every string slot always emit a length-prefixed
		// value.
		writer.Write((str == null) ? SerializeUtility.NULL_STRING : str);
	}

	/// <summary>
	/// The counterpart of writeStringWithNull, used for every string slot in the binary
	/// Deserialize.
	/// </summary>
	private new static string readStringWithNull(global::System.IO.BinaryReader reader)
	{
		// ReadString reads the 7-bit length prefix and then that many UTF-8 bytes. It throws
		// EndOfStreamException if the stream ends first.
		string str = reader.ReadString();
		// String == compares by value, so any stored text equal to the sentinel comes back as
		// null. A field that held that exact text before writing therefore reads back as null
		// rather than the text.
		return (str == SerializeUtility.NULL_STRING) ? null : str;
	}
}
