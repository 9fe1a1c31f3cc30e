// Stand-ins for UnityEngine.Resources, TextAsset, WWW and WWWForm (Unity engine, not rebuilt).
// Resources.Load reads text assets from the project's Resources/ data folders on disk (001_Assets/Resources,
// 002_Assets/Resources). Art and prefabs are missing: a prefab path with no file gives a blank placeholder
// object carrying the component named like the path's last part, its null serialized references filled with
// blank child placeholders of the field's type. WWW is real HTTP (HttpClient) and file://.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? string.Empty))
		{
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get
			{
				int skip = this.data.Length >= 3 && this.data[0] == 0xEF && this.data[1] == 0xBB && this.data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(this.data, skip, this.data.Length - skip);
			}
		}

		public byte[] bytes
		{
			get { return this.data; }
		}

		public override string ToString()
		{
			return this.text;
		}
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		private static string projectRoot;
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The project's root (the folder holding Game.csproj), found upwards from the program; setting UNITY_PROJECT_ROOT.</summary>
		public static string ProjectRoot
		{
			set
			{
				projectRoot = value;
				prefabs.Clear();
			}
			get
			{
				if (projectRoot == null)
				{
					projectRoot = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
					if (string.IsNullOrEmpty(projectRoot))
					{
						var dir = new DirectoryInfo(AppContext.BaseDirectory);
						while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
						{
							dir = dir.Parent;
						}
						projectRoot = dir == null ? Directory.GetCurrentDirectory() : dir.FullName;
					}
				}
				return projectRoot;
			}
		}

		private static IEnumerable<string> Folders()
		{
			foreach (string part in new[] { "002_Assets", "001_Assets" })
			{
				string folder = Path.Combine(ProjectRoot, part, "Resources");
				if (Directory.Exists(folder))
				{
					yield return folder;
				}
			}
		}

		/// <summary>The file on disk for a resource path (any extension), or null.</summary>
		internal static string FindFile(string path)
		{
			foreach (string folder in Folders())
			{
				string full = Path.Combine(folder, path);
				string dir = Path.GetDirectoryName(full);
				if (!Directory.Exists(dir))
				{
					continue;
				}
				string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
				if (file != null)
				{
					return file;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string file = FindFile(path);
			if (file != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)))
			{
				return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			if (systemTypeInstance == typeof(TextAsset))
			{
				return null;
			}
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
			{
				return Prefab(path);
			}
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return Prefab(path).GetComponent(systemTypeInstance);
			}
			// art (textures, sounds, materials…) is missing: a blank object of the type
			ConstructorInfo ctor = systemTypeInstance.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null || systemTypeInstance.IsAbstract)
			{
				return null;
			}
			var blank = (Object)ctor.Invoke(null);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var found = new List<Object>();
			foreach (string folder in Folders())
			{
				string dir = Path.Combine(folder, path);
				if (Directory.Exists(dir))
				{
					foreach (string file in Directory.GetFiles(dir).OrderBy(f => f))
					{
						found.Add(new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
					}
				}
			}
			return found.Where(systemTypeInstance.IsInstanceOfType).ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { asset = Load(path, type) };
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return LoadAsync(path, typeof(T));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		/// <summary>The blank placeholder prefab for a path (the same object each time, as an asset is).</summary>
		private static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab) && prefab != null)
			{
				return prefab;
			}
			string last = Path.GetFileName(path);
			prefab = new GameObject(last, true);
			prefab.isPlaceholder = true;
			Type script = last.Length == 0 ? null : GameObject.TypeByName(last);
			if (script != null && typeof(Component).IsAssignableFrom(script) && !script.IsAbstract && !typeof(Transform).IsAssignableFrom(script))
			{
				Component c = prefab.AttachComponent(script, false);
				FillPlaceholders(c, 3);
			}
			prefabs[path] = prefab;
			return prefab;
		}

		/// <summary>Whether the type is one of the game's battle characters (CombatCharacterData and its kinds).</summary>
		internal static bool IsCharacter(Type type)
		{
			return type != null && (type.Name == "CombatCharacterData" || IsCharacter(type.BaseType));
		}

		/// <summary>How many blank parts a placeholder's row of NGUI widgets or game parts holds.</summary>
		private const int WIDGET_ROW = 10;

		/// <summary>The nearest other component of a type on the placeholder's object or its parents.</summary>
		private static Component OwnerOfType(Component component, Type type)
		{
			for (Transform p = component.transform; p != null; p = p.parent)
			{
				foreach (Component c in p.gameObject.GetComponents<Component>())
				{
					if (c != component && type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A blank game part that keeps an in/out pair of tween settings (a record with tweenIn and tweenOut, found on
		/// its own object at its start) carries that pair on its object, as its prefab does: keyed "MoveIn"/"MoveOut",
		/// each reporting its end to the nearest owner above that counts the moves' ends (an EndMove handler).
		/// </summary>
		private static void AttachTweenPairs(Component part)
		{
			if (part.GetType().Assembly == typeof(Object).Assembly)
			{
				return;
			}
			foreach (FieldInfo f in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				FieldInfo tweenIn = f.FieldType.IsGenericType ? f.FieldType.GetField("tweenIn") : null;
				Type setting = tweenIn != null ? tweenIn.FieldType : null;
				if (setting == null || !typeof(Component).IsAssignableFrom(setting) || setting.IsAbstract)
				{
					continue;
				}
				string kind = setting.Name.Replace("iTweenSetting", string.Empty);
				foreach (string way in new[] { "In", "Out" })
				{
					Component c = part.gameObject.AttachComponent(setting, false);
					FieldInfo key = setting.GetField("key");
					if (key != null)
					{
						key.SetValue(c, kind + way);
					}
					MethodInfo addCallback = setting.GetMethod("AddCallback");
					for (Transform p = part.transform.parent; p != null && addCallback != null; p = p.parent)
					{
						if (p.gameObject.GetComponents<Component>().Any(o => o.GetType().GetMethod("EndMove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(object) }, null) != null))
						{
							addCallback.Invoke(c, new object[] { Enum.ToObject(addCallback.GetParameters()[0].ParameterType, 2), p.gameObject, "EndMove" });
							setting.GetField("completeTargetParam")?.SetValue(c, part.gameObject);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills the null serialized references of a component with blank child placeholders of the field's type
		/// (asset children for an asset, scene children for a scene object).
		/// </summary>
		/// <summary>The blank parts (objects, components, rows of widgets) of a plain record a prefab script holds.</summary>
		private static object FillRecord(Component component, object entry, string prefix, int depth)
		{
			foreach (FieldInfo ef in entry.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (ef.IsInitOnly || !Object.IsSerialized(ef) || ef.GetValue(entry) != null)
				{
					continue;
				}
				Type ft = ef.FieldType;
				int count = ft.IsArray && typeof(global::UIWidget).IsAssignableFrom(ft.GetElementType()) ? WIDGET_ROW : 1;
				Type part = ft.IsArray ? ft.GetElementType() : ft;
				if (ft.IsArray && count == 1 || part != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(part) && !part.IsAbstract && part != typeof(Transform)))
				{
					continue;
				}
				Array row = Array.CreateInstance(part, count);
				for (int i = 0; i < count; i++)
				{
					var child = new GameObject(prefix + ef.Name + (ft.IsArray ? i.ToString() : string.Empty), component.gameObject.isAsset) { isPlaceholder = true };
					child.transform.AttachTo(component.transform);
					if (part == typeof(GameObject))
					{
						row.SetValue(child, i);
						continue;
					}
					Component c = child.AttachComponent(part, false);
					FillPlaceholders(c, depth - 1);
					row.SetValue(c, i);
				}
				ef.SetValue(entry, ft.IsArray ? row : row.GetValue(0));
			}
			return entry;
		}

		internal static void FillPlaceholders(Component component, int depth)
		{
			// a placed NGUI sprite always has its atlas (an asset of its own, not a child), a scroll bar its two sprites
			if (component is UISprite sprite && sprite.atlas == null)
			{
				var atlas = new GameObject("atlas", component.gameObject.isAsset) { isPlaceholder = true };
				atlas.transform.AttachTo(component.transform);
				sprite.atlas = (UIAtlas)atlas.AttachComponent(typeof(UIAtlas), false);
			}
			// a placed skinned mesh always has its mesh and root bone
			if (component is SkinnedMeshRenderer skinned && skinned.rootBone == null)
			{
				var bone = new GameObject("rootBone", component.gameObject.isAsset) { isPlaceholder = true };
				bone.transform.AttachTo(component.transform);
				skinned.rootBone = bone.transform;
				skinned.sharedMesh = skinned.sharedMesh ?? new Mesh();
			}
			if (depth <= 0)
			{
				// too deep to grow parts, yet Unity never leaves a serialized string or array null
				for (Type t = component.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsInitOnly && !f.IsNotSerialized && Object.IsSerialized(f) && f.GetValue(component) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray))
						{
							f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : (object)string.Empty);
						}
					}
				}
				return;
			}
			// the game's scripts; of the engine's own components a scroll bar, and a skinned mesh (its asset holds its root bone)
			for (Type t = component.GetType(); t != null && (t.Assembly != typeof(Object).Assembly || t == typeof(UIScrollBar) || t == typeof(SkinnedMeshRenderer)); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !Object.IsSerialized(f))
					{
						continue;
					}
					Type ft = f.FieldType;
					if (ft == typeof(string) && f.GetValue(component) == null)
					{
						// Unity serializes a string as "", never null
						f.SetValue(component, string.Empty);
						continue;
					}
					if (ft == typeof(GameObject[]) && f.GetValue(component) is GameObject[] slots && slots.Length > 0 && slots.All(g => g == null))
					{
						// a row of objects the script sized itself (one per button, per banner): the prefab fills each slot
						for (int i = 0; i < slots.Length; i++)
						{
							slots[i] = new GameObject(f.Name + i, component.gameObject.isAsset) { isPlaceholder = true };
							slots[i].transform.AttachTo(component.transform);
						}
						continue;
					}
					if (ft.IsArray && (typeof(global::UIWidget).IsAssignableFrom(ft.GetElementType()) || typeof(MonoBehaviour).IsAssignableFrom(ft.GetElementType()) && ft.GetElementType().Assembly != typeof(Object).Assembly)
						&& !ft.GetElementType().IsAbstract && !(f.GetValue(component) is Array row && row.Length > 0))
					{
						// a row of NGUI widgets or of the game's parts (the digits of a number, a row of stars, a dialog's buttons): blank ones
						Array widgets = Array.CreateInstance(ft.GetElementType(), WIDGET_ROW);
						for (int i = 0; i < WIDGET_ROW; i++)
						{
							var child = new GameObject(f.Name + i, component.gameObject.isAsset) { isPlaceholder = true };
							child.transform.AttachTo(component.transform);
							Component c = child.AttachComponent(ft.GetElementType(), false);
							FillPlaceholders(c, depth - 1);
							widgets.SetValue(c, i);
						}
						f.SetValue(component, widgets);
						continue;
					}
					Type et = ft.IsArray ? ft.GetElementType() : null;
					if (depth >= 2 && et != null && et.IsClass && et != typeof(string) && !typeof(Object).IsAssignableFrom(et) && et.IsSerializable
						&& et.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
						&& !(f.GetValue(component) is Array entries && entries.Length > 0 && entries.Cast<object>().All(e => e != null)))
					{
						// a prefab script's row of the game's plain records holding parts (a dialog's layouts): blank ones, their parts blank;
						// a row the script sized itself keeps its size, each empty slot a record (Unity never holds null records)
						Array records = f.GetValue(component) is Array sized && sized.Length > 0 ? sized : Array.CreateInstance(et, WIDGET_ROW);
						for (int i = 0; i < records.Length; i++)
						{
							if (records.GetValue(i) == null)
							{
								records.SetValue(FillRecord(component, Activator.CreateInstance(et, true), f.Name + i + ".", depth), i);
							}
						}
						f.SetValue(component, records);
						continue;
					}
					if (depth >= 2 && ft.IsClass && !ft.IsArray && !ft.IsGenericType && ft.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(ft) && ft.IsSerializable
						&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && f.GetValue(component) == null)
					{
						// a serialized plain record of the game's is never null in Unity (a result's rank digits): a blank one, its parts blank
						f.SetValue(component, FillRecord(component, Activator.CreateInstance(ft, true), f.Name + ".", depth));
						continue;
					}
					if (ft.IsArray && !typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(component) == null)
					{
						// a serialized array of plain values is never null in Unity: empty
						f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
						continue;
					}
					if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(component) == null)
					{
						f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
						continue;
					}
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						// a serialized List<> is never null in Unity: empty
						if (f.GetValue(component) == null)
						{
							f.SetValue(component, Activator.CreateInstance(ft));
						}
						continue;
					}
					if (f.GetValue(component) is Object existing && existing != null)
					{
						continue;
					}
					if (ft == typeof(GameObject))
					{
						var child = new GameObject(f.Name, component.gameObject.isAsset) { isPlaceholder = true };
						child.transform.AttachTo(component.transform);
						f.SetValue(component, child);
					}
					else if (ft == typeof(Transform))
					{
						var child = new GameObject(f.Name, component.gameObject.isAsset) { isPlaceholder = true };
						child.transform.AttachTo(component.transform);
						f.SetValue(component, child.transform);
					}
					else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly != typeof(Object).Assembly && OwnerOfType(component, ft) is Component owner)
					{
						// a script of the prefab pointing at the script the prefab is made of (a sub screen's content, a part's character)
						f.SetValue(component, owner);
					}
					else if (ft.GetInterfaces().Any(i => i.Name == "IContent"))
					{
						// a content is the root of a prefab of its own: another prefab's reference to one is empty (its script finds the open one)
					}
					else if (IsCharacter(ft))
					{
						// so is a battle character (a loaded model): a marker's or a part's reference to one is empty (the mission sets it)
					}
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.IsInterface)
					{
						var child = new GameObject(f.Name, component.gameObject.isAsset) { isPlaceholder = true, partOf = component };
						child.transform.AttachTo(component.transform);
						Component c = child.AttachComponent(ft, false);
						FillPlaceholders(c, depth - 1);
						AttachTweenPairs(c);
						f.SetValue(component, c);
					}
					else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						var blank = (Object)Activator.CreateInstance(ft);
						blank.name = f.Name;
						f.SetValue(component, blank);
					}
				}
			}
			// an NGUI part of a prefab has its widgets, scroll bars, atlas and font (a sprite's atlas, a label's font, a panel's scroll bar): blank ones
			for (Type t = component.GetType(); t != null && t.Namespace == null && t.Assembly == typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if ((ft == typeof(global::UIAtlas) || ft == typeof(global::UIFont) || ft == typeof(global::UIScrollBar) || typeof(global::UIWidget).IsAssignableFrom(ft)) && !ft.IsAbstract && Object.IsSerialized(f) && !(f.GetValue(component) is Object existing && existing != null))
					{
						var child = new GameObject(f.Name, component.gameObject.isAsset) { isPlaceholder = true };
						child.transform.AttachTo(component.transform);
						Component c = child.AttachComponent(ft, false);
						FillPlaceholders(c, depth - 1);
						f.SetValue(component, c);
					}
				}
			}
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		internal readonly Dictionary<string, string> formHeaders = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			this.fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? string.Empty)));
		}

		public void AddField(string fieldName, int i)
		{
			this.AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			this.fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = null)
		{
			this.AddBinaryData(fieldName, contents);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				var h = new Dictionary<string, string>(this.formHeaders);
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				return Encoding.UTF8.GetBytes(string.Join("&", this.fields.Select(f =>
					Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)))));
			}
		}
	}

	public class WWW : IDisposable
	{
		/// <summary>A pooled connection goes after 5 s idle, before the server stand-in's HttpListener drops it (15 s after a response).</summary>
		private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(5) });
		private static int pending;
		private readonly Task task;
		private byte[] result = new byte[0];
		private string errorText;

		/// <summary>How many requests are still out (the frame loop waits real time for them).</summary>
		public static int Pending
		{
			get { return pending; }
		}

		public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, headers == null ? null : headers.Keys.Cast<object>().ToDictionary(k => k.ToString(), k => headers[k]?.ToString()))
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			System.Threading.Interlocked.Increment(ref pending);
			this.task = Task.Run(() => this.Fetch(url, postData, headers));
		}

		private async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(address.Substring("file://".Length));
					if (File.Exists(path))
					{
						this.result = File.ReadAllBytes(path);
					}
					else
					{
						this.errorText = "Couldn't open file " + path;
					}
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (var h in headers)
					{
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					this.result = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					received["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers.Concat(response.Content.Headers))
					{
						received[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					}
					this.responseHeaders = received;
					if (!response.IsSuccessStatusCode)
					{
						this.errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				this.errorText = e.InnerException?.Message ?? e.Message;
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref pending);
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return this.task.IsCompleted; }
		}

		public float progress
		{
			get { return this.isDone ? 1f : 0f; }
		}

		public float uploadProgress
		{
			get { return this.isDone ? 1f : 0f; }
		}

		public string error
		{
			get { return this.isDone ? this.errorText : null; }
		}

		public byte[] bytes
		{
			get { return this.isDone ? this.result : new byte[0]; }
		}

		public int bytesDownloaded
		{
			get { return this.bytes.Length; }
		}

		public string text
		{
			get { return this.isDone ? Encoding.UTF8.GetString(this.result) : string.Empty; }
		}

		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public Texture2D texture
		{
			get { return new Texture2D(2, 2); }
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty);
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s ?? string.Empty);
		}

		public void Dispose()
		{
		}
	}
}
