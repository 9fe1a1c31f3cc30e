using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// 汎用ユーティリティ
/// GameObject の生成・検索、リフレクション、列挙、パス、時間の共通処理
/// </summary>
internal static class Utility
{
	//-------------------------------------------------------------------------
	// GameObject 生成
	//-------------------------------------------------------------------------

	/// <summary>
	/// プレハブを複製して parent の子にする（ローカル座標はプレハブのまま、レイヤーは親に合わせる）
	/// </summary>
	internal static GameObject Instantiate(GameObject parent, GameObject source)
	{
		return Instantiate(parent, source, true);
	}

	/// <summary>
	/// プレハブを複製して parent の子にする
	/// </summary>
	/// <param name="isSetLayer">親のレイヤーを子孫全てに設定する</param>
	internal static GameObject Instantiate(GameObject parent, GameObject source, bool isSetLayer)
	{
		if (source == null)
		{
			Debug.LogError("Utility.Instantiate source is null. parent=" + parent);
			return null;
		}
		GameObject newObj = (GameObject)Object.Instantiate(source);
		newObj.name = source.name;
		Transform t = newObj.transform;
		Transform s = source.transform;
		if (parent != null)
		{
			t.parent = parent.transform;
			if (isSetLayer)
			{
				SetLayerRecursively(newObj, parent.layer);
			}
		}
		t.localPosition = s.localPosition;
		t.localRotation = s.localRotation;
		t.localScale = s.localScale;
		return newObj;
	}

	/// <summary>
	/// プレハブを複製して parent の子にし、ローカル位置と回転を指定する
	/// </summary>
	internal static GameObject Instantiate(GameObject parent, GameObject source, Vector3 position, Quaternion rotation)
	{
		GameObject newObj = Instantiate(parent, source, true);
		if (newObj != null)
		{
			newObj.transform.localPosition = position;
			newObj.transform.localRotation = rotation;
		}
		return newObj;
	}

	/// <summary>
	/// プレハブを複製して parent の子にし、コンポーネント T を返す
	/// </summary>
	internal static T Instantiate<T>(GameObject parent, GameObject source) where T : Component
	{
		return Instantiate<T>(parent, source, true);
	}

	/// <summary>
	/// プレハブを複製して parent の子にし、コンポーネント T を返す
	/// </summary>
	internal static T Instantiate<T>(GameObject parent, GameObject source, bool isSetLayer) where T : Component
	{
		GameObject newObj = Instantiate(parent, source, isSetLayer);
		if (newObj == null)
		{
			return null;
		}
		return newObj.GetComponent<T>();
	}

	/// <summary>
	/// コンポーネントの付いたプレハブを複製して parent の子にし、複製側のコンポーネントを返す
	/// </summary>
	internal static T Instantiate<T>(GameObject parent, T source) where T : Component
	{
		if (source == null)
		{
			Debug.LogError("Utility.Instantiate source is null. type=" + typeof(T).Name);
			return null;
		}
		return Instantiate<T>(parent, source.gameObject, true);
	}

	/// <summary>
	/// 空の GameObject を parent の子として作る
	/// </summary>
	internal static GameObject NewGameObject(GameObject parent)
	{
		return NewGameObject(parent, "GameObject");
	}

	/// <summary>
	/// 名前付きの空の GameObject を parent の子として作る
	/// </summary>
	internal static GameObject NewGameObject(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// child を parent の子にする（ローカル座標は保つ）
	/// </summary>
	internal static void SetParent(GameObject parent, GameObject child)
	{
		if (child == null)
		{
			return;
		}
		Transform t = child.transform;
		Vector3 position = t.localPosition;
		Quaternion rotation = t.localRotation;
		Vector3 scale = t.localScale;
		t.parent = (parent != null) ? parent.transform : null;
		t.localPosition = position;
		t.localRotation = rotation;
		t.localScale = scale;
	}

	/// <summary>
	/// レイヤーを子孫全てに設定する
	/// </summary>
	internal static void SetLayerRecursively(this GameObject obj, int layer)
	{
		if (obj == null)
		{
			return;
		}
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// 自分と子孫全ての有効状態を設定する
	/// </summary>
	internal static void SetActiveWithChildren(GameObject obj, bool active)
	{
		if (obj == null)
		{
			return;
		}
		foreach (Transform child in obj.transform)
		{
			SetActiveWithChildren(child.gameObject, active);
		}
		obj.SetActive(active);
	}

	/// <summary>
	/// 常駐のコルーチン実行用 MonoBehaviour
	/// </summary>
	private static UtilityStaticBehaviour staticMonoBehaviour;

	/// <summary>
	/// コルーチン実行用 MonoBehaviour
	/// </summary>
	private sealed class UtilityStaticBehaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// シーンを跨いで残るコルーチン実行用 MonoBehaviour を取得する
	/// </summary>
	internal static MonoBehaviour GetStaticMonoBehaviour()
	{
		if (staticMonoBehaviour == null)
		{
			GameObject go = new GameObject("UtilityStaticMonoBehaviour");
			Object.DontDestroyOnLoad(go);
			staticMonoBehaviour = go.AddComponent<UtilityStaticBehaviour>();
		}
		return staticMonoBehaviour;
	}

	/// <summary>
	/// NGUI ボタンの押下で target.functionName を呼ぶようにする
	/// </summary>
	internal static void SetButtonFunction(Component button, GameObject target, string functionName, UIButtonMessage.Trigger trigger)
	{
		if (button == null)
		{
			return;
		}
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		if (message == null)
		{
			message = button.gameObject.AddComponent<UIButtonMessage>();
		}
		message.target = target;
		message.functionName = functionName;
		message.trigger = trigger;
	}

	/// <summary>
	/// Resources から読み込む（既に読み込み済みなら何もしない）
	/// </summary>
	internal static void IfNullGetResource<T>(ref T obj, string path) where T : Object
	{
		if (obj == null)
		{
			obj = Resources.Load(path, typeof(T)) as T;
			if (obj == null)
			{
				Debug.LogWarning("Utility.IfNullGetResource not found path=[" + path + "]");
			}
		}
	}

	/// <summary>
	/// 読み込んだリソースを破棄する
	/// </summary>
	internal static void DestroyResource(object asset, bool allowDestroyingAssets)
	{
		Object obj = asset as Object;
		if (obj != null)
		{
			Object.DestroyImmediate(obj, allowDestroyingAssets);
		}
	}

	//-------------------------------------------------------------------------
	// GameObject 検索
	//-------------------------------------------------------------------------

	/// <summary>
	/// obj に付いている T（インターフェース可）を探す
	/// </summary>
	internal static T SearchComponent<T>(GameObject obj) where T : class
	{
		if (obj == null)
		{
			return null;
		}
		foreach (Component c in obj.GetComponents<Component>())
		{
			T result = c as T;
			if (result != null)
			{
				return result;
			}
		}
		return null;
	}

	/// <summary>
	/// 子孫（非アクティブ含む）から名前 name の GameObject に付いた T を探す
	/// </summary>
	internal static T SearchComponentInChildren<T>(GameObject parent, string name) where T : Component
	{
		GameObject obj = SearchGameObjectInChildren(parent, name);
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponent<T>();
	}

	/// <summary>
	/// 自分と子孫（非アクティブ含む）に付いた T を全て取得する
	/// </summary>
	internal static T[] SearchComponentsInChildren<T>(GameObject obj) where T : Component
	{
		if (obj == null)
		{
			return new T[0];
		}
		return obj.GetComponentsInChildren<T>(true);
	}

	/// <summary>
	/// 自分から親へ向かって type のコンポーネントを探す
	/// </summary>
	internal static Component SearchComponrntInParent(GameObject obj, Type type)
	{
		Transform t = (obj != null) ? obj.transform : null;
		while (t != null)
		{
			Component c = t.GetComponent(type);
			if (c != null)
			{
				return c;
			}
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// 子孫（非アクティブ含む）から名前 name の GameObject を探す
	/// </summary>
	internal static GameObject SearchGameObjectInChildren(GameObject parent, string name)
	{
		GameObject found = SearchGameObjectInChildren(parent, name, -1);
		if (found == null && parent != null)
		{
			// 見つからなければ Transform.Find で直下の子を探す
			Transform grown = parent.transform.Find(name);
			found = grown != null ? grown.gameObject : null;
		}
		return found;
	}

	/// <summary>
	/// 子孫から名前 name の GameObject を探す
	/// </summary>
	/// <param name="depth">探す深さ（1 で直下の子のみ、負数で無制限）</param>
	internal static GameObject SearchGameObjectInChildren(GameObject parent, string name, int depth)
	{
		if (parent == null || depth == 0)
		{
			return null;
		}
		foreach (Transform child in parent.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
		}
		foreach (Transform child in parent.transform)
		{
			GameObject found = SearchGameObjectInChildren(child.gameObject, name, depth - 1);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// target が root 自身かその子孫か
	/// </summary>
	internal static bool ContainsGameObjectInChildren(GameObject root, GameObject target)
	{
		if (root == null || target == null)
		{
			return false;
		}
		Transform rootTransform = root.transform;
		for (Transform t = target.transform; t != null; t = t.parent)
		{
			if (t == rootTransform)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// null なら obj からコンポーネントを取得する
	/// </summary>
	internal static void IfNullGetComponent<T>(ref T component, GameObject obj) where T : Component
	{
		if (component == null && obj != null)
		{
			component = obj.GetComponent<T>();
		}
	}

	//-------------------------------------------------------------------------
	// 幾何
	//-------------------------------------------------------------------------

	/// <summary>
	/// 線分 start-end が球（center, radius）に触れるか
	/// </summary>
	internal static bool CheckSphereLine(Vector3 center, float radius, Vector3 start, Vector3 end)
	{
		Vector3 segment = end - start;
		float lengthSq = segment.sqrMagnitude;
		float rate = 0f;
		if (lengthSq > 0f)
		{
			rate = Mathf.Clamp01(Vector3.Dot(center - start, segment) / lengthSq);
		}
		Vector3 nearest = start + segment * rate;
		return (center - nearest).sqrMagnitude <= radius * radius;
	}

	/// <summary>
	/// 循環する範囲 start～end（end は含まない）に value が入るか
	/// start &gt; end のときは一周を跨ぐ範囲とみなす
	/// </summary>
	internal static bool IsInCircleBetweenNotIncludeEnd<T>(T value, T start, T end) where T : IComparable<T>
	{
		if (start.CompareTo(end) <= 0)
		{
			return start.CompareTo(value) <= 0 && value.CompareTo(end) < 0;
		}
		return start.CompareTo(value) <= 0 || value.CompareTo(end) < 0;
	}

	//-------------------------------------------------------------------------
	// 値
	//-------------------------------------------------------------------------

	/// <summary>
	/// 入れ替え
	/// </summary>
	internal static void Swap<T>(ref T a, ref T b)
	{
		T work = a;
		a = b;
		b = work;
	}

	/// <summary>
	/// int の比較
	/// </summary>
	internal static int IntCompereTo(int a, int b)
	{
		return a.CompareTo(b);
	}

	/// <summary>
	/// 列挙値が定義済みならそのまま、未定義なら defaultValue を返す
	/// </summary>
	internal static T EnumClamp<T>(T value, T defaultValue) where T : struct
	{
		if (IsEnumDefined(typeof(T), value))
		{
			return value;
		}
		return defaultValue;
	}

	/// <summary>
	/// value が列挙型 enumType に定義された値か（数値も可）
	/// </summary>
	internal static bool IsEnumDefined(Type enumType, object value)
	{
		if (enumType == null || !enumType.IsEnum || value == null)
		{
			return false;
		}
		if (value.GetType() == enumType)
		{
			return Enum.IsDefined(enumType, value);
		}
		try
		{
			object number = Convert.ChangeType(value, Enum.GetUnderlyingType(enumType));
			return Enum.IsDefined(enumType, number);
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// 列挙値に付いた属性 T を取得する（無ければ null）
	/// </summary>
	internal static T GetAttribute<T>(Enum enumValue) where T : Attribute
	{
		T[] attributes = GetAttributes<T>(enumValue);
		return (attributes.Length > 0) ? attributes[0] : null;
	}

	/// <summary>
	/// 列挙値に付いた属性 T を全て取得する
	/// </summary>
	internal static T[] GetAttributes<T>(Enum enumValue) where T : Attribute
	{
		if (enumValue == null)
		{
			return new T[0];
		}
		FieldInfo field = enumValue.GetType().GetField(enumValue.ToString(), BindingFlags.Public | BindingFlags.Static);
		if (field == null)
		{
			return new T[0];
		}
		return (T[])field.GetCustomAttributes(typeof(T), false);
	}

	/// <summary>
	/// Nullable&lt;T&gt; 型か
	/// </summary>
	internal static bool IsNullable(Type type)
	{
		return type != null && Nullable.GetUnderlyingType(type) != null;
	}

	/// <summary>
	/// 参照型か (null の入る Nullable&lt;T&gt; も)
	/// </summary>
	internal static bool IsReferenceType(Type type)
	{
		return type != null && (!type.IsValueType || IsNullable(type));
	}

	/// <summary>
	/// 型の既定値
	/// </summary>
	internal static object GetDefaultValue(Type type)
	{
		if (type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
		{
			return Activator.CreateInstance(type);
		}
		return null;
	}

	/// <summary>
	/// デリゲートの複製（元の変数が変わっても呼び先は変わらない）
	/// </summary>
	internal static Action CreateDelegate(Action action)
	{
		if (action == null)
		{
			return null;
		}
		return () => action();
	}

	//-------------------------------------------------------------------------
	// リフレクション
	//-------------------------------------------------------------------------

	/// <summary>
	/// 公開・非公開全て
	/// </summary>
	private const BindingFlags ALL_ACCESS = BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// フィールドを探す（基底クラスも探す）
	/// </summary>
	/// <param name="isInstance">インスタンスフィールドか（false で static）</param>
	/// <param name="fieldType">フィールドの型（null で問わない）</param>
	internal static FieldInfo SearchField(Type type, string name, bool isInstance, Type fieldType)
	{
		return SearchField(type, name, isInstance, fieldType, false);
	}

	/// <summary>
	/// フィールドを探す（基底クラスも探す）
	/// </summary>
	/// <param name="isInstance">インスタンスフィールドか（false で static）</param>
	/// <param name="fieldType">フィールドの型（null で問わない）</param>
	/// <param name="isThrowIfNotFound">見つからなければ例外</param>
	internal static FieldInfo SearchField(Type type, string name, bool isInstance, Type fieldType, bool isThrowIfNotFound)
	{
		BindingFlags flags = ALL_ACCESS | (isInstance ? BindingFlags.Instance : BindingFlags.Static);
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
			if (field != null && (fieldType == null || fieldType.IsAssignableFrom(field.FieldType)))
			{
				return field;
			}
		}
		if (isThrowIfNotFound)
		{
			throw new Exception("field not found. type=" + type + " name=[" + name + "]");
		}
		return null;
	}

	/// <summary>
	/// フィールドの値を取得する（obj が null なら static フィールド）
	/// </summary>
	internal static object GetFieldValue(Type type, object obj, string name)
	{
		FieldInfo field = SearchField(type, name, obj != null, null);
		if (field == null && obj != null)
		{
			field = SearchField(type, name, false, null);
		}
		if (field == null)
		{
			Debug.LogError("Utility.GetFieldValue not found. type=" + type + " name=[" + name + "]");
			return null;
		}
		return field.GetValue(field.IsStatic ? null : obj);
	}

	/// <summary>
	/// 対象のインスタンスフィールド一覧（基底クラス含む）
	/// </summary>
	private static List<FieldInfo> GetInstanceFields(Type type, bool isSerializableOnly)
	{
		List<FieldInfo> list = new List<FieldInfo>();
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(ALL_ACCESS | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (isSerializableOnly && field.IsNotSerialized)
				{
					continue;
				}
				list.Add(field);
			}
		}
		return list;
	}

	/// <summary>
	/// 全フィールドの値が等しいか
	/// </summary>
	internal static bool AllFieldsEquals(object left, object right, bool isSerializableOnly)
	{
		if (ReferenceEquals(left, right))
		{
			return true;
		}
		if (left == null || right == null || left.GetType() != right.GetType())
		{
			return false;
		}
		foreach (FieldInfo field in GetInstanceFields(left.GetType(), isSerializableOnly))
		{
			object a = field.GetValue(left);
			object b = field.GetValue(right);
			if (a is IList && b is IList)
			{
				if (!ListEquals((IList)a, (IList)b))
				{
					return false;
				}
			}
			else if (!Equals(a, b))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 全フィールドを src から dst へ複写する
	/// </summary>
	internal static void AllFieldsCopy(object dst, object src, bool isSerializableOnly)
	{
		if (dst == null || src == null)
		{
			return;
		}
		if (!dst.GetType().IsInstanceOfType(src) && !src.GetType().IsInstanceOfType(dst))
		{
			throw new Exception("Utility.AllFieldsCopy type mismatch dst=" + dst.GetType() + " src=" + src.GetType());
		}
		Type type = dst.GetType().IsInstanceOfType(src) ? dst.GetType() : src.GetType();
		foreach (FieldInfo field in GetInstanceFields(type, isSerializableOnly))
		{
			object value = field.GetValue(src);
			if (value is DataBasis)
			{
				value = ((DataBasis)value).Clone();
			}
			else if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(item is DataBasis ? ((DataBasis)item).Clone() : item);
				}
				value = list;
			}
			field.SetValue(dst, value);
		}
	}

	/// <summary>
	/// 既定の文字列表現（型名と全フィールド）
	/// </summary>
	internal static string ToDefaultString(object obj, bool isSerializableOnly)
	{
		if (obj == null)
		{
			return "null";
		}
		Type type = obj.GetType();
		if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal || obj is DateTime || obj is TimeSpan)
		{
			return obj.ToString();
		}
		StringBuilder buffer = new StringBuilder();
		buffer.Append(type.Name).Append("{");
		bool isFirst = true;
		foreach (FieldInfo field in GetInstanceFields(type, isSerializableOnly))
		{
			if (!isFirst)
			{
				buffer.Append(", ");
			}
			isFirst = false;
			object value = field.GetValue(obj);
			buffer.Append(field.Name).Append("=");
			if (value is string)
			{
				buffer.Append("[").Append(value).Append("]");
			}
			else if (value is IList)
			{
				IList list = (IList)value;
				buffer.Append("(");
				for (int i = 0; i < list.Count; i++)
				{
					buffer.Append(i == 0 ? string.Empty : ",").Append(list[i]);
				}
				buffer.Append(")");
			}
			else
			{
				buffer.Append(value == null ? "null" : value.ToString());
			}
		}
		buffer.Append("}");
		return buffer.ToString();
	}

	//-------------------------------------------------------------------------
	// リスト
	//-------------------------------------------------------------------------

	/// <summary>
	/// 条件に合う最初の要素（無ければ既定値）
	/// </summary>
	internal static T ListFind<T>(IEnumerable<T> list, Predicate<T> match)
	{
		if (list != null)
		{
			foreach (T item in list)
			{
				if (match(item))
				{
					return item;
				}
			}
		}
		return default(T);
	}

	/// <summary>
	/// 要素ごとに等しいか
	/// </summary>
	internal static bool ListEquals(IList left, IList right)
	{
		if (ReferenceEquals(left, right))
		{
			return true;
		}
		if (left == null || right == null || left.Count != right.Count)
		{
			return false;
		}
		for (int i = 0; i < left.Count; i++)
		{
			if (!Equals(left[i], right[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 要素も複製したリスト（要素が ICloneable なら Clone する）
	/// </summary>
	internal static IList ListDeepClone(IList list)
	{
		if (list == null)
		{
			return null;
		}
		IList result;
		if (list is Array)
		{
			result = (IList)((Array)list).Clone();
			for (int i = 0; i < result.Count; i++)
			{
				ICloneable element = result[i] as ICloneable;
				result[i] = (element != null) ? element.Clone() : result[i];
			}
			return result;
		}
		result = (IList)Activator.CreateInstance(list.GetType());
		foreach (object item in list)
		{
			ICloneable element = item as ICloneable;
			result.Add((element != null) ? element.Clone() : item);
		}
		return result;
	}

	//-------------------------------------------------------------------------
	// 文字列・パス
	//-------------------------------------------------------------------------

	/// <summary>
	/// パスの区切りを '/' に揃える
	/// </summary>
	internal static string ChangePathSeparator(string path)
	{
		if (path == null)
		{
			return null;
		}
		return path.Replace('\\', '/');
	}

	/// <summary>
	/// パスを '/' で結合する
	/// </summary>
	internal static string PathCombine(string path1, string path2)
	{
		if (string.IsNullOrEmpty(path1))
		{
			return path2;
		}
		if (string.IsNullOrEmpty(path2))
		{
			return path1;
		}
		path1 = ChangePathSeparator(path1);
		path2 = ChangePathSeparator(path2);
		if (path2.StartsWith("/") || path2.Contains(":/"))
		{
			return path2;
		}
		return path1.TrimEnd('/') + "/" + path2;
	}

	/// <summary>
	/// 先頭の UTF BOM を取り除く
	/// </summary>
	internal static string EraseUtfBom(string text)
	{
		if (!string.IsNullOrEmpty(text) && text[0] == '\uFEFF')
		{
			return text.Substring(1);
		}
		return text;
	}

	/// <summary>
	/// 全角文字を含むか
	/// </summary>
	internal static bool IsZenkaku(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		foreach (char c in text)
		{
			// 半角カナ（U+FF61～U+FF9F）以外の ASCII 外の文字を全角とみなす
			if (c > 0x7F && !(c >= '\uFF61' && c <= '\uFF9F'))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// バイト列を16進数の文字列（小文字）にする
	/// </summary>
	internal static string BytesToHexString(byte[] bytes)
	{
		if (bytes == null)
		{
			return string.Empty;
		}
		StringBuilder buffer = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes)
		{
			buffer.Append(b.ToString("x2"));
		}
		return buffer.ToString();
	}

	//-------------------------------------------------------------------------
	// 時間
	//-------------------------------------------------------------------------

	/// <summary>
	/// UNIX 時間の基準（UTC）
	/// </summary>
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// UNIX 時間（秒）を UTC の DateTime にする
	/// </summary>
	internal static DateTime UnixTimeToDateTime(long second)
	{
		return UNIX_EPOCH.AddSeconds(second);
	}

	/// <summary>
	/// UTC の DateTime を UNIX 時間（秒）にする
	/// </summary>
	internal static long DateTimeToUnixTime(DateTime dateTime)
	{
		return (long)(dateTime - UNIX_EPOCH).TotalSeconds;
	}
}
