using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX;

namespace Genesis.Audio
{
	/// <summary>
	/// Only one instance survives Awake; later copies remove their component, so Get() returns the
	/// first one registered.
	/// </summary>
	[AddComponentMenu( "Genesis/Audio/AudioManager" )]
	public class AudioManager : MonoBehaviour
	{
		/// <summary>
		/// Names given to the GameObjects of cloned sounds; GetTriggerName uses this prefix to tell
		/// a clone key from a trigger key.
		/// </summary>
		private const string				mc_sClonePrefix			= "Clone_";					/**< Name prefix for cloned sounds */
		/// <summary>
		/// Clone keys are built as clone prefix + trigger name + this suffix + counter, e.g.
		/// "Clone_" + "Coin" + "__x" + 7 gives "Clone_Coin__x7".
		/// </summary>
		private const string				mc_sCloneSuffix			= "__x";					/**< Name suffix for cloned sounds */
		/// <summary>
		/// Fades to a volume at or below this value stop the source; a timeout at or below it means
		/// clones start without waiting.
		/// </summary>
		private const float					EPSILON					= 0.001f;					/**< Equality epsilon */

		private static AudioManager			Instance				= null;						/**< Singleton object */

		/// <summary>
		/// Keyed by trigger name; RegisterTrigger replaces an existing entry with the same name.
		/// </summary>
		protected Dictionary< string, AudioTrigger >
											m_dictSounds			= new Dictionary< string, AudioTrigger >();	/**< List of all sound triggers for this manager */
		/// <summary>
		/// Keyed by trigger name for the main source and by clone key for parallel copies; entries
		/// are removed when playback ends.
		/// </summary>
		protected Dictionary< string, AudioSource >
											m_dictActiveSounds		= new Dictionary< string, AudioSource >();	/**< List of all currently playing sounds */

		/// <summary>
		/// Every access to m_dictActiveSounds that changes it is meant to go through this lock.
		/// </summary>
		protected object					m_oSoundLock			= new object();				/**< Lock of the sound lists */
		private float						m_fGlobalVolume			= 1f;						/**< Global volume of this manager */
		/// <summary>
		/// Wraps at 1000, so at most 1000 distinct clone keys exist; a key still in use is skipped
		/// rather than reused.
		/// </summary>
		private int							m_nCloneCounter			= 0;						/**< Counter for cloned sounds */

		public float						FadeDuration;										/**< Sound fade out duration */
		public float						StartVolume;										/**< Sound effect start volume */
		public float						EndVolume;											/**< Sound effect end volume */


		/**
		 * Set the volume of active sounds
		 * \param fVolume New global volume
		 */
		public virtual void SetVolume( float fVolume )
		{
			//Store
			m_fGlobalVolume = fVolume;

			//Apply
			lock( m_oSoundLock )
			{
				//Iterate all active sounds
				foreach( KeyValuePair< string, AudioSource > oPair in m_dictActiveSounds )
				{
					//Get name
					string	sTrigger = GetTriggerName( oPair.Key );

					//Trigger exists?
					if( !m_dictSounds.ContainsKey( sTrigger ) )
						continue;

					//Update volume
					AudioTrigger	oTrigger = m_dictSounds[ sTrigger ];
					// Effective volume is local times global, e.g. 0.5 * 0.8 = 0.4.
					float			fVol = oTrigger.Volume * m_fGlobalVolume;
					oPair.Value.volume = fVol;
				}
			}
		}


		/**
		 * Gets the name of the trigger out of a currently playing sound
		 * \param sActiveSound Sound in m_dictActiveSounds
		 * \return Name of the trigger
		 */
		private static string GetTriggerName( string sActiveSound )
		{
			//Active sound is just trigger?
			if( !sActiveSound.StartsWith( AudioManager.mc_sClonePrefix ) )
				return sActiveSound;

			//Clone
			string	sResult = sActiveSound.Substring( AudioManager.mc_sClonePrefix.Length );
			// Cuts the prefix-stripped key at the suffix, leaving the trigger name.
			sResult = sResult.Substring( 0, sResult.IndexOf( AudioManager.mc_sCloneSuffix ) );
			return sResult;
		}


		/**
		 * Gets the volume level of this manager
		 * This is the master volume applied to all sounds
		 */
		public float Volume	{ get { return m_fGlobalVolume; } }


		/**
		 * Gets the AudioManager singleton
		 * \return AudioManager singleton
		 */
		public static AudioManager Get()
		{
			// Null until some AudioManager has run Awake.
			return Instance;
		}


		/**
		 * Initializes the AudioManager singleton and adds some listeners
		 */
		protected virtual void Awake()
		{
			//Register singleton
			if( Instance == null )
				Instance = this;
			else
			if( Instance != this )
			{
				Destroy( this );
				return;
			}
		}


		/**
		 * Initializes the AudioManager singleton and adds some listeners
		 */
		protected virtual void Start()
		{
		}


		/**
		 * Fades in or out an audio source
		 * \param src Audio source to fade
		 * \param startVolume Start volume of the fader
		 * \param endVolume End volume of the fader
		 * \param duration Duration of the fade
		 * \param delay Delay until the fade is started
		 * \return Coroutine result
		 */
		private IEnumerator FadeAudioSrc( AudioSource src, float startVolume, float endVolume, float duration, float delay )
		{
			//Need to delay first?
			if( delay > 0f )
				yield return new WaitForSeconds( delay );

			//Fade
			float	fStart = Time.time;
			// Progress runs from 0 towards 1 over duration; a zero or negative duration skips the
			// loop and only the final stop check runs.
			while( Time.time - fStart < duration )
			{
				//Update volume
				src.volume = Mathf.Lerp( startVolume, endVolume, (Time.time - fStart) / duration );
				
				//Wait a frame
				yield return true;
			}

			//Stop sound if volume is zero
			if( endVolume <= EPSILON )
				src.Stop();
		}


		/// <summary>
		/// Variant driven by the public FadeDuration, StartVolume and EndVolume fields, measured
		/// from a given start time; always stops the source at the end.
		/// </summary>
		private IEnumerator FadeAudioSrc( AudioSource src, float fStartTime )
		{
			// With FadeDuration zero the loop never runs and the source stops at once.
			while( Time.time - fStartTime < FadeDuration )
			{
				//Update volume
				src.volume = Mathf.Lerp( StartVolume, EndVolume, (Time.time - fStartTime) / FadeDuration );

				//Wait a frame
				yield return true;
			}

			// Stop sound
			src.Stop();
		}

		/**
		 * Coroutine that plays the audio src and adds it to the list of active sounds while playing
		 * \param sName Name of the item in m_dictSounds
		 * \param src Audio source to play
		 * \return Coroutine result
		 */
		private IEnumerator PlayAudioSrc( string sName, AudioSource src )
		{
			//Play now
			src.Play();

			//Wait until completed
			while( src.isPlaying )
				yield return true;

			//Remove from active sounds
			lock( this.m_oSoundLock )
			{
				// Removal is by name, so if the entry was replaced by another source in the
				// meantime, that newer entry is removed too.
				this.m_dictActiveSounds.Remove( sName );
			}
		}

		/**
		 * Registers an audio trigger for a sound
		 * \param sName Name of the trigger
		 * \param oSrc Audio source to play
		 * \param bLoop True if the sound file has to loop, false otherwise
		 * \param bIgnore True if no multiple instances of the sound can be played at the same time
		 * \param fTimeOut Maximum wait time for the start of a new instance
		 * \param fVolume Local volume of the sound
		 */
		public void RegisterTrigger( string sName, AudioSource oSrc, bool bLoop, bool bIgnore, float fTimeOut, float fVolume )
		{
			//Build object
			AudioTrigger	oTrigger = new AudioTrigger( oSrc, bLoop, bIgnore, fTimeOut, fVolume );

			//New?
			if( !m_dictSounds.ContainsKey( sName ) )
				m_dictSounds.Add( sName, oTrigger );
			else
				m_dictSounds[ sName ] = oTrigger;
		}


		/**
		 * Clones and plays a sound trigger
		 * \param trigger Trigger to clone and play
		 * \param sName Name of the sound
		 * \return Coroutine result
		 */
		private IEnumerator CloneAndPlay( AudioTrigger trigger, string sName )
		{
			//Wait one frame (return true)
			yield return true;

			// Declared outside the lock so they stay usable after it for playback and cleanup.
			string			sCloneName = null;
			AudioSource 	oSrc = null;
			GameObject		oGOSrc = null;

			//We spin out a clone of the sound with a special name and store it in ActiveSounds
			lock( this.m_oSoundLock )
			{
				// The key includes the counter so several clones of one trigger can be active at
				// once.
				sCloneName = mc_sClonePrefix + sName + mc_sCloneSuffix + m_nCloneCounter;
				this.m_nCloneCounter++;
				// Keeps the counter in 0..999.
				this.m_nCloneCounter = this.m_nCloneCounter % 1000;

				// If the key is still active the clone is skipped and nothing plays.
				if( !m_dictActiveSounds.ContainsKey( sCloneName ) )
				{
					//Still there
					oGOSrc	= new GameObject( mc_sClonePrefix + sName );
					oSrc	= oGOSrc.AddComponent< AudioSource >();
					// Clip, loop and volume are copied from the trigger so the clone sounds like
					// the original without touching its source.
					oSrc.clip	= trigger.Src.clip;
					oSrc.loop	= trigger.Loop;
					oSrc.volume	= trigger.Volume * this.m_fGlobalVolume;

					//Add new clone to active sounds
					this.m_dictActiveSounds.Add( sCloneName, oSrc );
				}
			}


			//Was the clone successful?
			if( null != oSrc )
			{
				// Waits for playback to finish before destroying the temporary GameObject.
				yield return StartCoroutine( PlayAudioSrc( sCloneName, oSrc ) );
				GameObject.Destroy( oGOSrc );
			}	
		}


		/**
		 * Plays a sound
		 * \param sName Name of the sound
		 */
		public virtual void Play( string sName )
		{
			//No sound registered with this name?
			if( !m_dictSounds.ContainsKey( sName ) )
				return;

			//Get sound
			AudioTrigger 	trigger = m_dictSounds[ sName ];

			//Sound already playing?
			if( trigger.Src.isPlaying )
			{
				//Skip?
				if( trigger.Ignorable )
					return;

				//No, we start new instance
				else
                { 
					//Wait until we cloned sound and don't get multiple clones that start exactly the same
					if( trigger.TimeOut > EPSILON )
 					{ 
						//Time left?
                        if( trigger.TimeOut < trigger.Src.time )
						{ 
							//Play clone (parallel playback)
							StartCoroutine( CloneAndPlay( trigger, sName ) );
							// Clone starts only once the original has played past TimeOut seconds;
							// earlier requests are dropped.
							return;
						} 
					} 
					else 
                    { 
						//Play clone (parallel playback)
						Coroutine	cor = StartCoroutine( CloneAndPlay( trigger, sName ) );
                    } 
                    // Any path where the original is already playing ends here without restarting
                    // it.
                    return;
				} 
            } 

			//Set clvoume and loop properties
			trigger.Src.loop			= trigger.Loop;
			// Volume is reapplied on every play so global volume changes since the last play take
			// effect.
			trigger.Src.volume			= trigger.Volume * this.m_fGlobalVolume;

			//Update active sounds
			lock( m_oSoundLock )
			{
				//Add or update dictionary
				if( m_dictActiveSounds.ContainsKey( sName ) )
				{
					//Stop old, update new
					m_dictActiveSounds[ sName ].Stop();
					// Stops whatever was registered under this name before the trigger source
					// replaces it.
					m_dictActiveSounds[ sName ] = trigger.Src;
				}
				else
					//Add new sound
					m_dictActiveSounds.Add( sName, trigger.Src );
			}

			
			//Play now
			Coroutine	cor2 = StartCoroutine( PlayAudioSrc( sName, trigger.Src ) );
		}


		/**
		 * Gets a trigger
		 * \param sName Name of the trigger
		 * \return Trigger with the given name or null if there is no such trigger
		 */
		protected AudioTrigger GetTrigger(string sName)
		{
			//No sound registered with this name?
			if( !m_dictSounds.ContainsKey( sName ) )
				return null;

			// Returns null for unknown names, as the check above ensures.
			return m_dictSounds[ sName ];
		}


		/**
		 * Stops a sound
		 * \param sName Name of the sound
		 * \param fFade How long it shall take to fade out the sound
		 */
		public virtual void StopSound( string sName, float fFade )
		{
			// No delay; the fade begins immediately.
			this.StopSound(sName, fFade, 0f);
		}

		public virtual void StopSound( string sName, float fFade, float fDelay )
		{ 
			//Get file
			AudioSource src = null;
			// Only the lookup is locked; the fade coroutine runs outside the lock.
			lock( m_oSoundLock )
			{
				//Sound currently playing?
				if( m_dictActiveSounds.ContainsKey( sName ) )
				{
					// Only the entry under this exact name is faded; clones under clone keys are
					// not touched.
					src = m_dictActiveSounds[ sName ];
				}
			}

			//Got a sound?
			if( null != src )
				StartCoroutine( FadeAudioSrc( src, src.volume, 0.0f, fFade, fDelay ) ); 
		}

		
		/**
		 * Stops a sound
		 * \param sName Name of the sound
		 */
		public virtual void StopSound( string sName )
		{
			//No sound registered with this name?
			if( !m_dictActiveSounds.ContainsKey( sName ) )
				return;

            //Stop first active sound with this name
			lock( this.m_oSoundLock )
			{
				// Checked again inside the lock since the unlocked check above may be stale.
				if( m_dictActiveSounds.ContainsKey( sName ) )
				{
					// Stops without removing; PlayAudioSrc removes the entry once isPlaying turns
					// false.
					m_dictActiveSounds[ sName ].Stop();
				}
			}
		}


		/**
		 * Stops all active sounds
		 */
		public virtual void StopAllSounds()
		{
			//Stop all currently playing sounds
			lock( m_oSoundLock )
			{
				// Entries are only stopped here, not removed, so the collection is not modified
				// during enumeration.
				foreach( KeyValuePair< string, AudioSource > oPair in m_dictActiveSounds )
				{
					oPair.Value.Stop();
				}
			}
		}


		/**
		 * Checks if the sound with the given name is playing
		 * \param sName Name of the sound
		 * \return True if the sound is playing, false otherwise 
		 */
		public virtual bool IsPlaying( string sName )
		{
			//Is playing empty?
			if( !m_dictActiveSounds.ContainsKey( sName ) )
				return false;

			// Re-checked under the lock because the first test ran unlocked.
			lock( this.m_oSoundLock )
			{
				//Not active?
				if( m_dictActiveSounds.ContainsKey( sName ) )
					return m_dictActiveSounds[ sName ].isPlaying;
			}

			//Needed
			return false;
		}


		/**
		 * Plays the base game music
		 */
		public virtual void PlayBaseBGM()
		{
		}


		/**
		 * Plays the bonus game music
		 */
		public virtual void PlayBonusBGM()
		{
		}


		/*
		 * Class encapsulating a AudioTrigger item
		 */
		protected class AudioTrigger
		{
			/*
			 * Constructor
			 */
			public AudioTrigger( AudioSource oSrc, bool bLoop, bool bIgnore, float fTimeOut, float fVolume )
			{
				//Initialize
				this.Src		= oSrc;
				// Loop, volume and the ignore flag are reapplied to the source on each Play.
				this.Loop		= bLoop;
				this.Volume		= fVolume;
				this.Ignorable	= bIgnore;
				this.TimeOut	= fTimeOut;
			}

			
			/**
			 * Public member data
			 */
			public bool				Loop;
			/// <summary>
			/// When true, Play does nothing while the sound is already playing.
			/// </summary>
			public bool				Ignorable;

			public AudioSource		Src;
			public float			Volume;
			/// <summary>
			/// Seconds into playback the original must reach before a parallel clone may start; at
			/// or below EPSILON, no wait.
			/// </summary>
			public float			TimeOut;
		}
	}
}



namespace Genesis.Audio
{
	/**
	 * Genesis implementation of the audio manager (this is the one we use for playing here)
	 */
	public class EvsaVoAudioManager : AudioManager
	{
		/// <summary>
		/// This field is not read or written in this class.
		/// </summary>
		private Dictionary< string, AudioSource >	m_dictSoundSystemSources = new Dictionary< string, AudioSource >();	/**< Reference list of the sound system sources */


		//-------------------------------------------------
		/**
		 * Plays a sound
		 * \param sName Name of the sound
		 */
		public override void Play( string sName )
		{
			//No sound registered with this name?
			if( !m_dictSounds.ContainsKey( sName ) )
				return;

			//Get sound
			AudioTrigger		trigger = GetTrigger( sName );

			//Play now (priority level - sound system will ignore if volume set to zero in settings)
            if(null != trigger)
            {
                // Triggers without a source or clip are skipped without error.
                if(null != trigger.Src)
                {
                    if (null != trigger.Src.clip)
                    {
                        // Lookup and update of the active entry happen under one lock so two plays
                        // cannot both add the same key.
                        lock (m_oSoundLock)
                        {
                            //Sound already playing?
                            if (m_dictActiveSounds.ContainsKey(sName))
                            {
                                // Ignorable triggers never start a second instance while the first
                                // is tracked.
                                if (trigger.Ignorable)
                                    return;

                                //Play new instance
                                AudioSource newEFX = SoundSystem.Instance.PlaySoundEFX(trigger.Src.clip);
                                // The new instance replaces the tracked one; the older instance
                                // keeps playing untracked.
                                m_dictActiveSounds[sName] = newEFX;
                                // Each monitor removes this name only while it still tracks its
                                // own instance.
                                StartCoroutine(MonitorAudioSrc(sName, newEFX));

                            }

                            //Play new
                            else
                            {
                                AudioSource newEFX = SoundSystem.Instance.PlaySoundEFX(trigger.Src.clip);
                                // SoundSystem supplies the source; the trigger source only
                                // provides the clip.
                                m_dictActiveSounds.Add(sName, newEFX);
                                Coroutine cor = StartCoroutine(MonitorAudioSrc(sName, newEFX));
                            }

                        }
                    }
                }
            }
        }

        /**
		 * Stops a sound
		 * \param sName Name of the sound
		 */
        public override void StopSound( string sName, float fFade, float fDelay)
        { 
            // Fade and delay timing are not passed on; only whether fFade is positive.
            lock( m_oSoundLock )
            {
                //Stop first active sound with this name
                if (m_dictActiveSounds.ContainsKey(sName))
                {
                    AudioSource src = m_dictActiveSounds[sName];
                    // A positive fFade asks SoundSystem for a faded stop.
                    SoundSystem.Instance.StopSoundEFX( src, fFade > 0f );
                }
            }
        }


		//-------------------------------------------------
		/**
		 * Plays a background music file
		 * \param sName Name of the background music to play
		 * \param bLoop True if the sound file shall be played in a loop
		 */
		public virtual void PlayBGM( string sName, bool bLoop = false )
		{
			//No sound registered with this name?
			if( !m_dictSounds.ContainsKey( sName ) )
				return;

			//Get sound
			AudioTrigger		trigger = GetTrigger( sName );
            // The music starts at volume argument 0.0f with the given loop flag.
            if (null != trigger && null != trigger.Src)
            {

                //Play now (priority level - sound system will ignore if volume set to zero in settings)
                if (null != trigger.Src.clip)
                {
                    lock (m_oSoundLock)
                    {
                        //Sound already playing?
                        if (m_dictActiveSounds.ContainsKey(sName))
                        {
                            // Ignorable music is not restarted while it is tracked as active.
                            if (trigger.Ignorable)
                                return;

                            //Play new instance
                            SoundSystem.Instance.StopSoundBGM(m_dictActiveSounds[sName], false);
                            AudioSource newBGM = SoundSystem.Instance.PlaySoundBGM(trigger.Src.clip, 0.0f, bLoop);
                            // The previous music source is stopped before the entry is replaced.
                            m_dictActiveSounds[sName] = newBGM;
                            Coroutine cor = StartCoroutine(MonitorAudioSrc(sName, newBGM));
                        }

                        //Play new
                        else
                        {
                            // Same start call as the replace branch, but adds a new entry.
                            AudioSource newBGM = SoundSystem.Instance.PlaySoundBGM(trigger.Src.clip, 0.0f, bLoop);
                            m_dictActiveSounds.Add(sName, newBGM);
                            StartCoroutine(MonitorAudioSrc(sName, newBGM));
                        }

                    }
                }
            }
		}

		/**
		 * Stops a background music
		 * \param sName Name of the background music
		 * \param bFadeOut True if the sound shall be faded out, false otherwise
		 */
        public virtual void StopBGM( string sName, bool bFadeOut = false )
        { 
            // Stopping is left to SoundSystem; the entry is removed later by MonitorAudioSrc.
            lock( m_oSoundLock )
            {
                //Sound currently playing?
                if( m_dictActiveSounds.ContainsKey( sName ) )
                {
					SoundSystem.Instance.StopSoundBGM( m_dictActiveSounds[ sName ], bFadeOut );
                } 
            }
        }


		//-------------------------------------------------
		/**
		 * Stops a sound effect
		 * \param sName Name of the sound effect
		 */
		public virtual void StopEFX( string sName )
		{
            //No sound registered with this name?
            if( !m_dictActiveSounds.ContainsKey( sName ) )
            	return;

            //Stop now
			lock( m_oSoundLock )
			{
				//Sound currently playing?
				if( m_dictActiveSounds.ContainsKey( sName ) )
				{
					// Stops immediately, without a fade.
					AudioSource	src = m_dictActiveSounds[ sName ];
					SoundSystem.Instance.StopSoundEFX( src, false );
				} 
			}
		}


		/**
		 * Coroutine for monitoring an audio src
		 * \param sName Name of the item in m_dictSounds
		 * \param src SoundSystem audio source to play
		 * \return Coroutine result
		 */
		private IEnumerator MonitorAudioSrc( string sName, AudioSource src )
		{
            //Wait until completed
			while( (null != src) && src.isPlaying )
                yield return true;

			//Remove from active sounds
			lock( this.m_oSoundLock )
			{
				// Also runs when src became null (destroyed), so the entry does not stay behind.
				AudioSource oCurrent;
				if( this.m_dictActiveSounds.TryGetValue( sName, out oCurrent ) && object.ReferenceEquals( oCurrent, src ) )
					this.m_dictActiveSounds.Remove( sName );
			}
		}
	}

}
