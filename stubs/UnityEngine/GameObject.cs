// Stand-in for the Unity engine: GameObject (components, activity, tags and layers, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool activeSelfRaw = true;
		internal bool prefab;          // set on the root by EngineHost.MakePrefab
		internal string sceneName;     // the scene of a root object
		/// <summary>
		/// A plain field here, so any value is accepted. Unity's layer setter rejects values
		/// outside 0 to 31 with an error.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			sceneName = EngineHost.SceneForNewObjects;
			EngineHost.objects.Add(this);
			if (withTransform) { m_Transform = Transform.Create(); Attach(m_Transform); }
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfRaw;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.activeSelfRaw) return false;
				return true;
			}
		}
		internal GameObject Root
		{
			get { Transform t = m_Transform; while ((object)t.m_Parent != null) t = t.m_Parent; return t.m_GameObject; }
		}
		internal bool IsPrefab => Root.prefab;

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value) return;
			activeSelfRaw = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
			// Only the first type of each RequireComponent is added here; Unity adds every type,
			// up to three, that the attribute names.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) EngineHost.Refresh(mb);
			return c;
		}

		// AddComponent<RectTransform>() swaps the plain Transform for the new kind, keeping place and hierarchy.
		Component ReplaceTransform(Type type)
		{
			Transform old = m_Transform;
			if (type.IsInstanceOfType(old)) return old;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_GameObject = this;
			t.m_LocalPosition = old.m_LocalPosition; t.m_LocalRotation = old.m_LocalRotation; t.m_LocalScale = old.m_LocalScale;
			t.m_Parent = old.m_Parent;
			if ((object)old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = t;
			t.children.AddRange(old.children);
			foreach (Transform c in t.children) c.m_Parent = t;
			old.children.Clear();
			components[components.IndexOf(old)] = t;
			m_Transform = t;
			old.destroyed = true;
			return t;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(typeof(T), includeInactive, list, true);
			return list.Count > 0 ? list[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(typeof(T), includeInactive, list, false);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(typeof(T));
				if ((object)c != null) return (T)(object)c;
			}
			return default;
		}

		// Depth first, this object first; inactive objects only when asked.
		bool Collect<T>(Type type, bool includeInactive, List<T> list, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return false;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) { list.Add((T)(object)c); if (first) return true; }
			foreach (Transform child in m_Transform.children)
				if (child.m_GameObject.Collect(type, includeInactive, list, first) && first) return true;
			return false;
		}

		// Calls the method on every MonoBehaviour of this object, public or not, with or without the value.
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { value }, null); }
					catch (Exception e) { Debug.LogException(e); }
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			string last = parts[parts.Length - 1];
			foreach (GameObject go in EngineHost.objects)
				if (!go.destroyed && go.name == last && PathMatches(go.m_Transform, parts, rooted) && go.activeInHierarchy && !go.IsPrefab) return go;
			return null;
		}

		static bool PathMatches(Transform t, string[] parts, bool rooted)
		{
			int first = rooted ? 1 : 0;
			for (int i = parts.Length - 2; i >= first; i--)
			{
				t = t.m_Parent;
				if ((object)t == null || t.m_GameObject.name != parts[i]) return false;
			}
			return !rooted || (object)t.m_Parent == null;
		}

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// A tag that is not defined simply matches nothing in this stub and gives null (or an
		/// empty array below), unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy && !go.IsPrefab) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy && !go.IsPrefab) list.Add(go);
			return list.ToArray();
		}
	}
}
