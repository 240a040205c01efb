// Stand-in for the Unity engine's Object: the base of every engine object, with a name, an instance
// id, Destroy (a destroyed object compares equal to null), DontDestroyOnLoad, FindObjectOfType and
// Instantiate (a copy of the object tree and its components' serialized fields).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceId;

		internal int m_InstanceId;
		internal bool m_Destroyed;
		string m_Name = string.Empty;

		public Object()
		{
			m_InstanceId = ++s_NextInstanceId;
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value ?? string.Empty; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => m_InstanceId;

		public override string ToString() => name + " (" + GetType().FullName + ")";

		// A destroyed object equals null, as in Unity.
		public override bool Equals(object other)
		{
			if (other == null)
				return m_Destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() => m_InstanceId;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.m_Destroyed;

		// ---- Destroy ----

		/// <summary>Destroys the object at the end of the current frame phase (at once outside a frame).</summary>
		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			Engine.DestroyNow(obj);
		}

		public static void DestroyObject(Object obj) => Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null)
				return;
			// Applies to the root of the object's hierarchy, which is what survives a scene load.
			Transform root = go.transform.root;
			root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
		}

		// ---- Find ----

		/// <summary>First live (active) object of the type in the loaded scenes, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindLiveObjects(type))
				return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in Engine.FindLiveObjects(type))
				list.Add(o);
			return list.ToArray();
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, false, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, null, null);

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceId = ++s_NextInstanceId;
			return copy;
		}
	}
}
