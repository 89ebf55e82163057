// Stand-in for the Unity engine: Animator (Mecanim) with states by name and parameters. Nothing moves; a state "plays"
// for its length (its StateLengths entry, from the controller's clip of that name, else 0) in game time from Play/CrossFade.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public partial class RuntimeAnimatorController : Object
	{
		[SerializeField] AnimationClip[] clips = new AnimationClip[0];
		public AnimationClip[] animationClips { get { return this.clips; } set { this.clips = value ?? new AnimationClip[0]; } }
	}
	public partial class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name] { get { return Array.Find(this.animationClips, c => c.name == name); } set { } }
	}

	public partial struct AnimatorStateInfo
	{
		internal string stateName, layerName, tagName;
		internal float len, norm, spd;
		internal bool looping;
		public bool IsName(string name) { return name == this.stateName || name == this.layerName + "." + this.stateName; }
		public bool IsTag(string tag) { return tag == this.tagName; }
		public int fullPathHash { get { return Animator.StringToHash(this.layerName + "." + this.stateName); } }
		public int nameHash { get { return this.fullPathHash; } }
		public int shortNameHash { get { return Animator.StringToHash(this.stateName); } }
		public int tagHash { get { return Animator.StringToHash(this.tagName ?? ""); } }
		public float normalizedTime { get { return this.norm; } }
		public float length { get { return this.len; } }
		public float speed { get { return this.spd; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return this.looping; } }
	}

	public partial struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public abstract partial class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public partial class Animator : Behaviour
	{
		sealed class Layer { public string name; public string state = ""; public float start; public float weight = 1f; }

		readonly List<Layer> layers = new List<Layer> { new Layer { name = "Base Layer" } };
		readonly ParameterTable parameters = new ParameterTable();
		readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		bool playback = true;

		// Length in seconds of each state by name, and the states that loop (a prefab's JSON fills them); a state not
		// listed takes the length of the controller's clip of that name, else 0.
		[SerializeField] Dictionary<string, float> StateLengths = new Dictionary<string, float>();
		[SerializeField] List<string> LoopingStates = new List<string>();
		// The controller's layer names by index, where a prefab names its layers (GetLayerIndex finds them).
		[SerializeField] List<string> LayerNames = new List<string>();

		public RuntimeAnimatorController runtimeAnimatorController { get { return this.m_Controller; } set { this.m_Controller = value; } }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool keepAnimatorControllerStateOnDisable { get; set; }
		public bool isInitialized { get { return this.gameObject != null && this.gameObject.activeInHierarchy; } }
		public bool hasBoundPlayables { get { return false; } }
		public int layerCount { get { return this.layers.Count; } }
		public Avatar avatar { get; set; }

		public static int StringToHash(string name)
		{
			unchecked { uint h = 2166136261; foreach (char c in name ?? "") h = (h ^ c) * 16777619; return (int)h; }
		}

		Layer LayerAt(int layer) { while (this.layers.Count <= Math.Max(0, layer)) this.layers.Add(new Layer { name = "Layer " + this.layers.Count }); return this.layers[Math.Max(0, layer)]; }
		float LengthOf(string state)
		{
			if (this.StateLengths.TryGetValue(state, out float l)) return l;
			AnimationClip c = this.runtimeAnimatorController != null ? Array.Find(this.runtimeAnimatorController.animationClips, x => x != null && x.name == state) : null;
			return c != null ? c.length : 0f;
		}
		AnimatorStateInfo Info(Layer l)
		{
			float len = this.LengthOf(l.state);
			float elapsed = (Time.time - l.start) * this.speed;
			return new AnimatorStateInfo { stateName = l.state, layerName = l.name, len = len, spd = this.speed, looping = this.LoopingStates.Contains(l.state), norm = len > 0f ? elapsed / len : 1f };
		}

		public void Play(string stateName) { this.Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { this.Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Layer l = this.LayerAt(layer);
			string dot = stateName != null && stateName.StartsWith(l.name + ".", StringComparison.Ordinal) ? stateName.Substring(l.name.Length + 1) : stateName;
			if (l.state != dot && l.state != "") foreach (StateMachineBehaviour b in this.BehavioursOf(l.state)) b.OnStateExit(this, this.Info(l), Math.Max(0, layer));
			bool restart = l.state != dot || !float.IsNegativeInfinity(normalizedTime);
			l.state = dot;
			if (restart) l.start = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * this.LengthOf(dot) / (this.speed != 0f ? this.speed : 1f));
			this.playback = true;
			AnimationEvents.Ensure();
			if (this.runtimeAnimatorController != null) ActiveCurves.Ensure();
			foreach (StateMachineBehaviour b in this.BehavioursOf(dot)) b.OnStateEnter(this, this.Info(l), Math.Max(0, layer));
		}
		public void Play(int stateNameHash) { this.Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { this.Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string name = null;
			foreach (string s in this.StateLengths.Keys) if (StringToHash(s) == stateNameHash) name = s;
			if (this.runtimeAnimatorController != null) foreach (AnimationClip c in this.runtimeAnimatorController.animationClips) if (c != null && StringToHash(c.name) == stateNameHash) name = c.name;
			this.Play(name ?? stateNameHash.ToString(), layer, normalizedTime);
		}
		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { this.Play(stateName, layer); }
		public void CrossFade(string stateName, float transitionDuration) { this.Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { this.Play(stateName, layer); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { this.Play(stateName, layer, normalizedTime); }
		public void CrossFade(int stateNameHash, float transitionDuration) { this.Play(stateNameHash); }
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) { this.Play(stateName); }
		public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { this.Play(stateName, layer); }
		public void StopPlayback() { this.playback = false; }
		public void StartPlayback() { this.playback = true; }
		public void Rebind() { foreach (Layer l in this.layers) { l.state = ""; l.start = Time.time; } }
		public void Update(float deltaTime) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return this.Info(this.LayerAt(layerIndex)); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			Layer l = this.LayerAt(layerIndex);
			AnimationClip c = this.runtimeAnimatorController != null ? Array.Find(this.runtimeAnimatorController.animationClips, x => x != null && x.name == l.state) : null;
			return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = c, weight = 1f } };
		}
		public int GetLayerIndex(string layerName) { int i = this.LayerNames.IndexOf(layerName); return i >= 0 ? i : this.layers.FindIndex(l => l.name == layerName); }
		public string GetLayerName(int layerIndex) { return this.LayerAt(layerIndex).name; }
		public float GetLayerWeight(int layerIndex) { return this.LayerAt(layerIndex).weight; }
		public void SetLayerWeight(int layerIndex, float weight) { this.LayerAt(layerIndex).weight = weight; }
		public bool HasState(int layerIndex, int stateID) { return true; }

		#region Parameters
		T Get<T>(string name) { return this.parameters.TryGetValue(name, out object v) && v is T t ? t : default(T); }
		string NameOf(int id) { foreach (string k in this.parameters.Keys) if (StringToHash(k) == id) return k; return "#" + id; }
		public void SetBool(string name, bool value) { this.parameters[name] = value; }
		public void SetBool(int id, bool value) { this.parameters[this.NameOf(id)] = value; }
		public bool GetBool(string name) { return this.Get<bool>(name); }
		public bool GetBool(int id) { return this.Get<bool>(this.NameOf(id)); }
		public void SetFloat(string name, float value) { this.parameters[name] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { this.parameters[name] = value; }
		public void SetFloat(int id, float value) { this.parameters[this.NameOf(id)] = value; }
		public float GetFloat(string name) { return this.Get<float>(name); }
		public float GetFloat(int id) { return this.Get<float>(this.NameOf(id)); }
		public void SetInteger(string name, int value) { this.parameters[name] = value; }
		public void SetInteger(int id, int value) { this.parameters[this.NameOf(id)] = value; }
		public int GetInteger(string name) { return this.Get<int>(name); }
		public int GetInteger(int id) { return this.Get<int>(this.NameOf(id)); }
		public void SetTrigger(string name) { this.parameters[name] = true; }
		public void SetTrigger(int id) { this.parameters[this.NameOf(id)] = true; }
		public void ResetTrigger(string name) { this.parameters[name] = false; }
		public void ResetTrigger(int id) { this.parameters[this.NameOf(id)] = false; }
		public bool IsParameterControlledByCurve(string name) { return false; }
		#endregion

		// The state machine behaviours of the controller; one of a type is made when first asked for.
		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (StateMachineBehaviour b in this.behaviours) if (b is T t) return t;
			T made = ScriptableObject.CreateInstance<T>();
			this.behaviours.Add(made);
			return made;
		}
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour { this.GetBehaviour<T>(); return this.behaviours.FindAll(b => b is T).ConvertAll(b => (T)b).ToArray(); }
	}

	public partial class Avatar : Object { public bool isValid { get { return true; } } public bool isHuman { get { return false; } } }
}
