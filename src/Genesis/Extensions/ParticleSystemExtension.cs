/*
 * Extension methods that switch a particle system's emission on or off and read or write its
 * emission rate's constantMax value.
 */
using UnityEngine;

namespace Genesis.Extensions
{
	public static class ParticleSystemExtension 
	{
		public static void EnableEmission(this ParticleSystem particleSystem, bool enabled) 
		{
            // Unity module structs write through to the particle system, so setting a property on
            // this local copy takes effect.
            ParticleSystem.EmissionModule emission = particleSystem.emission;
            emission.enabled = enabled;
		}

		public static float GetEmissionRate(this ParticleSystem particleSystem) 
		{
			return particleSystem.emission.rate.constantMax;
		}

		public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
		{
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			ParticleSystem.MinMaxCurve emissionRateCurve = emission.rate;
			// MinMaxCurve is a plain struct, so the edited copy must be assigned back to rate.
			emissionRateCurve.constantMax = emissionRate;
			emission.rate = emissionRateCurve;
		}
	}
}
