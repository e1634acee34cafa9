// Stand-in for the Unity engine: Resources and the asset types. Prefabs are placeholders: Resources/<path>.prefab
// names the script classes the missing prefab carried, one a line; the null serialized fields of each script added in
// its tree get blank children (kMaxDepth levels below the object a script is added to; a component type an ancestor
// in the tree carries is that ancestor's, the prefab's back-reference). A line `Class.field VALUE` says what the
// prefab held in that field wherever Class is added in the tree: a number = that many filled entries of the array or
// List (children field0.. carrying the element type, bare for GameObject/Transform; blank textures, materials and
// the like), or, on a single GameObject/Transform field, that many bare children field0.. (slots the code reads by
// child index); `N/M` = N entries, each holding M bare children (a grid's template slot); `inactive` = the filled child starts inactive, `none` = the field stays null, a component class = the
// concrete type to fill (the field's or the elements'; for a GameObject field, the component its object carries; a
// class that is not of the field's type is one more component the filled child carries, as `with` says);
// `Class.field under other` (or `in:other`) = the filled child sits under the object of Class.other (filled first), as
// the prefab nested them; `Class.field with Other` = the filled child also carries an Other component; `Class.field at
// X Y` = the filled child's local position (where the prefab laid it out; `at X1 Y1 X2 Y2 ..` one for each entry); `Class.field.member VALUE` sets a plain
// member of the filled component(s) (e.g. `UIToggle.group`). Lines starting with '#' are comments. Textures, sprites,
// audio, materials are blank; text assets are read from Resources/<path>.txt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] int iWidth;
		[SerializeField] int iHeight;

		public virtual int width { get { return iWidth; } set { iWidth = value; } }
		public virtual int height { get { return iHeight; } set { iHeight = value; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return data != null; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get { return new Rect(0f, 0f, 0f, 0f); } }
	}

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> iFloats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			foreach (KeyValuePair<string, float> kv in source.iFloats) iFloats[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public void SetFloat(string propertyName, float value) { iFloats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return iFloats.TryGetValue(propertyName, out v) ? v : 0f; }
	}

	public class TextAsset : Object
	{
		internal byte[] iBytes;

		public string text { get { return Encoding.UTF8.GetString(iBytes); } }
		public byte[] bytes { get { return iBytes; } }
		public override string ToString() { return text; }
	}

	// No bundle holds anything here.
	public class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public Object LoadAsset(string name) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object ret = null;
			if (type.IsAssignableFrom(typeof(GameObject))) ret = Cached("prefab:" + path, Placeholders.LoadPrefab);
			if (ret == null && type.IsAssignableFrom(typeof(TextAsset))) ret = Cached("text:" + path, LoadText);
			if (ret == null && type != typeof(Object) && !type.IsAbstract) ret = Cached(type.Name + ":" + path, p => Blank(type));
			if (ret != null) ret.name = Path.GetFileName(path);
			return ret;
		}

		static Object Cached(string key, Func<string, Object> load)
		{
			Object ret;
			if (sCache.TryGetValue(key, out ret) && ret != null) return ret;
			ret = load(key.Substring(key.IndexOf(':') + 1));
			if (ret != null) sCache[key] = ret;
			return ret;
		}

		static Object LoadText(string path)
		{
			string file = Path.Combine(EngineHost.ResourcesPath, path + ".txt");
			if (!File.Exists(file)) return null;
			TextAsset t = new TextAsset();
			t.iBytes = File.ReadAllBytes(file);
			return t;
		}

		internal static Object Blank(Type type)
		{
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2);
			if (type == typeof(Sprite)) { Sprite s = new Sprite(); s.texture = new Texture2D(2, 2); return s; }
			if (type == typeof(AudioClip)) return new AudioClip();
			if (type == typeof(Material)) return new Material((Shader)null);
			if (type == typeof(Shader)) return new Shader();
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object assetToUnload) { }

		internal static void ClearCache() { sCache.Clear(); }
	}

	// One placeholder prefab's `Class.field VALUE` lines, shared by the objects of its tree and their copies.
	sealed class Placeholder
	{
		internal readonly Dictionary<string, FieldLine> iLines = new Dictionary<string, FieldLine>();
		// `Class/Name` lines: each object Class is added to gets a blank child called Name (a part no field holds, found
		// by its name: a drop slot).
		internal readonly List<string> iChildren = new List<string>();

		// The line for a field of a script, under the script's class name or the name of a base class.
		internal FieldLine Line(Type type, FieldInfo f)
		{
			FieldLine ret;
			for (Type t = type; t != null && t != f.DeclaringType.BaseType; t = t.BaseType)
			{
				if (iLines.TryGetValue(t.Name + "." + f.Name, out ret)) return ret;
			}
			return null;
		}
	}

	sealed class FieldLine
	{
		internal int iCount = -1;
		internal bool iInactive;
		internal bool iNone;
		internal Type iType;
		internal string iUnder;
		internal Type iWith;
		internal Vector3 iAt;
		internal Vector3[] iAts;
		internal int iChildren;
		internal readonly Dictionary<string, string> iValues = new Dictionary<string, string>();
	}

	// The blank placeholders of the missing prefabs and the objects filled into their scripts' fields.
	static class Placeholders
	{
		const int kMaxDepth = 4;
		static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		static int sLevel;

		internal static GameObject LoadPrefab(string path)
		{
			string file = Path.Combine(EngineHost.ResourcesPath, path + ".prefab");
			if (!File.Exists(file)) return null;
			GameObject go = new GameObject(Path.GetFileName(path), false);
			go.iPlaceholder = new Placeholder();
			List<string> scripts = new List<string>();
			foreach (string line in File.ReadAllLines(file))
			{
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#")) continue;
				if (words.Length == 1 && words[0].Contains("/")) go.iPlaceholder.iChildren.Add(words[0]);
				else if (words.Length == 1) scripts.Add(words[0]);
				else if (words.Length == 3 && words[1] == "under") Line(go.iPlaceholder, words[0]).iUnder = words[2];
				else if (words.Length == 3 && words[1] == "with") Line(go.iPlaceholder, words[0]).iWith = FindType(words[2]);
				else if (words.Length >= 4 && words.Length % 2 == 0 && words[1] == "at") At(Line(go.iPlaceholder, words[0]), words);
				else AddLine(go.iPlaceholder, words[0], words[1], path);
			}
			int was = sLevel;
			sLevel = 0;
			foreach (string name in scripts)
			{
				Type t = FindType(name);
				if (t == null) Debug.LogWarning("Prefab " + path + ": no component class " + name);
				else if (go.FindComponent(t) == null) go.AddComponent(t);
			}
			sLevel = was;
			return go;
		}

		static FieldLine Line(Placeholder prefab, string key)
		{
			FieldLine line;
			if (!prefab.iLines.TryGetValue(key, out line)) prefab.iLines[key] = line = new FieldLine();
			return line;
		}

		// `at X Y` or, for the entries of an array, `at X1 Y1 X2 Y2 ..`.
		static void At(FieldLine line, string[] words)
		{
			line.iAts = new Vector3[(words.Length - 2) / 2];
			for (int i = 0; i < line.iAts.Length; i++)
			{
				line.iAts[i] = new Vector3(float.Parse(words[2 + 2 * i], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[3 + 2 * i], System.Globalization.CultureInfo.InvariantCulture), 0f);
			}
			line.iAt = line.iAts[0];
		}

		static void AddLine(Placeholder prefab, string key, string value, string path)
		{
			string[] parts = key.Split('.');
			if (parts.Length == 3)
			{
				// `Class.field.member VALUE`: a plain value the prefab held on the filled component(s), e.g. a toggle group.
				Line(prefab, parts[0] + "." + parts[1]).iValues[parts[2]] = value;
				return;
			}
			FieldLine line = Line(prefab, key);
			int count;
			int children;
			string[] counts = value.Split('/');
			if (int.TryParse(value, out count)) line.iCount = count;
			else if (counts.Length == 2 && int.TryParse(counts[0], out count) && int.TryParse(counts[1], out children))
			{
				line.iCount = count;
				line.iChildren = children;
			}
			else if (value == "inactive") line.iInactive = true;
			else if (value == "none") line.iNone = true;
			else if (value.StartsWith("in:")) line.iUnder = value.Substring(3);
			else if ((line.iType = FindType(value)) == null || !CanAdd(line.iType)) Debug.LogWarning("Prefab " + path + ": no component class " + value);
		}

		static Type FindType(string name)
		{
			Type ret;
			if (sTypes.TryGetValue(name, out ret)) return ret;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { ret = t; break; }
			}
			if (ret == null)
			{
				// Not yet loaded: the game's own assembly.
				try
				{
					Type t = Assembly.Load("Game").GetType(name, false);
					if (t != null && typeof(Component).IsAssignableFrom(t)) ret = t;
				}
				catch (Exception) { }
			}
			if (ret != null) sTypes[name] = ret;
			return ret;
		}

		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t != typeof(Transform) && !t.ContainsGenericParameters;
		}

		// Fills the null serialized fields of a script just added to a placeholder object, as prefab data would: at most
		// kMaxDepth levels of blank children below the object src added a script to (what the scripts added on the way
		// wake up to add counts as part of the same fill).
		internal static void Fill(Component c)
		{
			if (sLevel >= kMaxDepth) return;
			foreach (FieldInfo f in Serialized.Fields(c.GetType()))
			{
				FillField(c, f, sLevel);
			}
			foreach (string child in c.gameObject.iPlaceholder.iChildren)
			{
				int slash = child.IndexOf('/');
				string name = child.Substring(slash + 1);
				if (child.Substring(0, slash) == c.GetType().Name && c.transform.Find(name) == null) Blank(c.gameObject, name, typeof(GameObject), sLevel, null);
			}
		}

		static void FillField(Component c, FieldInfo f, int level)
		{
			GameObject go = c.gameObject;
			FieldLine line = go.iPlaceholder.Line(c.GetType(), f);
			// NGUI's own fields keep their nulls, unless a line says otherwise: there a null reference means "none".
			if (f.GetValue(c) != null || (line == null && f.DeclaringType.Assembly.GetName().Name == "NGUI")) return;
			if (line != null && line.iNone) return;
			GameObject parent = Under(c, line, level) ?? go;
			Type t = f.FieldType;
			Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (e == null && line != null && line.iType != null && !t.IsAssignableFrom(line.iType) && !(t == typeof(GameObject)))
			{
				// A component class that is not the field's type: one more component the field's object carries (a label's tween).
				line.iWith = line.iType;
				line.iType = null;
			}
			Component back = line == null && e == null ? Carried(go, t) : null;
			if (e != null && line != null && line.iCount >= 0 && (!t.IsArray || t.GetArrayRank() == 1))
			{
				IList list = t.IsArray ? (IList)Array.CreateInstance(e, line.iCount) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < line.iCount; i++)
				{
					object v = Resources.Blank(e) ?? Fit(Blank(parent, f.Name + i, line.iType ?? e, level, line), e);
					Slots(v, f.Name + i, line.iChildren, level);
					if (line.iAts != null && i < line.iAts.Length && v is Object) Holder(v).transform.localPosition = line.iAts[i];
					if (t.IsArray) list[i] = v;
					else list.Add(v);
				}
				f.SetValue(c, list);
			}
			else if (back != null) f.SetValue(c, back);
			else
			{
				object v = Fit(Blank(parent, f.Name, e == null && line != null && line.iType != null ? line.iType : t, level, line), t);
				f.SetValue(c, v);
				// A count on a container (GameObject/Transform): that many bare children, slots the code reads by index.
				if (line != null && e == null && (t == typeof(GameObject) || t == typeof(Transform))) Slots(v, f.Name, line.iCount, level);
			}
		}

		static GameObject Holder(object v)
		{
			return v is Component ? ((Component)v).gameObject : v as GameObject;
		}

		// n bare children name0.. under a filled object.
		static void Slots(object v, string name, int n, int level)
		{
			GameObject box = v is Object ? Holder(v) : null;
			for (int i = 0; box != null && i < n; i++)
			{
				Blank(box, name + i, typeof(GameObject), level, null);
			}
		}

		// A GameObject field given a component class holds the object that carries it.
		static object Fit(object v, Type field)
		{
			return field == typeof(GameObject) && v is Component ? ((Component)v).gameObject : v;
		}

		// The object of the field a line puts this one under, filled first when it is not yet.
		static GameObject Under(Component c, FieldLine line, int level)
		{
			FieldInfo f = line != null && line.iUnder != null ? c.GetType().GetField(line.iUnder, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			if (f == null) return null;
			FillField(c, f, level);
			Object o = f.GetValue(c) as Object;
			if (o == null) return null;
			return o is Component ? ((Component)o).gameObject : o as GameObject;
		}

		// The prefab's back-reference: the component of just that type an ancestor in the same placeholder tree carries.
		static Component Carried(GameObject go, Type t)
		{
			if (t == typeof(Transform)) return null;
			for (Transform p = go.transform.parent; p != null && p.gameObject.iPlaceholder == go.iPlaceholder; p = p.parent)
			{
				foreach (Component ret in p.gameObject.iComponents)
				{
					if (ret.GetType() == t && !ret.iDestroyed) return ret;
				}
			}
			return null;
		}

		// A blank child named name under go for a GameObject, Transform or component; else a blank value.
		static object Blank(GameObject go, string name, Type t, int level, FieldLine line)
		{
			if (t == typeof(GameObject) || t == typeof(Transform) || CanAdd(t))
			{
				GameObject child = new GameObject(name, go.iLive);
				child.iPlaceholder = go.iPlaceholder;
				child.iLayer = go.iLayer;
				if (line != null && line.iInactive) child.iActiveSelf = false;
				child.transform.SetParentRaw(go.transform);
				if (line != null) child.transform.localPosition = line.iAt;
				if (t == typeof(GameObject)) return child;
				if (t == typeof(Transform)) return child.transform;
				sLevel = level + 1;
				try
				{
					Component ret = child.AddComponent(t);
					if (line != null && line.iWith != null && CanAdd(line.iWith)) child.AddComponent(line.iWith);
					if (line != null) SetValues(ret, line);
					return ret;
				}
				finally { sLevel = level; }
			}
			if (t == typeof(string)) return "";
			return NewValue(t, 0);
		}

		static void SetValues(Component c, FieldLine line)
		{
			foreach (KeyValuePair<string, string> kv in line.iValues)
			{
				FieldInfo f = c.GetType().GetField(kv.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null) Debug.LogWarning("Prefab line: no field " + kv.Key + " in " + c.GetType().Name);
				else f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv.Value) : Convert.ChangeType(kv.Value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		// Empty arrays and lists, and new instances of plain [Serializable] classes (their fields filled alike).
		static object NewValue(Type t, int depth)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (depth > kMaxDepth || !Serialized.IsPlainClass(t)) return null;
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			object o = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Serialized.Fields(t))
			{
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(o, f.FieldType == typeof(string) ? "" : NewValue(f.FieldType, depth + 1));
			}
			return o;
		}
	}
}
