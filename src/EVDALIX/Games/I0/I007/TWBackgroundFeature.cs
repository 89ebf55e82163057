/*
 * Weather background effects share one base class that toggles an optional background Animator and
 * an optional foreground Animator. Reset hides both, and Show activates both and plays "Idle".
 * Subclasses add the per-weather effect. Raining moves a lightning animator over a reel, and
 * snowing places a snowball at a reel and row cell. Sunny switches between a base mode and a bonus
 * mode and shows a multiplier label, while windy plays a tornado on the foreground. Sounds go
 * through the Genesis audio manager via PlayEFX.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I007
{
	public class TWFeatureBackgroundController : MonoBehaviour {

		[SerializeField]
		protected Animator Background;
		[SerializeField]
		protected Animator Foreground;

		/// <summary>
		/// Each layer is null-checked, so a subclass can leave either one unassigned.
		/// </summary>
		public virtual void Reset()
		{
			if (Background != null )
				Background.gameObject.SetActive (false);
			if (Foreground != null)
				Foreground.gameObject.SetActive (false);
		}

		public virtual void Show()
		{
			if (Background != null )
				Background.gameObject.SetActive (true);
			if (Foreground != null)
				Foreground.gameObject.SetActive (true);
			SetIdle ();
		}

		/// <summary>
		/// Does nothing by default; only windy overrides it.
		/// </summary>
		public virtual void StartFearure()
		{
		}

		protected virtual void PlayBackgroundAnimation(string name)
		{
			if (Background != null) {
				Background.Play(name);
			}
		}

		protected void PlayForegroundAnimation(string name)
		{
			if (Foreground != null) {
				Foreground.Play(name);
			}
		}

		/// <summary>
		/// Virtual so the sunny controller can decide which layers are active per mode.
		/// </summary>
		protected virtual void SetIdle()
		{
			PlayBackgroundAnimation ("Idle");
			PlayForegroundAnimation ("Idle");
		}

		/// <summary>
		/// The sound is skipped silently when no audio manager exists.
		/// </summary>
		protected virtual void PlayEFX(string soundName)
		{
			Genesis.Audio.AudioManager audio_Manager=Genesis.Audio.AudioManager.Get();
			if(null!=audio_Manager){
				audio_Manager.Play(soundName);
			}
		}
	}

	public class TWRainingBackgroundController : TWFeatureBackgroundController
	{
		[SerializeField]
		private Animator Lighting;
		[SerializeField]
		private float DeltaReelPosition = 200.0f;

		public void StartLighting(int reelIdx)
		{
			// Turning the object off and on before Play restarts the strike even if the previous
			// one is still running.
			Lighting.gameObject.SetActive (false);
			Lighting.gameObject.SetActive (true);
			// Only x follows the reel; y is kept from the current position and z is zeroed.
			Lighting.gameObject.transform.localPosition = new Vector3 (reelIdx * DeltaReelPosition, Lighting.transform.localPosition.y , 0.0f);
			Lighting.Play ("Lighting");

			PlayEFX ("Music.Bonus.Rain.Lighting");
		}
	}

	public class TWSnowingBackgroundController : TWFeatureBackgroundController
	{
		[SerializeField]
		private Animator ThrowingSnowBall;
		[SerializeField]
		private float DeltaReelPosition = 200.0f;
		[SerializeField]
		private float DeltaSymbolPosition = -156.0f;

		public void ThrowSnowBall(int reelIdx, int symbolIdx)
		{
			// The cell is derived from indexes. For example, reel 1 and row 2 give x = 200 and y =
			// -312 with the defaults, since rows go downward.
			ThrowingSnowBall.gameObject.transform.localPosition = new Vector3 (reelIdx * DeltaReelPosition, DeltaSymbolPosition * symbolIdx, 0.0f);
			ThrowingSnowBall.gameObject.SetActive (false);
			ThrowingSnowBall.gameObject.SetActive (true);
			ThrowingSnowBall.Play ("Throwing");

			PlayEFX ("Music.Bonus.Snow.SnowingBall");
		}
	}

	public class TWSunnyBackgroundController : TWFeatureBackgroundController
	{
		enum E_MachineStatus
		{
			eBaseSpin,
			eSunny
		};

		[SerializeField]
		private UILabel labelMultipier;
		[SerializeField]
		private UISprite spIcon;


		/// <summary>
		/// Defaults to eBaseSpin, and Start sets it again.
		/// </summary>
		E_MachineStatus eMachineStatus;

		void Start()
		{
			SetBaseGame ();
		}

		public void SetBaseGame()
		{
			eMachineStatus = E_MachineStatus.eBaseSpin;
			SetBackground ();
		}

		public void SetSunnyDay()
		{
			eMachineStatus = E_MachineStatus.eSunny;
			SetBackground ();
		}

		public void SetMultipierFlag(long multiplier)
		{
			if (labelMultipier != null) {
				labelMultipier.text = multiplier.ToString ();
				labelMultipier.text += "X\nBONUS";
			}
			if (spIcon != null) {
				// On a 4:3 display the icon is hidden; every other ratio shows it.
				switch (UIDisplayRatio.GetRatio ()) {
				case DisplayRatio.Ratio_4_3: {
					spIcon.enabled = false;
					break;
				}
				default: {
					spIcon.enabled = true;
					break;
				}
				}
			}
		}

		private void SetBackground()
		{
			SetIdle ();
		}

		/// <summary>
		/// Base-spin mode shows only the idle background and hides the foreground. Sunny mode shows
		/// both layers, but the foreground gets no idle state here.
		/// </summary>
		protected override void SetIdle()
		{
			switch (eMachineStatus) {
			case E_MachineStatus.eBaseSpin:
				if (Background != null) {
					Background.gameObject.SetActive (true);
					PlayBackgroundAnimation ("Idle");
				}
				if (Foreground != null)
					Foreground.gameObject.SetActive (false);
				break;
			case E_MachineStatus.eSunny:
				if (Background != null) {
					Background.gameObject.SetActive (true);
					PlayBackgroundAnimation ("Idle");
				}
				if (Foreground != null) {
					Foreground.gameObject.SetActive (true);
					// The entry animation starts one second later. Each call schedules its own
					// Invoke.
					Invoke ("StartEntry", 1.0f);
				}
				break;
			}
		}

		private void StartEntry()
		{
			PlayForegroundAnimation ("Entry");
		}
	}

	public class TWWindyBackgroundController : TWFeatureBackgroundController
	{
		public override void StartFearure()
		{
			PlayForegroundAnimation ("BlowTornado");
			PlayEFX ("Music.Bonus.Wind.Tornado");
		}
	}
}
