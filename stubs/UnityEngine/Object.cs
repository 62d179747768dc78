// Stands in for Unity's engine: UnityEngine.Object (base of every engine object and asset).
using System;
using System.Collections.Generic;
using System.Reflection;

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

		public int GetInstanceID() { return m_InstanceID; }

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

		public static Object Instantiate(Object original) { return _Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return _Instantiate(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return _Instantiate(original, parent, instantiateInWorldSpace); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, position, rotation, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var o = _Instantiate(original, parent, false);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		/// <summary>A GameObject (or a component's object) is copied with its children; an asset is copied field by field.</summary>
		static Object _Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (_IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject) return GameObject._Clone((GameObject)original, parent, worldPositionStays, null);
			if (original is Component)
			{
				var map = new Dictionary<Object, Object>();
				GameObject._Clone(((Component)original).gameObject, parent, worldPositionStays, map);
				return map[original];
			}
			var copy = original._MemberwiseCopy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// ---------------------------------------------------------------- destroy

		/// <summary>Destroys at the end of the frame (the object stays usable until then).</summary>
		public static void Destroy(Object obj)
		{
			if (_IsNull(obj)) return;
			Player._QueueDestroy(obj);
		}

		public static void Destroy(Object obj, float t)
		{
			if (_IsNull(obj)) return;
			if (t <= 0f) { Destroy(obj); return; }
			Player._QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj) { if (!_IsNull(obj)) obj._DestroyNow(); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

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

		// ---------------------------------------------------------------- find

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in _FindAll(type)) return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var o in _FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(_FindAll(type)).ToArray(); }

		/// <summary>Active scene objects (or their components) of a type.</summary>
		static IEnumerable<Object> _FindAll(Type type)
		{
			foreach (var go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
				foreach (var c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	/// <summary>AddComponent adds the required components first.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	/// <summary>Editor serialization markers: no effect here.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
