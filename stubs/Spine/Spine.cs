// Stand-in for the Spine runtime (Esoteric Software) and spine-unity: Spine.AnimationState with its tracks and
// TrackEntry, and Spine.Unity.SkeletonGraphic, whose Update advances the animation state on the frame clock.
// There is no skeleton data, so nothing is posed or drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public int TrackIndex { get; internal set; }
		public string AnimationName { get; internal set; }
		public bool Loop { get; set; }
		public float TrackTime { get; set; }

		public override string ToString() { return this.AnimationName ?? "<none>"; }
	}

	public class AnimationState
	{
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		// Replaces whatever plays on the track with the named animation, from its start.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (this.tracks.Count <= trackIndex) this.tracks.Add(null);
			var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
			this.tracks[trackIndex] = entry;
			return entry;
		}

		public void Update(float delta)
		{
			foreach (TrackEntry entry in this.tracks)
				if (entry != null) entry.TrackTime += delta;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : MonoBehaviour
	{
		public string startingAnimation;
		public bool startingLoop;
		public float timeScale = 1f;

		Spine.AnimationState state;

		public Spine.AnimationState AnimationState
		{
			get
			{
				if (this.state == null)
				{
					this.state = new Spine.AnimationState();
					if (!string.IsNullOrEmpty(this.startingAnimation))
						this.state.SetAnimation(0, this.startingAnimation, this.startingLoop);
				}
				return this.state;
			}
		}

		protected virtual void Update()
		{
			this.AnimationState.Update(Time.deltaTime * this.timeScale);
		}
	}
}
