using System;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
    /// <summary>
    /// A symbol that consists of an animated texture.
    /// </summary>
    public class AnimatedTextureSymbol : TextureSymbol
    {
		/// <summary>
		/// The texture animation.
		/// </summary>
		public List<Texture2D> Frames;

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
        /// Per-symbol material copy; it is destroyed in cleanUpMaterial and the original shared
        /// material restored.
        /// </summary>
        private Material m_oMat;
		private Material m_oOrigMaterial;
		private float m_fSymbolTimer;
		private int m_nCurrentFrameIndex;

        protected override void Awake()
        {
            base.Awake();

            Renderer renderer = this.gameObject.GetComponent<Renderer>();
			m_oOrigMaterial = renderer.sharedMaterial;
        }
		public override void onReel()
		{
			base.onReel ();
			Renderer renderer = this.gameObject.GetComponent<Renderer>();
			// Remembers the pre-copy material so cleanUpMaterial can put it back.
			m_oOrigMaterial = renderer.sharedMaterial;
			// A per-instance copy lets this symbol change its texture without altering other
			// symbols sharing the material.
			renderer.material = Instantiate(renderer.sharedMaterial);
			m_oMat = renderer.sharedMaterial;

			// tell anyone that's listening about the fresh new material we're carrying on our mesh
			EventHandler<EventArgs> Temp = this.MaterialUpdated;
			if (null != Temp)
				Temp(this, EventArgs.Empty);
		}

		public override void offReel()
		{
			base.offReel ();
			this.Stop(); // halt our symbol animation
			cleanUpMaterial ();
		}
       
        public override void Stop() {
            base.Stop();
            m_bIsPlaying = false;
        }

        /// <summary>
        /// Resets this TextureSymbol by Rewinding Timer and Updating Material Texture to Initial Frame Index.
        /// </summary>
    	public override void Reset() {
            m_fSymbolTimer = 0;

			cleanUpMaterial();

            Renderer renderer = this.gameObject.GetComponent<Renderer>();
			renderer.sharedMaterial = GetSharedMaterial(this.SymbolName);
			m_oMat = renderer.material;
            // Frames must hold at least one texture here; unlike Update, this has no empty check.
            m_oMat.mainTexture = Frames[0];

            m_nCurrentFrameIndex = 0;

			// tell anyone that's listening about the fresh new material we're carrying on our mesh
			EventHandler<EventArgs> Temp = this.MaterialUpdated;
			if (null != Temp)
				Temp(this, EventArgs.Empty);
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

            if (m_fSymbolTimer > fTotalSecs) {
				if (m_bLoop)
					m_fSymbolTimer -= fTotalSecs;
				else
					m_fSymbolTimer = fTotalSecs;
            }

            float fFramesPerSec = (m_fSymbolTimer/fTotalSecs) * (float)(Frames.Count - 1);
            int nTextureIndex = (int)fFramesPerSec;
			nTextureIndex = (nTextureIndex % Frames.Count);

            if (nTextureIndex != m_nCurrentFrameIndex)
            {	cleanUpMaterial();

                Renderer renderer = this.gameObject.GetComponent<Renderer>();
				renderer.sharedMaterial = GetSharedMaterial(this.SymbolName);
                // Reading renderer.material creates the instance that m_oMat then owns.
                renderer.material.mainTexture = Frames[nTextureIndex];
                m_oMat = renderer.material;

                m_nCurrentFrameIndex = nTextureIndex;

				// tell anyone that's listening about the fresh new material we're carrying on our mesh
				EventHandler<EventArgs> Temp = this.MaterialUpdated;
            	if (null != Temp)
                	Temp(this, EventArgs.Empty);
            }
        }

		/// <summary>
		/// Destroys the material copy with the object so it is not left behind.
		/// </summary>
		private void OnDestroy()
		{
			cleanUpMaterial();
		}

		private void cleanUpMaterial()
		{
			if (null != m_oMat)
			{
				Renderer renderer = this.gameObject.GetComponent<Renderer> ();
				renderer.sharedMaterial = m_oOrigMaterial;
				GameObject.Destroy (m_oMat);
				m_oMat = null;
			}
		}
    }
}
