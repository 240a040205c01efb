// Stand-in for the Unity engine's Component and Behaviour: a part attached to a GameObject, with the
// GetComponent family forwarded to its GameObject; Behaviour adds enabled (OnEnable/OnDisable).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;       // Awake has been sent (MonoBehaviour) / the component went live
		internal bool m_EnableSent;   // OnEnable sent and not yet OnDisable

		public Component()
		{
			// Set while AddComponent constructs the component, so a constructor can reach its object.
			m_GameObject = Engine.s_ConstructingFor;
		}

		public GameObject gameObject => m_GameObject;

		public Transform transform => m_GameObject?.transform;

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.RefreshEnabled(this);
			}
		}

		internal void SetEnabledSilently(bool value) => m_Enabled = value;
	}
}
