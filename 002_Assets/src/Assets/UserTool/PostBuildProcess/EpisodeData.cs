using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

/// <summary>
/// 「エピソード」を保持するデータクラスです
/// A database class to maintain "Episode"
/// </summary>
[Serializable]
internal sealed class EpisodeData : DatabaseData
{
    /// <summary>
    /// ユニークなID
    /// Unique ID
    /// </summary>
    internal int id;

    /// <summary>
    /// 章番号
    /// Chapter Number
    /// </summary>
    internal int chapter_number;

    /// <summary>
    /// 現在のエピソードID
    /// Current episode ID
    /// </summary>
    internal int current_episode_id;

    /// <summary>
    /// エピソードID
    /// Episode ID
    /// </summary>
    internal int episode_id;

    /// <summary>
    /// 条件変更をする内容
    /// What to change the condition
    /// </summary>
    internal int require_change_type;

    /// <summary>
    /// クリア条件の必要なエピソードID1
    /// Episode ID 1 of required for clear conditions
    /// </summary>
    internal int require_episode_id_1;

    /// <summary>
    /// クリア条件の必要なエピソードID2
    /// Episode ID 2 of required for clear conditions
    /// </summary>
    internal int require_episode_id_2;

    /// <summary>
    /// クリア条件の必要なミッションID
    /// Clear conditions Mission ID required
    /// </summary>
    internal int require_mission_id;

    /// <summary>
    /// クリア条件の必要な分岐ID
    /// Clear conditions mandatory fork ID
    /// </summary>
    internal int require_decision_id;

    /// <summary>
    /// クリア条件の必要な分岐selectId
    /// Clear conditions necessary branch selectId
    /// </summary>
    internal int require_decision_result;

    /// <summary>
    /// エピソード説明
    /// Episode description
    /// </summary>
    internal string description;

    /// <summary>
    /// エピソードの開始可能日時
    /// Episode can start date and time
    /// </summary>
    internal string start_at;

    /// <summary>章データ</summary>
    /// <summary>Chapter Data</summary>
    [NonSerialized]
    internal ChapterData chapterData;

    /// <summary>エピソードの開始可能日時</summary>
    /// <summary>Episode of the available date and time</summary>
    [NonSerialized]
    internal DateTime? startAt;

    internal EpisodeData()
    {
    }

    // System.Runtime.Serialization.ISerializable
    private EpisodeData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// Depends on ChapterDatabase already being loaded. A chapter number that is not there throws.
    /// </summary>
    public override void AfterSetup()
    {
        // When chapter numbers are duplicated, the last matching chapter row is used.
        chapterData = ChapterDatabase.GetDataFromChapterNumber(chapter_number);
        if (chapterData == null)
        {
            throw new Exception("章番号がchaptersマスターデータに存在しません. id=" + id + " chapter_number=[" + chapter_number + "]");
        }

        // Unlike collaborations, this format includes seconds: "yyyy/MM/dd HH:mm:ss", read as UTC.
        // A missing or malformed start_at makes ParseExact throw, so startAt is always set once
        // setup succeeds.
        startAt = DateTime.ParseExact(start_at, "yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
    }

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
        // Ten ints followed by two strings. This order must match Deserialize.
        writer.Write(id);
        writer.Write(chapter_number);
        writer.Write(current_episode_id);
        writer.Write(episode_id);
        writer.Write(require_change_type);
        writer.Write(require_episode_id_1);
        writer.Write(require_episode_id_2);
        writer.Write(require_mission_id);
        writer.Write(require_decision_id);
        writer.Write(require_decision_result);
        writeStringWithNull(writer, description);
        writeStringWithNull(writer, start_at);
    }

    private static void checkBaseClassType(ref Type baseClassType)
    {
        if (baseClassType != null && typeof(EpisodeData) == baseClassType)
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
        // Same order as Serialize.
        id = reader.ReadInt32();
        chapter_number = reader.ReadInt32();
        current_episode_id = reader.ReadInt32();
        episode_id = reader.ReadInt32();
        require_change_type = reader.ReadInt32();
        require_episode_id_1 = reader.ReadInt32();
        require_episode_id_2 = reader.ReadInt32();
        require_mission_id = reader.ReadInt32();
        require_decision_id = reader.ReadInt32();
        require_decision_result = reader.ReadInt32();
        description = readStringWithNull(reader);
        start_at = readStringWithNull(reader);
    }

    // Excelのみフォーマットのカラム配置に依存したデシリアライズ処理
    internal override void Deserialize(List<string> columns)
    {
        // Columns 1 to 12 hold one field each, in declaration order.
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref chapter_number, "chapter_number", 2);
        tryParse(columns, ref current_episode_id, "current_episode_id", 3);
        tryParse(columns, ref episode_id, "episode_id", 4);
        tryParse(columns, ref require_change_type, "require_change_type", 5);
        tryParse(columns, ref require_episode_id_1, "require_episode_id_1", 6);
        tryParse(columns, ref require_episode_id_2, "require_episode_id_2", 7);
        tryParse(columns, ref require_mission_id, "require_mission_id", 8);
        tryParse(columns, ref require_decision_id, "require_decision_id", 9);
        tryParse(columns, ref require_decision_result, "require_decision_result", 10);
        tryParse(columns, ref description, "description", 11);
        tryParse(columns, ref start_at, "start_at", 12);
    }
}
