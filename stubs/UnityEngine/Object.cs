// Stands in for Unity's engine: UnityEngine.Object (base of every engine object and asset).
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID = 1;
		int m_InstanceID;
		string m_Name;
		internal bool m_Destroyed;

		public Object() { m_InstanceID = s_NextID++; }

		public virtual string name
		{
			get { return m_Name ?? string.Empty; }
			set { m_Name = value; }
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }
		public override int GetHashCode() { return m_InstanceID; }

		/// <summary>Destroyed objects compare equal to null, as in Unity.</summary>
		static bool _IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = _IsNull(a), bn = _IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !_IsNull(o); }

		// ---------------------------------------------------------------- instantiate

		/// <summary>Copies a GameObject with its children and components (the only kind the game copies).</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			if (_IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return (T)(Object)GameObject._Clone((GameObject)(Object)original);
		}

		// ---------------------------------------------------------------- destroy

		/// <summary>Destroys at the end of the frame (the object stays usable until then).</summary>
		public static void Destroy(Object obj)
		{
			if (_IsNull(obj)) return;
			Player._QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj) { if (!_IsNull(obj)) obj._DestroyNow(); }

		internal Object _MemberwiseCopy()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceID = s_NextID++;
			copy.m_Destroyed = false;
			return copy;
		}

		/// <summary>Actually removes the object (GameObject / Component override).</summary>
		internal virtual void _DestroyNow() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			if (_IsNull(target)) return;
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}
	}
}
