/*
 * Keeps rain and mist particle systems fitted to an orthographic camera's view. Start records each
 * system's original emission rate, start speed and start size. Every Update then recomputes the
 * visible world rectangle and repositions, stretches and resizes both systems from those stored
 * originals. Because the originals are kept, scaling never compounds from frame to frame.
 */
using UnityEngine;

namespace EVDALIX.Games.D0
{
	/// <summary>
	/// Simulates rain and mist in 2D worlds, following an orthographic camera.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/D0/D002/Rain Maker 2D")]
	public class D002RainFX2D : D002RainFX
	{
		/// <summary>
		/// The total width of the rain and mist as a percentage of visible width
		/// </summary>
		[Tooltip("The total width of the rain and mist as a percentage of visible width")]
		public float RainWidthMultiplier = 1.5f;

		private Bounds visibleBounds;

		private float visibleWorldWidth;

		private float cameraMultiplier = 1.0f;

		/// <summary>
		/// These values are captured once in Start, because Update overwrites startSpeed and
		/// startSize every frame.
		/// </summary>
		private float initialEmissionRain;

		private float initialStartSpeedRain;

		private float initialStartSizeRain;

		private float initialStartSpeedMist;

		private float initialStartSizeMist;

		private void TransformParticleSystem(ParticleSystem p, float initialStartSpeed, float initialStartSize)
		{
			// A missing system, usually the mist, is skipped, so its unset initial values are
			// never used.
			if (p == null)
			{
				return;
			}

			// Centres the emitter on the camera's x at the top edge of the view and keeps its own
			// depth.
			p.transform.position = new Vector3(Camera.transform.position.x, this.visibleBounds.max.y, p.transform.position.z);
			// The x scale spans the visible width times RainWidthMultiplier, divided by the
			// camera's lossy x scale.
			p.transform.localScale = new Vector3(this.visibleWorldWidth * this.RainWidthMultiplier / this.Camera.transform.lossyScale.x, 1.0f, 1.0f);
			p.startSpeed = initialStartSpeed * this.cameraMultiplier;
			p.startSize = initialStartSize * this.cameraMultiplier;
		}

		protected override void Start()
		{
			base.Start();

			this.initialEmissionRain = this.RainFallParticleSystem.emission.rate.constantMax;
			this.initialStartSpeedRain = this.RainFallParticleSystem.startSpeed;
		this.initialStartSizeRain = this.RainFallParticleSystem.startSize;

			// The mist is optional, so its originals stay zero when it is absent.
			if (this.RainMistParticleSystem != null)
			{
				this.initialStartSpeedMist = this.RainMistParticleSystem.startSpeed;
				this.initialStartSizeMist = this.RainMistParticleSystem.startSize;
			}
		}

		protected override void Update()
		{
			base.Update();

			// For example, an orthographicSize of 4 gives 1 and leaves speed and size unchanged,
			// while a size of 8 doubles both.
			this.cameraMultiplier = this.Camera.orthographicSize * 0.25f;
			// Viewport (0,0) and (1,1) map to the bottom-left and top-right world corners.
			this.visibleBounds.min = this.Camera.ViewportToWorldPoint(Vector3.zero);
			this.visibleBounds.max = this.Camera.ViewportToWorldPoint(Vector3.one);
			this.visibleWorldWidth = this.visibleBounds.size.x;

			this.TransformParticleSystem(this.RainFallParticleSystem, this.initialStartSpeedRain, this.initialStartSizeRain);
			this.TransformParticleSystem(this.RainMistParticleSystem, this.initialStartSpeedMist, this.initialStartSizeMist);
		}
		
		protected override float RainFallEmissionRate()
		{
			// For example, a recorded rate of 100 with RainIntensity 0.5 gives 50.
			return this.initialEmissionRain * this.RainIntensity;
		}

		protected override bool UseRainMistSoftParticles
		{
			get
			{
				return false;
			}
		}
	}
}
