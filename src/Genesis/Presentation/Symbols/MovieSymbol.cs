/*
 * Extends TextureSymbol with an AudioSource lookup on Awake, a Clean step that puts the renderer's
 * original material back, and an offReel that stops the symbol. Clean takes one of two paths
 * depending on whether a MovieManager is assigned.
 */
using System;
using System.Collections;
using GAF.Core;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// Summary description for MovieSymbol.
	/// </summary>
	public class MovieSymbol : TextureSymbol
	{
		#region Properties
		
		public event EventHandler<EventArgs> AnimEnd;

		public event EventHandler<EventArgs> AnimLoop;

		protected const string AlphaMaskShader = @"Genesis/MovieTextureAlphaBlend";
		
		protected const string AlphaShaderName = @"MovieTextureAlphaBlend";
		
		protected const string DualShaderName = @"SingleMovieTextureAlphaBlend";
		
		/// <summary>
		/// When set, Clean only restores the original material and leaves the cloned material
		/// alone.
		/// </summary>
		public MovieManager MovManager = null;							//Manager to manage this movie *allows us to use same movie on multiple movies at the same time

		private Material originalMaterial;

		/// <summary>
		/// Destroyed and nulled by CleanMaterial.
		/// </summary>
		private Material clonedMaterial;

		private AudioSource audioSrc = null;							//audio source to play movie music

		private bool m_bLoop = false;                                  //Is our clip loop

		#endregion
		#region Methods

		/// <summary>
		/// The base Awake builds the mesh and applies the static texture first; audioSrc stays null
		/// if no AudioSource is attached.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			if(null == audioSrc)
			{
				audioSrc = gameObject.GetComponent<AudioSource>();
			}
		}

		/*********************	Clean	****************************
		 * 
		 * 
		 * 
		 *********************************************************************/
		public void Clean()
		{
			// With a manager, only the material is swapped back; otherwise CleanMaterial also
			// destroys the clone.
			if(null != MovManager)
			{
				Renderer r = gameObject.GetComponent(typeof(Renderer)) as Renderer;
				if(null != r)
				{
					if(null != originalMaterial)
					{
						r.sharedMaterial = originalMaterial;
					}
				}
			}
			else
			{
				//unset our movie texture
				CleanMaterial();

				//unset our movie
				CleanMovie();

				//unset our mask
				CleanMask();
			}
		}


		/****************	CleanMaterial	***********************
		 * 
		 *  
		 * 
		 *********************************************************************/
		private void CleanMaterial()
		{
			Renderer r = gameObject.GetComponent(typeof(Renderer)) as Renderer;
			if (null != r)
			{
				//set our new material
				if(null != originalMaterial)
				{
					// The renderer is switched to the original before the clone is destroyed, so
					// it never refers to a destroyed material.
					r.sharedMaterial = originalMaterial;				
				}
			}

			if(null != clonedMaterial)
			{
				Destroy(clonedMaterial);
				// Nulling the field makes a second Clean skip the Destroy call.
				clonedMaterial = null;
			}
		}


		private void CleanMovie()
		{
			
		}

		private void CleanMask()
		{
		}


		private void Update()
		{
			Renderer r = gameObject.GetComponent(typeof(Renderer)) as Renderer;
			if ( null == r )
			{
				return;
			}
		}

		/***********************	MovieDuration	*****************************
		 * Returns movie duration 
		 * 
		 *********************************************************************/
		public float MovieDuration
		{
			get
			{
				float fDuration = 0f;

				
				return fDuration;
			}
		}

		/****************	Play	**********************************
		 * 
		 *  
		 * Play the movie
		 *********************************************************************/
		public override void Play(bool bLoop)
		{
			
		}

		/**********	CloneAndPlay  ***********************
		 * 
		 * 
		 **********************************************************************/
		private void CloneAndPlay (Renderer r, bool bLoop)
		{
			
		}

		/// <summary>
		/// Stops any coroutines this component started before it goes away.
		/// </summary>
		private void OnDestroy()
		{
			StopAllCoroutines();
		}

		public override void onReel()
		{
			base.onReel();

		}

		public override void offReel()
		{
			base.offReel();
			// Stop is virtual, so an override in a subclass runs here.
			this.Stop();
		}

		public override void Stop()
		{
			base.Stop();
		}

		// Event listener
		private IEnumerator eventListener()
		{
			yield return true;
					
		}

		#endregion
	}
}
