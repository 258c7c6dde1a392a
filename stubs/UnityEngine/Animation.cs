// Stand-in for the Unity engine: legacy Animation, AnimationClip and AnimationCurve, plain (no skinning: a clip "plays" for its length by Time.time).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum WrapMode { Once = 1 }
	public enum QueueMode { CompleteOthers = 0 }

	/// <summary>A placeholder clip; the host gives it a length.</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal float start;
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float length => clip != null ? clip.length : 0f;
	}

	/// <summary>Clips are added by the host with AddClip; Play on a missing clip warns and returns false.</summary>
	public class Animation : Behaviour
	{
		// Instantiate copies the clip list; play state lives per instance, so a copy starts stopped.
		readonly List<KeyValuePair<string, AnimationClip>> clips = new List<KeyValuePair<string, AnimationClip>>();
		static readonly ConditionalWeakTable<Animation, Dictionary<string, AnimationState>> play = new ConditionalWeakTable<Animation, Dictionary<string, AnimationState>>();

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.RemoveAll(c => c.Key == newName);
			clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip));
			States().Remove(newName);
		}

		public AnimationClip GetClip(string name) => State(name)?.clip;
		public int GetClipCount() => States().Count;

		Dictionary<string, AnimationState> States()
		{
			var d = play.GetOrCreateValue(this);
			foreach (var c in clips)
				if (!d.ContainsKey(c.Key)) d[c.Key] = new AnimationState { clip = c.Value };
			if (clip != null && !d.ContainsKey(clip.name)) d[clip.name] = new AnimationState { clip = clip }; // the default clip is in the list
			return d;
		}

		AnimationState State(string name) => name != null && States().TryGetValue(name, out AnimationState s) ? s : null;

		bool Playing(AnimationState s) => s.enabled && Time.time <= s.start + s.length;

		AnimationState Missing(string name)
		{
			Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return null;
		}

		void Begin(AnimationState s, float at) { s.enabled = true; s.start = at; }

		public bool Play() => clip != null && Play(clip.name);

		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) { Missing(animation); return false; }
			foreach (AnimationState o in States().Values) o.enabled = false;
			Begin(s, Time.time);
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = State(name);
			return s != null && Playing(s);
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in States().Values) if (Playing(s)) return true; return false; }
		}

		/// <summary>Starts the clip if it is not playing and keeps the others; weight 0 stops it.</summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = State(animation);
			if (s == null) { Missing(animation); return; }
			if (targetWeight <= 0f) { s.enabled = false; return; }
			if (!Playing(s)) Begin(s, Time.time);
		}

		/// <summary>CompleteOthers starts the clip when the playing clips end.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
		{
			AnimationState s = State(animation);
			if (s == null) return Missing(animation);
			float at = Time.time;
			if (queue == QueueMode.CompleteOthers)
				foreach (AnimationState o in States().Values)
					if (o != s && Playing(o)) at = Math.Max(at, o.start + o.length);
			Begin(s, at);
			return s;
		}

		public void Stop() { foreach (AnimationState s in States().Values) s.enabled = false; }
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys, held flat outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}
		public AnimationCurve() : this(new Keyframe[0]) { }

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Keys;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
				if (time <= k[i].time)
				{
					float span = k[i].time - k[i - 1].time;
					return span <= 0f ? k[i].value : Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / span);
				}
			return k[k.Length - 1].value;
		}
	}
}
