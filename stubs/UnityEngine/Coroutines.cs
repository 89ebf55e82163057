// Stand-in for the Unity engine: yield instructions and the Coroutine handle (resumed by EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public partial class YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal string MethodName;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;          // the current yield value
		internal int WaitFrame;           // Time.frameCount when it yielded
		internal float WaitUntilTime;     // for WaitForSeconds(Realtime)
		internal bool Done;
		internal readonly List<Coroutine> Waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { this.Seconds = seconds; }
	}
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	// A yield instruction that waits while keepWaiting is true (it is an IEnumerator like in the engine).
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return this.keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed partial class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !this.predicate(); } }
	}
	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return this.predicate(); } }
	}
	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until;
		public WaitForSecondsRealtime(float time) { this.waitTime = time; this.until = Time.realtimeSinceStartup + time; }
		public float waitTime { get; set; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < this.until; } }
	}

	// An operation done over one or more frames; a coroutine that yields it resumes once isDone.
	public partial class AsyncOperation : YieldInstruction
	{
		internal Func<bool> doneCheck;
		bool doneFlag;
		public bool isDone { get { return this.doneFlag || (this.doneCheck != null && this.doneCheck()); } }
		public float progress { get { return this.isDone ? 1f : this.progressValue; } }
		internal float progressValue;
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;
		internal void Complete()
		{
			if (this.doneFlag) return;
			this.doneFlag = true;
			this.completed?.Invoke(this);
		}
	}
}
