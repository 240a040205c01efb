// Stand-in for the Unity engine's GameObject: a named object with a Transform and components,
// active/inactive (activeSelf, activeInHierarchy), GameObject.Find, and the GetComponent family.
// A placeholder GameObject (a missing prefab, its clones and children) answers GetComponent and
// GetComponentInChildren with the component asked for, adding it blank the first time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;        // a prefab asset (Resources, AssetBundle): not in any scene, gets no messages
		internal bool m_IsPlaceholder;  // stands for a prefab/scene object whose content is unknown
		internal bool m_Live;           // last activation state the messages were sent for
		internal string m_Scene;        // scene of a root object
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_IsAsset = isAsset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Transform.m_Awoken = true;
			m_Components.Add(m_Transform);
			if (!isAsset)
				Engine.RegisterGameObject(this);
		}

		public Transform transform => m_Transform;

		public GameObject gameObject => this;

		public int layer { get; set; }

		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf)
					return false;
				Transform parent = m_Transform.m_Parent;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		/// <summary>In a loaded scene, not destroyed, active in the hierarchy: its components get messages.</summary>
		internal bool IsLive => !m_Destroyed && !m_IsAsset && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			Engine.RefreshActivation(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			if (componentType == null)
				throw new ArgumentNullException(nameof(componentType));
			if (componentType == typeof(Transform))
				return m_Transform;
			return Engine.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T t)
					return t;
			if (m_IsPlaceholder && Engine.CanCreateComponent(typeof(T)))
				return (T)(object)AddComponent(typeof(T));
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			if (m_IsPlaceholder && Engine.CanCreateComponent(type))
				return AddComponent(type);
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list, false, true, true);
			if (list.Count > 0)
				return list[0];
			if (m_IsPlaceholder)
			{
				foreach (Component c in m_Components)
					if (!c.m_Destroyed && c is T t)
						return t;
				if (Engine.CanCreateComponent(typeof(T)))
					return (T)(object)AddComponent(typeof(T));
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive, false, true);
			return list.ToArray();
		}

		// The object searched from is always included; below it, inactive objects (and their children)
		// are skipped unless includeInactive.
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly, bool isStart)
		{
			if (go.m_Destroyed)
				return;
			if (!isStart && !includeInactive && !go.m_ActiveSelf)
				return;
			foreach (Component c in go.m_Components)
			{
				if (!c.m_Destroyed && c is T t)
				{
					list.Add(t);
					if (firstOnly)
						return;
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Collect(child.m_GameObject, list, includeInactive, firstOnly, false);
				if (firstOnly && list.Count > 0)
					return;
			}
		}

		// ---- find ----

		/// <summary>An active object in the loaded scenes by name, or by path "Root/Child/...".</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			if (slash >= 0)
			{
				string rootName = path.Substring(0, slash);
				string rest = path.Substring(slash + 1);
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.m_Transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy)
						continue;
					Transform found = go.m_Transform.FindExisting(rest);
					if (found != null && found.m_GameObject.activeInHierarchy)
						return found.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == path && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
