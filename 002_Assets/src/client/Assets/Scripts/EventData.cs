/*
 * Holds one event record loaded from a binary table or from text columns, then validates it and
 * builds derived lookup arrays after loading. AfterSetup rejects ids longer than ten digits,
 * checks content_id, and parses disp_day into a UTC DateTime. It also resolves up to five reward
 * items against ItemDatabase with count rules and derives eventType from the id's digits. It
 * splits the six bond hit groups into a normal set (groups 1–3) and a limit-break set (groups
 * 4–6), then enforces one of two rule sets chosen by IsHoneySight: a complete, consistent honey
 * sight setup, or every honey sight field left at zero. Serialize and Deserialize share one field
 * order and width, and id is the only 64-bit value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

/// <summary>
/// イベント（セレクト）
/// </summary>
[Serializable]
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
internal sealed class EventData : DatabaseData
{
    #region 基本インフォ

    /// <summary>
    /// Read and written as a 64-bit integer; AfterSetup allows at most ten decimal digits and
    /// derives eventType from them.
    /// </summary>
    internal long id;
    internal string name;
    internal string content_id;
    internal Bool after_finis_flag;
    /// <summary>
    /// Raw text form of the display time, expected as yyyy/MM/dd HH:mm:ss; AfterSetup parses it
    /// into dispDay.
    /// </summary>
    private string disp_day;

    #endregion
    [LocalizationField]
    internal string title;

    internal Bool daily_flag;
    internal int bond_hit_group1_weight;
    internal int bond_hit_group1_min;
    internal int bond_hit_group1_max;
    internal int bond_hit_group2_weight;
    internal int bond_hit_group2_min;
    internal int bond_hit_group2_max;
    internal int bond_hit_group3_weight;
    internal int bond_hit_group3_min;
    internal int bond_hit_group3_max;
    internal int bond_hit_group4_weight;
    internal int bond_hit_group4_min;
    internal int bond_hit_group4_max;
    internal int bond_hit_group5_weight;
    internal int bond_hit_group5_min;
    internal int bond_hit_group5_max;
    internal int bond_hit_group6_weight;
    internal int bond_hit_group6_min;
    internal int bond_hit_group6_max;
    /// <summary>
    /// A bond_limit_1 above zero switches honey sight on, and bond_limit_2 must then be strictly
    /// larger; with honey sight off, both must be 0.
    /// </summary>
    internal int bond_limit_1;
    internal int bond_limit_2;
    /// <summary>
    /// Each of the three remain times must be at least 1 when honey sight is on and exactly 0 when
    /// it is off.
    /// </summary>
    internal int result_1_remain_time;
    internal int result_2_remain_time;
    internal int result_3_remain_time;
    /// <summary>
    /// Any nonzero result bond makes HaveBondFluctuationValue true, which AfterSetup forbids
    /// together with honey sight.
    /// </summary>
    internal int result_1_bond;
    internal int result_2_bond;
    internal int result_3_bond;
    /// <summary>
    /// Up to five reward id/count pairs; an id of INVALID_ID marks an empty slot whose count must
    /// be 0.
    /// </summary>
    internal int item_1_id;
    internal int item_1_count;
    internal int item_2_id;
    internal int item_2_count;
    internal int item_3_id;
    internal int item_3_count;
    internal int item_4_id;
    internal int item_4_count;
    internal int item_5_id;
    internal int item_5_count;
    internal string start_name; // シナリオの開始ラベル
    internal string skippointname; // スキップしたときの再開ラベル

    /// <summary>
    /// Null when disp_day is empty; otherwise it holds the parsed time as UTC.
    /// </summary>
    [NonSerialized]
    internal DateTime? dispDay;
    [NonSerialized]
    internal int honeySightNormalTotalWeight;
    [NonSerialized]
    internal int honeySightLimitBreakTotalWeight;
    /// <summary>
    /// One slot per item_N_id, in the same order; a slot stays null when its id is INVALID_ID.
    /// </summary>
    [NonSerialized]
    internal ItemData[] itemData = new ItemData[5];
    [NonSerialized]
    internal int[] itemCount = new int[5];
    /// <summary>
    /// The NonSerialized arrays here are rebuilt in AfterSetup from the flat bond_hit_group and
    /// result fields. Indexes 0–2 of the normal arrays hold groups 1–3, and indexes 0–2 of the
    /// limit-break arrays hold groups 4–6.
    /// </summary>
    [NonSerialized]
    internal int[] honeySightNormalWeight = new int[3];
    [NonSerialized]
    internal int[] honeySightNormalMin = new int[3];
    [NonSerialized]
    internal int[] honeySightNormalMax = new int[3];
    [NonSerialized]
    internal int[] honeySightLimitBreakWeight = new int[3];
    [NonSerialized]
    internal int[] honeySightLimitBreakMin = new int[3];
    [NonSerialized]
    internal int[] honeySightLimitBreakMax = new int[3];
    [NonSerialized]
    internal int[] honeySightRemainTime = new int[3];

    /// <summary>
    /// ItemListWindowを呼ぶ種別
    /// </summary>
    internal const int SELECT_RESULT_KIND = 3;
    /// <summary>
    /// AwardItemListWindowを呼ぶ種別
    /// </summary>
    internal const int AWARD_ITEM_KIND = 5;

    /// <summary>
    /// 箱庭ダンジョン用に、プログラムで生成されたデータ
    /// </summary>
    internal bool IsQuestSpacialEvent { get; set; }

    /// <summary>
    /// Leaves every field at its default until one of the Deserialize overloads fills it.
    /// </summary>
    internal EventData()
    {
    }

    /// <summary>
    /// Deserialization constructor for SerializationInfo-based loading; field filling is delegated
    /// to SerializeUtility.Constructor.
    /// </summary>
    private EventData(SerializationInfo info, StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
        // Every record passing through AfterSetup starts with this flag cleared.
        IsQuestSpacialEvent = false;

        // IDが11桁以上はError
        if (id.ToString().Length > 10)
        {
            // The check counts the characters of the decimal text, so 12345678901, with 11 digits,
            // is rejected here.
            throw new Exception($"IDに11桁以上は指定できません. id={id} name=[{name}]");  
        }

        RequirementCommonData.CheckContentId(false, content_id, "content_id", id, name);

        if (!string.IsNullOrEmpty(disp_day))
        {
            // ParseExact throws FormatException when the text does not match the pattern exactly.
            // AssumeUniversal together with AdjustToUniversal reads the text as UTC and returns a
            // UTC DateTime.
            dispDay = DateTime.ParseExact(disp_day, "yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        {
            // The five id/count pairs are packed into parallel arrays so one loop can check them.
            // The field itemCount is replaced here, and inside the loop a local of the same name
            // shadows it, which is why the array is read through this.itemCount.
            itemCount = new int[] { item_1_count, item_2_count, item_3_count, item_4_count, item_5_count };
            var itemIdArray = new int[] { item_1_id, item_2_id, item_3_id, item_4_id, item_5_id };
            // itemData is recreated with one slot per id, so slots whose id is INVALID_ID end up
            // null.
            itemData = new ItemData[itemIdArray.Length];

            // The stack limit is read once and applied to every non-System item below.
            var stackSizeOfItem = OwnedData.GetMaxStackCount();

            for (int i = 0; i < itemIdArray.Length; i++)
            {
                int itemId = itemIdArray[i];
                int itemCount = this.itemCount[i];

                // An empty slot must also have count 0; for example, item_3_id at INVALID_ID with
                // item_3_count 2 throws.
                if (itemId == GlobalDefinition.INVALID_ID)
                {
                    // アイテムを指定しないのであれば、個数も指定してはいけない
                    if (itemCount != 0)
                    {
                        throw new Exception($"取得アイテムがないのに数が 0 でない. id={id} name=[{name}]");
                    }
                    continue;
                }

                // The resolved item is stored in its slot before the item-level checks. Those
                // checks receive a label built from the slot number, such as item_2_id when i is
                // 1.
                var itemData = ItemDatabase.Get(itemId);
                this.itemData[i] = itemData;
                itemData.CheckInvalidSystem("item_" + (i + 1) + "_id", id, name, ItemData.CheckInvalidSystemOption.StandardForItemBox);
                itemData.CheckInvalidADayLimit("item_" + (i + 1) + "_id", id, name);

                // A used slot needs a count of 1 or more.
                if (itemCount <= 0)
                {
                    throw new Exception($"不正な取得アイテム数=[{itemCount}] item{i + 1}=[{itemData.id}:{itemData.name}]. id={id} name=[{name}]");
                }

                // System category items are exempt from the stack cap; for example, with a cap of
                // 99 a count of 100 throws for any other category.
                if (itemData.category_id != ItemCategory.System && itemCount > stackSizeOfItem)
                {
                    throw new Exception($"取得個数にスタック上限数以上の個数は指定できません. count=[{itemCount}/{stackSizeOfItem}] item{i + 1}=[{itemData.id}:{itemData.name}]. id={id} name=[{name}]");
                }
            }
        }

        // Ids shorter than ten digits get EventType.Unknown; ids of exactly ten digits are decoded
        // below.
        if (id.ToString().Length != 10)
        {
            eventType = EventType.Unknown;
        }
        else
        {
            int first = int.Parse(id.ToString().Substring(0, 1));
            // loopStep chooses the digit that becomes the type's second digit: index 3 when the
            // first digit is 1 or 2, and index 1 otherwise.
            int loopStep = 1;
            switch (first)
            {
                case 1:
                    loopStep = 3;
                    break;
                case 2:
                    loopStep = 3;
                    break;
                case 3:
                    loopStep = 1;
                    break;
                case 4:
                    loopStep = 1;
                    break;
                case 5:
                    loopStep = 1;
                    break;
            }
            // Example: for id 1230456789 the first digit is 1, loopStep is 3 and the digit at
            // index 3 is 0, giving (EventType)10. For id 3512345678 the digit at index 1 is 5,
            // giving (EventType)35.
            if (first <= 0 || 9 < first)
            {
                eventType = EventType.Unknown;
            }
            else if (first < 9)
            {
                eventType = (EventType)(first * 10 + int.Parse(id.ToString().Substring(loopStep, 1)));
            }
            else
            {
                // When the first digit is 9, ids starting with 99 become Other and any other 9x id
                // becomes Test; for example, 9912345678 is Other and 9012345678 is Test.
                int second = int.Parse(id.ToString().Substring(0, 2));
                if (second == 99)
                {
                    eventType = EventType.Other;
                }
                else
                {
                    eventType = EventType.Test;
                }
            }
        }

        // Groups 1–3 form the normal honey sight table; for example, weights 2, 3 and 5 give
        // honeySightNormalTotalWeight 10.
        honeySightNormalWeight = new int[] { bond_hit_group1_weight, bond_hit_group2_weight, bond_hit_group3_weight };
        honeySightNormalTotalWeight = honeySightNormalWeight.Sum();
        honeySightNormalMin = new int[] { bond_hit_group1_min, bond_hit_group2_min, bond_hit_group3_min };
        honeySightNormalMax = new int[] { bond_hit_group1_max, bond_hit_group2_max, bond_hit_group3_max };

        // Groups 4–6 form the limit-break table, which keeps its own total weight.
        honeySightLimitBreakWeight = new int[] { bond_hit_group4_weight, bond_hit_group5_weight, bond_hit_group6_weight };
        honeySightLimitBreakTotalWeight = honeySightLimitBreakWeight.Sum();
        honeySightLimitBreakMin = new int[] { bond_hit_group4_min, bond_hit_group5_min, bond_hit_group6_min };
        honeySightLimitBreakMax = new int[] { bond_hit_group4_max, bond_hit_group5_max, bond_hit_group6_max };

        honeySightRemainTime = new int[] { result_1_remain_time, result_2_remain_time, result_3_remain_time };

        // All six groups are also gathered in order, so both rule branches below check them in one
        // loop and report group numbers 1 to 6.
        int[] groupWeight = new int[] { bond_hit_group1_weight, bond_hit_group2_weight, bond_hit_group3_weight, bond_hit_group4_weight, bond_hit_group5_weight, bond_hit_group6_weight };
        int[] min = new int[] { bond_hit_group1_min, bond_hit_group2_min, bond_hit_group3_min, bond_hit_group4_min, bond_hit_group5_min, bond_hit_group6_min };
        int[] max = new int[] { bond_hit_group1_max, bond_hit_group2_max, bond_hit_group3_max, bond_hit_group4_max, bond_hit_group5_max, bond_hit_group6_max };

        // IsHoneySight is true only when bond_limit_1 is above zero, and that choice selects which
        // of the two rule sets applies.
        if (this.IsHoneySight)
        {
            // A honey sight event may not also carry any result_N_bond value.
            if (this.HaveBondFluctuationValue)
            {
                throw new Exception($"ハニーサイト設定と通常選択肢による絆変動は同時に設定できません. id={id} name=[{name}]");
            }
            if (this.bond_limit_1 < 0)
            {
                throw new Exception($"ハニーサイト絆達成上限は1以上必要です. bond_limit_1={bond_limit_1}. id={id} name=[{name}]");
            }
            // The limit-break threshold must be strictly larger; for example, bond_limit_1 10 with
            // bond_limit_2 10 throws.
            if (this.bond_limit_2 <= this.bond_limit_1)
            {
                throw new Exception($"ハニーサイト絆達成上限は通常よりリミットブレイクは大きくなければなりません. bond_limit_1={bond_limit_1} bond_limit_2={bond_limit_2}. id={id} name=[{name}]");
            }

            // 重み
            for (int i = 0; i < groupWeight.Length; i++)
            {
                // loop is the 1-based group number used in the error messages.
                int loop = i + 1;
                int weight = groupWeight[i];
                int Min = min[i];
                int Max = max[i];

                // Negative weights and reversed ranges are rejected first; for example, a min of 5
                // with a max of 3 throws.
                if (weight < 0)
                {
                    throw new Exception($"重みにマイナスは指定できません. bond_hit_group{loop}_weight={weight}. id={id} name=[{name}]");
                }
                if (Max < Min)
                {
                    throw new Exception($"ヒット値範囲の上下が逆転しています. bond_hit_group{loop}_min={Min} bond_hit_group{loop}_max={Max}. id={id} name=[{name}]");
                }

                // A zero weight switches a group off, so its range must also be 0–0. An active
                // group needs both ends at 1 or more; for example, weight 4 with range 1–3 passes.
                if (weight == 0)
                {
                    if (Min != 0)
                    {
                        throw new Exception($"重みがないものには指定できません. bond_hit_group{loop}_min={Min}. id={id} name=[{name}]");
                    }
                    if (Max != 0)
                    {
                        throw new Exception($"重みがないものには指定できません. bond_hit_group{loop}_max={Max}. id={id} name=[{name}]");
                    }
                }
                else
                {
                    if (Min <= 0)
                    {
                        throw new Exception($"ヒット値範囲は1以上必要です. bond_hit_group{loop}_min={Min}. id={id} name=[{name}]");
                    }
                    if (Max <= 0)
                    {
                        throw new Exception($"ヒット値範囲は1以上必要です. bond_hit_group{loop}_max={Max}. id={id} name=[{name}]");
                    }
                }
            }

            // Each table needs at least one active group; if groups 1–3 all have weight 0, the
            // normal total is 0 and setup throws.
            if (honeySightNormalTotalWeight <= 0)
            {
                throw new Exception($"ハニーサイトの通常ヒットのどれにも重みがありません. id={id} name=[{name}]");
            }
            if (honeySightLimitBreakTotalWeight <= 0)
            {
                throw new Exception($"ハニーサイトのリミットブレイクのどれにも重みがありません. id={id} name=[{name}]");
            }

            // 残り時間
            for (int i = 0; i < honeySightRemainTime.Length; i++)
            {
                // All three result remain times are required, each read from the
                // honeySightRemainTime slot that matches its result number.
                int loop = i + 1;
                int time = honeySightRemainTime[i];
                if (time <= 0)
                {
                    throw new Exception($"残り時間は1以上必要です. result_{loop}_remain_time={time}. id={id} name=[{name}]");
                }
            }
        }
        else // false == IsHoneySight
        {
            // Without honey sight, every honey sight field must be zero, and any nonzero value
            // throws with its field name. A negative bond_limit_1 also lands in this branch,
            // because IsHoneySight is false, and is rejected here.
            if (this.bond_limit_1 != 0)
            {
                throw new Exception($"ハニーサイト無効時は何も指定できません. bond_limit_1={bond_limit_1}. id={id} name=[{name}]");
            }
            if (this.bond_limit_2 != 0)
            {
                throw new Exception($"ハニーサイト無効時は何も指定できません. bond_limit_2={bond_limit_2}. id={id} name=[{name}]");
            }

            // 重み
            for (int i = 0; i < groupWeight.Length; i++)
            {
                int loop = i + 1;
                int weight = groupWeight[i];
                int Min = min[i];
                int Max = max[i];

                // Weight, min and max of all six groups are checked in that order, so the first
                // nonzero field found is the one reported.
                if (weight != 0)
                {
                    throw new Exception($"ハニーサイト無効時は何も指定できません. bond_hit_group{loop}_weight={weight}. id={id} name=[{name}]");
                }
                if (Min != 0)
                {
                    throw new Exception($"ハニーサイト無効時は何も指定できません. bond_hit_group{loop}_min={Min}. id={id} name=[{name}]");
                }
                if (Max != 0)
                {
                    throw new Exception($"ハニーサイト無効時は何も指定できません. bond_hit_group{loop}_max={Max}. id={id} name=[{name}]");
                }
            }

            // 残り時間
            for (int i = 0; i < honeySightRemainTime.Length; i++)
            {
                int loop = i + 1;
                int time = honeySightRemainTime[i];
                if (time != 0)
                {
                    throw new Exception($"ハニーサイト無効時は何も指定できません. result_{loop}_remain_time={time}. id={id} name=[{name}]");
                }
            }
        }
    }

    /// <summary>
    /// ハニーサイト達成値を持っているか
    /// </summary>
    internal bool IsHoneySight { get { return bond_limit_1 > 0; } }

    /// <summary>
    /// 通常絆変動値を持っているか
    /// </summary>
    internal bool HaveBondFluctuationValue { get { return result_1_bond != 0 || result_2_bond != 0 || result_3_bond != 0; } }

    /// <summary>
    /// アイテムをもっているか
    /// </summary>
    internal bool HaveGetItems { get { return item_1_count != 0 || item_2_count != 0 || item_3_count != 0 || item_4_count != 0 || item_5_count != 0; } }

    /// <summary>
    /// IDから決まるイベント種別
    /// </summary>
    internal EventType eventType { get; private set; }

    #region StaticTable Class addition

    /// <summary>
    /// serialize the class instance into byte array.
    /// </summary>
    /// <param name="writer">
    /// BinaryWriter for writing.
    /// </param>
    /// <param name="isDeclaredOnly">
    /// true: the method serialize only self-class implements. false: serialize any-class implements.
    /// </param>
    /// <param name="baseClassType">
    /// the base class type to break. if null, all implemented class to serialize.
    /// </param>
    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // A stop type equal to EventData is cleared, so callers can stop at this class and still
        // write its fields. isDeclaredOnly skips the base part, and any other stop type skips the
        // fields below.
        checkBaseClassType(ref baseClassType);

        // if isDeclaredOnly is true, serialize only the self-class implements.
        if (!isDeclaredOnly)
        {
            // and serialize any classes.
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        // break the step if baseClassType has been set.
        if (baseClassType != null) return;

        // serialize self-class implements.
        writer.Write(id);
        // Fields follow a fixed order and width that Deserialize mirrors: id as eight bytes, each
        // int and enum as four bytes, and strings through writeStringWithNull. Inserting or moving
        // one field shifts every later read.
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, content_id);
        // Bool values are written as 32-bit ints and come back through a cast to Bool.
        writer.Write((int)Convert.ChangeType(after_finis_flag, typeof(int)));
        // disp_day is stored in its raw text form; dispDay and the other NonSerialized arrays are
        // not written and are rebuilt by AfterSetup after loading.
        writeStringWithNull(writer, disp_day);
        writeStringWithNull(writer, title);
        writer.Write((int)Convert.ChangeType(daily_flag, typeof(int)));
        writer.Write(bond_hit_group1_weight);
        writer.Write(bond_hit_group1_min);
        writer.Write(bond_hit_group1_max);
        writer.Write(bond_hit_group2_weight);
        writer.Write(bond_hit_group2_min);
        writer.Write(bond_hit_group2_max);
        writer.Write(bond_hit_group3_weight);
        writer.Write(bond_hit_group3_min);
        writer.Write(bond_hit_group3_max);
        writer.Write(bond_hit_group4_weight);
        writer.Write(bond_hit_group4_min);
        writer.Write(bond_hit_group4_max);
        writer.Write(bond_hit_group5_weight);
        writer.Write(bond_hit_group5_min);
        writer.Write(bond_hit_group5_max);
        writer.Write(bond_hit_group6_weight);
        writer.Write(bond_hit_group6_min);
        writer.Write(bond_hit_group6_max);
        writer.Write(bond_limit_1);
        writer.Write(bond_limit_2);
        writer.Write(result_1_remain_time);
        writer.Write(result_2_remain_time);
        writer.Write(result_3_remain_time);
        writer.Write(result_1_bond);
        writer.Write(result_2_bond);
        writer.Write(result_3_bond);
        writer.Write(item_1_id);
        writer.Write(item_1_count);
        writer.Write(item_2_id);
        writer.Write(item_2_count);
        writer.Write(item_3_id);
        writer.Write(item_3_count);
        writer.Write(item_4_id);
        writer.Write(item_4_count);
        writer.Write(item_5_id);
        writer.Write(item_5_count);
        writeStringWithNull(writer, start_name);
        writeStringWithNull(writer, skippointname);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(EventData) == baseClassType)
        {
            baseClassType = null;
        }
    }

    /// <summary>
    /// deserialize the class instance from byte array.
    /// </summary>
    /// <param name="reader">
    /// BinaryReader for reading.
    /// </param>
    /// <param name="isDeclaredOnly">
    /// true: the method deserialize only self-class implements. false: deserialize any-class implements.
    /// </param>
    /// <param name="baseClassType">
    /// the base class type to break. if null, all implemented class to deserialize.
    /// </param>
    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // The same stop-type rule as in Serialize applies, so both methods skip or include the
        // same fields.
        checkBaseClassType(ref baseClassType);

        if (!isDeclaredOnly)
        {
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
        }

        if (baseClassType != null)
        {
            return;
        }

        // ReadInt64 matches the long written for id; reading only four bytes here would misalign
        // every field after it.
        id = reader.ReadInt64();
        name = readStringWithNull(reader);
        content_id = readStringWithNull(reader);
        after_finis_flag = (Bool)reader.ReadInt32();
        disp_day = readStringWithNull(reader);
        title = readStringWithNull(reader);
        daily_flag = (Bool)reader.ReadInt32();
        bond_hit_group1_weight = reader.ReadInt32();
        bond_hit_group1_min = reader.ReadInt32();
        bond_hit_group1_max = reader.ReadInt32();
        bond_hit_group2_weight = reader.ReadInt32();
        bond_hit_group2_min = reader.ReadInt32();
        bond_hit_group2_max = reader.ReadInt32();
        bond_hit_group3_weight = reader.ReadInt32();
        bond_hit_group3_min = reader.ReadInt32();
        bond_hit_group3_max = reader.ReadInt32();
        bond_hit_group4_weight = reader.ReadInt32();
        bond_hit_group4_min = reader.ReadInt32();
        bond_hit_group4_max = reader.ReadInt32();
        bond_hit_group5_weight = reader.ReadInt32();
        bond_hit_group5_min = reader.ReadInt32();
        bond_hit_group5_max = reader.ReadInt32();
        bond_hit_group6_weight = reader.ReadInt32();
        bond_hit_group6_min = reader.ReadInt32();
        bond_hit_group6_max = reader.ReadInt32();
        bond_limit_1 = reader.ReadInt32();
        bond_limit_2 = reader.ReadInt32();
        result_1_remain_time = reader.ReadInt32();
        result_2_remain_time = reader.ReadInt32();
        result_3_remain_time = reader.ReadInt32();
        result_1_bond = reader.ReadInt32();
        result_2_bond = reader.ReadInt32();
        result_3_bond = reader.ReadInt32();
        item_1_id = reader.ReadInt32();
        item_1_count = reader.ReadInt32();
        item_2_id = reader.ReadInt32();
        item_2_count = reader.ReadInt32();
        item_3_id = reader.ReadInt32();
        item_3_count = reader.ReadInt32();
        item_4_id = reader.ReadInt32();
        item_4_count = reader.ReadInt32();
        item_5_id = reader.ReadInt32();
        item_5_count = reader.ReadInt32();
        start_name = readStringWithNull(reader);
        skippointname = readStringWithNull(reader);
    }

    /// <summary>
    /// Deserialize self-class implements from List[string].
    /// Only the self class should be implemented because this method chains deserialization.
    /// </summary>
    /// <param name="columns">given data list.</param>
    internal override void Deserialize(List<string> columns)
    {
        // tempInt32 is shared by both Bool columns; each flag is cast right after its own
        // tryParse, before the next one overwrites it.
        int tempInt32 = 0;
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref name, "name", 2);
        tryParse(columns, ref content_id, "content_id", 3);

        tryParse(columns, ref tempInt32, "tempInt32", 4);
        after_finis_flag = (Bool)tempInt32;

        tryParse(columns, ref disp_day, "disp_day", 5);
        // title uses the two-column form with columns 6 and 7, so daily_flag follows at column 8
        // and the rest run in declaration order up to column 46.
        tryParse(columns, ref title, "title", -1, -1, 6, 7);

        tryParse(columns, ref tempInt32, "tempInt32", 8);
        daily_flag = (Bool)tempInt32;

        // Bond hit columns run from 9 to 26 in weight, min, max order for each of the six groups.
        tryParse(columns, ref bond_hit_group1_weight, "bond_hit_group1_weight", 9);
        tryParse(columns, ref bond_hit_group1_min, "bond_hit_group1_min", 10);
        tryParse(columns, ref bond_hit_group1_max, "bond_hit_group1_max", 11);
        tryParse(columns, ref bond_hit_group2_weight, "bond_hit_group2_weight", 12);
        tryParse(columns, ref bond_hit_group2_min, "bond_hit_group2_min", 13);
        tryParse(columns, ref bond_hit_group2_max, "bond_hit_group2_max", 14);
        tryParse(columns, ref bond_hit_group3_weight, "bond_hit_group3_weight", 15);
        tryParse(columns, ref bond_hit_group3_min, "bond_hit_group3_min", 16);
        tryParse(columns, ref bond_hit_group3_max, "bond_hit_group3_max", 17);
        tryParse(columns, ref bond_hit_group4_weight, "bond_hit_group4_weight", 18);
        tryParse(columns, ref bond_hit_group4_min, "bond_hit_group4_min", 19);
        tryParse(columns, ref bond_hit_group4_max, "bond_hit_group4_max", 20);
        tryParse(columns, ref bond_hit_group5_weight, "bond_hit_group5_weight", 21);
        tryParse(columns, ref bond_hit_group5_min, "bond_hit_group5_min", 22);
        tryParse(columns, ref bond_hit_group5_max, "bond_hit_group5_max", 23);
        tryParse(columns, ref bond_hit_group6_weight, "bond_hit_group6_weight", 24);
        tryParse(columns, ref bond_hit_group6_min, "bond_hit_group6_min", 25);
        tryParse(columns, ref bond_hit_group6_max, "bond_hit_group6_max", 26);
        tryParse(columns, ref bond_limit_1, "bond_limit_1", 27);
        tryParse(columns, ref bond_limit_2, "bond_limit_2", 28);
        tryParse(columns, ref result_1_remain_time, "result_1_remain_time", 29);
        tryParse(columns, ref result_2_remain_time, "result_2_remain_time", 30);
        tryParse(columns, ref result_3_remain_time, "result_3_remain_time", 31);
        tryParse(columns, ref result_1_bond, "result_1_bond", 32);
        tryParse(columns, ref result_2_bond, "result_2_bond", 33);
        tryParse(columns, ref result_3_bond, "result_3_bond", 34);
        // Item columns alternate id and count, from 35 to 44, in slot order 1 to 5.
        tryParse(columns, ref item_1_id, "item_1_id", 35);
        tryParse(columns, ref item_1_count, "item_1_count", 36);
        tryParse(columns, ref item_2_id, "item_2_id", 37);
        tryParse(columns, ref item_2_count, "item_2_count", 38);
        tryParse(columns, ref item_3_id, "item_3_id", 39);
        tryParse(columns, ref item_3_count, "item_3_count", 40);
        tryParse(columns, ref item_4_id, "item_4_id", 41);
        tryParse(columns, ref item_4_count, "item_4_count", 42);
        tryParse(columns, ref item_5_id, "item_5_id", 43);
        tryParse(columns, ref item_5_count, "item_5_count", 44);
        tryParse(columns, ref start_name, "start_name", 45);
        tryParse(columns, ref skippointname, "skippointname", 46);
    }

    #endregion StaticTable Class addition
}
