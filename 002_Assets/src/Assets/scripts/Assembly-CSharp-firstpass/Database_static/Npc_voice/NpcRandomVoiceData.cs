/*
 * Holds one row of NPC random-voice data: an id, a random key name, a name and up to five voice
 * keys. AfterSetup checks that the keys form a gap-free run of at least two, starting at key 1. It
 * counts them into candidateKeyNum and confirms that each key resolves through
 * NpcVoiceDatabase.GetFromKey. The two GetNpcRandomVoiceKey overloads then pick one of the first
 * candidateKeyNum keys at random; the second overload skips keys whose resource path is in an
 * exclusion list. candidateKeyNum is NonSerialized and not written by Serialize, so its value
 * comes only from AfterSetup.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
internal sealed class NpcRandomVoiceData : DatabaseData
{
	// From sheet
	internal int id;
	internal string random_key_name;
	internal string name;
	internal string voice_keyname_1;
	internal string voice_keyname_2;
	internal string voice_keyname_3;
	internal string voice_keyname_4;
	internal string voice_keyname_5;

	// Custom
	[NonSerialized] internal int candidateKeyNum		= 2;

#region Constructor
	internal NpcRandomVoiceData()
	{
	}
#endregion


#region Serialize
	/// <summary>Deserialize constructor with constructor direct</summary>
	NpcRandomVoiceData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
#endregion


#region override
	/// <summary>
	/// Validates the key layout and fills candidateKeyNum. Any broken rule throws an Exception
	/// whose message includes the row's id.
	/// </summary>
	public override void AfterSetup()
	{
		bool emp1 = string.IsNullOrEmpty(this.voice_keyname_1);
		bool emp2 = string.IsNullOrEmpty(this.voice_keyname_2);
		bool emp3 = string.IsNullOrEmpty(this.voice_keyname_3);
		bool emp4 = string.IsNullOrEmpty(this.voice_keyname_4);
		bool emp5 = string.IsNullOrEmpty(this.voice_keyname_5);

		// キー候補1が空文字だった場合エラー
		if (emp1)
		{
			throw new Exception("キー候補が一つも設定されていません. id=" + id + " name=[" + name + "] key=[" + random_key_name + "]");
		}

		// キー候補2が空文字だった場合、キー候補3〜5は空文字でなければエラー
		// もしくはキー候補3〜4が空文字であればエラー
		if (emp2)
		{
			// キー候補3〜4が空文字
			if (emp3 && emp4)
			{
				throw new Exception("2つ以上のキー候補を設定してください. id=" + id + " name=[" + name + "] key=[" + random_key_name + "]");
			}
			// キー候補3〜5のいずれかが空文字でない場合
			if (!emp3 || !emp4 || !emp5)
			{
				throw new Exception("キー候補2が空文字ですが、キー候補3、キー候補4、キー候補5が設定されています. id=" + id + " name=[" + name + "] key=[" + random_key_name + "]");
			}
		}
		// キー候補3が空文字だった場合
		else if (emp3)
		{
			// キー候補4・キー候補5が空文字でない場合はエラー
			if (!emp4 || !emp5)
			{
				throw new Exception("キー候補3が空文字ですが、キー候補4、キー候補5が設定されています. id=" + id + " name=[" + name + "] key=[" + random_key_name + "]");
			}
		}
		// キー候補4が空文字だった場合
		else if (emp4)
		{
			// キー候補5が空文字でない場合はエラー
			if (!emp5)
			{
				throw new Exception("キー候補4が空文字ですが、キー候補5が設定されています. id=" + id + " name=[" + name + "] key=[" + random_key_name + "]");
			}
		}

		// キーが設定されていれば+1
		if (!emp3)
		{
			candidateKeyNum++;
			if (!emp4)
			{
				candidateKeyNum++;
				if (!emp5)
				{
					candidateKeyNum++;
				}
			}
		}

		// Keys 1 and 2 are looked up unconditionally because they are known to be set by this
		// point. Keys 3–5 are looked up only when non-empty.
		if (NpcVoiceDatabase.GetFromKey(voice_keyname_1) == null)
		{
			throw new Exception("キー候補1のNPCボイスはありません. voice_keyname_1=[" + voice_keyname_1 + "] id=" + id);
		}
		if (NpcVoiceDatabase.GetFromKey(voice_keyname_2) == null)
		{
			throw new Exception("キー候補2のNPCボイスはありません. voice_keyname_2=[" + voice_keyname_2 + "] id=" + id);
		}
		if (!emp3 && NpcVoiceDatabase.GetFromKey(voice_keyname_3) == null)
		{
			throw new Exception("キー候補3のNPCボイスはありません. voice_keyname_3=[" + voice_keyname_3 + "] id=" + id);
		}
		if (!emp4 && NpcVoiceDatabase.GetFromKey(voice_keyname_4) == null)
		{
			throw new Exception("キー候補4のNPCボイスはありません. voice_keyname_4=[" + voice_keyname_4 + "] id=" + id);
		}
		if (!emp5 && NpcVoiceDatabase.GetFromKey(voice_keyname_5) == null)
		{
			throw new Exception("キー候補5のNPCボイスはありません. voice_keyname_5=[" + voice_keyname_5 + "] id=" + id);
		}
	}

#region method
	/// <summary>
	/// Returns the count set in AfterSetup; both key pickers use it as an exclusive upper bound.
	/// </summary>
	internal int GetNpcRandomVoiceCandidateyKeNum()
	{
		return candidateKeyNum;
	}

	internal string GetNpcRandomVoiceKey()
	{
		string key = this.voice_keyname_1;

		int num = this.GetNpcRandomVoiceCandidateyKeNum();
		// The int overload of UnityEngine.Random.Range excludes its maximum, so rand falls in
		// 0..num-1 and always matches a case. Example: num 3 picks key 1, 2 or 3 with equal
		// chance.
		int rand = UnityEngine.Random.Range(0, num);

		switch (rand)
		{
			case 0: key = this.voice_keyname_1; break;
			case 1: key = this.voice_keyname_2; break;
			case 2: key = this.voice_keyname_3; break;
			case 3: key = this.voice_keyname_4; break;
			case 4: key = this.voice_keyname_5; break;
		}

		return key;
	}

	/// <summary>
	/// A null list falls back to the plain random pick. Otherwise the candidate keys are mapped to
	/// resource paths, keys whose path is in listIgnoreFile are dropped, and one survivor is picked
	/// at random. If every key is excluded, the result is null.
	/// </summary>
	internal string GetNpcRandomVoiceKey(List<string> listIgnoreFile)
	{
		if (listIgnoreFile == null)
		{
			return this.GetNpcRandomVoiceKey();
		}

		// Keyed by voice key, so a key repeated across slots is stored once and gets no extra
		// weight in the draw.
		var dic = new Dictionary<string, string>();	// key→ファイルパス

		int max = this.GetNpcRandomVoiceCandidateyKeNum();
		for (int i = 0; i < max; i++)
		{
			string key = null;
			switch (i)
			{
				case 0: key = this.voice_keyname_1; break;
				case 1: key = this.voice_keyname_2; break;
				case 2: key = this.voice_keyname_3; break;
				case 3: key = this.voice_keyname_4; break;
				case 4: key = this.voice_keyname_5; break;
			}
			if (key != null)
			{
				// keyからファイルパスを取得
				NpcVoiceData voiceData = NpcVoiceDatabase.GetFromKey(key);
				dic[key] = voiceData.GetNpcVoiceResourcePath();
			}
		}

		// 除外ファイルを除いた候補リストを作成
		var list = new List<string>();
		foreach (KeyValuePair<string, string> pair in dic)
		{
			// Exclusion compares resource paths, not keys, so two keys that share one voice file
			// are excluded together.
			if (!listIgnoreFile.Contains(pair.Value))
			{
				list.Add(pair.Key);
			}
		}

		if (list.Count == 0)
		{
			return null;
		}

		// ランダムでボイスを決定
		int num = UnityEngine.Random.Range(0, list.Count);
		string npcVoiceKey = list[num];
		return npcVoiceKey;
	}
#endregion method


	// シリアライズ対象フィールド取得
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Clears baseClassType when it names this class, so the own-field block runs. Any other
		// non-null value returns right after the base call.
		checkBaseClassType(ref baseClassType);
		
		if (!isDeclaredOnly)
		{
			// baseがあれば呼ぶ
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		// 自分のフィールドも続けて実装する
		writer.Write(id);
		writeStringWithNull(writer, random_key_name);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, voice_keyname_1);
		writeStringWithNull(writer, voice_keyname_2);
		writeStringWithNull(writer, voice_keyname_3);
		writeStringWithNull(writer, voice_keyname_4);
		writeStringWithNull(writer, voice_keyname_5);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		// 基底クラスタイプ指定があって、かつクラスタイプが自分より上の場合は
		// なにもせずreturnする
		if (baseClassType != null)
		{
			if (typeof(NpcRandomVoiceData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	// デシリアライズ対象フィールド取得
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		
		if (!isDeclaredOnly)
		{
			// baseがあれば呼ぶ
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		// Reads in Serialize's order: id as Int32, then seven strings.
		id = reader.ReadInt32();
		random_key_name = readStringWithNull(reader);
		name = readStringWithNull(reader);
		voice_keyname_1 = readStringWithNull(reader);
		voice_keyname_2 = readStringWithNull(reader);
		voice_keyname_3 = readStringWithNull(reader);
		voice_keyname_4 = readStringWithNull(reader);
		voice_keyname_5 = readStringWithNull(reader);
	}
#endregion

	// 独自拡張用渡し
	// CSVからのデータベース生成時に参照
	internal override void Deserialize(List<string> columns)
	{
		// Fills the sheet fields from CSV columns, passing each column name with the numbers 1 to
		// 8 in field order. No key checks happen here; AfterSetup does them.
		tryParse(columns, ref id, "id", 1, null);
		tryParse(columns, ref random_key_name, "random_key_name", 2, null);
		tryParse(columns, ref name, "name", 3, null);
		tryParse(columns, ref voice_keyname_1, "voice_keyname_1", 4, null);
		tryParse(columns, ref voice_keyname_2, "voice_keyname_2", 5, null);
		tryParse(columns, ref voice_keyname_3, "voice_keyname_3", 6, null);
		tryParse(columns, ref voice_keyname_4, "voice_keyname_4", 7, null);
		tryParse(columns, ref voice_keyname_5, "voice_keyname_5", 8, null);
	}
}
