// Stands in for Unity's engine: UnityEngine.GameObject (scene objects, prefab assets, components).
using System;
using System.Collections;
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
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}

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

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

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
			if (m_Destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed.");
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponents(t).Length == 0) AddComponent(t);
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
			if (m_Blank && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly)
			{
				// A blank prefab has whatever engine component is asked for; a base type gets its usual kind.
				if (type == typeof(Renderer)) type = typeof(MeshRenderer);
				else if (type == typeof(Collider)) type = typeof(BoxCollider);
				else if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
				if (!type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return AddComponent(type);
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (var c in m_Components)
				if (!c.m_Destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in m_Components)
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (var c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			_CollectInChildren(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<Component>();
			_CollectInChildren(typeof(T), includeInactive, list, false);
			var result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			_CollectInChildren(type, includeInactive, list, false);
			return list.ToArray();
		}

		/// <summary>Depth-first, this object first. Inactive objects are skipped unless includeInactive.</summary>
		void _CollectInChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (m_Destroyed) return;
			if (!includeInactive && !(m_Asset ? m_Active : activeInHierarchy)) return;
			foreach (var c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return; }
			foreach (var child in m_Transform.m_Children)
			{
				if (!includeInactive && !child.m_GameObject.m_Active) continue;
				child.m_GameObject._CollectInChildren(type, includeInactive, list, firstOnly);
				if (firstOnly && list.Count > 0) return;
			}
		}

		public T GetComponentInParent<T>()
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
				foreach (var c in t.m_GameObject.m_Components)
					if (!c.m_Destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (var t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.m_GameObject.activeInHierarchy)
					list.AddRange(t.m_GameObject.GetComponents<T>());
			return list.ToArray();
		}

		// ---------------------------------------------------------------- messages

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed && ((MonoBehaviour)c)._SendMessage(methodName, value, value != null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Player._Error("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }

		public void BroadcastMessage(string methodName, object parameter)
		{
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (var child in m_Transform.m_Children.ToArray())
				if (child.m_GameObject.activeInHierarchy) child.m_GameObject.BroadcastMessage(methodName, parameter);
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

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in s_All)
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in s_All)
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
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

		/// <summary>Instantiate: copies the hierarchy, components (fields re-pointed into the copy) and the blank flag.</summary>
		internal static GameObject _Clone(GameObject original, Transform parent, bool worldPositionStays, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			var clones = new List<Component>();
			var root = _CloneNode(original, map, clones);
			root.name = original.name + "(Clone)";
			foreach (var c in clones) _RepointFields(c, map);
			if (parent != null) root.m_Transform.SetParent(parent, worldPositionStays);
			if (root.activeInHierarchy) root._PropagateActivate();
			return root;
		}

		static GameObject _CloneNode(GameObject src, Dictionary<Object, Object> map, List<Component> clones)
		{
			var go = new GameObject(src.name, false);
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			go.m_Active = src.m_Active;
			go.m_Blank = src.m_Blank;
			go.layer = src.layer;
			go.m_Tag = src.m_Tag;
			go.m_Transform._CopyLocal(src.m_Transform);
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = _CopyComponent(c);
				copy.m_GameObject = go;
				var mb = copy as MonoBehaviour;
				if (mb != null) { mb.m_Awoken = false; mb.m_Started = false; mb.m_OnEnableCalled = false; mb.m_Registered = false; }
				go.m_Components.Add(copy);
				map[c] = copy;
				clones.Add(copy);
			}
			foreach (var child in src.m_Transform.m_Children)
			{
				var cgo = _CloneNode(child.m_GameObject, map, clones);
				cgo.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(cgo.m_Transform);
			}
			return go;
		}

		/// <summary>Engine components are copied whole; a script gets a fresh instance (its field initialisers)
		/// with its serialized fields copied, as Unity does: public or [SerializeField] fields of serializable types.</summary>
		static Component _CopyComponent(Component c)
		{
			var type = c.GetType();
			if (type.Assembly == typeof(GameObject).Assembly) return (Component)c._MemberwiseCopy();
			var copy = (Component)Activator.CreateInstance(type, true);
			var b = c as Behaviour;
			if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
			for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					if (_IsSerializable(f.FieldType)) f.SetValue(copy, f.GetValue(c));
				}
			return copy;
		}

		static bool _IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && _IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && _IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract) return false;
			if (t.IsValueType && t.Assembly == typeof(GameObject).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_RefFields = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>Fields of a cloned component that point into the original hierarchy now point into the copy.</summary>
		static void _RepointFields(Component c, Dictionary<Object, Object> map)
		{
			foreach (var f in _ObjectFields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v == null) continue;
				Object o = v as Object;
				if (!ReferenceEquals(o, null))
				{
					Object mapped;
					if (map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					continue;
				}
				// Arrays and lists are copied (as Unity's serialization does), with references into the copy re-pointed.
				var arr = v as Array;
				if (arr != null)
				{
					var copy = (Array)arr.Clone();
					if (copy.Rank == 1)
						for (int i = 0; i < copy.Length; i++)
						{
							Object mapped, e = copy.GetValue(i) as Object;
							if (e != null && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
						}
					f.SetValue(c, copy);
					continue;
				}
				var list = v as IList;
				if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list)
					{
						Object mapped, e = item as Object;
						copy.Add(e != null && map.TryGetValue(e, out mapped) ? mapped : item);
					}
					f.SetValue(c, copy);
				}
			}
		}

		static List<FieldInfo> _ObjectFields(Type type)
		{
			List<FieldInfo> fields;
			if (s_RefFields.TryGetValue(type, out fields)) return fields;
			fields = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType) fields.Add(f);
			s_RefFields[type] = fields;
			return fields;
		}
	}
}
