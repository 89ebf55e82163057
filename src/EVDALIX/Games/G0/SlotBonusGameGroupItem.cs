/*
 * Drives one pickable item in a slot bonus round: it sets its button state, shows text and plays
 * the animation clips for setup, hiding, reveal and results. Two flags, Selected and Hidden,
 * record what happened to the item, and SetInteractive reads them so a picked or hidden item stays
 * unclickable. The result coroutines (Payout, Multiplier, Strike, Jackpot) each disable the button
 * and set the flags. They then write the label, play the show or hide clip and yield each frame
 * until it stops, and finish with Enable(false). The PlaySound flag they set decides whether
 * PlaySoundFX requests are played.
 */
using System.Collections;
using System.ComponentModel;

using UnityEngine;

using EVDALIX.Tools;

namespace EVDALIX.Games.G0
{
	/// <summary>Slot bonus game item</summary>
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/BonusGame Group Item")]
	public class SlotBonusGameGroupItem : EVDALIX.UI.UIBaseWidget
	{
		#region SERIALIZE FIELD

		[SerializeField]
		protected UILabel			payout				= null;
		[SerializeField]
		protected UILabel			multiplier			= null;
		[SerializeField]
		protected GameObject		button				= null;
		[SerializeField]
		protected Animation			showingFx			= null;
		[SerializeField]
		protected GameObject		hidingFx			= null;
		/// <summary>
		/// Assigned as the time of the Setup clip in Enable(true) before that clip plays.
		/// </summary>
		[SerializeField]
		protected float				setupDelay;

		#endregion

		#region PROPERTIES

		/// <summary>Mini-Game logic</summary>
		protected SlotLogic Logic { get { return EVDALIX.UI.UIBaseLayout<SlotLogic>.Instance; } }

		/// <summary>Slot machine</summary>
		protected SlotMachine Machine { get { return EVDALIX.UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }

		/// <summary>Is it select?</summary>
		[DefaultValue(false)]
		public bool Selected { get; set; }

		/// <summary>Is it hidden?</summary>
		[DefaultValue(false)]
		public bool Hidden { get; set; }

		/// <summary>Sound</summary>
		[DefaultValue(false)]
		public bool PlaySound { get; set; }

		#endregion
		
		#region METHODS

		/// <summary>BUTTON STATUS
		/// [i] value: do you want set up a button's status</summary>
		public void SetInteractive(bool value)
		{
			// Either flag forces the button off whatever is requested; with Selected true,
			// SetInteractive(true) still disables it.
			this.EnableButton((Selected == false && Hidden == false) ? value : false);
		}

		/// <summary>BUTTON STATUS
		/// [i] enable: do you want enable this item?</summary>
		public void EnableButton(bool enable)
		{
			CommonTools.SetButtonEnable(this.button, enable);
		}

		/// <summary>ANIMATION STATUS
		/// [i] enable: do you want enable this item?</summary>
		public void Enable(bool enable)
		{	
			this.EnableButton(enable);
			// Enable(false) only turns the button off; the flags and clips are left as they are,
			// so a finished result keeps its Selected and Hidden state.
			if(enable == true)
			{
				this.Selected = false;
				this.Hidden = false;
				if(this.showingFx != null)
				{
					this.showingFx["BONUS.GAME.Item.Setup"].time = this.setupDelay;
					bool res = this.showingFx.Play("BONUS.GAME.Item.Setup");
				}
			}
		}

		/// <summary>Show this object</summary>
		public void Show()
		{
			CommonTools.SetActive(this, true);
			this.Hidden = false;
		}

		/// <summary>Hide this object</summary>
		public void Hide()
		{
			this.EnableButton(false);
			// The hide effects play only on the first call; repeated calls just keep the button
			// off and the item hidden.
			if(this.Hidden == false)
			{
				if(this.showingFx != null)
				{
					bool res = this.showingFx.Play("BONUS.GAME.Item.Hide");
				}
				if(this.hidingFx != null)
				{
					if(this.hidingFx.GetComponent<ParticleSystem>() != null)
					{
						this.hidingFx.GetComponent<ParticleSystem>().Play();
					}
					if(this.hidingFx.GetComponent<Animation>() != null)
					{
						bool res = this.hidingFx.GetComponent<Animation>().Play();
					}
				}
			}
			this.Hidden = true;
		}

		/// <summary>Show the item content</summary>
		public void Reveal(string value)
		{
			this.EnableButton(false);
			// A hidden item gets no text or clip here but is still marked Selected.
			if(this.Hidden == false)
			{
				if(this.payout != null)		{ this.payout.text		= value; }
				if(this.multiplier != null)	{ this.multiplier.text	= value; }
				if(this.showingFx  != null)	{ bool res = this.showingFx.Play("BONUS.GAME.Item.Reveal"); }
			}
			this.Selected = true;
		}

		/// <summary>Stop the animation</summary>
		public void StopAnimation()
		{
			if(this.showingFx != null)
			{
				this.showingFx.Stop();
			}
		}

		/// <summary>Payout</summary>
		public IEnumerator Payout(int reward, bool show, bool playsound)
		{
			this.EnableButton(false);
			this.Selected = true;
			if(this.payout != null)
			{
				// The shown amount is the machine's total bet times reward, cast to long; a bet of
				// 50 with reward 3 shows 150 in the tool's full-money format.
				this.payout.text = CommonTools.MoneyFormat((long)(this.Machine.TotalBetMoney * reward), MoneyCurrency.None, MoneyType.FullMoney, true);
			}
			if(this.showingFx != null)
			{
				// Set before the clip starts so any PlaySoundFX call made while it runs follows
				// this choice.
				this.PlaySound = playsound;
				this.showingFx.Play(show == true ? "BONUS.GAME.Item.Payout.Show" : "BONUS.GAME.Item.Payout.Hide");
				// Waits one frame per loop until the clip ends, so the caller can only run the
				// next step after the animation when this runs as a coroutine.
				while(this.showingFx.isPlaying == true)
				{
					yield return null;
				}
			}
			this.Enable(false);
		}

		/// <summary>Multiplier</summary>
		public IEnumerator Multiplier(int reward, bool show, bool playsound)
		{
			this.EnableButton(false);
			this.Selected = true;
			if(this.multiplier != null)
			{
				// Reward 5 is shown as "5x".
				this.multiplier.text = (reward.ToString() + "x");
			}
			if(this.showingFx != null)
			{
				this.PlaySound = playsound;
				this.showingFx.Play(show == true ? "BONUS.GAME.Item.Multiplier.Show" : "BONUS.GAME.Item.Multiplier.Hide");
				while(this.showingFx.isPlaying == true)
				{
					yield return null;
				}
			}
			this.Enable(false);
		}

		/// <summary>Strike</summary>
		public IEnumerator Strike(bool show, bool playsound)
		{
			this.EnableButton(false);
			this.Selected = true;
			// Marking the item Hidden as well keeps SetInteractive from re-enabling it and makes
			// later Hide and Reveal calls skip their effects.
			this.Hidden = true;
			if(this.showingFx != null)
			{
				this.PlaySound = playsound;
				this.showingFx.Play(show == true ? "BONUS.GAME.Item.Strike.Show" : "BONUS.GAME.Item.Strike.Hide");
				while(this.showingFx.isPlaying == true)
				{
					yield return null;
				}
			}
			this.Enable(false);
		}

		/// <summary>Jackpot</summary>
		public IEnumerator Jackpot(int reward, bool show, bool playsound)
		{
			this.EnableButton(false);
			this.Selected = true;
			if(this.payout != null)
			{
				this.payout.text = CommonTools.MoneyFormat((long)(this.Machine.TotalBetMoney * reward), MoneyCurrency.None, MoneyType.FullMoney, true);
			}
			if(this.showingFx != null)
			{
				this.PlaySound = playsound;
				this.showingFx.Play(show == true ? "BONUS.GAME.Item.Jackpot.Show" : "BONUS.GAME.Item.Jackpot.Hide");
				while(this.showingFx.isPlaying == true)
				{
					yield return null;
				}
			}
			this.Enable(false);
		}

		/// <summary>PLAY SOUND FX</summary>
		public void PlaySoundFX(AudioClip sound)
		{
			// Requests are dropped unless the last result coroutine was told to play sound.
			if(this.PlaySound == true)
			{
				SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(sound);
			}
		}

		/// <summary>PLAY SOUND FX
		/// [i] sound: sound you want to play</summary>
		public void TriggerPlaySound(AudioClip sound)
		{
			this.PlaySoundFX(sound);
		}

		#endregion
	}
}
