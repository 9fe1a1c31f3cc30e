/*
 * Holds one episode status row: a start episode, an age and finis status, and eight NPC slots,
 * each an id and a status. AfterSetup copies the eight pairs into npcIdData and npcStatusData so
 * that index i stands for slot i + 1. It then looks up the start episode and every NPC that is
 * set, and rejects a status in an empty slot. The binary layout is id, start_episode_id, age_id,
 * finis_status, then the eight id-status pairs interleaved, with each enum stored as a 32-bit int.
 * Serialize, Deserialize and the spreadsheet column positions all follow that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エピソードのステータス情報を保持する Database クラスです。
/// </summary>
[Serializable]
internal sealed class EpisodeStatusData : DatabaseData
{
    /// <summary>ユニークな ID です。</summary>
    internal int id;

    /// <summary>エピソードの開始時に選択する条件のリストの「最初のエピソード」の項目名です。</summary>
    internal int start_episode_id;

    /// <summary>エピソードの開始時に選択する条件のリストの「開始することができる期間」の項目名です。</summary>
    internal AgeId age_id;

    /// <summary>エピソードの開始時に選択する条件のリストの「ストーリーの状態」の項目名です。</summary>
    internal FinisStatus finis_status;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物1」の項目名です。</summary>
    internal int npc_id_1;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物1の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_1;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物2」の項目名です。</summary>
    internal int npc_id_2;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物2の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_2;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物3」の項目名です。</summary>
    internal int npc_id_3;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物3の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_3;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物4」の項目名です。</summary>
    internal int npc_id_4;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物4の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_4;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物5」の項目名です。</summary>
    internal int npc_id_5;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物5の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_5;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物6」の項目名です。</summary>
    internal int npc_id_6;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物6の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_6;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物7」の項目名です。</summary>
    internal int npc_id_7;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物7の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_7;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物8」の項目名です。</summary>
    internal int npc_id_8;

    /// <summary>エピソードの開始時に選択する条件のリストの「登場人物8の条件」の項目名です。</summary>
    internal EpisodeNpcStatus npc_status_8;

    /// <summary>登場人物のID配列</summary>
    [NonSerialized]
    internal int[] npcIdData = new int[8];

    /// <summary>登場人物のステータス配列</summary>
    [NonSerialized]
    internal EpisodeNpcStatus[] npcStatusData = new EpisodeNpcStatus[8];

    /// <summary>
    /// The 8-element arrays from the field initializers stay empty until AfterSetup replaces them.
    /// </summary>
    internal EpisodeStatusData()
    {
    }

    // System.Runtime.Serialization.ISerializable
    private EpisodeStatusData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    public override void AfterSetup()
    {
        // The order of this list fixes the slot index: npc_id_1 lands at index 0 and npc_id_8 at
        // index 7. npcStatusData is built in the same order, so the two arrays line up by index.
        npcIdData = new int[] {
            npc_id_1,
            npc_id_2,
            npc_id_3,
            npc_id_4,
            npc_id_5,
            npc_id_6,
            npc_id_7,
            npc_id_8,
        };
        npcStatusData = new EpisodeNpcStatus[] {
            npc_status_1,
            npc_status_2,
            npc_status_3,
            npc_status_4,
            npc_status_5,
            npc_status_6,
            npc_status_7,
            npc_status_8,
        };

        // The start episode is looked up before the NPCs, and its return value is not kept.
        EpisodeDatabase.Get(start_episode_id);

        // For each slot: a set id means the NPC is looked up; an unset id with status None is
        // accepted; an unset id with any other status throws. For example, npc_id_3 equal to
        // INVALID_ID with a status other than None hits i = 2, and the message names npc_status_3.
        for (int i = 0; i < npcIdData.Length; i++)
        {
            if (npcIdData[i] != GlobalDefinition.INVALID_ID)
            {
                NpcDatabase.Get(npcIdData[i]);
            }
            else if (npcStatusData[i] != EpisodeNpcStatus.None)
            {
                throw new Exception("NPCが設定されていないのでステータスも設定できません. id=" + id + " npc_status_" + (i + 1) + "=[" + npcStatusData[i] + "]");
            }
        }
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // DatabaseData の継承がここまでに達したら、シリアライズを止めるように制御:
        // Control to stop serialization when inheritance of DatabaseData has reached here.
        checkBaseClassType(ref baseClassType);

        if (!isDeclaredOnly)
        {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }

        if (baseClassType != null)
        {
            return;
        }

        // Each write here must match the read at the same position in Deserialize. Adding a field
        // in one place without the other shifts every later value.
        writer.Write(id);
        writer.Write(start_episode_id);
        // Enums are written as their int value and restored by casting the read int, so changing
        // an enum's underlying numbers changes what stored data means.
        writer.Write((int)age_id);
        writer.Write((int)finis_status);
        writer.Write(npc_id_1);
        writer.Write((int)npc_status_1);
        writer.Write(npc_id_2);
        writer.Write((int)npc_status_2);
        writer.Write(npc_id_3);
        writer.Write((int)npc_status_3);
        writer.Write(npc_id_4);
        writer.Write((int)npc_status_4);
        writer.Write(npc_id_5);
        writer.Write((int)npc_status_5);
        writer.Write(npc_id_6);
        writer.Write((int)npc_status_6);
        writer.Write(npc_id_7);
        writer.Write((int)npc_status_7);
        writer.Write(npc_id_8);
        writer.Write((int)npc_status_8);
    }

    /// <summary>
    /// When the caller's limit type is this class, it is cleared so this class's fields are
    /// processed rather than skipped.
    /// </summary>
    static void checkBaseClassType (ref Type baseClassType ) {
        if (baseClassType != null && typeof(EpisodeStatusData) == baseClassType)
        {
            baseClassType = null;
        }
    }

    internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
    {
        // DatabaseData の継承がここまでに達したら、デシリアライズを止めるように制御:
        // Control to stop deserialization when inheritance of DatabaseData has reached here.
        checkBaseClassType(ref baseClassType);

        if (!isDeclaredOnly)
        {
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
        }

        // A non-null baseClassType here names some other type, so only the base fields were read
        // and this class's fields are left as they were.
        if (baseClassType != null)
        {
            return;
        }

        id = reader.ReadInt32();
        start_episode_id = reader.ReadInt32();
        age_id = (AgeId)reader.ReadInt32();
        finis_status = (FinisStatus)reader.ReadInt32();
        npc_id_1 = reader.ReadInt32();
        npc_status_1 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_2 = reader.ReadInt32();
        npc_status_2 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_3 = reader.ReadInt32();
        npc_status_3 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_4 = reader.ReadInt32();
        npc_status_4 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_5 = reader.ReadInt32();
        npc_status_5 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_6 = reader.ReadInt32();
        npc_status_6 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_7 = reader.ReadInt32();
        npc_status_7 = (EpisodeNpcStatus)reader.ReadInt32();
        npc_id_8 = reader.ReadInt32();
        npc_status_8 = (EpisodeNpcStatus)reader.ReadInt32();
    }

	// Excelのみフォーマットのカラム配置に依存したデシリアライズ処理
    internal override void Deserialize(List<string> columns)
    {
        // temp carries each enum value from its column. Every cast sits right after its tryParse,
        // so the next parse cannot overwrite the value first.
        int temp = 0;
        tryParse(columns, ref id, "id", 1);
        tryParse(columns, ref start_episode_id, "start_episode_id", 2);
        tryParse(columns, ref temp, "tempInt32", 3);
            age_id = (AgeId)temp;
        tryParse(columns, ref temp, "tempInt32", 4);
            finis_status = (FinisStatus)temp;
        // From position 5 onward each slot takes two columns, id then status: slot n uses 2n + 3
        // and 2n + 4. For example, slot 1 uses 5 and 6, and slot 8 uses 19 and 20.
        tryParse(columns, ref npc_id_1, "npc_id_1", 5);
        tryParse(columns, ref temp, "tempInt32", 6);
            npc_status_1 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_2, "npc_id_2", 7);
        tryParse(columns, ref temp, "tempInt32", 8);
            npc_status_2 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_3, "npc_id_3", 9);
        tryParse(columns, ref temp, "tempInt32", 10);
            npc_status_3 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_4, "npc_id_4", 11);
        tryParse(columns, ref temp, "tempInt32", 12);
            npc_status_4 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_5, "npc_id_5", 13);
        tryParse(columns, ref temp, "tempInt32", 14);
            npc_status_5 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_6, "npc_id_6", 15);
        tryParse(columns, ref temp, "tempInt32", 16);
            npc_status_6 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_7, "npc_id_7", 17);
        tryParse(columns, ref temp, "tempInt32", 18);
            npc_status_7 = (EpisodeNpcStatus)temp;
        tryParse(columns, ref npc_id_8, "npc_id_8", 19);
        tryParse(columns, ref temp, "tempInt32", 20);
            npc_status_8 = (EpisodeNpcStatus)temp;
    }
}
