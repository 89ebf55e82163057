using UnityEngine;
using Genesis.Audio;

namespace Genesis.Audio
{
	/**
	 * Class for playing short sound effects in the Genesis framework
	 */
	[AddComponentMenu( "Genesis/Audio/SlotSound" )]
	public class SlotSound : MonoBehaviour
	{
		/**
		 * Public member data
		 */
		public AudioClip				Clip;
		public string					Name;
		public bool						Loop;
		public bool						IgnoreIfPlaying;
		public float					TimeOut;
		public float					Volume = 1f;


		/**
		 * Add the audio source component then a SlotSound component to a GameObject to create a sound
		 * \fn Start
		 */
		protected virtual void Start()
		{
			//No sound file assigned?
			if( null == Clip )
				Destroy( this );
			else
			if( string.IsNullOrEmpty( Name ) )
			   Destroy( this );
			else
			{
				//Assign name
				string		sName;
				// Always false here, since an empty Name was already rejected above.
				if( string.IsNullOrEmpty( Name ) )
					sName = gameObject.name;
				else
					sName = Name;

				//Spin out new audio source
				AudioSource	oSrc = gameObject.AddComponent< AudioSource >();
				// The source takes its settings from the inspector fields before it is registered.
				oSrc.clip		= Clip;
				oSrc.volume		= Volume;
				oSrc.loop		= Loop;
				oSrc.name		= sName;

				//Register trigger
				AudioManager	oAM = AudioManager.Get();
				// Needs an AudioManager to have run Awake first, otherwise Get() returns null.
				oAM.RegisterTrigger( sName, oSrc, Loop, IgnoreIfPlaying, TimeOut, Volume );

				//Disable
				this.enabled	= false;
			}
		}

	}
}
