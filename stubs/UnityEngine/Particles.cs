// Stand-in for the Unity engine: ParticleSystem keeps its play state and settings; it emits nothing.
using System;

namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		bool playing, paused;
		float startTime;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public float simulationSpeed { get { return this.playbackSpeed; } set { this.playbackSpeed = value; } }
		public int maxParticles { get; set; } = 1000;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		/// <summary>
		/// particleCount is worked out from emissionRate times elapsed time, capped by
		/// maxParticles, rather than counted from live particles as in Unity. At rate 10 and time
		/// 2.5 it gives 25.
		/// </summary>
		public int particleCount { get { return this.isPlaying && this.enableEmission ? Math.Min(this.maxParticles, (int)(this.emissionRate * Math.Min(this.time, this.startLifetime))) : 0; } }
		public float time
		{
			get { return this.playing ? ((this.paused ? this.pausedTime : Time.time) - this.startTime) * this.playbackSpeed : 0f; }
			set { this.startTime = Time.time - value / (this.playbackSpeed != 0f ? this.playbackSpeed : 1f); }
		}
		float pausedTime;
		public bool isPlaying { get { return this.playing && !this.paused && (this.loop || this.time < this.duration); } }
		public bool isPaused { get { return this.paused; } }
		public bool isStopped { get { return !this.playing; } }
		public bool isEmitting { get { return this.isPlaying && this.enableEmission; } }
		public int randomSeed { get; set; }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		ParticleSystem[] Family(bool withChildren) { return withChildren ? this.GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { this.Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in this.Family(withChildren)) { if (!p.playing || !p.paused) p.startTime = Time.time; p.playing = true; p.paused = false; } }
		public void Stop() { this.Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in this.Family(withChildren)) { p.playing = false; p.paused = false; } }
		/// <summary>
		/// stopBehavior is ignored, so both values act as a plain Stop. In Unity,
		/// StopEmittingAndClear also removes the live particles.
		/// </summary>
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { this.Stop(withChildren); }
		public void Pause() { this.Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in this.Family(withChildren)) if (p.playing && !p.paused) { p.paused = true; p.pausedTime = Time.time; } }
		/// <summary>
		/// Clear is empty here, whereas Unity removes all live particles.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { this.Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { this.Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { foreach (ParticleSystem p in this.Family(withChildren)) { p.playing = true; p.paused = true; p.pausedTime = Time.time; p.startTime = Time.time - t; } }
		/// <summary>
		/// Emit does nothing here, whereas Unity emits count particles at once.
		/// </summary>
		public void Emit(int count) { }
		public bool IsAlive() { return this.IsAlive(true); }
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in this.Family(withChildren)) if (p.isPlaying || (p.playing && p.time < p.duration + p.startLifetime)) return true; return false; }

		public partial struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get { return this.ps.duration; } set { this.ps.duration = value; } }
			public bool loop { get { return this.ps.loop; } set { this.ps.loop = value; } }
			public bool playOnAwake { get { return this.ps.playOnAwake; } set { this.ps.playOnAwake = value; } }
			/// <summary>
			/// Only constantMax is kept, so a curve or a min value is lost. Unity keeps the whole
			/// curve.
			/// </summary>
			public MinMaxCurve startSpeed { get { return this.ps.startSpeed; } set { this.ps.startSpeed = value.constantMax; } }
			public MinMaxCurve startSize { get { return this.ps.startSize; } set { this.ps.startSize = value.constantMax; } }
			public MinMaxCurve startLifetime { get { return this.ps.startLifetime; } set { this.ps.startLifetime = value.constantMax; } }
			public MinMaxCurve startDelay { get { return this.ps.startDelay; } set { this.ps.startDelay = value.constantMax; } }
			public MinMaxGradient startColor { get { return this.ps.startColor; } set { this.ps.startColor = value.color; } }
			public float simulationSpeed { get { return this.ps.playbackSpeed; } set { this.ps.playbackSpeed = value; } }
			public int maxParticles { get { return this.ps.maxParticles; } set { this.ps.maxParticles = value; } }
		}

		public partial struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return this.ps.enableEmission; } set { this.ps.enableEmission = value; } }
			public MinMaxCurve rate { get { return this.ps.emissionRate; } set { this.ps.emissionRate = value.constantMax; } }
			public MinMaxCurve rateOverTime { get { return this.ps.emissionRate; } set { this.ps.emissionRate = value.constantMax; } }
			public float rateMultiplier { get { return this.ps.emissionRate; } set { this.ps.emissionRate = value; } }
		}

		public partial struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constantMin = constant; this.constantMax = constant; this.mode = ParticleSystemCurveMode.Constant; }
			public MinMaxCurve(float min, float max) { this.constantMin = min; this.constantMax = max; this.mode = ParticleSystemCurveMode.TwoConstants; }
			public ParticleSystemCurveMode mode { get; set; }
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public float constant { get { return this.constantMax; } set { this.constantMin = this.constantMax = value; } }
			/// <summary>
			/// Evaluate ignores time and mode and always returns constantMax, while Unity evaluates
			/// the curve or the range.
			/// </summary>
			public float Evaluate(float time) { return this.constantMax; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public partial struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }
			public Color color { get; set; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public partial class ParticleSystemRenderer : Renderer { }
}
