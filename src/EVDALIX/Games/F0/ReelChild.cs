/*
 * Drives a single reel column: it owns the Image slots, a parallel array of symbol ids, the reel
 * Animator state and a shader blur amount. showSymbolList is split into bands of RowCount slots:
 * indices below RowCount take random ids, the middle band holds the visible or result symbols, and
 * the band from 2*RowCount receives a copy of an earlier band on each refresh. StartSpin puts the
 * Animator into State 1, and NextSymbols and FinalSymbols rewrite the bands. StopSpin either stops
 * at once or enters a scatter, bonus or event slowdown that ends when a scheduled FeverStop sets
 * State 0. Blur targets set by ActiveBlur and DeactiveBlur are eased toward in FixedUpdate.
 */
using UnityEngine;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine.Events;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Games.F0
{
	public class ReelChild : LinkedEventBase 
	{
		[SerializeField]
		public UnityEvent linkedSpinEvent;

		[SerializeField]
		public UnityEvent linkedNextSpinStopEvent;

		[SerializeField]
		public UnityEvent linkedFeverEvent;

		[SerializeField]
		private int reelIndex;

		[SerializeField]
		private Image[] symbols;

		[SerializeField]
		private Material symbolBlur;

		[SerializeField]
		private GameObject scatterFeverFx;

		[SerializeField]
		private GameObject bonusFeverFx;

		[SerializeField]
		private GameObject eventFeverFx;

		[SerializeField]
		private GameObject longWild;

		/// <summary>
		/// Taken from the same GameObject in Awake; SetReelAnimation does nothing while it is null.
		/// </summary>
		private Animator reelAnimator;

		/// <summary>
		/// Mirrors the Animator's State integer: 1 while spinning, 0 once stopped; IsSpin, IsPlay
		/// and NextSymbols read it.
		/// </summary>
		private int animationState;

		/// <summary>
		/// Symbol ids parallel to symbols, sized in Awake; SetSymbols and SetFinalSymbols write up
		/// to index 3*RowCount-1, so symbols needs at least 3*RowCount slots.
		/// </summary>
		private int[] showSymbolList;

		private float currentBlur;

		private float newBlur;

		private float startBlurTime;

		/// <summary>
		/// Set through OnSpin; when it is 1, SetFinalSymbols copies the middle band instead of the
		/// top band into the bottom band.
		/// </summary>
		private int onSpin;

		private bool eventFever;

		private bool scatterFever;

		private bool bonusFever;

		private Vector3 localPosition;

		private SlotMachine SlotMachine
		{
			get
			{
				return UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		private SlotDataPool SlotDataPool
		{
			get
			{
				return SlotDataPool.Instance;
			}
		}

		private SlotInfo SlotInfo
		{
			get
			{
				return SlotInfo.Instance;
			}
		}

		private SlotSound SlotSound
		{
			get
			{
				return SlotSound.Instance;
			}
		}

		public Image[] Symbols
		{
			get
			{
				return this.symbols;
			}
		}

		public bool IsSpin
		{
			get
			{
				if (this.animationState == 1)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Every slot is given symbolBlur, the material whose blur properties the helpers below set
		/// through symbols[0]. The starting local position is kept for placing the fever effects.
		/// </summary>
		private void Awake()
		{
			this.reelAnimator = base.gameObject.GetComponent<Animator>();
			for (int i = 0; i < this.symbols.Length; i++)
			{
				this.symbols[i].material = this.symbolBlur;
			}
			this.localPosition = base.gameObject.transform.localPosition;
			this.showSymbolList = new int[this.symbols.Length];
		}

		private void Start()
		{
			int num = 0;
			for (int i = 0; i < this.symbols.Length; i++)
			{
				// Only the middle band shows the intro layout: with RowCount 3, slots 3, 4 and 5
				// take IntroSymbols[0..2] for this reel, while slots 0–2 and 6 onward get random
				// ids.
				if (i >= this.SlotMachine.RowCount && i < this.SlotMachine.RowCount * 2)
				{
					this.showSymbolList[i] = this.SlotInfo.IntroSymbols[num].index[this.reelIndex];
					num++;
				}
				else
				{
					this.showSymbolList[i] = this.SlotInfo.GetSymbolRandom(10);
				}
				SymbolData symbolDatum = null;
				symbolDatum = this.SlotDataPool.GetSymbolData(this.showSymbolList[i]);
				if (this.symbols[i].material != this.symbolBlur)
				{
					this.symbols[i].material = this.symbolBlur;
				}
				this.symbols[i].sprite = symbolDatum.sprite;
				// Each Image is resized to its sprite's pixel rect, so every symbol is drawn at
				// its sprite's native size.
				this.symbols[i].rectTransform.sizeDelta = new Vector2(symbolDatum.sprite.rect.width, symbolDatum.sprite.rect.height);
			}
		}

		/// <summary>
		/// Returns the reel to an idle look: clears linked events through the base class, snaps
		/// blur to zero, switches the shader blur flag off and hides every fever effect.
		/// scatterFever and bonusFever are left as they are; StartSpin clears them.
		/// </summary>
		public void Reset()
		{
			base.RemoveEvents();
			this.currentBlur = this.newBlur = 0f;
			this.UseSymbolBlur(this.symbols[0], 0);
			this.SetSymbolBlur(this.symbols[0]);
			if (this.scatterFeverFx != null)
			{
				CommonTools.SetActive(this.scatterFeverFx, false);
			}
			if (this.bonusFeverFx != null)
			{
				CommonTools.SetActive(this.bonusFeverFx, false);
			}
			if (this.eventFeverFx != null)
			{
				CommonTools.SetActive(this.eventFeverFx, false);
			}
			this.onSpin = 0;
			this.eventFever = false;
		}

		public bool IsPlay()
		{
			return this.animationState == 1;
		}

		/// <summary>
		/// Clears all fever flags before entering State 1, so OnLinkedNextSpinStopEvent and
		/// BonusMadeSound act on the new spin only, then applies the machine's normal spin speed.
		/// </summary>
		public void StartSpin()
		{
			this.onSpin = 0;
			this.eventFever = false;
			this.scatterFever = false;
			this.bonusFever = false;
			this.SetReelAnimation(1);
			this.SetReelSpeed(this.SlotMachine.SpinSpeed);
		}

		public void BonusMadeSound()
		{
			if (this.eventFever)
			{
				if (this.SlotMachine.EventSymbol != -1)
				{
					this.SlotSound.PlaySound(SoundName.RANDOM_BONUS_MADE);
				}
			}
		}

		/// <summary>
		/// Chooses how this reel stops, checking in order: fast stop, scatter fever, bonus fever,
		/// event reel, then a plain stop. Each fever branch keeps State 1 and leaves the stop to
		/// the FeverStop it scheduled.
		/// </summary>
		public void StopSpin()
		{
			// On a fast stop the reel enters State 0 at once; SetEventIndexList still marks an
			// event reel so SetFinalSymbols places the event symbol, but no slowdown or vibration
			// happens.
			if (this.SlotMachine.FastStop)
			{
				this.FeverStop();
				this.SetEventIndexList();
				CommonTools.Log(MethodBase.GetCurrentMethod().Name, "FastStop");
				return;
			}
			if (this.SetScatterFever())
			{
				return;
			}
			if (this.SetBonusFever())
			{
				return;
			}
			if (this.SetEvent())
			{
				return;
			}
			this.SetReelAnimation(0);
		}

		/// <summary>
		/// Same precedence as StopSpin but with no side effects: a reel that qualifies for scatter,
		/// bonus or event fever stays spinning, any other reel is set to State 0.
		/// </summary>
		public void StopSpinAnimaiton()
		{
			if (this.IsScatterFever())
			{
				return;
			}
			if (this.IsBonusFever())
			{
				return;
			}
			if (this.IsEventReel())
			{
				return;
			}
			this.SetReelAnimation(0);
		}

		/// <summary>
		/// Hides all fever effects, detaches the bonus effect from any slot and cancels a pending
		/// FeverStop so it cannot change State after the reel has stopped.
		/// </summary>
		public void ReelStop()
		{
			if (this.scatterFeverFx != null)
			{
				CommonTools.SetActive(this.scatterFeverFx, false);
			}
			if (this.bonusFeverFx != null)
			{
				CommonTools.SetActive(this.bonusFeverFx, false);
			}
			if (this.eventFeverFx != null)
			{
				CommonTools.SetActive(this.eventFeverFx, false);
			}
			this.SlotMachine.ReelMain.SetBonusTransform(null);
			base.CancelInvoke("FeverStop");
		}

		public void SetReelSpeed(float speed)
		{
			this.reelAnimator.speed = speed;
		}

		/// <summary>
		/// With no Animator, animationState is not updated either, so IsSpin keeps its previous
		/// value.
		/// </summary>
		private void SetReelAnimation(int state)
		{
			if (this.reelAnimator == null)
			{
				return;
			}
			this.animationState = state;
			this.reelAnimator.SetInteger("State", this.animationState);
		}

		/// <summary>
		/// Sets the shader's _Use_Blur flag on the given image's rendering material; callers pass
		/// symbols[0], and a null material is ignored.
		/// </summary>
		private void UseSymbolBlur(Image image, int use)
		{
			if (image.materialForRendering == null)
			{
				return;
			}
			image.materialForRendering.SetInt("_Use_Blur", use);
		}

		private void SetSymbolBlur(Image image)
		{
			if (image.materialForRendering == null)
			{
				return;
			}
			image.materialForRendering.SetFloat("_Blur_Y", this.currentBlur);
		}

		/// <summary>
		/// Scroll step while spinning: the top band is copied into the bottom band, then the top
		/// and middle bands get fresh random ids and every slot's sprite is refreshed. With
		/// RowCount 3, slots 6–8 receive the old 0–2 before 0–5 are rerolled.
		/// </summary>
		private void SetSymbols()
		{
			if (this.eventFever)
			{
				this.SlotMachine.ReelMain.SetBonusTransform(null);
			}
			int rowCount = this.SlotMachine.RowCount;
			for (int i = 0; i < rowCount; i++)
			{
				this.showSymbolList[i + rowCount * 2] = this.showSymbolList[i];
			}
			for (int j = 0; j < rowCount * 2; j++)
			{
				if (!this.eventFever)
				{
					this.showSymbolList[j] = this.SlotInfo.GetSymbolRandom(10);
				}
				else if (j != this.SlotMachine.EventRowIndex + rowCount)
				{
					this.showSymbolList[j] = this.SlotInfo.GetSymbolRandom(10);
				}
				else
				{
					// On an event reel the middle slot at EventRowIndex is pinned to id 10 and the
					// bonus effect is attached to its transform; any earlier attachment was
					// cleared at the top of the method.
					this.SlotMachine.ReelMain.SetBonusTransform(this.symbols[j].transform);
					this.showSymbolList[j] = 10;
					continue;
				}
			}
			for (int k = 0; k < this.symbols.Length; k++)
			{
				SymbolData symbolDatum = this.SlotDataPool.GetSymbolData(this.showSymbolList[k]);
				if (this.symbols[k].material != this.symbolBlur)
				{
					this.symbols[k].material = this.symbolBlur;
				}
				this.symbols[k].sprite = symbolDatum.sprite;
				this.symbols[k].rectTransform.sizeDelta = new Vector2(symbolDatum.sprite.rect.width, symbolDatum.sprite.rect.height);
			}
		}

		/// <summary>
		/// Final scroll step that lands on the spin result: the bottom band gets the previous top
		/// band, or the middle band when onSpin is 1, the top band is rerolled, and the middle band
		/// takes ResultSymbols for this reel column.
		/// </summary>
		private void SetFinalSymbols()
		{
			if (this.eventFever)
			{
				this.SlotMachine.ReelMain.SetBonusTransform(null);
			}
			int rowCount = this.SlotMachine.RowCount;
			int num = 0;
			if (this.onSpin == 1)
			{
				num = rowCount;
			}
			for (int i = 0; i < rowCount; i++)
			{
				// Each copy reads its source slot before this same iteration overwrites it, since
				// slot i is rerolled and slot i+RowCount replaced just below.
				this.showSymbolList[i + rowCount * 2] = this.showSymbolList[i + num];
				this.showSymbolList[i] = this.SlotInfo.GetSymbolRandom(10);
				if (!this.eventFever)
				{
					// Reels covered by a wild event show ids from GetSymbolRandom(8) in the middle
					// band instead of the result; ReelMain.SetEventSymbols is where results or
					// long wilds are applied to those reels.
					if (this.IsEventReelSymbols())
					{
						this.showSymbolList[i + rowCount] = this.SlotInfo.GetSymbolRandom(8);
					}
					else
					{
						this.showSymbolList[i + rowCount] = this.SlotInfo.ResultSymbols[i, this.reelIndex];
					}
				}
				else if (i != this.SlotMachine.EventRowIndex)
				{
					if (this.IsEventReelSymbols())
					{
						this.showSymbolList[i + rowCount] = this.SlotInfo.GetSymbolRandom(8);
					}
					else
					{
						this.showSymbolList[i + rowCount] = this.SlotInfo.ResultSymbols[i, this.reelIndex];
					}
				}
				else
				{
					// The event row's middle slot is pinned to id 10 and the bonus effect follows
					// it.
					this.SlotMachine.ReelMain.SetBonusTransform(this.symbols[i + rowCount].transform);
					this.showSymbolList[i + rowCount] = 10;
				}
			}
			for (int j = 0; j < this.symbols.Length; j++)
			{
				SymbolData symbolDatum = this.SlotDataPool.GetSymbolData(this.showSymbolList[j]);
				if (this.symbols[j].material != this.symbolBlur)
				{
					this.symbols[j].material = this.symbolBlur;
				}
				this.symbols[j].sprite = symbolDatum.sprite;
				this.symbols[j].rectTransform.sizeDelta = new Vector2(symbolDatum.sprite.rect.width, symbolDatum.sprite.rect.height);
			}
		}

		/// <summary>
		/// A reel enters scatter fever when the machine reports a scatter count of at least 2 for
		/// its index.
		/// </summary>
		private bool IsScatterFever()
		{
			return this.SlotMachine.ScatterCount(this.reelIndex) >= 2;
		}

		/// <summary>
		/// Stores the flag; on fever it shows the scatter effect at the reel's own position,
		/// switches to ScatterSpeed, schedules FeverStop after ScatterStopTime, fires
		/// linkedFeverEvent and vibrates. Returns whether fever started.
		/// </summary>
		private bool SetScatterFever()
		{
			this.scatterFever = this.IsScatterFever();
			if (this.scatterFever)
			{
				if (this.scatterFeverFx != null)
				{
					CommonTools.SetActive(this.scatterFeverFx, true);
					this.scatterFeverFx.transform.localPosition = this.localPosition;
				}
				this.SetReelSpeed(this.SlotMachine.ScatterSpeed);
				base.Invoke("FeverStop", this.SlotMachine.ScatterStopTime);
				this.linkedFeverEvent.Invoke();
				SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
			}
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, this.scatterFever.ToString());
			return this.scatterFever;
		}

		private bool IsBonusFever()
		{
			return this.SlotMachine.BonusCount(this.reelIndex) >= 2;
		}

		/// <summary>
		/// Bonus counterpart of SetScatterFever, using a bonus count of at least 2, BonusSpeed and
		/// BonusStopTime.
		/// </summary>
		private bool SetBonusFever()
		{
			bool flag = this.IsBonusFever();
			this.bonusFever = flag;
			if (flag)
			{
				if (this.bonusFeverFx != null)
				{
					CommonTools.SetActive(this.bonusFeverFx, true);
					this.bonusFeverFx.transform.localPosition = this.localPosition;
				}
				this.SetReelSpeed(this.SlotMachine.BonusSpeed);
				base.Invoke("FeverStop", this.SlotMachine.BonusStopTime);
				this.linkedFeverEvent.Invoke();
				SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
			}
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, flag.ToString());
			return flag;
		}

		/// <summary>
		/// Decides whether this reel's middle band is covered by an event: for LongWild, any
		/// ResultBonus whose Y equals reelIndex; for BigWild, any within one reel of it, so Y 2
		/// covers reels 1, 2 and 3. Other event types return false.
		/// </summary>
		private bool IsEventReelSymbols()
		{
			if (this.SlotMachine.EventType != EventType.LongWild)
			{
				if (this.SlotMachine.EventType == EventType.BigWild)
				{
					for (int i = 0; i < this.SlotInfo.ResultBonus.Count; i++)
					{
						if (this.reelIndex <= this.SlotInfo.ResultBonus[i].Y + 1 && this.reelIndex >= this.SlotInfo.ResultBonus[i].Y - 1)
						{
							return true;
						}
					}
				}
			}
			else
			{
				for (int j = 0; j < this.SlotInfo.ResultBonus.Count; j++)
				{
					if (this.SlotInfo.ResultBonus[j].Y == this.reelIndex)
					{
						return true;
					}
				}
			}
			return false;
		}

		private bool IsEventReel()
		{
			if (this.SlotMachine.EventReelIndex == this.reelIndex)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only marks eventFever; speed and timing are applied by SetEvent, or skipped on a fast
		/// stop.
		/// </summary>
		private bool SetEventIndexList()
		{
			if (!this.IsEventReel())
			{
				return false;
			}
			this.eventFever = true;
			return true;
		}

		/// <summary>
		/// Event slowdown with no effect object or linked event here; eventFeverFx is shown
		/// separately through SetEventFever.
		/// </summary>
		private bool SetEvent()
		{
			if (!this.SetEventIndexList())
			{
				CommonTools.Log(MethodBase.GetCurrentMethod().Name, "false");
				return false;
			}
			this.SetReelSpeed(this.SlotMachine.EventSpeed);
			base.Invoke("FeverStop", this.SlotMachine.EventStopTime);
			SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, "true");
			return true;
		}

		/// <summary>
		/// Shows the event effect at the reel's position, applies EventSpeed and switches the
		/// shader blur flag off.
		/// </summary>
		public void SetEventFever()
		{
			CommonTools.SetActive(this.eventFeverFx, true);
			this.eventFeverFx.transform.localPosition = this.localPosition;
			this.SetReelSpeed(this.SlotMachine.EventSpeed);
			this.UseSymbolBlur(this.symbols[0], 0);
		}

		/// <summary>
		/// Ends any fever by setting State 0; CancelInvoke also drops any other FeverStop still
		/// scheduled.
		/// </summary>
		private void FeverStop()
		{
			this.SetReelAnimation(0);
			base.CancelInvoke("FeverStop");
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, "...");
		}

		public void ActiveLongWild(bool active)
		{
			if (this.longWild == null)
			{
				return;
			}
			if (this.longWild.activeSelf != active)
			{
				CommonTools.SetActive(this.longWild, active);
			}
		}

		/// <summary>
		/// Ignored once the reel is in State 0, so a late call cannot reroll a stopped reel; the
		/// long wild overlay is hidden while symbols scroll.
		/// </summary>
		public void NextSymbols()
		{
			if (this.animationState == 0)
			{
				return;
			}
			this.SetSymbols();
			this.ActiveLongWild(false);
		}

		/// <summary>
		/// Unlike NextSymbols this runs in any state. On an event reel the current Animator speed
		/// is halved, so a speed of 2 becomes 1.
		/// </summary>
		public void FinalSymbols()
		{
			this.SetFinalSymbols();
			if (this.eventFever)
			{
				this.reelAnimator.speed = this.reelAnimator.speed * 0.5f;
			}
		}

		/// <summary>
		/// Starts easing blur toward 10 from now and turns the shader flag on at once; DeactiveBlur
		/// eases back to 0 but leaves the flag on until Reset clears it.
		/// </summary>
		public void ActiveBlur()
		{
			this.newBlur = 10f;
			this.startBlurTime = Time.time;
			this.UseSymbolBlur(this.symbols[0], 1);
		}

		public void DeactiveBlur()
		{
			this.newBlur = 0f;
			this.startBlurTime = Time.time;
		}

		public virtual void OnLinkedSpinEvent()
		{
			this.linkedSpinEvent.Invoke();
		}

		/// <summary>
		/// A reel in any fever does not fire linkedNextSpinStopEvent; its stop comes from FeverStop
		/// instead.
		/// </summary>
		public void OnLinkedNextSpinStopEvent()
		{
			if (this.eventFever)
			{
				return;
			}
			if (this.scatterFever)
			{
				return;
			}
			if (this.bonusFever)
			{
				return;
			}
			this.linkedNextSpinStopEvent.Invoke();
		}

		public void OnSpin(int index)
		{
			this.onSpin = index;
		}

		/// <summary>
		/// Runs every fixed step but returns once currentBlur equals newBlur; otherwise
		/// CommonTools.BlendLeaner derives the value from both targets and startBlurTime, with 1f
		/// as its last argument, and the result goes to _Blur_Y.
		/// </summary>
		private void UpdateBlur()
		{
			if (this.newBlur == this.currentBlur)
			{
				return;
			}
			this.currentBlur = CommonTools.BlendLeaner(this.currentBlur, this.newBlur, this.startBlurTime, 1f);
			this.SetSymbolBlur(this.symbols[0]);
		}

		private void FixedUpdate()
		{
			this.UpdateBlur();
		}
	}
}
