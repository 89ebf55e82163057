/*
 * Lets a scene object play and stop one named slot sound through SlotSound, by default starting it
 * when enabled and stopping it when disabled. Both automatic actions can be switched off in the
 * inspector, and every call is skipped unless SlotSound reports IsActive.
 */
using UnityEngine;

namespace EVDALIX.Games.F0
{
	//-------------------------------------------------------------
	/// <summary>
	/// Sound component.
	/// </summary>
	public class SoundComponent : MonoBehaviour
	{
		#region #variables
		/// <summary>
		/// This field hides the inherited Object.name member and is the sound key used by every
		/// call in this class.
		/// </summary>
		[SerializeField] SoundName name;
		[SerializeField] bool enableToPlay = true;
		[SerializeField] bool disableOnStop = true;
		#endregion


		#region #unity methods
		void OnEnable()
		{
			if(enableToPlay == false)
				return;
			
			if(SlotSound.IsActive)
			{
				SlotSound.Instance.PlaySound(name);
			}
		}

		void OnDisable()
		{
			if(disableOnStop == false)
				return;
			
			if(SlotSound.IsActive)
			{
				SlotSound.Instance.StopSound(name);
			}
		}
		#endregion


		#region #public methods
		public void PlaySound()
		{
			if(SlotSound.IsActive)
			{
				SlotSound.Instance.PlaySound(name);
			}
		}

		public void StopSound()
		{
			if(SlotSound.IsActive)
			{
				SlotSound.Instance.StopSound(name);
			}
		}
		#endregion
	} //  class SoundComponent

} // namespace EVDALIX.Games.F0
