// Stands in for Unity's engine: coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame; a routine may also
// wait for a Coroutine or a WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	/// <summary>A running coroutine. Advanced once a frame by the Player loop (end-of-frame waits at frame end).</summary>
	public sealed class Coroutine
	{
		internal static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		object m_Wait;
		int m_WaitFrame;
		bool m_WaitFromEnd;
		float m_WaitUntil;

		Coroutine() { }

		internal static Coroutine _Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Running.Add(c);
			c._MoveNext();
			return c;
		}

		internal void _Stop()
		{
			m_Done = true;
			s_Running.Remove(this);
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		void _MoveNext()
		{
			bool more;
			try { more = m_Routine.MoveNext(); }
			catch (Exception e) { Player._Exception(e); more = false; }
			if (m_Done) return;
			if (!more) { _Stop(); return; }
			object y = m_Routine.Current;
			m_WaitFrame = Time.frameCount;
			m_WaitFromEnd = Player.s_InEndOfFrame;
			if (y is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
			m_Wait = y;
		}

		bool _Ready(bool endOfFrame)
		{
			var w = m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame && (m_WaitFrame < Time.frameCount || !m_WaitFromEnd);
			if (endOfFrame) return false;
			if (m_WaitFrame >= Time.frameCount && !(w is Coroutine)) return false;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= m_WaitUntil - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		/// <summary>Advances every running coroutine whose wait is over (Player frame loop).</summary>
		internal static void _Tick(bool endOfFrame)
		{
			foreach (var c in s_Running.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner == null || c.m_Owner.m_Destroyed) { c._Stop(); continue; }
				if (c._Ready(endOfFrame)) c._MoveNext();
			}
		}
	}
}
