/*
 * Drives the four weather background controllers from the machine state. Setter methods store the
 * mode and weather and then call SetBackground, which dispatches to the base or bonus layout. The
 * base layout puts the sunny controller into base mode and resets the other three. The bonus
 * layout shows the chosen weather and resets the rest. StartFeature forwards per-spin effects to
 * the current weather's controller.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I007
{
	public class TWBackgroundController : MonoBehaviour
	{
		enum E_MachineStatus
		{
			eBase,
			eBonus
		};


		[SerializeField]
		private TWSunnyBackgroundController SunnyDay;
		[SerializeField]
		private TWRainingBackgroundController RainingDay;
		[SerializeField]
		private TWSnowingBackgroundController SnowingDay;
		[SerializeField]
		private TWWindyBackgroundController WindyDay;

		TWWeathers.E_Weather eWeather;
		E_MachineStatus eMachineStatus;
		void Start()
		{
			SetBaseGame ();
		}

		public void SetBaseGame()
		{
			eMachineStatus = E_MachineStatus.eBase;
			// With eUnKnow, SetMulitiplierFlag and StartFeature do nothing until a bonus weather
			// is set.
			eWeather = TWWeathers.E_Weather.eUnKnow;
			SetBackground ();
		}

		public void SetBonusGame(TWWeathers.E_Weather weather)
		{
			eMachineStatus = E_MachineStatus.eBonus;
			eWeather = weather;
			SetBackground ();
		}

		public void SetMulitiplierFlag(long multiplier)
		{
			// Only the sunny bonus shows a multiplier; the other weathers ignore the call.
			if (eWeather == TWWeathers.E_Weather.eSunny) {
				SunnyDay.SetMultipierFlag(multiplier);
			}
		}

		private void SetBackground()
		{
			switch (eMachineStatus) {
			case E_MachineStatus.eBase:
				SetBaseGameBackground ();
				break;
			case E_MachineStatus.eBonus:
				SetBonusGameBackground ();
				break;
			}		
		}

		private void SetBaseGameBackground()
		{
			// The sunny controller is not reset here, because its base mode keeps its background
			// visible during base spins.
			SunnyDay.SetBaseGame ();
			WindyDay.Reset ();
			SnowingDay.Reset ();
			RainingDay.Reset ();
		}

		private void SetBonusGameBackground()
		{
			switch (eWeather) {
			case TWWeathers.E_Weather.eSunny:
				// Sunny uses its own mode switch rather than Show, so its foreground entry
				// animation is scheduled.
				SunnyDay.SetSunnyDay ();
				WindyDay.Reset ();
				SnowingDay.Reset ();
				RainingDay.Reset ();
				break;

			case TWWeathers.E_Weather.eWindy:
				WindyDay.Show ();
				SunnyDay.Reset ();
				SnowingDay.Reset ();
				RainingDay.Reset ();
				break;

			case TWWeathers.E_Weather.eSnowing:
				SnowingDay.Show ();
				WindyDay.Reset ();
				SunnyDay.Reset ();
				RainingDay.Reset ();
				break;

			case TWWeathers.E_Weather.eRaining:
				RainingDay.Show ();
				SnowingDay.Reset ();
				WindyDay.Reset ();
				SunnyDay.Reset ();
				break;
			}
		}

		/// <summary>
		/// The parameters arrive as objects and are unboxed to int below. A null or a non-int value
		/// throws when snowing or raining is active.
		/// </summary>
		public void StartFeature(object parameter1 = null, object parameter2 = null)
		{
			switch (eWeather) {
			case TWWeathers.E_Weather.eWindy:
				WindyDay.StartFearure ();
				break;
			case TWWeathers.E_Weather.eSnowing:
				// Snowing needs two ints: parameter1 is the reel index and parameter2 is the
				// symbol row.
				SnowingDay.ThrowSnowBall ((int)parameter1, (int)parameter2);
				break;
			case TWWeathers.E_Weather.eRaining:
				RainingDay.StartLighting ((int)parameter1);
				break;
			}
		}
	}
}
