// Stand-in for the Unity engine: UnityEngine.Object (identity, Unity's null, Destroy, Instantiate, FindObjectOfType).
using System;
#pragma warning disable SYSLIB0050 // IsSerializable / IsNotSerialized read [Serializable] / [NonSerialized] as Unity does
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { DontSave = 52, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int lastId;
		// Objects that are neither GameObjects nor components (materials, textures...), for Resources.FindObjectsOfTypeAll.
		internal static ConditionalWeakTable<Object, object> assets = new ConditionalWeakTable<Object, object>();

		int id = ++lastId;
		string m_Name = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		// The game's own objects start with their serialized fields filled, as Unity's serializer gives them.
		public Object()
		{
			if (!(this is GameObject) && !(this is Component)) assets.AddOrUpdate(this, null);
			Copier.InitSerialized(this);
		}

		// A component's name is its GameObject's.
		internal virtual Object NameOwner => this;
		public string name { get => NameOwner.m_Name; set => NameOwner.m_Name = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => id;

		// At the end of the frame (or before the next one when no frame runs), or t seconds later.
		public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) EngineHost.QueueDestroy(obj, t); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub; Unity refuses to destroy a persistent
		/// asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!Dead(obj)) EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// On a child this marks the whole root; Unity only warns that DontDestroyOnLoad works
			// for root GameObjects.
			if (!Dead(go)) go.transform.root.gameObject.sceneName = EngineHost.DontDestroyScene;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, (position, rotation));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, (position, rotation));

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) { foreach (Object o in EngineHost.SceneObjects(type, false)) return o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object => ToArray<T>(EngineHost.SceneObjects(typeof(T), false));
		// As in Unity, the array's element type is the type asked for, so `as Stats[]` works on it.
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = ToArray<Object>(EngineHost.SceneObjects(type, false));
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}

		internal static T[] ToArray<T>(IEnumerable<Object> objects)
		{
			List<T> list = new List<T>();
			foreach (Object o in objects) list.Add((T)(object)o);
			return list.ToArray();
		}

		// Instantiate: a copy of the GameObject tree (components in order, serialized field values, references
		// inside the tree pointing at the copies); Awake/OnEnable run at once for an active copy.
		static Object Clone(Object original, Transform parent, bool pose, (Vector3 p, Quaternion r)? at)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)go == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.id = ++lastId;
				new Copier(new Dictionary<Object, Object>()).CopyFields(original, o);
				assets.AddOrUpdate(o, null);
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(go, map);
			Copier copier = new Copier(map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component) copier.CopyFields(kv.Key, kv.Value);
			copy.name = go.name + "(Clone)";
			Transform t = copy.transform, src = go.transform;
			if (parent != null) t.Attach(parent);
			if (at.HasValue) { t.position = at.Value.p; t.rotation = at.Value.r; }
			else if (parent == null) { t.position = src.position; t.rotation = src.rotation; }
			EngineHost.Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(go.name, false);
			c.layer = go.layer; c.tag = go.tag; c.activeSelfRaw = go.activeSelfRaw;
			map[go] = c;
			foreach (Component comp in go.components)
			{
				Component cc = (Component)Activator.CreateInstance(comp.GetType(), true);
				if (comp is Transform ot)
				{
					Transform nt = (Transform)cc;
					nt.m_LocalPosition = ot.m_LocalPosition; nt.m_LocalRotation = ot.m_LocalRotation; nt.m_LocalScale = ot.m_LocalScale;
					c.m_Transform = nt;
				}
				if (comp is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
				c.Attach(cc);
				map[comp] = cc;
			}
			foreach (Transform child in go.transform.children)
				CopyTree(child.gameObject, map).transform.Attach(c.transform);
			return c;
		}

		// Copies field values the way Unity serializes them: for the game's classes the public or [SerializeField]
		// fields of serializable types; for the engine stand-in's own classes every field.
		internal sealed class Copier
		{
			static readonly Assembly engine = typeof(Object).Assembly;
			static readonly object Skip = new object();
			static readonly Type[] own = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
			static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
			readonly Dictionary<Object, Object> map;
			readonly Dictionary<object, object> done = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

			public Copier(Dictionary<Object, Object> map) { this.map = map; }

			static FieldInfo[] Fields(Type type)
			{
				lock (fieldCache)
				{
					if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
					List<FieldInfo> list = new List<FieldInfo>();
					for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					{
						if (Array.IndexOf(own, t) >= 0) continue;
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (t.Assembly == engine || Serialized(f)) list.Add(f);
					}
					return fieldCache[type] = list.ToArray();
				}
			}

			static bool Serialized(FieldInfo f) =>
				!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType, true);

			static bool SerializableType(Type t, bool allowCollection)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
				if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && SerializableType(t.GetGenericArguments()[0], false);
				if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsSealed) return false;
				if (t.Assembly == engine) return true;
				return t.Assembly != typeof(object).Assembly && !t.IsGenericType && t.IsSerializable;
			}

			// As Unity's serializer does for a new object: null serialized strings, arrays, lists and
			// [Serializable] classes of the game's own types become empty ones (7 levels deep at most).
			internal static void InitSerialized(object o, int depth = 0)
			{
				// Goes no deeper than depth 7 here; Unity's serializer allows 10 levels of
				// nesting.
				if (o.GetType().Assembly == engine || depth > 7) return;
				foreach (FieldInfo f in Fields(o.GetType()))
				{
					Type t = f.FieldType;
					if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t)) continue;
					object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
						: t.IsGenericType ? Activator.CreateInstance(t)
						: t.IsClass && t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
					if (v == null) continue;
					if (t.IsClass && !t.IsArray && !t.IsGenericType && t != typeof(string)) InitSerialized(v, depth + 1);
					f.SetValue(o, v);
				}
			}

			public void CopyFields(object from, object to)
			{
				bool engineType = from.GetType().Assembly == engine;
				foreach (FieldInfo f in Fields(from.GetType()))
				{
					object v = Copy(f.GetValue(from), engineType);
					if (v != Skip) f.SetValue(to, v);
				}
			}

			object Copy(object v, bool engineOwner)
			{
				if (v == null) return null;
				if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
				Type t = v.GetType();
				if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
				if (t.IsValueType && (t.Assembly == engine || t.Assembly == typeof(object).Assembly)) return v;
				// Shared references and cycles among plain classes stay shared in the copy.
				// Unity's serializer stores such objects inline by value, so each field gets its
				// own copy.
				if (done.TryGetValue(v, out object d)) return d;
				if (v is Array a)
				{
					if (a.Rank != 1) return engineOwner ? a.Clone() : Skip;
					Array na = Array.CreateInstance(t.GetElementType(), a.Length);
					done[v] = na;
					for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), engineOwner); na.SetValue(e == Skip ? null : e, i); }
					return na;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					IList nl = (IList)Activator.CreateInstance(t);
					done[v] = nl;
					foreach (object e in (IList)v) { object ce = Copy(e, engineOwner); nl.Add(ce == Skip ? null : ce); }
					return nl;
				}
				if (t.Assembly == typeof(object).Assembly || !(t.Assembly == engine || SerializableType(t, false))) return Skip;
				object n = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				if (!t.IsValueType) done[v] = n;
				foreach (FieldInfo f in Fields(t))
				{
					object fv = Copy(f.GetValue(v), t.Assembly == engine);
					if (fv != Skip) f.SetValue(n, fv);
				}
				return n;
			}
		}
	}
}
