// Stands in for Unity's engine: UnityEngine.GameObject (scene objects, prefab assets, components).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>Every live scene object, in creation order (prefab assets are not in the scene).</summary>
		internal static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		/// <summary>Blank prefab (Resources.Load stand-in): missing children and engine components appear on demand.</summary>
		internal bool m_Blank;
		/// <summary>Prefab asset (not in the scene: no Update, not on Screen, not active in hierarchy).</summary>
		internal bool m_Asset;
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_Asset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) s_All.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }

		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Asset || m_Destroyed) return false;
				for (var t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_Active) return false;
				return true;
			}
		}


		public void SetActive(bool value)
		{
			// SetActive on a destroyed object returns quietly in this stub, while Unity throws
			// MissingReferenceException for any use of a destroyed GameObject.
			if (m_Active == value || m_Destroyed) return;
			bool parentActive = m_Transform.m_Parent == null ? !m_Asset : m_Transform.m_Parent.m_GameObject.activeInHierarchy;
			m_Active = value;
			if (!parentActive) return;
			if (value) _PropagateActivate();
			else _PropagateDeactivate();
		}

		/// <summary>This object just became active in the hierarchy: Awake/OnEnable down the tree.</summary>
		internal void _PropagateActivate()
		{
			if (!m_Active || m_Destroyed) return;
			foreach (var c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) ((MonoBehaviour)c)._Activate();
			foreach (var child in m_Transform.m_Children.ToArray())
				child.m_GameObject._PropagateActivate();
		}

		internal void _PropagateDeactivate()
		{
			foreach (var c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) ((MonoBehaviour)c)._Deactivate();
			foreach (var child in m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_Active) child.m_GameObject._PropagateDeactivate();
		}

		// ---------------------------------------------------------------- components

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			// Unity throws MissingReferenceException here, but this stub throws
			// InvalidOperationException, so a catch written for Unity's type would not catch this
			// one.
			if (m_Destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed.");
			if (componentType == typeof(Transform)) return m_Transform;
				var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.m_Registered = true;
				Player.s_Behaviours.Add(mb);
				if (activeInHierarchy) mb._Activate();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			var c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			// Unity's GetComponent gives null when the object lacks the component, but here a
			// blank object instead gets one added, if the type is a non-abstract engine Component
			// with a parameterless constructor.
			if (m_Blank && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly)
			{
				// A blank prefab has whatever engine component is asked for; a base type gets its usual kind.
				if (type == typeof(Renderer)) type = typeof(MeshRenderer);
				if (!type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return AddComponent(type);
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in m_Components)
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<Component>();
			_CollectInChildren(typeof(T), includeInactive, list);
			var result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		/// <summary>Depth-first, this object first. Inactive objects are skipped unless includeInactive.</summary>
		void _CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (m_Destroyed) return;
			if (!includeInactive && !(m_Asset ? m_Active : activeInHierarchy)) return;
			foreach (var c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (var child in m_Transform.m_Children)
			{
				if (!includeInactive && !child.m_GameObject.m_Active) continue;
				child.m_GameObject._CollectInChildren(type, includeInactive, list);
			}
		}

		// ---------------------------------------------------------------- find

		/// <summary>Finds an active scene object by name, or by "a/b" path from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string trimmed = name.TrimStart('/');
				int slash = trimmed.IndexOf('/');
				string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
				foreach (var go in s_All)
				{
					if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.name != rootName) continue;
					var t = slash < 0 ? go.m_Transform : go.m_Transform._Find(trimmed.Substring(slash + 1), false);
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (var go in s_All)
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// ---------------------------------------------------------------- engine side

		internal override void _DestroyNow()
		{
			if (m_Destroyed) return;
			foreach (var child in m_Transform.m_Children.ToArray())
				child.m_GameObject._DestroyNow();
			foreach (var c in m_Components.ToArray())
				if (!(c is Transform)) c._DestroyNow();
			if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
			m_Transform.m_Parent = null;
			m_Transform.m_Destroyed = true;
			m_Destroyed = true;
			s_All.Remove(this);
		}

		/// <summary>Instantiate: copies the hierarchy, the components and the blank flag. Components are copied
		/// field by field: the prefabs hold only engine components, whose fields point outside the hierarchy.</summary>
		internal static GameObject _Clone(GameObject original)
		{
			var root = _CloneNode(original);
			root.name = original.name + "(Clone)";
			if (root.activeInHierarchy) root._PropagateActivate();
			return root;
		}

		static GameObject _CloneNode(GameObject src)
		{
			var go = new GameObject(src.name, false);
			go.m_Active = src.m_Active;
			go.m_Blank = src.m_Blank;
			go.layer = src.layer;
			go.m_Transform._CopyLocal(src.m_Transform);
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)c._MemberwiseCopy();
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
			}
			foreach (var child in src.m_Transform.m_Children)
			{
				var cgo = _CloneNode(child.m_GameObject);
				cgo.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(cgo.m_Transform);
			}
			return go;
		}
	}
}
