// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt): the object hierarchy, components,
// activation with Unity's Awake/OnEnable/OnDisable order, Find, SendMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> sceneObjects = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		/// <summary>A blank stand-in for a missing prefab (or its copy): asked for a component or child it lacks, it grows a blank one.</summary>
		internal bool isPlaceholder;
		/// <summary>The root of a prefab's copy: its placeholder levels count from here (a loaded model placed under a deep placeholder is a prefab of its own).</summary>
		internal bool isCopyRoot;
		/// <summary>The script a blank part was made for (its field's value): in a prefab the part sits on that script's object.</summary>
		internal Component partOf;
		private const int MAX_PLACEHOLDER_LEVEL = 4;
		private bool activeSelfValue = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
			{
				this.AddComponent(t);
			}
		}

		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			this.isAsset = asAsset;
			this.tag = "Untagged";
			this.AttachComponent(typeof(Transform), false);
			if (!asAsset)
			{
				sceneObjects.Add(this);
			}
		}

		/// <summary>A prefab's copy, built as an asset, joins the scene (once).</summary>
		internal void EnterScene()
		{
			if (this.isAsset)
			{
				sceneObjects.Add(this);
			}
			this.isAsset = false;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return sceneObjects.ToArray().Where(g => !g.destroyed);
		}

		internal static void ForgetAll()
		{
			sceneObjects.Clear();
		}

		public Transform transform
		{
			get { return (Transform)this.components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; }

		// Unity 4's shortcut properties
		public Animation animation
		{
			get { return this.GetComponent<Animation>(); }
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return this.GetComponent<Camera>(); }
		}

		public Light light
		{
			get { return this.GetComponent<Light>(); }
		}

		public Rigidbody2D rigidbody2D
		{
			get { return this.GetComponent<Rigidbody2D>(); }
		}

		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return this.activeSelfValue; }
			internal set { this.activeSelfValue = value; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (this.destroyed)
				{
					return false;
				}
				for (Transform t = this.transform; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfValue)
					{
						return false;
					}
				}
				return !this.isAsset;
			}
		}

		[Obsolete]
		public bool active
		{
			get { return this.activeInHierarchy; }
			set { this.SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (this.activeSelfValue == value)
			{
				return;
			}
			bool wasActive = this.activeInHierarchy;
			if (!value && wasActive)
			{
				this.NotifyDeactivated();
			}
			this.activeSelfValue = value;
			if (value && this.activeInHierarchy)
			{
				this.ActivateTree();
			}
		}

		[Obsolete]
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in this.transform.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.SetActive(state);
			}
		}

		/// <summary>Runs Awake/OnEnable of what became active in this tree (Unity's order: parents first).</summary>
		internal void ActivateTree()
		{
			if (!this.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in this.components.ToArray())
			{
				if (c is Behaviour b && !c.destroyed)
				{
					b.OnBecameActive();
				}
			}
			foreach (Transform child in this.transform.children.ToArray())
			{
				if (child.gameObject.activeSelfValue)
				{
					child.gameObject.ActivateTree();
				}
			}
		}

		private void NotifyDeactivated()
		{
			foreach (Transform child in this.transform.children.ToArray())
			{
				if (child.gameObject.activeSelfValue)
				{
					child.gameObject.NotifyDeactivated();
				}
			}
			foreach (Component c in this.components.ToArray())
			{
				if (c is Behaviour b)
				{
					b.OnBecameInactive();
				}
			}
		}

		// ---- components ----

		internal Component AttachComponent(Type type, bool runLifecycle)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			this.components.Add(c);
			if (runLifecycle && c is Behaviour b && this.activeInHierarchy)
			{
				b.OnBecameActive();
			}
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogWarning("AddComponent: not a component type " + componentType);
				return null;
			}
			if (this.isAsset)
			{
				// a prefab given its parts by hand is a made prefab, no longer a blank placeholder that grows what is asked of it
				this.isPlaceholder = false;
			}
			return this.AttachComponent(componentType, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type = TypeByName(className);
			if (type == null)
			{
				Debug.LogError("AddComponent: no class named " + className);
				return null;
			}
			return this.AddComponent(type);
		}

		internal static Type TypeByName(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className, false);
				if (t != null)
				{
					return t;
				}
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component found = this.components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
			if (found == null && this.partOf != null && !this.partOf.destroyed && type.IsInstanceOfType(this.partOf))
			{
				// a blank part asked for the script it was made for (a character's parameters for their character): that one
				return this.partOf;
			}
			if (found == null && this.partOf != null && Resources.IsCharacter(type))
			{
				// a blank part of a character (its parameters) is not a character of another kind
				return null;
			}
			if (found == null && this.isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform) && !this.HasKin(type))
			{
				found = this.AttachComponent(type, false);
				// filled 2 levels deep, down to the 4th placeholder level (a grown component whose Awake asks its
				// placeholder children for components would otherwise grow placeholders without end)
				Resources.FillPlaceholders(found, Math.Min(2, MAX_PLACEHOLDER_LEVEL - this.PlaceholderLevel()));
				// the grown component and the placeholders it was given wake as a loaded object's do
				this.ActivateTree();
			}
			return found;
		}

		/// <summary>
		/// Whether the script the placeholder was made for (its first) is of the asked one's kin (both subclasses of a base
		/// from outside the engine): a placeholder made for one screen's part is not another's, so a test for the other finds none.
		/// </summary>
		private bool HasKin(Type type)
		{
			Component made = this.components.Count > 1 && !this.components[1].destroyed ? this.components[1] : null;
			for (Type kin = type.BaseType; made != null && kin != null && kin.Assembly != typeof(GameObject).Assembly; kin = kin.BaseType)
			{
				if (kin.IsInstanceOfType(made))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>How many placeholders stand above this one.</summary>
		internal int PlaceholderLevel()
		{
			int level = 0;
			for (Transform t = this.transform; !t.gameObject.isCopyRoot && t.parent != null && t.parent.gameObject.isPlaceholder; t = t.parent)
			{
				level++;
			}
			return level;
		}

		/// <summary>Whether a placeholder this deep still fills its blank references (so that they never grow without end).</summary>
		internal bool FillsPlaceholders
		{
			get { return this.isPlaceholder && this.PlaceholderLevel() < MAX_PLACEHOLDER_LEVEL; }
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return this.components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}

		public Component[] GetComponents(Type type)
		{
			return this.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return this.GetComponents(typeof(T)).Cast<T>().ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(this.GetComponents<T>());
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return this.GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return this.GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			this.CollectInChildren(type, includeInactive, found);
			if (found.Count == 0 && this.isPlaceholder)
			{
				// a blank model's skinned mesh sits on a child of it (the mesh object), as an imported model's does
				GameObject holder = this;
				if (type == typeof(SkinnedMeshRenderer))
				{
					holder = new GameObject("mesh", this.isAsset) { isPlaceholder = true };
					holder.transform.AttachTo(this.transform);
				}
				Component grown = holder.GetComponent(type);
				if (grown != null)
				{
					found.Add(grown);
				}
			}
			return found.ToArray();
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !this.activeInHierarchy && !this.isAsset)
			{
				return;
			}
			if (!includeInactive && this.isAsset && !this.activeSelfValue)
			{
				return;
			}
			found.AddRange(this.GetComponents(type));
			foreach (Transform child in this.transform.children.ToArray())
			{
				child.gameObject.CollectInChildren(type, includeInactive, found);
			}
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(this.GetComponentsInChildren<T>(includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)this.GetComponentInParent(typeof(T));
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var found = new List<Component>();
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				found.AddRange(t.gameObject.GetComponents(type));
			}
			return found.ToArray();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return this.GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			this.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			this.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in this.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					received |= Invoke(c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + this.name + ")");
			}
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			this.SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName)
		{
			this.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			this.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			this.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!this.activeInHierarchy)
			{
				return;
			}
			this.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in this.transform.children.ToArray())
			{
				child.gameObject.BroadcastMessage(methodName, parameter, options);
			}
		}

		/// <summary>Calls a method by name on a component, any access, with no or one argument, as Unity's messages do.</summary>
		internal static bool Invoke(object target, string methodName, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					object result;
					if (ps.Length == 0)
					{
						result = m.Invoke(m.IsStatic ? null : target, null);
					}
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						result = m.Invoke(m.IsStatic ? null : target, new[] { value });
					}
					else
					{
						continue;
					}
					if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
					{
						mb.StartCoroutine(routine);
					}
					return true;
				}
			}
			return false;
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			string path = name.TrimStart('/');
			string[] parts = path.Split('/');
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
				{
					continue;
				}
				if (parts.Length == 1)
				{
					return go;
				}
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null))
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			return new GameObject(type.ToString());
		}

		internal override void DestroyNow()
		{
			if (this.destroyed)
			{
				return;
			}
			if (this.activeInHierarchy)
			{
				this.NotifyDeactivated();
			}
			this.DestroyTree();
			Transform parent = this.transform.parent;
			if (parent != null)
			{
				parent.children.Remove(this.transform);
				this.transform.parentValue = null;
			}
		}

		private void DestroyTree()
		{
			foreach (Transform child in this.transform.children.ToArray())
			{
				child.gameObject.DestroyTree();
			}
			foreach (Component c in this.components.ToArray())
			{
				c.DestroyComponent(false);
			}
			this.destroyed = true;
			sceneObjects.Remove(this);
		}
	}
}
