// Stands in for Unity's coroutines: YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Only isDone and progress exist here, and progress jumps from 0 to 1 when done; Unity's
	/// AsyncOperation reports partial progress while loading and also has allowSceneActivation and
	/// a completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal bool done;
		List<IEnumerator> stack = new List<IEnumerator>();
		object wait;
		double until;
		int lastFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.root = routine;
			c.stack.Add(routine);
			Host.coroutines.Add(c);
			c.Advance();
			return c;
		}

		bool Ready()
		{
			if (wait is WaitForSeconds) return Host.time >= until - 1e-5;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return true;
		}

		// Runs one step: until the next yield that waits; nested enumerators run inside.
		void Advance()
		{
			lastFrame = Host.frame;
			while (!done)
			{
				IEnumerator top = stack[stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Host.Report(e); done = true; return; }
				if (!more)
				{
					stack.RemoveAt(stack.Count - 1);
					if (stack.Count == 0) done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { stack.Add((IEnumerator)cur); continue; }
				wait = cur;
				if (cur is WaitForSeconds) until = Host.time + ((WaitForSeconds)cur).seconds;
				return;
			}
		}

		internal static void StepAll()
		{
			foreach (Coroutine c in Host.coroutines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || !c.owner.go.activeInHierarchy)) c.done = true;
				if (!c.done && c.lastFrame < Host.frame && c.Ready()) c.Advance();
			}
			Host.coroutines.RemoveAll(delegate(Coroutine c) { return c.done; });
		}
	}
}
