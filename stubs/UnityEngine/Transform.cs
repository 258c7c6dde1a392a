// Stand-in for the Unity engine: Transform (hierarchy; world values from the local ones through the parent chain).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		protected Transform() { }
		internal static Transform Create() => new Transform();

		static Vector3 Divide(Vector3 v, Vector3 s) =>
			new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		// Unity normalizes what is set; the game passes new Quaternion(0, 0, 0, 0) for "no rotation".
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = Quaternion.Normalize(value); }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = (object)m_Parent == null ? Quaternion.Normalize(value) : Quaternion.Inverse(m_Parent.rotation) * Quaternion.Normalize(value);
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies the local scales down the chain and ignores rotation, so under a rotated
		/// parent with non-uniform scale it can differ from Unity's lossyScale, which comes from
		/// the full world matrix.
		/// </summary>
		internal Vector3 LossyScale => (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.LossyScale, m_LocalScale);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == m_Parent) return;
			for (Transform t = parent; (object)t != null; t = t.m_Parent) if (t == this) return;
			Vector3 p = position, s = LossyScale;
			Quaternion r = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = p; rotation = r;
				m_LocalScale = (object)parent == null ? s : Divide(s, parent.LossyScale);
			}
			EngineHost.Refresh(m_GameObject);
		}

		// Re-parents without keeping the world pose and without life cycle (Instantiate's copy and SetParent use it).
		internal void Attach(Transform parent)
		{
			if ((object)m_Parent != null) { m_GameObject.sceneName = root.m_GameObject.sceneName; m_Parent.children.Remove(this); }
			m_Parent = parent;
			if ((object)parent != null) parent.children.Add(this);
		}

		// By name among the children, or by a path "a/b" down the hierarchy; inactive children too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children) if (c.m_GameObject.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; (object)t != null; t = t.m_Parent) p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}
		public Vector3 TransformVector(Vector3 v)
		{
			for (Transform t = this; (object)t != null; t = t.m_Parent) v = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, v);
			return v;
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public void Rotate(Vector3 eulers) => m_LocalRotation = Quaternion.Normalize(m_LocalRotation * Quaternion.Euler(eulers));
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Rotate(Vector3 axis, float angle) => m_LocalRotation = Quaternion.Normalize(m_LocalRotation * Quaternion.AngleAxis(angle, axis));

		public void Translate(Vector3 translation) => position += TransformDirection(translation);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
	}
}
