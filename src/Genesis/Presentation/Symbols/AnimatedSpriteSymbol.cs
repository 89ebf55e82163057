using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
    /// <summary>
    /// A symbol that consists of an animated sprite.
    /// </summary>
    public class AnimatedSpriteSymbol : SpriteSymbol
    {
		/// <summary>
		/// The index sprite animation.
		/// </summary>
		public List<Sprite> Frames;

		/// <summary>
		/// Frame rate override the Timeline frame rate.
		/// </summary>
		public float FrameRate = 30;

		/// <summary>
		/// Whether or not the symbol will be playing in a loop.
		/// </summary>
    	private bool m_bLoop;
		public bool Loop{ get { return m_bLoop; }}

		/// <summary>
		/// Is this playing?
		/// </summary>
		private bool m_bIsPlaying = false;
        
        /// <summary>
        /// Seconds into the current animation pass.
        /// </summary>
        private float m_fSymbolTimer;
		private int m_nCurrentFrameIndex;

        /// <summary>
        /// Shows the first frame on entering the reel, so no stale frame from earlier use stays
        /// visible.
        /// </summary>
        public override void onReel()
        {
            base.onReel();

            gameObject.SetActive(true);
			
			if (Frames == null || Frames.Count == 0)
				return;
			SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
			sr.sprite = Frames [0];
        }

        public override void offReel()
        {
            base.offReel();
            this.Stop();

            // Deactivated off the reel, which also stops Update from running.
            gameObject.SetActive(false);
        }

        public override void Stop() {
            base.Stop();
            m_bIsPlaying = false;
        }

		/// <summary>
        /// Resets this Symbol by Rewinding Timer and Updating Sprite Texture to Initial Frame Index.
        /// </summary>
    	public override void Reset() {
    		m_fSymbolTimer = 0;
    		m_nCurrentFrameIndex = 0;
			
			if (Frames == null || Frames.Count == 0)
				return;
			SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
			sr.sprite = Frames [0];
    	}

		/// <summary>
		/// Play this symbol.
		/// </summary>
		public override void Play(bool bLoop)
        {
            m_bIsPlaying = true;
			m_bLoop = bLoop;
        }

		/// <summary>
		/// Update this symbol. 
		/// </summary>
		private void Update()
		{
			if (!m_bIsPlaying || Frames == null || Frames.Count == 0)
				return;

			m_fSymbolTimer += Time.deltaTime;

			// Compute some useful timing info for animation
			float fSecsPerFrame = 1f/FrameRate;
			float fTotalSecs = Frames.Count * fSecsPerFrame;

			// Past the end, looping wraps the time back; otherwise the clip holds at the last
			// frame.
			if (m_fSymbolTimer > fTotalSecs) {
				if (m_bLoop)
					m_fSymbolTimer -= fTotalSecs;
				else
					m_fSymbolTimer = fTotalSecs;
			}

			// Maps elapsed time onto 0..Count-1, e.g. 10 frames at 30 fps give 0.333 s total; at
			// 0.2 s the index is (0.6*9) = 5.
			float fFramesPerSec = (m_fSymbolTimer/fTotalSecs) * (float)(Frames.Count - 1);
			int nTextureIndex = (int)fFramesPerSec;
			// Guards the top of the range; the index can only reach Count-1 here.
			nTextureIndex = (nTextureIndex % Frames.Count);

			if (nTextureIndex != m_nCurrentFrameIndex) {
				m_nCurrentFrameIndex = nTextureIndex;
				SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
				sr.sprite = Frames [m_nCurrentFrameIndex];
			}
		}
    }
}
