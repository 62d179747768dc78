// Stands in for Unity's engine: UnityEngine.Transform (hierarchy, local/world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		// ---------------------------------------------------------------- hierarchy

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (var t = p; t != null; t = t.m_Parent)
				if (t == this) { Player._Error("Cannot make a transform its own descendant: " + name); return; }
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
				m_LocalScale = new Vector3(_Div(scale.x, ps.x), _Div(scale.y, ps.y), _Div(scale.z, ps.z));
			}
			bool isActive = m_GameObject.activeInHierarchy;
			if (isActive && !wasActive) m_GameObject._PropagateActivate();
			else if (!isActive && wasActive) m_GameObject._PropagateDeactivate();
		}

		public Transform GetChild(int index)
		{
			// On a blank prefab an index past the end first grows children named Child0, Child1
			// and so on up to that index. Unity throws for any index out of range.
			if (index >= m_Children.Count && index >= 0 && m_GameObject.m_Blank)
				while (m_Children.Count <= index) _NewBlankChild("Child" + m_Children.Count);
			if (index < 0 || index >= m_Children.Count) throw new IndexOutOfRangeException("Transform child out of bounds");
			return m_Children[index];
		}

		/// <summary>Finds a child by name or "a/b" path (inactive ones too). A blank prefab grows missing children.</summary>
		[Obsolete("FindChild has been deprecated. Use Find instead")]
		public Transform FindChild(string name) { return _Find(name, true); }

		internal Transform _Find(string path, bool create)
		{
			if (path == null) throw new ArgumentNullException("name");
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (var c in t.m_Children)
					if (c.m_GameObject.name == part) { found = c; break; }
				// A blank prefab grows a child for each missing path part, so FindChild and
				// Find-style lookups never come back null there. Unity returns null for a missing
				// child.
				if (found == null && create && t.m_GameObject.m_Blank) found = t._NewBlankChild(part);
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		Transform _NewBlankChild(string childName)
		{
			var go = new GameObject(childName, m_GameObject.m_Asset);
			go.m_Blank = true;
			go.layer = m_GameObject.layer;
			go.transform.m_Parent = this;
			m_Children.Add(go.transform);
			return go.transform;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// ---------------------------------------------------------------- local values

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = _Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _ToEuler(m_LocalRotation); }
			set { localRotation = _Euler(value.x, value.y, value.z); }
		}

		internal void _CopyLocal(Transform src)
		{
			m_LocalPosition = src.m_LocalPosition;
			m_LocalRotation = src.m_LocalRotation;
			m_LocalScale = src.m_LocalScale;
		}

		// ---------------------------------------------------------------- world values

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : _Mul(m_Parent.rotation, m_LocalRotation); }
			set { localRotation = m_Parent == null ? value : _Mul(_Inverse(m_Parent.rotation), value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (m_Parent == null) return m_LocalScale;
				var p = m_Parent.lossyScale;
				return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			}
		}


		/// <summary>Local point -> world: scale, rotate, translate, then the parent's.</summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			var s = new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			var r = _Rotate(m_LocalRotation, s);
			var local = new Vector3(r.x + m_LocalPosition.x, r.y + m_LocalPosition.y, r.z + m_LocalPosition.z);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			var d = new Vector3(local.x - m_LocalPosition.x, local.y - m_LocalPosition.y, local.z - m_LocalPosition.z);
			var r = _Rotate(_Inverse(m_LocalRotation), d);
			return new Vector3(_Div(r.x, m_LocalScale.x), _Div(r.y, m_LocalScale.y), _Div(r.z, m_LocalScale.z));
		}

		// ---------------------------------------------------------------- quaternion math (kept here so the engine
		// does not depend on which Quaternion helpers the value types offer)

		static float _Div(float a, float b) { return b == 0f ? 0f : a / b; }

		internal static Quaternion _Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion _Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		static Quaternion _Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (m < 1e-6f) return new Quaternion(0f, 0f, 0f, 1f);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		internal static Vector3 _Rotate(Quaternion q, Vector3 v)
		{
			if (q.x == 0f && q.y == 0f && q.z == 0f) return v;
			float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z;
			float wx = q.w * x, wy = q.w * y, wz = q.w * z;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		/// <summary>Unity order: Z, then X, then Y (degrees).</summary>
		internal static Quaternion _Euler(float x, float y, float z)
		{
			double d = Math.PI / 360.0;
			double sx = Math.Sin(x * d), cx = Math.Cos(x * d), sy = Math.Sin(y * d), cy = Math.Cos(y * d), sz = Math.Sin(z * d), cz = Math.Cos(z * d);
			var qx = new Quaternion((float)sx, 0f, 0f, (float)cx);
			var qy = new Quaternion(0f, (float)sy, 0f, (float)cy);
			var qz = new Quaternion(0f, 0f, (float)sz, (float)cz);
			return _Mul(_Mul(qy, qx), qz);
		}

		internal static Vector3 _ToEuler(Quaternion q)
		{
			double x = q.x, y = q.y, z = q.z, w = q.w;
			double sinx = 2.0 * (w * x - y * z);
			double ex, ey, ez;
			if (Math.Abs(sinx) < 0.99999)
			{
				ex = Math.Asin(sinx);
				ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
				ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
			}
			else
			{
				ex = Math.PI / 2.0 * Math.Sign(sinx);
				ey = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
				ez = 0.0;
			}
			return new Vector3(_Deg(ex), _Deg(ey), _Deg(ez));
		}

		static float _Deg(double rad)
		{
			double d = rad * 180.0 / Math.PI;
			d = d % 360.0;
			if (d < 0) d += 360.0;
			if (Math.Abs(d) < 1e-4 || Math.Abs(d - 360.0) < 1e-4) d = 0.0;
			return (float)d;
		}
	}
}
