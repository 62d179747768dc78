// Stands in for UnityEngine.Animator (Mecanim). No clips ship, so each state is a blank clip one
// second long: the Animator keeps the state that was played, its parameters and speed, and the
// state's normalized time runs with Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What the current state of a layer is.</summary>
	public struct AnimatorStateInfo
	{
		internal int m_nameHash;
		internal float m_normalizedTime;
		internal float m_speed;

		public bool IsName(string name) { return Animator.StringToHash(name) == m_nameHash; }
		public int shortNameHash { get { return m_nameHash; } }
		public int fullPathHash { get { return m_nameHash; } }
		/// <summary>Time in the state in loops of its clip (1 = one play through).</summary>
		public float normalizedTime { get { return m_normalizedTime; } }
		/// <summary>Length of the state's clip in seconds.</summary>
		public float length { get { return Animator.ClipLength; } }
		public float speed { get { return m_speed; } }
	}

	/// <summary>Animation state machine component.</summary>
	public class Animator : Behaviour
	{
		/// <summary>Length in seconds of every (blank) clip.</summary>
		internal const float ClipLength = 1f;

		/// <summary>Per layer: state hash, Time.time it started, normalized time it started at.</summary>
		private Dictionary<int, int> m_stateHash = new Dictionary<int, int>();
		private Dictionary<int, float> m_stateStartTime = new Dictionary<int, float>();
		private Dictionary<int, float> m_stateStartNormTime = new Dictionary<int, float>();
		private Dictionary<int, object> m_parameters = new Dictionary<int, object>();
		private float m_speed = 1f;

		public float speed
		{
			get { return m_speed; }
			set { _Rebase(); m_speed = value; }
		}

		public static int StringToHash(string name)
		{
			// FNV-1a: stable across runs
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }

		/// <summary>Switches the layer (-1: the first) to the state. A normalizedTime of -infinity
		/// restarts it unless it is already playing, as in Unity.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0;
			_Own();
			int current;
			bool same = m_stateHash.TryGetValue(layer, out current) && current == stateNameHash;
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (same) return;
				normalizedTime = 0f;
			}
			m_stateHash[layer] = stateNameHash;
			m_stateStartTime[layer] = Time.time;
			m_stateStartNormTime[layer] = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			int hash;
			if (m_stateHash.TryGetValue(layerIndex, out hash))
			{
				info.m_nameHash = hash;
				info.m_normalizedTime = m_stateStartNormTime[layerIndex]
					+ (Time.time - m_stateStartTime[layerIndex]) * m_speed / ClipLength;
			}
			info.m_speed = m_speed;
			return info;
		}

		public void SetTrigger(string name) { _Own(); m_parameters[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { _Own(); m_parameters[StringToHash(name)] = false; }
		public void SetBool(string name, bool value) { _Own(); m_parameters[StringToHash(name)] = value; }
		public bool GetBool(string name) { object v; return m_parameters.TryGetValue(StringToHash(name), out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { _Own(); m_parameters[StringToHash(name)] = value; }
		public int GetInteger(string name) { object v; return m_parameters.TryGetValue(StringToHash(name), out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { _Own(); m_parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { object v; return m_parameters.TryGetValue(StringToHash(name), out v) && v is float ? (float)v : 0f; }

		/// <summary>Tables are copied before each change, so a copy made by Instantiate (which shares
		/// them) and its original never see each other's changes.</summary>
		private void _Own()
		{
			m_stateHash = new Dictionary<int, int>(m_stateHash);
			m_stateStartTime = new Dictionary<int, float>(m_stateStartTime);
			m_stateStartNormTime = new Dictionary<int, float>(m_stateStartNormTime);
			m_parameters = new Dictionary<int, object>(m_parameters);
		}

		/// <summary>Keeps each state's normalized time continuous when the speed changes.</summary>
		private void _Rebase()
		{
			_Own();
			foreach (int layer in new List<int>(m_stateHash.Keys))
			{
				m_stateStartNormTime[layer] += (Time.time - m_stateStartTime[layer]) * m_speed / ClipLength;
				m_stateStartTime[layer] = Time.time;
			}
		}
	}
}
