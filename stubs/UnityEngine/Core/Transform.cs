// Stand-in for the Unity engine's Transform: the hierarchy (parent, children, Find/FindChild,
// GetChild, DetachChildren) and local/world position, rotation and scale (lossyScale is the product
// of the scales, enough for the uniform scales the game uses).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores only local position, rotation and scale and derives every world value on each read by
	/// walking up the parent chain, so a parent's change shows in its children at once. SetParent
	/// keeps the parent's child list in step, refuses a move that would form a loop, and then
	/// refreshes the object's activation.
	/// </summary>
	public class Transform : Component, System.Collections.IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == this || m_Parent == parent)
				return;
			for (Transform t = parent; t != null; t = t.m_Parent)
				if (t == this)
					return; // would make a loop
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;

			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);

			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.RefreshActivation(m_GameObject);
		}

		public int childCount => m_Children.Count;

		public Transform GetChild(int index) => m_Children[index];

		/// <summary>Iterating a Transform gives its direct children.</summary>
		public System.Collections.IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		/// <summary>The child (or "a/b" descendant) of that name; a placeholder makes a missing one.</summary>
		public Transform Find(string name)
		{
			Transform found = FindExisting(name);
			// Unlike Unity, whose Find gives null for a missing child, a placeholder object here
			// builds each missing part of the path as a new placeholder child, so the call never
			// gives null for a non-empty name.
			if (found == null && m_GameObject.m_IsPlaceholder && !string.IsNullOrEmpty(name))
				found = MakePlaceholderPath(name);
			return found;
		}

		public Transform FindChild(string name) => Find(name);

		internal Transform FindExisting(string path)
		{
			if (path == null)
				return null;
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in t.m_Children)
				{
					if (!child.m_Destroyed && child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		Transform MakePlaceholderPath(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = t.FindExisting(part);
				if (next == null)
				{
					GameObject child = new GameObject(part, t.m_GameObject.m_IsAsset);
					child.m_IsPlaceholder = true;
					child.transform.SetParent(t, false);
					next = child.transform;
				}
				t = next;
			}
			return t;
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_Children.ToArray())
				child.SetParent(null, true);
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (m_Parent == null)
					return m_LocalScale;
				return Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;

		Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public void LookAt(Transform target)
		{
			if (target == null)
				return;
			Vector3 dir = target.position - position;
			if (dir.sqrMagnitude < 1e-12f)
				return;
			rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		/// <summary>Rotates by Euler angles in degrees about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;
	}
}
