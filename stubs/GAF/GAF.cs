// Stand-in for the GAF animation runtime (GAF.Core / GAFInternal.Core): a movie clip component that
// plays a frame range on the engine clock, with wrap modes, speed and per-frame triggers. It draws
// nothing; a clip with no converted art has a single frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core
{
	public enum GAFWrapMode
	{
		Once,
		Loop,
		None,
	}

	[Serializable]
	public class GAFClipSettings
	{
		public GAFWrapMode wrapMode = GAFWrapMode.Loop;
		public bool playAutomatically = true;
		public float targetFPS = 30f;
	}

	public abstract class GAFBaseClip : MonoBehaviour
	{
		public GAFClipSettings settings = new GAFClipSettings();

		[SerializeField] protected uint framesCount = 1;

		protected readonly Dictionary<uint, List<Action<GAFBaseClip>>> triggers = new Dictionary<uint, List<Action<GAFBaseClip>>>();
		protected uint currentFrame;
		protected float frameTime;
		protected float playSpeed = 1f;
		protected bool playing;

		public uint getFramesCount()
		{
			return this.framesCount;
		}

		public bool isPlaying()
		{
			return this.playing;
		}

		public void setAnimationWrapMode(GAFWrapMode mode)
		{
			this.settings.wrapMode = mode;
		}

		public void setPlaySpeed(float speed)
		{
			this.playSpeed = speed;
		}

		/// <summary>The callback runs each time the clip reaches the frame.</summary>
		public void addTrigger(Action<GAFBaseClip> callback, uint frameNumber)
		{
			List<Action<GAFBaseClip>> list;
			if (!this.triggers.TryGetValue(frameNumber, out list))
			{
				list = new List<Action<GAFBaseClip>>();
				this.triggers[frameNumber] = list;
			}
			list.Add(callback);
		}

		public void play()
		{
			if (!this.playing)
			{
				this.playing = true;
				this.frameTime = 0f;
				this.fire(this.currentFrame);
			}
		}

		/// <summary>Stops and goes back to the first frame.</summary>
		public void stop()
		{
			this.playing = false;
			this.currentFrame = 0;
		}

		public void gotoAndStop(uint frameNumber)
		{
			this.playing = false;
			this.currentFrame = Math.Min(frameNumber, this.framesCount - 1);
		}

		public void gotoAndPlay(uint frameNumber)
		{
			this.currentFrame = Math.Min(frameNumber, this.framesCount - 1);
			this.playing = false;
			this.play();
		}

		protected virtual void Start()
		{
			if (this.settings.playAutomatically)
				this.play();
		}

		/// <summary>Steps whole frames at targetFPS x speed; the last frame ends (Once, None) or wraps (Loop).</summary>
		protected virtual void Update()
		{
			if (!this.playing || this.settings.targetFPS <= 0f)
				return;
			this.frameTime += Time.deltaTime * this.playSpeed;
			float frameLength = 1f / this.settings.targetFPS;
			while (this.playing && this.frameTime >= frameLength)
			{
				this.frameTime -= frameLength;
				if (this.currentFrame + 1 >= this.framesCount)
				{
					if (this.settings.wrapMode != GAFWrapMode.Loop)
					{
						this.playing = false;
						return;
					}
					this.currentFrame = 0;
				}
				else
				{
					this.currentFrame++;
				}
				this.fire(this.currentFrame);
			}
		}

		void fire(uint frame)
		{
			List<Action<GAFBaseClip>> list;
			if (this.triggers.TryGetValue(frame, out list))
			{
				foreach (Action<GAFBaseClip> callback in list.ToArray())
					callback(this);
			}
		}
	}
}

namespace GAF.Core
{
	public class GAFMovieClip : GAFInternal.Core.GAFBaseClip
	{
	}
}
