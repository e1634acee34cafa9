// Stand-in for the Unity engine: Transform, the parent/child tree with plain local values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds local position, rotation and scale plus parent and children, and works out world
	/// values on each read by walking up the parents. SetParent starts or stops the object through
	/// EngineHost when the move changes its live active state.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 iLocalPosition = Vector3.zero;
		internal Quaternion iLocalRotation = Quaternion.identity;
		internal Vector3 iLocalScale = Vector3.one;
		internal readonly List<Transform> iChildren = new List<Transform>();
		Transform iParent;

		internal Transform() { }

		public Vector3 localPosition { get { return iLocalPosition; } set { iLocalPosition = value; } }
		public Quaternion localRotation { get { return iLocalRotation; } set { iLocalRotation = value; } }
		public Vector3 localScale { get { return iLocalScale; } set { iLocalScale = value; } }
		public Vector3 localEulerAngles { get { return iLocalRotation.eulerAngles; } set { iLocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return iParent != null ? iParent.TransformPoint(iLocalPosition) : iLocalPosition; }
			set { iLocalPosition = iParent != null ? iParent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return iParent != null ? iParent.rotation * iLocalRotation : iLocalRotation; }
			set { iLocalRotation = iParent != null ? Quaternion.Inverse(iParent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return iParent != null ? Vector3.Scale(iParent.lossyScale, iLocalScale) : iLocalScale; }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = iLocalPosition + iLocalRotation * Vector3.Scale(iLocalScale, position);
			return iParent != null ? iParent.TransformPoint(p) : p;
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = iParent != null ? iParent.InverseTransformPoint(position) : position;
			p = Quaternion.Inverse(iLocalRotation) * (p - iLocalPosition);
			return new Vector3(Div(p.x, iLocalScale.x), Div(p.y, iLocalScale.y), Div(p.z, iLocalScale.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		static float Div(float a, float b) { return b != 0f ? a / b : 0f; }

		public Transform parent
		{
			get { return iParent; }
			set { SetParent(value, true); }
		}
		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.iParent != null) t = t.iParent;
				return t;
			}
		}
		public int childCount { get { return iChildren.Count; } }
		public Transform GetChild(int index) { return iChildren[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == iParent) return;
			for (Transform t = parent; t != null; t = t.iParent)
			{
				if (t == this) { Debug.LogError("Cannot parent " + name + " under itself."); return; }
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.LiveActive;
			SetParentRaw(parent);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				iLocalScale = new Vector3(ps.x != 0f ? scale.x / ps.x : iLocalScale.x, ps.y != 0f ? scale.y / ps.y : iLocalScale.y, ps.z != 0f ? scale.z / ps.z : iLocalScale.z);
			}
			bool now = gameObject.LiveActive;
			if (!was && now) EngineHost.Activate(gameObject);
			else if (was && !now) EngineHost.Deactivate(gameObject);
		}

		internal void SetParentRaw(Transform parent)
		{
			if (iParent != null) iParent.iChildren.RemoveAll(t => ReferenceEquals(t, this));
			iParent = parent;
			if (parent != null) parent.iChildren.Add(this);
		}

		public void DetachChildren()
		{
			foreach (Transform t in iChildren.ToArray()) t.SetParent(null, true);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.iChildren)
				{
					if (c.name == part && !c.iDestroyed) { found = c; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.iParent)
			{
				if (t == parent) return true;
			}
			return false;
		}

		/// <summary>
		/// A root gives 0 here, and SetSiblingIndex on a root does nothing, unlike Unity, where
		/// roots keep an order among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return iParent != null ? iParent.iChildren.IndexOf(this) : 0; }
		public void SetSiblingIndex(int index)
		{
			if (iParent == null) return;
			iParent.iChildren.Remove(this);
			iParent.iChildren.Insert(Mathf.Clamp(index, 0, iParent.iChildren.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		/// <summary>
		/// Enumerates a copy of the children taken at the start, so moves during the loop don't
		/// change it; Unity walks the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return iChildren.ToArray().GetEnumerator(); }
	}
}
