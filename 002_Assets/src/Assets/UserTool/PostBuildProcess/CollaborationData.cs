/*
 * Holds one collaboration entry: its flags, texts, image names and time window, plus the quest
 * whose status decides whether it is cleared or distributing. AfterSetup parses start_at and
 * end_at into UTC startAt and endAt. ProcessAfterAllDatabasesCreated then requires QuestData to be
 * already assigned. IsValid, IsCleared and IsDistributing read those cached values at run time, so
 * they depend on both setup steps having run. The valid and displayed flags travel as ints in both
 * the binary and spreadsheet forms.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// コラボレーション情報を保持するデータクラスです.
/// </summary>
[Serializable]
internal sealed class CollaborationData : DatabaseData
{
    internal Bool valid;

    internal int id;

    [LocalizationField]
    internal string name;

    [LocalizationField]
    internal string description;

    internal string banner;

    internal Bool displayed;

    internal string icon;

    internal string start_at;

    internal string end_at;

    internal CollaborationData()
    {
    }

    private CollaborationData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// These are assigned in AfterSetup, and the private setters keep other classes from changing
    /// them.
    /// </summary>
    internal DateTime startAt { get; private set; }
    internal DateTime endAt { get; private set; }

    public override void AfterSetup()
    {
        if (string.IsNullOrEmpty(start_at)) throw new Exception("start_atの指定は必須です. id=" + id + " name=[" + name + "]");
        if (string.IsNullOrEmpty(end_at)) throw new Exception("end_atの指定は必須です. id=" + id + " name=[" + name + "]");

        // The text is read as UTC in exactly the pattern yyyy/MM/dd HH:mm, with no seconds. Any
        // other shape makes ParseExact throw.
        startAt = DateTime.ParseExact(start_at, "yyyy/MM/dd HH:mm", DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
        endAt = DateTime.ParseExact(end_at, "yyyy/MM/dd HH:mm", DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);

        // Equal start and end times pass. Only a start strictly after the end is rejected.
        if (startAt > endAt) throw new Exception("指定の前後関係がおかしい. start_at=[" + start_at + "] end_at=[" + end_at + "]. id=" + id + " name=[" + name + "]");
    }

    internal override void ProcessAfterAllDatabasesCreated()
    {
        if (QuestData == null) throw new Exception("コラボレーションの達成条件とするクエストが設定されていません. id=" + id + " name=[" + name + "]");
    }

    internal bool IsValid
    {
        get
        {
            if (!valid.GetSystemBool())
            {
                return false;
            }

            // Both ends are inclusive: a server time exactly at startAt or endAt still counts as
            // valid.
            var now = QuestManager.EventServerTime;
            if (now < startAt || endAt < now)
            {
                return false;
            }

            return true;
        }
    }

    internal bool IsCleared
    {
        get
        {
            // The collaboration counts as cleared once the quest's clear count reaches
            // max_clear_count, and a count above the maximum also counts.
            var questStatus = GameManager.QuestStatuses.ReferenceListItemAtType(QuestData.id);
            return (questStatus.cleared_count >= questStatus.questData.max_clear_count);
        }
    }

    internal bool IsDistributing
    {
        get { return QuestData.IsWithinLimitPeriod; }
    }

    internal QuestData QuestData { get; set; }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);

        if (!isDeclaredOnly)
        {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        if (baseClassType != null)
        {
            return;
        }
        // Bool is stored as a 32-bit int and cast back from int in Deserialize, so the two must
        // stay in step.
        writer.Write((int)Convert.ChangeType(valid, typeof(int)));
        writer.Write(id);
        writeStringWithNull(writer, name);
        writeStringWithNull(writer, description);
        writeStringWithNull(writer, banner);
        writer.Write((int)Convert.ChangeType(displayed, typeof(int)));
        writeStringWithNull(writer, icon);
        writeStringWithNull(writer, start_at);
        writeStringWithNull(writer, end_at);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(CollaborationData) == baseClassType)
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
        valid = (Bool)reader.ReadInt32();
        id = reader.ReadInt32();
        name = readStringWithNull(reader);
        description = readStringWithNull(reader);
        banner = readStringWithNull(reader);
        displayed = (Bool)reader.ReadInt32();
        icon = readStringWithNull(reader);
        start_at = readStringWithNull(reader);
        end_at = readStringWithNull(reader);
    }

	// Excelのみフォーマットのカラム配置に依存したデシリアライズ処理
    internal override void Deserialize(List<string> columns)
    {
        int temp = 0;
        // temp is reused for both valid and displayed. Each cast happens right after its own
        // tryParse, before temp is overwritten.
        tryParse(columns, ref temp, "tempInt32", 1);
        valid = (Bool)temp;
        tryParse(columns, ref id, "id", 2);
        // The position arguments of name (3, 5) and description (4, 6) interleave, so moving one
        // pair's columns means checking the other pair too.
        tryParse(columns, ref name, "name", -1, -1, 3, 5);
        tryParse(columns, ref description, "description", -1, -1, 4, 6);
        tryParse(columns, ref banner, "banner", 7);
        tryParse(columns, ref temp, "tempInt32", 8);
            displayed = (Bool)temp;
        tryParse(columns, ref icon, "icon", 9);
        tryParse(columns, ref start_at, "start_at", 10);
        tryParse(columns, ref end_at, "end_at", 11);
    }
}
