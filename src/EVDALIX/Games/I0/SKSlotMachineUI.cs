using UnityEngine;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{	
	public class SKSlotMachineUI : SlotUI 
	{
		private SKAudioManager m_Audio;
		/// <summary>
		/// The audio manager is cached on first click; the spin music plays only when the UI status
		/// is eBase (the base game).
		/// </summary>
		public override void OnSpinClicked()
		{
			if (m_Audio == null)
			{
				m_Audio = AudioManager.Get() as SKAudioManager;
			}
			if (m_Audio != null)
			{
				if (M_MachineStatus == E_MachineStatus.eBase)
				{
					m_Audio.Play("Music.BaseSpin");
				}
			}
			base.OnSpinClicked();
		}
	}
}
