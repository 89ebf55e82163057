// Stand-in for the Unity engine: legacy Animation, AnimationState and AnimationClip. Nothing moves; a clip "plays" for
// its length (in game time, times its speed) from Play, so isPlaying/IsPlaying/time answer like the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public partial class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
		public bool empty { get { return this.length <= 0f; } }
		public Bounds localBounds { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt) { List<AnimationEvent> l = new List<AnimationEvent>(this.events) { evt }; this.events = l.ToArray(); }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { this.SetActiveCurve(relativePath, type, propertyName, curve); }
		public void ClearCurves() { }
		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed partial class AnimationEvent
	{
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public float time { get; set; }
	}

	public sealed partial class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		internal float startTime;   // Time.time when time was 0
		float speedValue = 1f;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get { return this.playing; } set { if (value && !this.playing) this.Begin(); this.playing = value; } }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return this.clip != null ? this.clip.length : 0f; } }
		public float speed
		{
			get { return this.speedValue; }
			set { float t = this.time; this.speedValue = value; this.time = t; }
		}
		public float time
		{
			get { return this.playing ? (Time.time - this.startTime) * this.speedValue : 0f; }
			set { this.startTime = Time.time - (this.speedValue != 0f ? value / this.speedValue : 0f); }
		}
		public float normalizedTime { get { return this.length > 0f ? this.time / this.length : 1f; } set { this.time = value * this.length; } }
		internal bool Loops { get { WrapMode w = this.wrapMode != WrapMode.Default ? this.wrapMode : (this.clip != null && this.clip.wrapMode != WrapMode.Default ? this.clip.wrapMode : this.owner.wrapMode); return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }
		internal bool Running { get { return this.playing && (this.Loops || this.speedValue == 0f || (this.speedValue > 0f ? this.time < this.length : this.time > 0f)); } }
		internal void Begin() { this.playing = true; this.startTime = Time.time; if (this.speedValue < 0f) this.time = this.length; this.plays++; AnimationEvents.Ensure(); }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly Queue<string> queued = new Queue<string>();
		AnimationClip defaultClip;

		public AnimationClip clip { get { return this.defaultClip; } set { this.defaultClip = value; if (value != null && this.State(value.name) == null) this.AddClip(value, value.name); } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public Bounds localBounds { get; set; }

		// Clips for the inspector's list (a prefab's JSON may fill it: [{"name":"open","length":0.5}, ...]).
		[SerializeField] AnimationClip[] m_Animations;

		void Awake()
		{
			if (this.m_Animations != null) foreach (AnimationClip c in this.m_Animations) if (c != null && this.State(c.name) == null) this.AddClip(c, c.name);
			if (this.defaultClip != null && this.State(this.defaultClip.name) == null) this.AddClip(this.defaultClip, this.defaultClip.name);
			if (this.playAutomatically && this.defaultClip != null) this.Play();
		}

		// The inspector's clips are there before Awake too (a parent's OnEnable may play one first).
		AnimationState State(string name)
		{
			AnimationState state = this.states.Find(s => s.name == name);
			AnimationClip listed = state != null || this.m_Animations == null ? null : Array.Find(this.m_Animations, c => c != null && c.name == name);
			if (listed == null) return state;
			this.AddClip(listed, name);
			return this.states.Find(s => s.name == name);
		}

		public AnimationState this[string name] { get { return this.State(name); } }
		public bool isPlaying { get { this.Advance(); return this.states.Exists(s => s.Running); } }
		public bool IsPlaying(string name) { this.Advance(); AnimationState s = this.State(name); return s != null && s.Running; }
		public int GetClipCount() { return this.states.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = this.State(name); return s?.clip; }
		public void AddClip(AnimationClip clip, string newName) { this.AddClip(clip, newName, 0, int.MaxValue); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { this.AddClip(clip, newName, firstFrame, lastFrame, false); }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
		{
			if (clip == null) return;
			this.states.RemoveAll(s => s.name == newName);
			this.states.Add(new AnimationState { owner = this, clip = clip, name = newName });
		}
		public void RemoveClip(AnimationClip clip) { this.states.RemoveAll(s => s.clip == clip); }
		public void RemoveClip(string clipName) { this.states.RemoveAll(s => s.name == clipName); }

		public bool Play() { return this.defaultClip != null && this.Play(this.defaultClip.name); }
		public bool Play(PlayMode mode) { return this.Play(); }
		public bool Play(string animation) { return this.Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this.State(animation);
			if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in this.states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.playing = false;
			this.queued.Clear();
			s.Begin();
			return true;
		}
		public void CrossFade(string animation) { this.Play(animation); }
		public void CrossFade(string animation, float fadeLength) { this.Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { this.Play(animation, mode); }
		public void Blend(string animation) { AnimationState s = this.State(animation); if (s != null && !s.playing) s.Begin(); }
		public void Blend(string animation, float targetWeight) { this.Blend(animation); }
		public void Blend(string animation, float targetWeight, float fadeLength) { this.Blend(animation); }
		public AnimationState PlayQueued(string animation) { return this.PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return this.PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState s = this.State(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !this.isPlaying) this.Play(animation, mode);
			else this.queued.Enqueue(animation);
			return s;
		}
		public AnimationState CrossFadeQueued(string animation) { return this.PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return this.PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return this.PlayQueued(animation, queue); }
		public void Stop() { foreach (AnimationState s in this.states) s.playing = false; this.queued.Clear(); }
		public void Stop(string name) { AnimationState s = this.State(name); if (s != null) s.playing = false; }
		public void Rewind() { foreach (AnimationState s in this.states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this.State(name); if (s != null) s.time = 0f; }
		public void Sample() { }
		public void SyncLayer(int layer) { }
		public IEnumerator GetEnumerator() { return this.states.ToArray().GetEnumerator(); }

		// Starts queued clips once the ones before them ended.
		void Advance()
		{
			while (this.queued.Count > 0 && !this.states.Exists(s => s.Running))
			{
				AnimationState next = this.State(this.queued.Dequeue());
				if (next != null) next.Begin();
			}
		}
	}

	public partial class AnimationCurve
	{
		public Keyframe[] keys { get; set; }
		public AnimationCurve() { this.keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return this.keys.Length; } }
		public Keyframe this[int index] { get { return this.keys[index]; } }
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }
		public int AddKey(float time, float value) { return this.AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			List<Keyframe> l = new List<Keyframe>(this.keys) { key };
			l.Sort((a, b) => a.time.CompareTo(b.time));
			this.keys = l.ToArray();
			return l.IndexOf(key);
		}
		// Hermite interpolation between keys with their tangents.
		public float Evaluate(float time)
		{
			Keyframe[] k = this.keys;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (time > k[i + 1].time) i++;
			Keyframe a = k[i], b = k[i + 1];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f)); }
		public static AnimationCurve Constant(float timeStart, float timeEnd, float value) { return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value)); }
	}

	public partial struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}
}
