/*
 * Provides reflection-based, field-by-field support for ISerializable types. A type's
 * serialization constructor calls Constructor, and its GetObjectData calls GetObjectData, each
 * passing the object itself. Both walk the same field list from MakeFieldList, which can be cached
 * per type while IsCached is on. Enum fields are written as their underlying integer type and read
 * back the same way. Once every field is set, types implementing IDataAfterSetup get AfterSetup
 * called. IsDeserializeAllowFail lets reading skip unreadable fields with a warning instead of
 * failing the whole object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;

using UnityEngine;

/// <summary>
/// シリアライズ・デシリアライズ ユーティリティ
/// </summary>
static class SerializeUtility {
	/// <summary>
	/// デシリアライズ失敗許可判定フラグ
	/// </summary>
	private static bool isDeserializeAllowFail;
	/// <summary>
	/// デシリアライズ失敗許可判定フラグ
	/// </summary>
	internal static bool IsDeserializeAllowFail {
		get {
			return isDeserializeAllowFail;
		}
		set {
			isDeserializeAllowFail = value;
			Debug.Log("SerializeUtility.IsDeserializeAllowFail = " + isDeserializeAllowFail);
		}
	}
	
	/// <summary>
	/// フィールドリストCachingフラグ
	/// </summary>
	private static bool isCached = false;
	/// <summary>
	/// フィールドリストCachingフラグ
	/// </summary>
	internal static bool IsCached {
		get {
			return isCached;
		}
		set {
			// Turning caching on creates an empty cache, and turning it off drops the cache.
			// Setting the current value again keeps the existing cache and its entries.
			bool isChanged = (isCached != value);
			isCached = value;
			if(isChanged) {
				if(isCached) {
					cacheFieldList = new Dictionary<Type, List<FieldInfo>>();
				} else {
					cacheFieldList = null;
				}
			}
		}
	}
	/// <summary>
	/// フィールドリストキャッシュ
	/// </summary>
	private static Dictionary<Type, List<FieldInfo>> cacheFieldList = null;
	
	/// <summary>
	/// フィールドリスト作成
	/// </summary>
	/// <param name="t"></param>
	/// <returns></returns>
	private static List<FieldInfo> MakeFieldList(Type t) {
		// Caching利用中でキャッシュされている場合
		if(isCached && cacheFieldList.ContainsKey(t)) {
			return cacheFieldList[t];
		}
		
		// リフレクションでフィールド情報抽出
		List<FieldInfo> cacheList = GetFieldCommon(t, false);
		if(isCached) {
			Debug.Log("SerializeUtility cached field list. type=" + t);
			// Once cached, the same List instance is returned to every later caller for this type,
			// so callers must not modify it.
			cacheFieldList.Add(t, cacheList);
		}
		return cacheList;
	}
	
	/// <summary>
	/// フィールド情報取得
	/// </summary>
	/// <param name="t"></param>
	/// <param name="isDeclaredOnly"></param>
	/// <param name="isSerializable"></param>
	/// <returns></returns>
	internal static List<FieldInfo> GetFieldCommon(Type t, bool isDeclaredOnly = false, bool isSerializable = true) {
		// isSerializable also drops [NonSerialized] fields below. Callers who want every field of
		// any type pass false.
		if(isSerializable && !t.IsSerializable) {
			throw new Exception("SerializeUtility: not Serializable type=" + t);
		}
		
		// フィールド情報抽出
		BindingFlags searchFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		if(isDeclaredOnly) {
			searchFlags |= BindingFlags.DeclaredOnly;
		}
		// Without DeclaredOnly the result includes inherited public and protected fields.
		// Type.GetFields does not return private fields declared on a base type, so those are
		// never serialized here.
		FieldInfo[] objFields = t.GetFields(searchFlags);
		List<FieldInfo> fieldList = new List<FieldInfo>();
		foreach(FieldInfo objField in objFields) {
			// Skips compiler-generated fields, such as auto-property backing fields, so
			// auto-property values are not written or read.
			if(Attribute.IsDefined(objField, typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) {
				continue;
			}
			if(isSerializable && objField.IsNotSerialized) {
				continue;
			}
			fieldList.Add(objField);
		}
		return fieldList;
	}

	/// <summary>
	/// デシリアライザクラス コンストラクタ
	/// 
	/// 使用方法: 通常のインスタンスクラスのデシリアライザを作る場合はこれを内部から呼び出す
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="info"></param>
	/// <param name="context"></param>
	internal static void Constructor(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		try {
			// The field list comes from the same source GetObjectData uses, so the names read here
			// are the names written there.
			Type t = obj.GetType();
			
			// フィールド情報群抽出
			List<FieldInfo> fieldList = MakeFieldList(t);

			// デシリアライズ実行
			foreach(FieldInfo objField in fieldList) {
				try {
					Type fieldType = objField.FieldType;
					string fieldName = objField.Name;
					
					Type baseType = fieldType;
					// Reads enums as their underlying type because GetObjectData stored them that
					// way. For example, an int-backed enum field is looked up as an int.
					if(baseType.IsEnum) {
						baseType = Enum.GetUnderlyingType(baseType);
					}

					// 値取り出し
					try {
						object value = info.GetValue(fieldName, baseType);
						objField.SetValue(obj, value);
					}
					catch(Exception e) {
						// With the flag on, a failed field keeps whatever value it held before
						// this call, and the loop moves on to the next field.
						if(IsDeserializeAllowFail) {
							Debug.LogWarning("Deserialize ignore fail objType=" + obj.GetType() + " field name=[" + objField.Name + "] type=" + objField.FieldType + " e=" + e);
						}
						else {
							throw;
						}
					}
				}
				catch(Exception e) {
					// Any failure that reaches here is rewrapped with the field's name and type.
					// The outer handler wraps it again with the object type, so the final message
					// nests both.
					throw new Exception("Deserialize fail objType=" + obj.GetType() + " field name=[" + objField.Name + "] type=" + objField.FieldType + " e=" + e);
				}
			}
			
			// デシリアライズ後の初期化
			if(typeof(IDataAfterSetup).IsAssignableFrom(t)) {
				((IDataAfterSetup)obj).AfterSetup();
			}
		}
		catch(Exception e) {
			throw new Exception("Deserialize fail type=" + obj.GetType() + " e=" + e);
		}
	}
	
	/// <summary>
	/// シリアライザクラス
	/// 
	/// 使用方法: 通常のインスタンスクラスのシリアライザを作る場合はこれを内部から呼び出す
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	internal static void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		try
		{
			Type t = obj.GetType();
			
			// フィールド情報群抽出
			List<FieldInfo> fieldList = MakeFieldList(t);

			// シリアライズ実行
			foreach(FieldInfo objField in fieldList) {
				Type fieldType = objField.FieldType;
				string fieldName = objField.Name;
				
				object value = objField.GetValue(obj);
								
				Type baseType = fieldType;
				// Converts the enum to its underlying type with Convert.ChangeType. For example, a
				// byte-backed enum is stored as a byte.
				if(baseType.IsEnum) {
					baseType = Enum.GetUnderlyingType(baseType);
					value = Convert.ChangeType(value, baseType);
				}
				
				// The field name is the key. Renaming a field makes data written under the old
				// name fail to read unless IsDeserializeAllowFail is on.
				info.AddValue(fieldName,value);
			}
		}
		catch(Exception e) {
			throw new Exception("Serialize fail type=" + obj.GetType() + " e=" + e);
		}
	}
	
	internal static readonly string NULL_STRING = "#NUL#";


	/// <summary>
	/// マスターデータのシリアライズ・デシリアライズファイルのProject内path
	/// </summary>
	private static readonly string MasterDataFromProjectPath = "/Assets/Main/Scripts/Game/MasterDatas";
	/// <summary>
	/// ユーザーデータのシリアライズ・デシリアライズファイルのProject内path
	/// </summary>
	private static readonly string UserDataFromProjectPath = "/Assets/Main/Scripts/Game/VariableDatas";
	/// <summary>
	/// マスターデータのcsvファイルのregource内path
	/// </summary>
	private static readonly string MasterCsvFromProjectPath = "/../../resources/csv/";
	/// <summary>
	/// マスターデータのconverter起動用のプロジェクト内path
	/// </summary>
	private static readonly string ConverterBaseFromProjectPath
		= "/Build/Tools/Csv2DBConverter/x64/Src/";
}
