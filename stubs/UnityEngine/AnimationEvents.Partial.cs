// Stand-in for the Unity engine: animation events. While a clip of an Animation plays (or an Animator's state whose
// controller holds a clip of that name), each AnimationEvent of the clip goes, as the engine sends it when it samples
// the clip after Update, to the MonoBehaviours of the object: the named method, with the event's parameter when it takes
// one (AnimationEvent, string, float, int or Object), in the frame whose time passes the event's time; a looping clip
// sends them on every loop; a coroutine method is started. Queued clips start once the ones before them ended.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public sealed partial class AnimationState
	{
		internal int plays;             // times Begin ran: a new play of the clip
		int sampledPlays = -1;
		float sampledTime;

		// The events passed since the last sample, in time order.
		internal List<AnimationEvent> PassedEvents()
		{
			List<AnimationEvent> passed = new List<AnimationEvent>();
			if (!this.playing || this.clip == null) { this.sampledPlays = -1; return passed; }
			float before = this.sampledPlays == this.plays ? this.sampledTime : -1f;
			this.sampledPlays = this.plays;
			WrapMode w = this.wrapMode != WrapMode.Default ? this.wrapMode : (this.clip.wrapMode != WrapMode.Default ? this.clip.wrapMode : this.owner.wrapMode);
			bool repeat = (w == WrapMode.Loop || w == WrapMode.PingPong) && this.length > 0f;
			float now = repeat ? this.time : Mathf.Min(this.time, this.length);
			if (now <= before) return passed;
			this.sampledTime = now;
			AnimationEvents.Passed(this.clip.events, this.length, repeat, before, now, passed);
			return passed;
		}
	}

	public partial class Animation
	{
		internal void SampleEvents()
		{
			this.Advance();
			foreach (AnimationState s in this.states.ToArray())
			{
				int plays = s.plays;
				foreach (AnimationEvent e in s.PassedEvents())
				{
					// A receiver that played the clip again or stopped it ends this play's events.
					if (s.plays != plays || !s.playing || this.destroyed) break;
					AnimationEvents.Send(this.gameObject, e);
				}
			}
		}
	}

	public partial class Animator
	{
		sealed class Sampled { public string state; public float start; public float time; }
		readonly Dictionary<Layer, Sampled> sampled = new Dictionary<Layer, Sampled>();

		internal void SampleEvents()
		{
			if (!this.playback || this.runtimeAnimatorController == null) return;
			foreach (Layer l in this.layers.ToArray())
			{
				AnimationClip clip = l.state == "" ? null : Array.Find(this.runtimeAnimatorController.animationClips, c => c != null && c.name == l.state);
				if (clip == null || clip.events.Length == 0) continue;
				Sampled s;
				if (!this.sampled.TryGetValue(l, out s)) this.sampled[l] = s = new Sampled();
				float before = s.state == l.state && s.start == l.start ? s.time : -1f;
				s.state = l.state; s.start = l.start;
				float length = this.LengthOf(l.state);
				bool repeat = (this.LoopingStates.Contains(l.state) || clip.wrapMode == WrapMode.Loop) && length > 0f;
				float elapsed = (Time.time - l.start) * this.speed;
				float now = repeat ? elapsed : Mathf.Min(elapsed, length);
				if (now <= before) continue;
				s.time = now;
				List<AnimationEvent> passed = new List<AnimationEvent>();
				AnimationEvents.Passed(clip.events, length, repeat, before, now, passed);
				foreach (AnimationEvent e in passed)
				{
					if (l.state != s.state || l.start != s.start || this.destroyed) break;
					AnimationEvents.Send(this.gameObject, e);
				}
			}
		}
	}

	internal static class AnimationEvents
	{
		static Sampler sampler;

		/// <summary>Makes the hidden object that samples the playing clips each frame (again after a world was destroyed).</summary>
		internal static void Ensure()
		{
			if (sampler) return;
			GameObject go = new GameObject("AnimationEvents");
			go.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(go);
			sampler = go.AddComponent<Sampler>();
		}

		sealed class Sampler : MonoBehaviour
		{
			void LateUpdate()
			{
				foreach (GameObject go in EngineLoop.AllGameObjects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
					{
						if (c is Animation a && !a.destroyed && a.enabled) a.SampleEvents();
						else if (c is Animator m && !m.destroyed && m.enabled) m.SampleEvents();
					}
				}
			}
		}

		// The events of a clip at times in (before, now]; a repeating clip's times go on by its length each loop.
		internal static void Passed(AnimationEvent[] events, float length, bool repeat, float before, float now, List<AnimationEvent> passed)
		{
			List<KeyValuePair<float, AnimationEvent>> found = new List<KeyValuePair<float, AnimationEvent>>();
			int first = repeat ? (int)Math.Floor(Math.Max(before, 0f) / length) : 0, last = repeat ? (int)Math.Floor(now / length) : 0;
			for (int loop = first; loop <= last && loop < first + 100; loop++)
			{
				foreach (AnimationEvent e in events)
				{
					float at = loop * length + e.time;
					if (at > before && at <= now) found.Add(new KeyValuePair<float, AnimationEvent>(at, e));
				}
			}
			found.Sort((x, y) => x.Key.CompareTo(y.Key));
			foreach (KeyValuePair<float, AnimationEvent> f in found) passed.Add(f.Value);
		}

		/// <summary>Calls the event's function on each MonoBehaviour of the object that has it.</summary>
		internal static void Send(GameObject go, AnimationEvent e)
		{
			if (string.IsNullOrEmpty(e.functionName)) return;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				MethodInfo m = EngineLoop.FindMethod(b.GetType(), e.functionName, -1);
				if (m == null) continue;
				any = true;
				object[] args = null;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					object arg = t == typeof(AnimationEvent) ? e : t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter
						: t == typeof(int) ? e.intParameter : t.IsEnum ? Enum.ToObject(t, e.intParameter) : (object)e.objectReferenceParameter;
					if (arg != null && !t.IsInstanceOfType(arg)) arg = null;
					args = new[] { arg };
				}
				object r = null;
				try { r = m.Invoke(b, args); }
				catch (TargetInvocationException x) { Debug.LogException(x.InnerException ?? x); }
				if (r is IEnumerator routine && !b.destroyed && go.activeInHierarchy) EngineLoop.StartCoroutine(b, routine, e.functionName);
			}
			if (!any) Debug.LogWarning("AnimationEvent '" + e.functionName + "' on " + go.name + " has no receiver!");
		}
	}
}
