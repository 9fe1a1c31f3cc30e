// Stand-in for UnityEngine.Object (Unity engine, not rebuilt): names, instance ids, destruction
// (a destroyed object compares equal to null as in Unity), Instantiate as a deep copy of the object tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		private static int nextInstanceId = 1;
		private readonly int instanceId = nextInstanceId++;
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return this.objectName ?? string.Empty; }
			set { this.objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return this.instanceId;
		}

		public override int GetHashCode()
		{
			return this.instanceId;
		}

		public override bool Equals(object other)
		{
			return CompareBaseObjects(this, other as Object) && (other is Object || other == null);
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		private static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b)
		{
			return CompareBaseObjects(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !CompareBaseObjects(a, b);
		}

		public static implicit operator bool(Object o)
		{
			return !CompareBaseObjects(o, null);
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null)
			{
				return;
			}
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if ((object)obj == null)
			{
				return;
			}
			obj.DestroyNow();
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		internal virtual void DestroyNow()
		{
			this.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		// ---- finding ----

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			// As Unity does, the array's element type is the asked type, so callers may cast it ("as EnemyCommonData[]").
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			found.CopyTo(result);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return FindObjectsOfType(type);
		}

		// ---- Instantiate: deep copy of the object tree ----

		public static Object Instantiate(Object original)
		{
			if ((object)original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)original.MemberwiseCloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			if (source.isPlaceholder)
			{
				// a blank prefab made deep in another gets its own references when it is first put to use
				foreach (Component part in source.GetComponentsInChildren<Component>(true))
				{
					if (!(part is Transform) && part.gameObject.isPlaceholder)
					{
						Resources.FillPlaceholders(part, 2);
					}
				}
			}
			GameObject clone = CloneTree(source, null);
			clone.name = source.name + "(Clone)";
			clone.ActivateTree();
			if (comp != null)
			{
				int index = source.components.IndexOf(comp);
				return clone.components[index];
			}
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object result = Instantiate(original);
			Transform t = (result as GameObject)?.transform ?? (result as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return result;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			Object result = Instantiate(original);
			Transform t = (result as GameObject)?.transform ?? (result as Component)?.transform;
			if (t != null)
			{
				t.SetParent(parent, false);
			}
			return result;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		internal object MemberwiseCloneObject()
		{
			Object copy = (Object)this.MemberwiseClone();
			typeof(Object).GetField("instanceId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, nextInstanceId++);
			copy.destroyed = false;
			return copy;
		}

		private static GameObject CloneTree(GameObject source, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneNode(source, parent, map);
			clone.isCopyRoot = true;
			foreach (var pair in map)
			{
				if (pair.Key is GameObject part && part.partOf != null)
				{
					((GameObject)pair.Value).partOf = map.TryGetValue(part.partOf, out Object owner) ? (Component)owner : part.partOf;
				}
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, (Component)pair.Value, map);
				}
			}
			return clone;
		}

		private static GameObject CloneNode(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			// an instantiated object is a scene object (Find and FindObjectsOfType see it)
			var clone = new GameObject(source.name, false);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelf = source.activeSelf;
			clone.EnterScene();
			clone.isPlaceholder = source.isPlaceholder;
			clone.transform.SetLocal(source.transform.localPosition, source.transform.localRotation, source.transform.localScale);
			if (parent != null)
			{
				clone.transform.AttachTo(parent);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component cc = clone.AttachComponent(c.GetType(), false);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneNode(child.gameObject, clone.transform, map);
			}
			return clone;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !IsSerialized(f))
					{
						continue;
					}
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsPublic)
			{
				return true;
			}
			return f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField");
		}

		private static object Remap(object value, Dictionary<Object, Object> map, int depth = 10)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped))
			{
				return mapped;
			}
			if (value is Array array && (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()) || IsPlainRecord(array.GetType().GetElementType())))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (value is System.Collections.IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				// a serialized list is the copy's own, its entries copied as Unity copies them
				var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object entry in list)
				{
					copy.Add(Remap(entry, map, depth));
				}
				return copy;
			}
			if (value != null && depth > 0 && IsPlainRecord(value.GetType()))
			{
				// Unity copies a plain serialized record with the object, its references pointing into the copy
				object record = Activator.CreateInstance(value.GetType(), true);
				for (Type r = value.GetType(); r != null && r != typeof(object); r = r.BaseType)
				{
					foreach (FieldInfo f in r.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly && !f.IsNotSerialized && IsSerialized(f))
						{
							f.SetValue(record, Remap(f.GetValue(value), map, depth - 1));
						}
					}
				}
				return record;
			}
			return value;
		}

		private static bool IsPlainRecord(Type t)
		{
			return t.IsClass && !t.IsArray && !t.IsGenericType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable
				&& t.Assembly != typeof(object).Assembly && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
	}
}
