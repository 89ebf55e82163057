/*
 * One inspector entry that pairs a clip with the name SlotSound looks it up by, whether it plays
 * as an effect or as music, and whether it loops.
 */
using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX.Games.F0
{
	[System.Serializable]
	public class SoundInfo
	{ 
		[SerializeField] public AudioClip clip;
		[SerializeField] public SoundName name;
		[SerializeField] public SoundType type;
		[SerializeField] public bool loop = false; 
	} //  class SoundInfo

} // namespace EVDALIX.Games.F0
