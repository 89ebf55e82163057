/*
 * Mute flag and volume factor that SoundObject multiplies into playback.
 */
using UnityEngine;

namespace EVDALIX {
	public class VolumeControll {
		public bool Mute		= false;
		public float Volume		= 1.0f;	//0~1	
	}

} // namespace
