/*
 * Drives the reel area of a slot screen: it starts, extends and stops the serialized reels, reacts
 * as each reel reports a stop, and hands the finished spin to the machine's result handling.
 * PlaySpin starts every reel with a staggered delay and a spin count of int.MaxValue, and
 * OnPlaySpin then gives most reels a finite count. OnStopReel(SlotReel) counts stops until all
 * reels are done, then calls OnResult. Between stops, a scatter or bonus set one short of paying
 * speeds up and lengthens the remaining reels and shows a fever effect over the next reel. Rules
 * come from the SlotLogic singleton; sounds, delays and state come from the SlotMachine held by
 * GameMain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/Reel Player")]
	public class SlotReelPlayer : UIBaseWidget
	{
		/// <summary>The special card kinds.</summary>
		public enum Symbol
		{
			/// <summary>
			/// Scatter and Bonus share the values of the SlotLogic.Special members, so casting
			/// between the two enums keeps the card kind.
			/// </summary>
			Scatter = SlotLogic.Special.Scatter,
			Bonus = SlotLogic.Special.Bonus,
		}

		/// <summary>
		/// Reels in left-to-right order. Fever logic treats reels with a higher index as still
		/// spinning when a lower one stops.
		/// </summary>
		[SerializeField]
		protected SlotReel[] reels;
		
		/// <summary>
		/// Indexed by pay line number, both through rank.line in ActivatePayLine and by loop index
		/// in ShowPayLine.
		/// </summary>
		[SerializeField]
		protected SlotLine[] lines;
		
		[SerializeField]
		protected GameObject prefabCard;
		
		[SerializeField]
		protected GameObject[] prefabCardAnimation;
		
		[SerializeField]
		protected Animation introFx;
		
		[SerializeField]
		protected Animation introUIFX;

		[SerializeField]
		protected Animator characterFx;
		
		[SerializeField]
		protected Animation scatterFeverFx;

		[SerializeField]
		protected Animation bonusFeverFx;
		
		/// <summary>
		/// Handle of the looping spin sound, null when none plays, so PlaySpinSound can stop it
		/// before starting another.
		/// </summary>
		protected AudioSource spinPlayer;
		
		/// <summary>
		/// One looping fever sound shared by the scatter and bonus fever effects, so hiding either
		/// effect stops it.
		/// </summary>
		protected AudioSource feverWheelSoundPlayer;

		protected override void Awake()
		{
			base.Awake();

			if (reels == null || reels.Length <= 0) {
				Error(MethodInfo.GetCurrentMethod().Name + " > [Reels] must not be empty");
			}

			// ReelIndex follows array order, and OnStopReel(SlotReel) passes it on to choose which
			// later reels to extend.
			for (int r = 0; r < reels.Length; r++) {
				reels[r].ReelIndex = r;
			}
			
			if (lines == null || lines.Length <= 0) {
				Error(MethodInfo.GetCurrentMethod().Name + " > [Lines] must not be empty");
			}
			
			if (prefabCard == null) {
				Error(MethodInfo.GetCurrentMethod().Name + " > [Prefab Card] must not be empty");
			}
		}
		
		/// <summary>
		/// Number of reels that have reported a stop in the current spin. OnStopReel resets it to 0
		/// after the last one, and Reset clears it too.
		/// </summary>
		public int StoppedReelCount { get; set; }

		public SlotReel[] Reels {
			get {
				return reels;
			}
		}
		
		public SlotLine[] Lines {
			get {
				return lines;
			}
		}
		
		public GameObject PrefabCard {
			get {
				return prefabCard;
			}
		}
		
		public GameObject[] PrefabCardAnimation {
			get {
				return prefabCardAnimation;
			}
		}
		
		public Animator CharacterFx {
			get {
				return characterFx;
			}
		}

		public Animation ScatterFeverFx {
			get {
				return scatterFeverFx;
			}
		}

		public Animation BonusFeverFx {
			get {
				return bonusFeverFx;
			}
		}
		
		public Animation IntroFx {
			get {
				return introFx;
			}
		}

		protected SlotLogic Logic {
			get {
				return SlotLogic.Instance;
			}
		}

		protected SlotMachine Machine {
			get {
				return GameMain.Instance as SlotMachine;
			}
		}
		
		protected SlotGRC Server {
			get {
				return SlotGRC.Instance;
			}
		}

		public void Reset()
		{
			StoppedReelCount = 0;
			// Loops run to Logic.LineCount and Logic.ReelCount, so the serialized arrays must hold
			// at least that many entries.
			for (int l = 0; l < Logic.LineCount; l++) {
				Lines[l].Reset();
			}
			for (int r = 0; r < Logic.ReelCount; r++) {
				Reels[r].Reset();
			}
			
			// Fever effects are turned off outright here, without the close clip and the card
			// StopFever calls that ShowScatterFever(false) and ShowBonusFever(false) perform.
			CommonTools.SetActive(ScatterFeverFx, false);
			CommonTools.SetActive(BonusFeverFx, false);
			
			StopSounds();
		}

		protected void OnDestroy() {
			// Stops the looping spin and fever sounds so their handles do not outlive the
			// component.
			StopSounds();
		}

		protected void StopSounds() {
			PlayFeverSound(false);
			PlaySpinSound(false);
		}

		public void UpdateRandom()
		{
			for (int r = 0; r < Reels.Length; r++) {
				Reels[r].UpdateRandom();
			}
		}

		public void UpdateResult()
		{
			for (int r = 0; r < Reels.Length; r++) {
				Reels[r].UpdateResult();
			}
		}
		
		public IEnumerator ShowIntro() {
			// The final wait is the longest of the intro sound and the two intro clips. For
			// example, a 2.5 s sound with a 3 s UI clip waits 3 s, and that wait comes after all
			// card delays.
			float introSoundDuration = Machine.IntroSound != null ? Machine.IntroSound.length : 0f;
			SoundSystem.Instance.PlaySoundEFX(Machine.IntroSound, 0f, false, false, false, 1, 1);
			
			PlayCharacter("Intro");
			if (introUIFX != null) {
				introUIFX.Play("Main.Intro");
				introSoundDuration = Mathf.Max(introUIFX.GetClip("Main.Intro").length, introSoundDuration);
			}
			
			if (IntroFx != null) {
				IntroFx.Play("REELPLAYER.Intro");
				introSoundDuration = Mathf.Max(IntroFx.GetClip("REELPLAYER.Intro").length, introSoundDuration);
			}
			
			SlotCard[,] visibleCards = FindVisibleCards();
			// Cards reveal row by row, left to right within a row, with IntroCardDelay after each
			// card. For example, 3 rows by 5 reels gives 15 delays before the final wait.
			for (int rowIndex = 0; rowIndex < Logic.RowCount; rowIndex++) {
				for (int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++) {
					float reelSoundDuration = visibleCards[rowIndex, reelIndex].ShowIntro();
					yield return new WaitForSeconds(Machine.IntroCardDelay);
				}
			}
			
			yield return new WaitForSeconds(introSoundDuration);
		}

		public void Show() {
			PlayCharacter("Intro");

			if (IntroFx != null) {
				IntroFx.Play("REELPLAYER.Show");
			}
		}

		public void Open() {
			// introUIFX takes precedence: with it, the clip depends on whether a special game is
			// running; without it, IntroFx plays its Open clip only when that clip exists.
			if (introUIFX != null) {
				if (Machine.IsRunSpecialGame) {
					introUIFX.Play("SPECIALGAME.End");
				}
				else {
					introUIFX.Play("BONUSGAME.End");
				}
			}
			else if (IntroFx != null && IntroFx.GetClip("REELPLAYER.Open") != null) {
				IntroFx.Play("REELPLAYER.Open");
			}
		}
		
		public void Close() {
			// With introUIFX set and a special game running, nothing plays here. Otherwise the
			// same precedence as Open applies.
			if (introUIFX != null) {
				if (!Machine.IsRunSpecialGame) {
					introUIFX.Play("BONUSGAME.Intro");
				}
			}
			else if (IntroFx != null && IntroFx.GetClip("REELPLAYER.Close") != null) {
				IntroFx.Play("REELPLAYER.Close");
			}
		}

		public SlotCard[,] FindVisibleCards()
		{
			// The result is indexed [row, reel], transposing each reel's VisibleCards, so every
			// reel must expose at least Logic.RowCount visible cards.
			SlotCard[,] cards = new SlotCard[Logic.RowCount, Logic.ReelCount];
			for (int r = 0; r < Logic.ReelCount; r++) {
				SlotCard[] reelCards = Reels[r].VisibleCards;
				for (int c = 0; c < Logic.RowCount; c++) {
					cards[c, r] = reelCards[c];
				}
			}
			return cards;
		}

		public bool IsPlayReels()
		{
			// Returns true as soon as any reel reports IsPlay, so it returns false only when no
			// reel does.
			for (int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++) {
				SlotReel reel = Reels[reelIndex];
				if (reel.IsPlay()) {
					return true;
				}
			}
			return false;
		}

		public void PlaySpinSound(bool play) {
			// Any running spin sound is stopped first, so true restarts the loop instead of
			// stacking a second one, and false just stops it.
			if (spinPlayer != null) {
				SoundSystem.Instance.StopSoundEFX(spinPlayer, false);
				spinPlayer = null;
			}
			
			if (play) {
				spinPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.SpinSound, 0f, true, false);
			}
		}
		
		public void StopSpin() {
			// Tells every reel to stop, then plays the stop sound once without keeping its handle.
			for (int r = 0; r < Logic.ReelCount; r++) {
				Reels[r].Stop();
			}
			
			AudioSource p = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpinStopSound, 0f, false, false);
		}
		
		public void PlaySpin() {
			PlaySpinSound(true);
			
			// The character trigger differs between free spins and normal spins, as
			// Machine.FreeSpinState decides from the current state.
			if (Machine.FreeSpinState(Machine.State)) {
				PlayCharacter("FreeSpin");
			}
			else {
				PlayCharacter("Spin");
			}
			
			// Each reel starts SpinDelay * r later; with a SpinDelay of 0.1 s, reel 3 starts at
			// 0.3 s. Every reel gets a spin count of int.MaxValue until OnPlaySpin passes a finite
			// one.
			for (int r = 0; r < Logic.ReelCount; r++) {
				Reels[r].Play(Machine.SpinDelay * r, Machine.CurrentSpinSpeed, int.MaxValue);
			}
		}

		public void OnPlaySpin() {
			// The target is Machine.SpinCount while reel 0 is below it, else one past reel 0's
			// count. With a SpinCount of 10, a current count of 4 gives 10 and a count of 12 gives
			// 13.
			int spinCount = Reels[0].CurrentSpinCount < Machine.SpinCount ? Machine.SpinCount : Reels[0].CurrentSpinCount + 1;
			for (int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++) {
				// A reel keeps int.MaxValue when Logic's scatter or bonus count at its index is
				// within one of the pay count, such as pay count 3 with count 2. For such a reel,
				// the fever branch of OnStopReel(int) later sets a finite count.
				bool isScatterMade = Logic.ScatterCount(reelIndex) >= Logic.PayCount(SlotLogic.Special.Scatter) - 1;
				bool isBonusMade = Logic.BonusCount(reelIndex) >= Logic.PayCount(SlotLogic.Special.Bonus) - 1;
				Reels[reelIndex].Play(-1f, -1f, isScatterMade || isBonusMade ? int.MaxValue : spinCount);
			}
		}

		public void OnStopReel(SlotReel reel) {
			StoppedReelCount++;
			
			// Before the last stop, the spin sound is cut and the fever check runs for this reel
			// unless it reports IsStop. The last stop resets the counter before OnResult, so the
			// next spin counts from 0.
			if (StoppedReelCount < Logic.ReelCount) {
				PlaySpinSound(false);
				
				if (!reel.IsStop()) {
					OnStopReel(reel.ReelIndex);
				}
			}
			else {
				StoppedReelCount = 0;
				OnResult();
			}
		}
		
		protected void OnStopReel(int reelIndex) {
			// Counts are read at reelIndex + 1, the same index OnPlaySpin uses for that reel, so
			// the decision concerns the reel after the one that stopped.
			int scatterCount = Logic.ScatterCount(reelIndex + 1);
			int bonusCount = Logic.BonusCount(reelIndex + 1);
			bool isScatterMade = scatterCount >= Logic.PayCount(SlotLogic.Special.Scatter) - 1;
			bool isBonusMade = bonusCount >= Logic.PayCount(SlotLogic.Special.Bonus) - 1;
			// Matching cards on the stopped reel and on every reel before it get fever, driven by
			// the current count.
			for (int reelIndexChecked = 0; reelIndexChecked <= reelIndex; reelIndexChecked++) {
				foreach (SlotCard card in Reels[reelIndexChecked].VisibleCards) {
					if (isScatterMade) {
						if (card.Kind == SlotLogic.Special.Scatter) {
							card.ScatterFever(scatterCount);
						}
					}
					
					if (isBonusMade) {
						if (card.Kind == SlotLogic.Special.Bonus) {
							card.BonusFever(bonusCount);
						}
					}
				}
			}
			
			if (isScatterMade) {
				for (int r = reelIndex + 1; r < Logic.ReelCount; r++) {
					// Remaining reels gain count / (ReelCount - 1) - 0.4 in speed; with 5 reels
					// and 2 scatters that is 2/4 - 0.4 = 0.1. Only the next reel gets a finite
					// count (its current count plus the scatter count plus 1), and later reels get
					// int.MaxValue.
					Reels[r].Play(-1f, Reels[r].CurrentSpinSpeed + ((float)scatterCount / (float)(Logic.ReelCount - 1) - 0.4f), r == reelIndex + 1 ? Reels[r].CurrentSpinCount + scatterCount + 1 : int.MaxValue);
				}
				
				ShowScatterFever(true, reelIndex + 1);
				
				// Vibration and the made sound fire only when the count at reelIndex + 1 is larger
				// than the count at reelIndex.
				if (Logic.ScatterCount(reelIndex) < scatterCount) {
					SingletonNetwork<Vibration>.Instance.Vibrate(100);
					AudioSource p = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.FeverMadeSound, 0f, false, false);
				}
			}
			
			if (isBonusMade) {
				// Same extension as the scatter branch but with the bonus count. When both are
				// made, these Play calls run last, so their speed and counts are the ones passed
				// last.
				for (int r = reelIndex + 1; r < Logic.ReelCount; r++) {
					Reels[r].Play(-1f, Reels[r].CurrentSpinSpeed + ((float)bonusCount / (float)(Logic.ReelCount - 1) - 0.4f), r == reelIndex + 1 ? Reels[r].CurrentSpinCount + bonusCount + 1 : int.MaxValue);
				}
				
				ShowBonusFever(true, reelIndex + 1);
				
				if (Logic.BonusCount(reelIndex) < bonusCount) {
					SingletonNetwork<Vibration>.Instance.Vibrate(100);
					AudioSource p = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.FeverMadeSound, 0f, false, false);
				}
			}
		}

		protected void OnResult() {
			// Both fever effects close before the machine evaluates the spin. The -1 index is not
			// read when hiding.
			ShowBonusFever(false, -1);
			ShowScatterFever(false, -1);
			Machine.OnResult(SlotMachine.PlayMode.Playing);
		}
		
		public void ShowScatterFever(bool show, int index) {
			if (ScatterFeverFx == null) {
				return;
			}
			
			if (show) {
				ScatterFeverFx.gameObject.SetActive(true);
				
				// index is a reel index: the effect moves to that reel's x position and keeps its
				// own y and z.
				ScatterFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, ScatterFeverFx.transform.localPosition.y, ScatterFeverFx.transform.localPosition.z);
				// Stop clears whatever is playing, so the queued Open clip starts at once and Run
				// follows it.
				ScatterFeverFx.Stop();
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				AnimationState fxRun = ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				
				PlayFeverSound(true);
			}
			else if (ScatterFeverFx.gameObject.activeSelf) {
				ScatterFeverFx.Play("REELPLAYER.Fever.Close");
				
				PlayFeverSound(false);
				
				if (!Logic.IsMadeScatter()) {
					for (int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++) {
						foreach (SlotCard card in Reels[reelIndex].VisibleCards) {
							if (card.Kind == SlotLogic.Special.Scatter) {
								card.StopFever();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors ShowScatterFever for the bonus effect, bonus cards and Logic.IsMadeBonus, and
		/// uses the same shared fever sound.
		/// </summary>
		public void ShowBonusFever(bool show, int index) {
			if (BonusFeverFx == null) {
				return;
			}
			
			if (show) {
				BonusFeverFx.gameObject.SetActive(true);
				
				BonusFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, BonusFeverFx.transform.localPosition.y, BonusFeverFx.transform.localPosition.z);
				BonusFeverFx.Stop();
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				AnimationState fxRun = BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				
				PlayFeverSound(true);
			}
			else if (BonusFeverFx.gameObject.activeSelf) {
				BonusFeverFx.Play("REELPLAYER.Fever.Close");
				
				PlayFeverSound(false);
				
				if (!Logic.IsMadeBonus()) {
					for (int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++) {
						foreach (SlotCard card in Reels[reelIndex].VisibleCards) {
							if (card.Kind == SlotLogic.Special.Bonus) {
								card.StopFever();
							}
						}
					}
				}
			}
		}
		
		public void PlayFeverSound(bool play) {
			if (play) {
				// Starting is skipped while the fever sound already plays, so both fever effects
				// share one loop. Stopping clears the handle so the next start creates a new one.
				if (feverWheelSoundPlayer == null) {
					feverWheelSoundPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.FeverWheelSound, 0f, true, true, false);
				}
			}
			else if (feverWheelSoundPlayer != null) {
				SoundSystem.Instance.StopSoundEFX(feverWheelSoundPlayer, false);
				feverWheelSoundPlayer = null;
			}
		}

		public float ActivatePayLine(SlotCard[,] resultCards)
		{
			float duration = 0f;
			// For each Line rank, the first rank.count cards along the line are activated reel by
			// reel, and LineRule maps [line, reel] to a row.
			for (int i = 0; i < Logic.ResultRank.Count; i++) {
				SlotLogic.RankInfo rank = Logic.ResultRank[i];
				if (rank.rank == SlotLogic.Rank.Line) {
					for (int reelIndex = 0; reelIndex < rank.count; reelIndex++) {
						float d = resultCards[Logic.LineRule[rank.line, reelIndex], reelIndex].Activate();
					}
					
					// duration is overwritten for each winning line, so the last line's Activate
					// time is returned. With no line wins the method returns 0.1.
					duration = Lines[rank.line].Activate();
				}
			}
			
			return duration > 0f ? duration : 0.1f;
		}

		public void ShowPayLine(bool show)
		{
			for (int l = 0; l < Logic.LineCount; l++) {
				if (show && l < Machine.BetLineCount) {
					Lines[l].Show(show);
				}
				else {
					Lines[l].Reset();
				}
			}
		}

		public void PlayCharacter(string action) {
			if (CharacterFx != null) {
				// The character object is activated on every call before the trigger is set.
				CharacterFx.gameObject.SetActive(true);
				CharacterFx.SetTrigger(action);
			}
		}
	}
}
