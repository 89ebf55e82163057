// Stand-in for the Unity engine: the Animator's state machine (an animator controller). A controller given as data holds
// states, each with its clip (named as the state; its events are sent by AnimationEvents), and transitions: from a
// state (or from any state) to another when all conditions on parameters hold (If/IfNot for bools and triggers, Equals,
// NotEqual, Greater, Less for numbers), a transition with an exit time only once the state has played that far
// (normalized; reached by the last frame, so its events up to there were sent). A trigger is used up by the transition it fires. Each frame, after Update, every running Animator with
// such a controller takes at most one transition (its first state on start and again after it was disabled). A state's
// behaviours (StateMachineBehaviours given as {"type":..,fields}) hear of its enter and exit.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

	[Serializable]
	public class AnimatorCondition
	{
		public string parameter;
		public AnimatorConditionMode mode = AnimatorConditionMode.If;
		public float threshold;
	}

	[Serializable]
	public class AnimatorStateTransition
	{
		public string destinationState;
		public AnimatorCondition[] conditions = new AnimatorCondition[0];
		public bool hasExitTime;
		public float exitTime = 1f;
	}

	[Serializable]
	public class AnimatorState
	{
		public string name;
		public AnimationClip motion;
		public AnimatorStateTransition[] transitions = new AnimatorStateTransition[0];
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
	}

	public partial class RuntimeAnimatorController
	{
		// The first state is the default one.
		[SerializeField] AnimatorState[] states = new AnimatorState[0];
		[SerializeField] AnimatorStateTransition[] anyStateTransitions = new AnimatorStateTransition[0];
		[SerializeField] string[] triggers = new string[0];
		bool prepared;

		internal AnimatorState[] States { get { this.Prepare(); return this.states; } }
		internal AnimatorStateTransition[] AnyStateTransitions { get { return this.anyStateTransitions; } }
		internal bool IsTrigger(string parameter) { return Array.IndexOf(this.triggers, parameter) >= 0; }
		internal AnimatorState StateNamed(string name) { return Array.Find(this.States, s => s.name == name); }

		// Each state's clip is one of the controller's clips, under the state's name.
		void Prepare()
		{
			if (this.prepared) return;
			this.prepared = true;
			List<AnimationClip> all = new List<AnimationClip>(this.animationClips);
			foreach (AnimatorState s in this.states)
			{
				if (s.motion == null) continue;
				s.motion.name = s.name;
				if (!all.Contains(s.motion)) all.Add(s.motion);
			}
			this.animationClips = all.ToArray();
		}
	}

	public partial class Animator
	{
		// The controller as the scene stores it (Instantiate copies it): the runtimeAnimatorController.
		[SerializeField] RuntimeAnimatorController m_Controller;
		bool machineRunning;

		// The parameter table: a change makes sure the state machines are stepped each frame.
		sealed class ParameterTable : Dictionary<string, object>
		{
			public new object this[string key] { get { return base[key]; } set { base[key] = value; AnimatorControllers.Ensure(); } }
		}

		static bool Holds(object value, AnimatorCondition c)
		{
			float v = value is bool b ? (b ? 1f : 0f) : value is int i ? i : value is float f ? f : 0f;
			switch (c.mode)
			{
				case AnimatorConditionMode.If: return v != 0f;
				case AnimatorConditionMode.IfNot: return v == 0f;
				case AnimatorConditionMode.Greater: return v > c.threshold;
				case AnimatorConditionMode.Less: return v < c.threshold;
				case AnimatorConditionMode.Equals: return v == c.threshold;
				case AnimatorConditionMode.NotEqual: return v != c.threshold;
			}
			return false;
		}

		bool Passes(AnimatorStateTransition t, Layer l)
		{
			// The exit time must have been reached by the last frame, whose events were sent up to it.
			float len = this.LengthOf(l.state);
			if (t.hasExitTime && len > 0f && (Time.time - Time.deltaTime - l.start) * this.speed / len < t.exitTime) return false;
			foreach (AnimatorCondition c in t.conditions)
			{
				this.parameters.TryGetValue(c.parameter ?? "", out object value);
				if (!Holds(value, c)) return false;
			}
			return true;
		}

		/// <summary>One step of the state machine of the base layer.</summary>
		internal void StepMachine()
		{
			RuntimeAnimatorController rc = this.runtimeAnimatorController;
			if (rc == null || rc.States.Length == 0) return;
			Layer l = this.layers[0];
			if (!this.machineRunning || rc.StateNamed(l.state) == null)
			{
				this.machineRunning = true;
				this.Play(rc.States[0].name, 0, 0f);
				return;
			}
			if (!this.playback) return;
			AnimatorState current = rc.StateNamed(l.state);
			foreach (AnimatorStateTransition[] list in new[] { rc.AnyStateTransitions, current.transitions })
			{
				foreach (AnimatorStateTransition t in list)
				{
					if (list == rc.AnyStateTransitions && t.destinationState == l.state) continue;
					if (!this.Passes(t, l)) continue;
					foreach (AnimatorCondition c in t.conditions)
						if (rc.IsTrigger(c.parameter)) this.parameters[c.parameter] = false;
					this.Play(t.destinationState, 0, 0f);
					return;
				}
			}
		}

		internal void StopMachine() { this.machineRunning = false; }

		// The behaviours told of a state's enter and exit: the animator's own and that state's in the controller.
		List<StateMachineBehaviour> BehavioursOf(string state)
		{
			List<StateMachineBehaviour> all = new List<StateMachineBehaviour>(this.behaviours);
			AnimatorState s = this.runtimeAnimatorController != null ? this.runtimeAnimatorController.StateNamed(state) : null;
			if (s != null) all.AddRange(s.behaviours);
			return all;
		}
	}

	internal static class AnimatorControllers
	{
		static Stepper stepper;

		internal static void Ensure()
		{
			if (stepper) return;
			GameObject go = new GameObject("AnimatorControllers");
			go.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(go);
			stepper = go.AddComponent<Stepper>();
		}

		sealed class Stepper : MonoBehaviour
		{
			readonly List<Animator> seen = new List<Animator>();

			void Update()
			{
				List<Animator> running = new List<Animator>();
				foreach (GameObject go in EngineLoop.AllGameObjects())
				{
					if (!go.activeInHierarchy) continue;
					foreach (Component c in go.components.ToArray())
						if (c is Animator m && !m.destroyed && m.enabled) { running.Add(m); m.StepMachine(); }
				}
				// An Animator that stopped running starts again from its first state.
				foreach (Animator m in this.seen) if (!running.Contains(m)) m.StopMachine();
				this.seen.Clear();
				this.seen.AddRange(running);
			}
		}
	}
}

namespace UnityEngine
{
	// A clip's events as data: {"time":0.5,"functionName":"Stop","intParameter":1,"floatParameter":0,"stringParameter":""}.
	[Newtonsoft.Json.JsonConverter(typeof(AnimationEventReader))]
	public sealed partial class AnimationEvent { }

	internal sealed class AnimationEventReader : Newtonsoft.Json.JsonConverter
	{
		public override bool CanConvert(Type t) { return t == typeof(AnimationEvent); }
		public override bool CanWrite { get { return false; } }
		public override void WriteJson(Newtonsoft.Json.JsonWriter w, object v, Newtonsoft.Json.JsonSerializer s) { throw new NotSupportedException(); }
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type t, object existing, Newtonsoft.Json.JsonSerializer s)
		{
			Newtonsoft.Json.Linq.JObject j = Newtonsoft.Json.Linq.JObject.Load(reader);
			return new AnimationEvent
			{
				time = (float?)j["time"] ?? 0f, functionName = (string)j["functionName"], intParameter = (int?)j["intParameter"] ?? 0,
				floatParameter = (float?)j["floatParameter"] ?? 0f, stringParameter = (string)j["stringParameter"]
			};
		}
	}
}
