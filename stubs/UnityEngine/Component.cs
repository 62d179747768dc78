// Stands in for Unity's engine: UnityEngine.Component and UnityEngine.Behaviour.

namespace UnityEngine
{
	/// <summary>
	/// Components pass lookups to their GameObject; removal unlists them and marks them destroyed.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Removes the component from its object (Destroy(component) at frame end).</summary>
		internal override void _DestroyNow()
		{
			if (m_Destroyed) return;
			// Destroying a Transform destroys its object here; Unity refuses to destroy a
			// Transform.
			if (this is Transform) { if (m_GameObject != null) m_GameObject._DestroyNow(); return; }
			_OnRemove();
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
			m_Destroyed = true;
		}

		/// <summary>Engine callback before the component goes away (MonoBehaviour: OnDisable/OnDestroy).</summary>
		internal virtual void _OnRemove() { }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				_OnEnabledChanged();
			}
		}

		internal virtual void _OnEnabledChanged() { }
	}
}
