/*
 * Loads decision option rows and groups them by decision. Each DecisionOptionData row is filled
 * either from text columns or from a binary stream. AfterSetup then checks that the row's
 * option_id lies within DecisionData's MIN_OPTION to MAX_OPTION range. DecisionOptionDatabase's
 * AfterSetup builds a static table from decision_id to the options that carry it, and GetList
 * reads that table, so AfterSetup must run before GetList. Create rebuilds one row from a binary
 * reader through Deserialize.
 */
using System;
using System.Collections.Generic;

[Serializable]
sealed class DecisionOptionData : DatabaseData
{
    internal int id;
    internal int decision_id;
    internal int option_id;
    [LocalizationField]
    internal string name;
    [LocalizationField]
    internal string description;
    internal int scenario_id;
    internal int raid_id;

    internal DecisionOptionData() { }

    DecisionOptionData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
        // Both bounds are inclusive. A row outside them stops setup with an exception whose
        // message includes its option_id, id and name.
        if (DecisionData.MIN_OPTION > option_id || option_id > DecisionData.MAX_OPTION)
            throw (new Exception("不正な指定 option_id=[" + option_id + "]. id=" + id + " name=[" + name + "]"));
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // If baseClassType names this class it is cleared, so this class writes its own fields. If
        // it names another class, the method returns after the base call without writing them.
        checkBaseClassType(ref baseClassType);
        if (!isDeclaredOnly) base.Serialize(writer, isDeclaredOnly, baseClassType);
        if (baseClassType != null) return;

        // This write order must match Deserialize(BinaryReader) exactly, because the stream
        // carries no field names: id, decision_id, option_id, name, description, scenario_id,
        // raid_id.
        writer.Write(id);
        writer.Write(decision_id);
        writer.Write(option_id);
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, description);
        writer.Write(scenario_id);
        writer.Write(raid_id);
    }

    static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(DecisionOptionData) == baseClassType)
            baseClassType = null;
    }

    internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);
        if (!isDeclaredOnly) base.Deserialize(reader, isDeclaredOnly, baseClassType);
        if (baseClassType != null) return;

        id = reader.ReadInt32();
        decision_id = reader.ReadInt32();
        option_id = reader.ReadInt32();
        name = readStringWithNull(reader);
        description = readStringWithNull(reader);

        scenario_id = reader.ReadInt32();

        raid_id = reader.ReadInt32();
    }

    /// <summary>
    /// The int fields read from fixed column numbers 1 to 3, 8 and 9. The two text fields use the
    /// overload that takes an index array instead.
    /// </summary>
    internal override void Deserialize(List<string> columns)
    {
        // @type int
        // @key
        tryParse(columns, ref id, "id", 1);
        // @type int
        tryParse(columns, ref decision_id, "decision_id", 2);
        // @type int
        tryParse(columns, ref option_id, "option_id", 3);
        tryParse(columns, ref name, "name", -1, new int[] { -1, 4, 5 });
        tryParse(columns, ref description, "description", -1, new int[] { -1, 6, 7 });
        // @type int
        tryParse(columns, ref scenario_id, "scenario_id", 8);
        // @type int
        tryParse(columns, ref raid_id, "raid_id", 9);
    }
}
sealed class DecisionOptionDatabase : Database<DecisionOptionDatabase, DecisionOptionData>
{
    internal DecisionOptionDatabase() : base("decision_options", 1) { }

    static Dictionary<int, List<DecisionOptionData>> decisionToOptionTable = null;

    public override void AfterSetup()
    {
        base.AfterSetup();
        
        // A new dictionary is built on each call, so running setup again replaces the table rather
        // than extending it. Example: options with decision_id 7, 7 and 9 give {7: [first,
        // second], 9: [third]}, each list in AllData order.
        decisionToOptionTable = new Dictionary<int, List<DecisionOptionData>>();
        foreach (DecisionOptionData optionData in AllData)
        {
            var decisionId = optionData.decision_id;
            List<DecisionOptionData> list;
            if (decisionToOptionTable.ContainsKey(decisionId))
            {
                list = decisionToOptionTable[decisionId];
            }
            else
            {
                list = new List<DecisionOptionData>();
            }
            list.Add(optionData);
            decisionToOptionTable[decisionId] = list;
        }
    }

    internal static List<DecisionOptionData> GetList(int decisionId)
    {
        List<DecisionOptionData> list;
        // For an unknown decisionId the error is logged and list stays null, so callers get null
        // rather than an empty list. A found list is the table's own instance, so changing it
        // changes the table.
        if (!decisionToOptionTable.TryGetValue(decisionId, out list))
            Debug.Error("指定決断IDの選択肢は存在しません. database=" + managerName + " decisionId=[" + decisionId + "]");
        return list;
    }
    
    internal override DatabaseData Create(System.IO.BinaryReader reader)
    {
        // Deserialize with its default arguments reads the base fields first and then this class's
        // fields.
        var data = new DecisionOptionData();
        data.Deserialize(reader);
        return data;
    }
}
