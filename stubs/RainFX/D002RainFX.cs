// Stand-in for the rain-effect plug-in base class the D002 machine derives from (rain fall and mist particle
// systems whose emission follows RainIntensity); plain: the particles only keep their state.
using UnityEngine;

public class D002RainFX : MonoBehaviour
{
	[Tooltip("Camera the rain follows; the main camera when left empty")]
	public Camera Camera;

	[Tooltip("Intensity of the rain, 0 (none) to 1 (full)")]
	[Range(0.0f, 1.0f)]
	public float RainIntensity;

	public ParticleSystem RainFallParticleSystem;

	public ParticleSystem RainMistParticleSystem;

	[Tooltip("Intensity above which the mist shows")]
	[Range(0.0f, 1.0f)]
	public float RainMistThreshold = 0.5f;

	float lastRainIntensity = -1.0f;

	protected virtual void Start()
	{
		if (this.Camera == null) this.Camera = Camera.main;
		if (this.Camera == null) this.Camera = this.gameObject.AddComponent<Camera>();
		if (this.RainFallParticleSystem != null)
		{
			ParticleSystem.EmissionModule e = this.RainFallParticleSystem.emission;
			e.enabled = false;
		}
		if (this.RainMistParticleSystem != null)
		{
			ParticleSystem.EmissionModule e = this.RainMistParticleSystem.emission;
			e.enabled = false;
		}
	}

	protected virtual void Update()
	{
		if (this.RainIntensity == this.lastRainIntensity) return;
		this.lastRainIntensity = this.RainIntensity;
		if (this.RainFallParticleSystem != null)
		{
			ParticleSystem.EmissionModule e = this.RainFallParticleSystem.emission;
			e.enabled = this.RainIntensity > 0.0f;
			e.rateOverTime = this.RainFallEmissionRate();
			if (e.enabled && !this.RainFallParticleSystem.isPlaying) this.RainFallParticleSystem.Play();
			if (!e.enabled) this.RainFallParticleSystem.Stop();
		}
		if (this.RainMistParticleSystem != null)
		{
			ParticleSystem.EmissionModule e = this.RainMistParticleSystem.emission;
			e.enabled = this.RainIntensity >= this.RainMistThreshold;
			e.rateOverTime = this.MistEmissionRate();
			if (e.enabled && !this.RainMistParticleSystem.isPlaying) this.RainMistParticleSystem.Play();
			if (!e.enabled) this.RainMistParticleSystem.Stop();
		}
	}

	/// <summary>Rain particles per second at the current intensity.</summary>
	protected virtual float RainFallEmissionRate()
	{
		return this.RainFallParticleSystem.maxParticles / this.RainFallParticleSystem.startLifetime * this.RainIntensity;
	}

	protected virtual float MistEmissionRate()
	{
		return this.RainMistParticleSystem.maxParticles / this.RainMistParticleSystem.startLifetime * this.RainIntensity;
	}

	protected virtual bool UseRainMistSoftParticles
	{
		get { return true; }
	}
}
