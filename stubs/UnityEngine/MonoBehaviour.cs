// Stand-in for the Unity engine: MonoBehaviour (life cycle found by reflection, coroutines, print).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal enum Life { Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnGUI }

		static readonly Dictionary<Type, MethodInfo[]> lifeCache = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Life-cycle state: Awake called, OnEnable called (and no OnDisable since), Start called or queued.
		internal bool awoken, live, started, startQueued;
		internal List<Coroutine> running;
		MethodInfo[] life;
		Action[] calls;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if ((object)m_GameObject == null || !m_GameObject.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			(running ??= new List<Coroutine>()).Add(c);
			EngineHost.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null));
		}

		internal void StopCoroutines()
		{
			if (running == null) return;
			foreach (Coroutine c in running) c.done = true;
			running.Clear();
		}

		public static void print(object message) => Debug.Log(message);

		// A method by name on the class or its bases, public or not, taking nothing or the one value.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			bool withArg = value != null;
			lock (methodCache)
			{
				if (methodCache.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Declared))
					{
						if (m.Name != name) continue;
						int n = m.GetParameters().Length;
						if (n == 0 && found == null) found = m;
						else if (n == 1 && (withArg || found == null)) { found = m; if (withArg) break; }
					}
				return methodCache[(type, name, withArg)] = found;
			}
		}

		static MethodInfo[] LifeMethods(Type type)
		{
			lock (lifeCache)
			{
				if (lifeCache.TryGetValue(type, out MethodInfo[] ms)) return ms;
				string[] names = Enum.GetNames(typeof(Life));
				ms = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++)
					for (Type t = type; t != null && t != typeof(MonoBehaviour) && ms[i] == null; t = t.BaseType)
						ms[i] = t.GetMethod(names[i], Declared, null, Type.EmptyTypes, null);
				return lifeCache[type] = ms;
			}
		}

		internal bool Has(Life l) => (life ??= LifeMethods(GetType()))[(int)l] != null;

		// Calls a life-cycle method; an exception is logged, as Unity does, and the frame goes on.
		internal void Call(Life l)
		{
			MethodInfo m = (life ??= LifeMethods(GetType()))[(int)l];
			if (m == null) return;
			try
			{
				if (l >= Life.Update && l <= Life.FixedUpdate || l == Life.OnGUI)
				{
					calls ??= new Action[life.Length];
					(calls[(int)l] ??= (Action)Delegate.CreateDelegate(typeof(Action), this, m))();
				}
				else if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e && l == Life.Start) StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		// Brings the life cycle in line with whether the object is active in the hierarchy (act) and enabled.
		internal void Refresh(bool act)
		{
			if (act && !awoken)
			{
				awoken = true;
				Call(Life.Awake);
				if (destroyed) return;
				act = m_GameObject.activeInHierarchy;
			}
			bool want = act && m_Enabled && awoken;
			if (want && !live)
			{
				live = true;
				if (!started && !startQueued) { startQueued = true; EngineHost.starts.Add(this); }
				Call(Life.OnEnable);
			}
			else if (!want && live)
			{
				live = false;
				Call(Life.OnDisable);
			}
			if (!act) StopCoroutines();
		}

		internal void Kill()
		{
			if (live) { live = false; Call(Life.OnDisable); }
			if (awoken) Call(Life.OnDestroy);
			StopCoroutines();
		}
	}
}
