// Stands in for Unity's engine: UnityEngine.MonoBehaviour (script messages, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;
		internal bool m_Registered;

		// ---------------------------------------------------------------- coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Player._Error("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine._Start(this, routine);
		}

		// ---------------------------------------------------------------- engine side

		/// <summary>The object became active (or the script was added to an active one): Awake, then OnEnable.</summary>
		internal void _Activate()
		{
			if (m_Destroyed) return;
			if (!m_Registered) { m_Registered = true; Player.s_Behaviours.Add(this); }
			if (!m_Awoken)
			{
				m_Awoken = true;
				_SendMessage("Awake");
			}
			if (m_Enabled && !m_OnEnableCalled && !m_Destroyed && m_GameObject.activeInHierarchy)
			{
				m_OnEnableCalled = true;
				_SendMessage("OnEnable");
			}
		}

		/// <summary>The object became inactive: OnDisable; its coroutines stop.</summary>
		internal void _Deactivate()
		{
			if (m_OnEnableCalled)
			{
				m_OnEnableCalled = false;
				_SendMessage("OnDisable");
			}
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this) c._Stop();
		}

		internal override void _OnEnabledChanged()
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || !m_Awoken) return;
			if (m_Enabled && !m_OnEnableCalled) { m_OnEnableCalled = true; _SendMessage("OnEnable"); }
			else if (!m_Enabled && m_OnEnableCalled) { m_OnEnableCalled = false; _SendMessage("OnDisable"); }
		}

		internal override void _OnRemove()
		{
			_Deactivate();
			if (m_Awoken) _SendMessage("OnDestroy");
			Player.s_Behaviours.Remove(this);
		}

		/// <summary>Start before the first Update.</summary>
		internal void _CallStart()
		{
			m_Started = true;
			_SendMessage("Start");
		}

		/// <summary>Calls a script message by name (any access level) with these arguments, when the script has
		/// it. Exceptions are logged, not thrown.</summary>
		internal void _SendMessage(string methodName, params object[] args)
		{
			var m = _FindMethod(GetType(), methodName, args.Length);
			if (m == null) return;
			try { m.Invoke(this, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Player._Exception(e.InnerException ?? e); }
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Finds a method by name and argument count on the script type or its bases (private ones too).</summary>
		static MethodInfo _FindMethod(Type type, string methodName, int argCount)
		{
			Dictionary<string, MethodInfo> cache;
			if (!s_Methods.TryGetValue(type, out cache)) s_Methods[type] = cache = new Dictionary<string, MethodInfo>();
			string key = methodName + "/" + argCount;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
			cache[key] = found;
			return found;
		}
	}
}
