// Stand-in for the Unity engine: Component and Behaviour (enabled drives OnEnable / OnDisable).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		internal override Object NameOwner => (object)m_GameObject != null ? m_GameObject : this;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.m_Transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

		/// <summary>
		/// Unity also offers SendMessage with a name alone, SendMessageUpwards and
		/// BroadcastMessage, but only these two overloads are here.
		/// </summary>
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
	}

	/// <summary>
	/// No isActiveAndEnabled here, unlike Unity's Behaviour.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) EngineHost.Refresh(mb);
			}
		}
	}
}
