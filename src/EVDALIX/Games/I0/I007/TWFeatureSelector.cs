/*
 * A feature-pick panel of weather items. TWFeatureSelector gives each item its index. Clicking an
 * item calls back OnItemSelected, which puts every item into waiting and sends the index to the
 * slot machine. When the result arrives, SetResultItem reveals each item's weather from the string
 * array, highlights the chosen item, and shows the Next button and the winning text. ClosePanel
 * resets the panel and starts the bonus feature. OpenSelector plays the panel's start animation
 * and the selecting music.
 */
using UnityEngine;
using Genesis.Audio;

namespace EVDALIX.Games.I0.I007
{
	public class TWFeatureSelectItem : MonoBehaviour 
	{

		/// <summary>
		/// Order matters: SetIcon treats values above 1, past eWaiting, as revealed weathers. The
		/// member names are also used as sprite names.
		/// </summary>
		public enum E_Weather
		{
			eUnknow = 0,
			eWaiting,
			eWind,
			eSun,
			eRain,
			eSnow
		}

		[SerializeField]
		private UISprite BackgroundSprite;
		[SerializeField]
		private UISprite IconSprite;
		[SerializeField]
		private UILabel LabelFeature;
		[SerializeField]
		private UILabel LabelWeather;
		[SerializeField]
		private Animator Warning;

		private TWFeatureSelector Selector;
		/// <summary>
		/// The index is a byte, matching the byte loop counters in TWFeatureSelector, so the panel
		/// relies on fewer than 256 items.
		/// </summary>
		private byte ItemIdx;
		private E_Weather eWeather;


		public void InitItem(TWFeatureSelector selector, byte itemIdx)
		{
			Selector = selector;
			ItemIdx = itemIdx;
			Rest ();
		}

		public void OnItemCLicked()
		{
			Selector.OnItemSelected (ItemIdx);
		}

		public void Rest()
		{
			eWeather = E_Weather.eUnknow;
			SetStatus (true);
		}

		public void Wait()
		{
			eWeather = E_Weather.eWaiting;
			SetStatus (false);
		}

		/// <summary>
		/// An unrecognised string leaves eWeather unchanged, for example still eWaiting, so the
		/// item keeps blank labels.
		/// </summary>
		public void SetSelectedItem(string weather, bool isSelected = false)
		{
			switch (weather) {
			case "Windy": 
				eWeather = E_Weather.eWind; 
				break;

			case "Sunny":
				eWeather = E_Weather.eSun; 
				break;

			case "Rain":
				eWeather = E_Weather.eRain; 
				break;

			case "Snow":
				eWeather = E_Weather.eSnow; 
				break; 
			}
			SetStatus (isSelected);
		}

		private void SetStatus(bool isSelected)
		{
			SetIcon (isSelected);
			switch (eWeather) {
			case E_Weather.eUnknow:
				SetLabels (string.Empty, string.Empty);
				break;

			case E_Weather.eWaiting:
				SetLabels (string.Empty, string.Empty);
				break;

			case E_Weather.eWind:
				SetLabels ("NUDGING\nWINDS", "WIND");
				break;

			case E_Weather.eSun:
				SetLabels ("FREE SPINS", "SUN");
				break;

			case E_Weather.eRain:
				SetLabels ("ADDED\nWILDS", "RAIN");
				break;

			case E_Weather.eSnow:
				SetLabels ("STICKY\nWILDS", "SNOW");
				break;
			}
		}

		private void SetIcon(bool isSelected)
		{
			if (BackgroundSprite != null) {
				if (isSelected) {
					BackgroundSprite.spriteName = "05";
				} else {
					BackgroundSprite.spriteName = "13";
				}
			}
			if (IconSprite != null) {
				// A waiting item shows the unknown icon; otherwise the sprite name is the enum
				// member name, such as "eSun".
				IconSprite.spriteName = (eWeather == E_Weather.eWaiting ? E_Weather.eUnknow : eWeather).ToString();
				IconSprite.MakePixelPerfect ();
			}
			if (Warning != null) {
				// For example, a selected eRain (4) plays "Selected", while a selected eWaiting
				// (1) stays on the idle state.
				if (isSelected && (int)eWeather > 1) {
					Warning.Play ("Selected");
				} else {
					Warning.Play ("Idel");
				}
			}
		}

		private void SetLabels(string feature, string weather)
		{
			// Unlike the sprites, the labels are not null-checked and must be assigned.
			LabelFeature.text = feature;
			LabelWeather.text = weather;
		}
	}

	public class TWFeatureSelector : MonoBehaviour 
	{
		private TWSlotMachine M_SlotMachine
		{
			// Reads the shared slot machine instance on every access; it is null when that
			// instance is not a TWSlotMachine.
			get { return SlotMachine.ms_oInstance as TWSlotMachine; }
		}

		[SerializeField]
		private TWFeatureSelectItem[] Items;
		[SerializeField]
		private BoxCollider BtnNext;
		[SerializeField]
		private UILabel LabelWinningInfo;

		private Animator FeatureSelector;

		void Start()
		{
			// The Animator on the same object may be absent; every use below is guarded.
			FeatureSelector = gameObject.GetComponent<Animator> ();
			Rest ();
		}

		public void Rest()
		{
			if (Items != null) {
				for (byte idx = 0; idx < Items.Length; ++idx) {
					// InitItem already calls Rest on the item, so the next line repeats it.
					Items [idx].InitItem (this, idx);
					Items [idx].Rest ();
				}
			}
			if (BtnNext != null) {
				BtnNext.gameObject.SetActive(false);
			}
			if (FeatureSelector != null) {
				FeatureSelector.Play ("Idel");		
			}
			if (LabelWinningInfo != null)
				LabelWinningInfo.text = string.Empty;
		}

		public void OpenSelector()
		{
			if (FeatureSelector != null) {
				FeatureSelector.Play ("Start");
			}

			// The explicit cast requires the registered manager to be a TWAudioManager; a null
			// result passes the cast and is skipped.
			TWAudioManager audio_Manager = (TWAudioManager)AudioManager.Get();
			if(null!=audio_Manager){
				audio_Manager.PlaySelectingBGM ();
			}
		}

		public void OnItemSelected(byte itemIdx)
		{
			if (FeatureSelector != null) {
				FeatureSelector.Play ("Response");
			}
			if (Items != null) {
				for (byte idx = 0; idx < Items.Length; ++idx) {
					Items [idx].Wait();
				}
			}
			if (M_SlotMachine != null)
				M_SlotMachine.OnSendFeatureRequest (itemIdx);
		}

		public void SetResultItem(long currentSelectedIdx, long spins, long multiplier, string[] weather)
		{
			if (Items != null) {
				for (byte idx = 0; idx < Items.Length; ++idx) {
					// The weather array needs at least Items.Length entries. For example,
					// currentSelectedIdx 2 highlights only item 2.
					Items [idx].SetSelectedItem(weather[idx], ((currentSelectedIdx ==  idx) ? true : false));
				}
			}
			if (BtnNext != null) {
				BtnNext.gameObject.SetActive(true);
			}
			if (LabelWinningInfo != null) {
				// The localized text receives the spin count as its argument. The multiplier text
				// is appended only above 1, so a multiplier of 1 shows the spins alone.
				LabelWinningInfo.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I007.FreeSpins"), spins);
				if (multiplier > 1) {
					LabelWinningInfo.text += " " + string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I007.Mulitiplier"), multiplier);
				}
			}
		}

		public void ClosePanel()
		{
			Rest ();
			// Unlike OnItemSelected, this does not check M_SlotMachine for null.
			M_SlotMachine.StartBonusFeature ();
		}
	}
}
