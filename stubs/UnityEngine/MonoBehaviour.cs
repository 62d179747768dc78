// Stands in for Unity's engine: UnityEngine.MonoBehaviour (script messages, coroutines, Invoke).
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

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = _FindMethod(GetType(), methodName, value != null);
			if (m == null) { Player._Error("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			if (routine == null) return null;
			var c = StartCoroutine(routine);
			if (c != null) c.m_MethodName = methodName;
			return c;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine._Stop(); }

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this && c.m_Routine == routine) c._Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this && c.m_MethodName == methodName) c._Stop();
		}

		/// <summary>Stops this script's coroutines (Invoke timers go on).</summary>
		public void StopAllCoroutines()
		{
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this && c.m_InvokeName == null) c._Stop();
		}

		// ---------------------------------------------------------------- invoke

		public void Invoke(string methodName, float time) { _StartInvoke(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { _StartInvoke(methodName, time, repeatRate); }

		public void CancelInvoke()
		{
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this && c.m_InvokeName != null) c._Stop();
		}

		public void CancelInvoke(string methodName)
		{
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this && c.m_InvokeName == methodName) c._Stop();
		}

		public bool IsInvoking(string methodName)
		{
			foreach (var c in Coroutine.s_Running)
				if (c.m_Owner == this && c.m_InvokeName == methodName && !c.m_Done) return true;
			return false;
		}

		void _StartInvoke(string methodName, float time, float repeatRate)
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy) return;
			var c = Coroutine._Start(this, _InvokeRoutine(methodName, time, repeatRate));
			if (c != null) c.m_InvokeName = methodName;
		}

		IEnumerator _InvokeRoutine(string methodName, float time, float repeatRate)
		{
			if (time > 0f) yield return new WaitForSeconds(time);
			else yield return null;
			do
			{
				_SendMessage(methodName, null, false);
				if (repeatRate < 0f) yield break;
				yield return new WaitForSeconds(repeatRate);
			} while (true);
		}

		public static void print(object message) { Debug.Log(message); }

		// ---------------------------------------------------------------- engine side

		/// <summary>The object became active (or the script was added to an active one): Awake, then OnEnable.</summary>
		internal void _Activate()
		{
			if (m_Destroyed) return;
			if (!m_Registered) { m_Registered = true; Player.s_Behaviours.Add(this); }
			if (!m_Awoken)
			{
				m_Awoken = true;
				_SendMessage("Awake", null, false);
			}
			if (m_Enabled && !m_OnEnableCalled && !m_Destroyed && m_GameObject.activeInHierarchy)
			{
				m_OnEnableCalled = true;
				_SendMessage("OnEnable", null, false);
			}
		}

		/// <summary>The object became inactive: OnDisable; its coroutines and Invoke timers stop.</summary>
		internal void _Deactivate()
		{
			if (m_OnEnableCalled)
			{
				m_OnEnableCalled = false;
				_SendMessage("OnDisable", null, false);
			}
			foreach (var c in Coroutine.s_Running.ToArray())
				if (c.m_Owner == this) c._Stop();
		}

		internal override void _OnEnabledChanged()
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || !m_Awoken) return;
			if (m_Enabled && !m_OnEnableCalled) { m_OnEnableCalled = true; _SendMessage("OnEnable", null, false); }
			else if (!m_Enabled && m_OnEnableCalled) { m_OnEnableCalled = false; _SendMessage("OnDisable", null, false); }
		}

		internal override void _OnRemove()
		{
			_Deactivate();
			if (m_Awoken) _SendMessage("OnDestroy", null, false);
			Player.s_Behaviours.Remove(this);
		}

		/// <summary>Start before the first Update (a Start returning IEnumerator runs as a coroutine).</summary>
		internal void _CallStart()
		{
			m_Started = true;
			var m = _FindMethod(GetType(), "Start");
			if (m == null) return;
			object r = _Invoke(m, null);
			if (r is IEnumerator && !m_Destroyed && m_GameObject.activeInHierarchy) StartCoroutine((IEnumerator)r);
		}

		/// <summary>Calls a script message by name (any access level). Exceptions are logged, not thrown.</summary>
		internal bool _SendMessage(string methodName, object value, bool hasValue)
		{
			var m = _FindMethod(GetType(), methodName, hasValue);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { hasValue || value != null ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			if (ps.Length > 1) return false;
			_Invoke(m, args);
			return true;
		}

		object _Invoke(MethodInfo m, object[] args)
		{
			try { return m.Invoke(this, args); }
			catch (TargetInvocationException e) { Player._Exception(e.InnerException ?? e); }
			return null;
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Finds a method by name on the script type or its bases (private ones too), taking no
		/// argument or one (the one with the wanted count first).</summary>
		internal static MethodInfo _FindMethod(Type type, string methodName, bool withArgument = false)
		{
			Dictionary<string, MethodInfo> cache;
			lock (s_Methods)
			{
				if (!s_Methods.TryGetValue(type, out cache)) s_Methods[type] = cache = new Dictionary<string, MethodInfo>();
				string key = withArgument ? methodName + "/1" : methodName;
				MethodInfo found;
				if (cache.TryGetValue(key, out found)) return found;
				MethodInfo other = null;
				for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n == (withArgument ? 1 : 0)) { found = m; break; }
						if (n <= 1 && other == null) other = m;
					}
				found = found ?? other;
				cache[key] = found;
				return found;
			}
		}
	}
}
