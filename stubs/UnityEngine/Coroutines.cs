// Stand-in for the Unity engine: coroutines and what they yield (null or any value waits a frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Unity also has WaitForFixedUpdate, WaitForSecondsRealtime, WaitUntil and WaitWhile, but this
	/// stub has none of them.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Runs on the frame loop: a yielded IEnumerator runs nested, a yielded Coroutine is waited for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Coroutine }

		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal bool done;
		List<Coroutine> waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Due(bool endOfFrame)
		{
			if (done || Time.frameCount < resumeFrame) return false;
			switch (wait)
			{
				case Wait.Frame: return !endOfFrame;
				case Wait.Seconds: return !endOfFrame && Time.timeDouble >= resumeTime - 1e-5;
				case Wait.EndOfFrame: return endOfFrame;
				default: return false;
			}
		}

		internal void Advance()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is Coroutine c)
				{
					if (c.done) continue;
					wait = Wait.Coroutine;
					(c.waiters ??= new List<Coroutine>()).Add(this);
					return;
				}
				if (y is WaitForSeconds w)
				{
					wait = Wait.Seconds;
					resumeTime = Time.timeDouble + w.seconds;
					resumeFrame = Time.frameCount + 1;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					wait = Wait.EndOfFrame;
					resumeFrame = EngineHost.inFrame && !EngineHost.inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
					return;
				}
				wait = Wait.Frame;
				resumeFrame = Time.frameCount + 1;
				return;
			}
		}

		void Finish()
		{
			done = true;
			owner.running?.Remove(this);
			if (waiters == null) return;
			foreach (Coroutine w in waiters) if (!w.done) w.Advance();
		}
	}
}
