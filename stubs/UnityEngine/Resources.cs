// Stand-in for the Unity engine: Resources and the asset types. Prefabs are placeholders (Resources/Prefabs/X.prefab
// names the script classes the missing prefab carried); textures, sprites, audio, materials are blank; text assets
// are read from Resources/<path>.txt.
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

		static Object Blank(Type type)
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

	// The blank placeholders of the missing prefabs and the objects filled into their scripts' fields.
	static class Placeholders
	{
		const int kMaxDepth = 3;
		static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

		internal static GameObject LoadPrefab(string path)
		{
			string file = Path.Combine(EngineHost.ResourcesPath, path + ".prefab");
			if (!File.Exists(file)) return null;
			GameObject go = new GameObject(Path.GetFileName(path), false);
			go.iPlaceholder = 0;
			foreach (string line in File.ReadAllLines(file))
			{
				string name = line.Trim();
				if (name.Length == 0 || name.StartsWith("#")) continue;
				Type t = FindType(name);
				if (t == null) Debug.LogWarning("Prefab " + path + ": no component class " + name);
				else if (go.FindComponent(t) == null) go.AddComponent(t);
			}
			return go;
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

		// Fills the null serialized fields of a script just added to a placeholder object, as prefab data would.
		internal static void Fill(Component c)
		{
			GameObject go = c.gameObject;
			if (go.iPlaceholder >= kMaxDepth) return;
			foreach (FieldInfo f in Serialized.Fields(c.GetType()))
			{
				// NGUI's own fields keep their nulls: there a null reference means "none".
				if (f.GetValue(c) != null || f.DeclaringType.Assembly.GetName().Name == "NGUI") continue;
				Type t = f.FieldType;
				if (t == typeof(GameObject) || t == typeof(Transform) || CanAdd(t))
				{
					GameObject child = new GameObject(f.Name, go.iLive);
					child.iPlaceholder = go.iPlaceholder + 1;
					child.iLayer = go.iLayer;
					child.transform.SetParentRaw(go.transform);
					if (t == typeof(GameObject)) f.SetValue(c, child);
					else if (t == typeof(Transform)) f.SetValue(c, child.transform);
					else f.SetValue(c, child.AddComponent(t));
				}
				else if (t == typeof(string)) f.SetValue(c, "");
				else f.SetValue(c, NewValue(t, 0));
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
