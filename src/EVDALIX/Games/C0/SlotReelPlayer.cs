/*
 * Coordinates all reels of the slot through one spin and reports the result to the machine.
 * PlaySpin starts each reel after a delay that grows with its index. OnPlaySpin passes a shared
 * loop count to every reel once the answer is in. Each reel's OnStop2 calls OnStopReel, which
 * counts stopped reels in StoppedReelCount, runs the scatter and wild fever effects between stops,
 * and calls OnResult after the last one. Reset clears that counter and FeverSoundIndex before the
 * next spin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
	/// <summary>
	/// Slot reel player.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Reel Player")]
	public class SlotReelPlayer : UIBaseWidget
	{
		#region Property
		[SerializeField]	protected SlotReel[] reels;
		[SerializeField]	protected SlotLine[] lines;
		[SerializeField]	protected GameObject prefabCard;
		[SerializeField]	protected GameObject[] prefabCardAnimation;
		[SerializeField]	protected Animation introFx;
		[SerializeField]	protected Animator characterFx;
		[SerializeField]	protected Animation[] scatterFeverFxs;

		protected AudioSource spinPlayer = null;
		protected AudioSource feverWheelSoundPlayer = null;
		#endregion

		#region UnityEngine.MonoBehaviour
		protected override void Awake()
		{
			base.Awake();

			if(reels == null || reels.Length <= 0)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Reels] must not be empty");

			// Each reel's index is its position in the array, which every reel then uses to read
			// its column in the reel tables.
			for(int i = 0; i < reels.Length; i++)
			{
				reels[i].ReelIndex = i;
			}
			if(lines == null || lines.Length <= 0)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Lines] must not be empty");
			if(prefabCard == null)	Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Prefab Card] must not be empty");
		}
		#endregion
		#region Helper Property
		public int FeverSoundIndex
		{
			get;
			set;
		}
		public int StoppedReelCount
		{
			get;
			set;
		}

		public SlotReel[] Reels{ get{ return reels; } }
		public SlotLine[] Lines{ get{ return lines; } }
		public GameObject PrefabCard{ get{ return prefabCard; } }
		public GameObject[] PrefabCardAnimation{ get{ return prefabCardAnimation; } }
		public Animator CharacterFx { get { return characterFx; } }
		public Animation[] ScatterFeverFxs { get { return scatterFeverFxs; } }
		public Animation IntroFx { get { return introFx; } }
		protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		protected SlotMachine Machine{ get{ return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance; } }
		#endregion

		#region Function
		public void Reset()
		{
			StoppedReelCount = 0;
			FeverSoundIndex = 0;

			// Only the first LineCount lines and ReelCount reels are reset, so the arrays must be
			// at least that long.
			for(int i = 0; i < Logic.LineCount; i++)	Lines[i].Reset();
			for(int i = 0; i < Logic.ReelCount; i++)	Reels[i].Reset();

			if (ScatterFeverFxs != null)
				for (int i = 0; i < ScatterFeverFxs.Length; i++) ScatterFeverFxs[i].gameObject.SetActive(false);

			StopSounds();
		}

		protected void OnDestroy()
		{
			StopSounds();
		}
		
		protected void StopSounds()
		{
			PlayFeverSound(false);
			PlaySpinSound(false);
		}

		public void UpdateRandom()
		{
			for(int i = 0; i < Reels.Length; i ++)	Reels[i].UpdateRandom();
		}

		public void UpdateResult()
		{
			for(int i = 0; i < Reels.Length; i ++)	Reels[i].UpdateResult();
		}
		#endregion

		#region Slot General
		#region Intro Visual
		public IEnumerator ShowIntro()
		{
			// Waits for the longer of the intro sound and the intro clip. For example, a 2 s sound
			// with a 3 s clip waits 3 s; with neither, the wait is 0.
			float delay = 0f;

			if(Machine.IntroSound != null)
			{
				delay = Machine.IntroSound.length;
			}

			AudioSource audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.IntroSound);

			if(IntroFx != null)
			{
				bool play = IntroFx.Play("REELPLAYER.Intro");
				delay = Mathf.Max(IntroFx.GetClip("REELPLAYER.Intro").length, delay);
			}

			yield return new WaitForSeconds(delay);
		}

		public virtual void Show()
		{
		}
		#endregion

		#region Reels
		public SlotCard[] FindVisibleCards()
		{
			SlotCard[] CARDS = new SlotCard[Logic.ReelCount];

			for(int i = 0; i < Logic.ReelCount; i ++)
			{
				CARDS[i] = Reels[i].VisibleCard;
			}

			return CARDS;
		}
		
		public SlotCard[] FindMadeCards()
		{
			List<List<int>> ReelTable = Logic.ReelTables[Logic.SpinResultReelTableIndex];
			SlotCard[] CARDS = new SlotCard[Logic.ReelCount];

			for(int i = 0; i < Logic.ReelCount; i ++)
			{
				int kind = ReelTable[i][Logic.SpinResultReelIndices[i]];
				SlotCard card = null;

				// Rules 24 and 25 mark BONUS and WILD results, 26 and 27 only BONUS, and 29 only
				// SCATTER. Any other rule marks every non-EMPTY result. Unmarked reels leave a
				// null entry.
				if(Logic.LineRule == 24 || Logic.LineRule == 25)
				{
					if(kind == (int)SlotLogic.SymbolIndex.BONUS || kind == (int)SlotLogic.SymbolIndex.WILD)		card = Reels[i].VisibleCard;
				}
				else if(Logic.LineRule == 26 || Logic.LineRule == 27)
				{
					if(kind == (int)SlotLogic.SymbolIndex.BONUS)		card = Reels[i].VisibleCard;
				}
				else if(Logic.LineRule == 29)
				{
					if(kind == (int)SlotLogic.SymbolIndex.SCATTER)	card = Reels[i].VisibleCard;
				}
				else if(kind != (int)SlotLogic.SymbolIndex.EMPTY)		card = Reels[i].VisibleCard;

				CARDS[i] = card;
			}

			return CARDS;
		}
		#region Sound
		public bool IsPlayReels()
		{
			for(int i = 0; i < Logic.ReelCount; i ++)
			{
				if(Reels[i].IsPlay())	return true;
			}

			return false;
		}

		public void PlaySpinSound(bool play)
		{
			// Any current spin loop is stopped before a new one starts, so repeated calls never
			// stack two loops.
			if(spinPlayer != null)
			{
				SoundSystem.Instance.StopSoundEFX(spinPlayer);
				spinPlayer = null;
			}

			if(play)
			{
				spinPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.SpinSound, Machine.SpinSoundDelay, true);
			}
		}
		#endregion

		public void StopSpin()
		{
			// Each reel decides for itself whether it can stop. A single stop sound stands in for
			// the per-reel one that OnStop1 skips after Stop.
			for(int i = 0; i < Logic.ReelCount; i++)	Reels[i].Stop();

			var audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.SpinStopSound);
		}
		#endregion
		#region Lines
		#endregion
		#region Result
		public void PlaySpin()
		{
			PlaySpinSound(true);

			// For example, with SpinDelay 0.2 the reels start at 0, 0.2, 0.4 s and so on.
			for(int i = 0; i < Logic.ReelCount; i++)	Reels[i].Play(Machine.SpinDelay * i);
		}

		public void OnPlaySpin()
		{
			// All reels get reel 0's count, capped one below its maximum. For instance, current 3
			// and max 5 gives 3, while current 6 and max 5 gives 4. The next OnUpdateReel1 call
			// then adds one.
			int spinCount = (Reels[0].CurrentSpinCount < Reels[0].MaxSpinCount) ? Reels[0].CurrentSpinCount : Reels[0].MaxSpinCount - 1;

			for(int i = 0; i < Logic.ReelCount; i++) Reels[i].OnPlaySpin(spinCount);
		}

		public IEnumerator OnStopReel(SlotReel reel)
		{
			StoppedReelCount++;

			// Fever is checked after every stop except the last, and not for a reel halted by
			// Stop.
			if(StoppedReelCount < Logic.ReelCount)
			{
				if(!reel.IsStop())	OnStopReel(reel.ReelIndex);
			}

			if (Machine.IsFreeSpinState())
			{
				yield return StartCoroutine(Machine.BonusGame.OnStopMainReel(reel.ReelIndex));
			}

			if(StoppedReelCount >= Logic.ReelCount)
			{
				// The counter is cleared before OnResult, so the next spin starts from zero.
				StoppedReelCount = 0;

				OnResult();
			}
		}

		protected void OnStopReel(int reelIndex)
		{
			// ScatterCount and WildCount are called with reelIndex + 1, and compared below with
			// the same calls at reelIndex to tell whether this reel added a symbol. Fever starts
			// at one scatter or two wilds.
			int scatterCount = Logic.ScatterCount(reelIndex + 1);
			int wildCount = Logic.WildCount(reelIndex + 1);
			bool scatterFever = (scatterCount >= 1);
			bool wildFever = (wildCount >= 2);

			// Visible cards on stopped reels that show the fever symbol run their fever effect;
			// every other card has it stopped.
			for(int i = 0; i <= reelIndex; i ++)
			{
				int tableIndex = (int)Logic.SpinResultReelTableIndex;
				int cardIndex = Logic.SpinResultReelIndices[i];

				if((scatterFever && Logic.ReelTables[tableIndex][i][cardIndex] == (int)SlotLogic.SymbolIndex.SCATTER) || 
					(wildFever && Logic.ReelTables[tableIndex][i][cardIndex] == (int)SlotLogic.SymbolIndex.WILD))
				{
					float delayPlay = Reels[i].VisibleCard.ScatterFever(scatterCount);
				}
				else	Reels[i].VisibleCard.StopFever();
			}

			ShowScatterFever(false, reelIndex);

			if (scatterFever || wildFever)
			{
				// Every reel still spinning gets more loops. For example, with FeverAddSpinCount
				// 3, a maximum of 5 becomes 8.
				for(int i = reelIndex + 1; i < Logic.ReelCount; i ++)
				{
					Reels[i].MaxSpinCount += Machine.FeverAddSpinCount;
				}

				ShowScatterFever(true, reelIndex + 1);
				
				if((scatterFever && Logic.ScatterCount(reelIndex) < scatterCount) ||
					(wildFever && Logic.WildCount(reelIndex) < wildCount))
				{
					SingletonNetwork<Vibration>.Instance.Vibrate(100);
					
					// Each new fever step plays the next FeverMadeSound until the array runs out.
					if(FeverSoundIndex < Machine.FeverMadeSound.Length)
					{
						var audioSource = SoundSystem.Instance.PlaySoundEFX(Machine.FeverMadeSound[FeverSoundIndex++]);
					}
				}
			}
		}
		
		protected void OnResult()
		{
			PlayFeverSound(false);
			ShowScatterFever(false, Logic.ReelCount - 1);
			
			for(int i = 0; i < Logic.ReelCount; i ++)	Reels[i].VisibleCard.StopFever();

			Machine.OnResult(SlotMachine.PlayMode.Playing);
		}
		#endregion
		#region Fever
		public void ShowScatterFever(bool show, int index)
		{
			// Indices with no effect object are ignored, so callers can pass reelIndex + 1 past
			// the last one.
			if(ScatterFeverFxs == null || index >= ScatterFeverFxs.Length || ScatterFeverFxs[index] == null)	return;

			if(show)
			{
				ScatterFeverFxs[index].gameObject.SetActive(true);
				// Stopping first makes Open restart from its beginning before Run is queued after
				// it.
				ScatterFeverFxs[index].Stop();
				var openARS = ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Open");
				var runARS = ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Run");

				PlayFeverSound(true);
			}
			else if(ScatterFeverFxs[index].gameObject.activeSelf)
			{
				// Close only plays on an effect that is active; Reset deactivates them all.
				var closeARS = ScatterFeverFxs[index].Play("REELPLAYER.Fever.Close");
			}
		}
		
		public void PlayFeverSound(bool play)
		{
			if(play)
			{
				// Only one looping fever sound exists at a time; further calls while it plays do
				// nothing.
				if(feverWheelSoundPlayer == null)
				{
					feverWheelSoundPlayer = SoundSystem.Instance.PlaySoundEFX(Machine.FeverWheelSound, 0f, true, true);
				}
			}
			else
			{
				if(feverWheelSoundPlayer != null)
				{
					SoundSystem.Instance.StopSoundEFX(feverWheelSoundPlayer);
					feverWheelSoundPlayer = null;
				}
			}
		}
		#endregion
		#region Convert Points
		public float ActivatePayLine(SlotCard[] resultCards)
		{
			float convertDelay = 0f;
			
			// Without a made line no card or line is activated.
			if(Logic.IsMadeLine())
			{
				for(int i = 0; i < resultCards.Length; i ++)
				{
					if(resultCards[i] != null)	convertDelay = resultCards[i].Activate();
				}

				// This overwrites the delays returned by the cards, so the value returned comes
				// from Lines[0].
				convertDelay = Lines[0].Activate();
			}

			// A zero or negative delay, including the no-line case, becomes 0.1 s.
			return convertDelay > 0 ? convertDelay : 0.1f;
		}
		#endregion
		#endregion
	}
}
