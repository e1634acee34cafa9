// Stand-in for the Unity engine (UnityEngine), without rendering or audio: the object model, frame loop,
// resources (placeholder prefabs), simulated time, real HTTP (WWW), PlayerPrefs. Object: Unity's null rules,
// Instantiate (deep copy of a hierarchy, references remapped) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;

		internal bool iDestroyed;
		string iName = "";
		readonly int iId = --sNextId;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return iName; }
		internal virtual void SetName(string value) { iName = value ?? ""; }

		public int GetInstanceID() { return iId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { Object o = other as Object; return o == this; }
		public override int GetHashCode() { return iId; }

		static bool IsNull(Object o) { return (object)o == null || o.iDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Copier.Copy(original, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Copier.Copy(original, null, false);
			Transform t = TransformOf(copy);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}
		public static Object Instantiate(Object original, Transform parent) { return Copier.Copy(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Copier.Copy(original, parent, instantiateInWorldSpace);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		static Transform TransformOf(Object o)
		{
			GameObject go = o as GameObject;
			if (go != null) return go.transform;
			Component c = o as Component;
			return c != null ? c.transform : null;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.QueueDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, which destroys any object at once; Unity
		/// refuses to destroy an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			EngineHost.DestroyNow(obj);
		}
		/// <summary>
		/// An empty body in this stub, since nothing here loads scenes; Unity keeps the target
		/// alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] ret = new T[all.Length];
			for (int i = 0; i < all.Length; i++) ret[i] = (T)all[i];
			return ret;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> ret = new List<Object>();
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) ret.Add(go);
				foreach (Component c in go.iComponents)
				{
					if (type.IsInstanceOfType(c) && !c.iDestroyed) ret.Add(c);
				}
			}
			return ret.ToArray();
		}
	}

	// Instantiate's copy: new objects and components, then the serialized fields, with references into the
	// copied hierarchy pointing at the copies.
	static class Copier
	{
		internal static Object Copy(Object original, Transform parent, bool worldSpace)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object clone = (Object)CloneAsset(original);
				clone.name = original.name + "(Clone)";
				return clone;
			}
			GameObject src = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> comps = new List<Component>();
			GameObject root = CopyTree(src, null, map, comps);
			root.name = src.name + "(Clone)";
			foreach (Component c in comps)
			{
				CopyFields(c, map[c], map, 0);
			}
			if (parent != null) root.transform.SetParent(parent, worldSpace);
			EngineHost.MakeLive(root, parent == null || parent.gameObject.iLive);
			return go != null ? (Object)root : map[comp];
		}

		static object CloneAsset(Object o)
		{
			MethodInfo m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return m.Invoke(o, null);
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> comps)
		{
			GameObject copy = new GameObject(src.name, false);
			copy.iActiveSelf = src.iActiveSelf;
			copy.iLayer = src.iLayer;
			copy.tag = src.tag;
			copy.iPlaceholder = src.iPlaceholder;
			map[src] = copy;
			Transform st = src.transform, ct = copy.transform;
			map[st] = ct;
			ct.iLocalPosition = st.iLocalPosition;
			ct.iLocalRotation = st.iLocalRotation;
			ct.iLocalScale = st.iLocalScale;
			if (parent != null) ct.SetParentRaw(parent);
			foreach (Component c in src.iComponents)
			{
				if (c is Transform || c.iDestroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.iGameObject = copy;
				copy.iComponents.Add(cc);
				map[c] = cc;
				comps.Add(c);
			}
			foreach (Transform child in st.iChildren)
			{
				if (!child.gameObject.iDestroyed) CopyTree(child.gameObject, ct, map, comps);
			}
			return copy;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Serialized.Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (CanCopy(f.FieldType)) f.SetValue(dst, CopyValue(v, map, depth));
			}
		}

		static bool CanCopy(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object) || t.IsPointer) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && CanCopy(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanCopy(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			return Serialized.IsPlainClass(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			IList list = v as IList;
			if (list != null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in list) nl.Add(CopyValue(e, map, depth));
				return nl;
			}
			if (depth > 7 || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}

	// The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
	static class Serialized
	{
		static readonly Dictionary<Type, List<FieldInfo>> sCache = new Dictionary<Type, List<FieldInfo>>();

		// A plain [Serializable] class of the game (Unity 4 serializes no dictionaries or other generic classes).
		internal static bool IsPlainClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> ret;
			if (sCache.TryGetValue(type, out ret)) return ret;
			ret = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) ret.Add(f);
				}
			}
			sCache[type] = ret;
			return ret;
		}
	}
}
