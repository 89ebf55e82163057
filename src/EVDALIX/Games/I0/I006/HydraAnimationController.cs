/*
 * Runs a pick-a-head hydra bonus on GAF clips. Entry loads the prizes into a queue and plays the
 * intro set; when it ends, the idle set plays and the head buttons appear. A click turns off every
 * remaining head's collider, and CutOffHead plays the CutOff_<id> fight set together with the
 * reaction clips of heads not yet cut. The fight set's mid-clip trigger writes the next queued
 * prize into that head's label. Its finish shows idle again without the cut head and re-enables
 * picking, until the number of cuts equals the prize count and OnBonusFinished is raised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using GAF.Core;
using GAFInternal.Core;
using EVDALIX;
using System.Linq;

namespace EVDALIX.Games.I0.I006
{
	public class HydraAnimationController : MonoBehaviour
	{
		public EventHandler<HydraEventArgs> OnHeadCuttedOffEvent = null;
		public EventHandler<EventArgs> OnBonusFinished = null;

		[SerializeField]
		public bool DebugMode = false;

		[SerializeField]
		public List<GAFAnimationSet> FightAnimationSets = null;
		[SerializeField]
		public GAFAnimationSet IntroAnimationSet = null;
		[SerializeField]
		public GAFAnimationSet IdleAnimationSet = null;
		[SerializeField]
		public List<GAFMovieClip> HydraReactClips = null;
		[SerializeField]
		public List<HydraSelectingController> HeadSelectClips = null;
		[SerializeField]
		public List<UILabel> WinLabels = null;
		
		[SerializeField]
		public GameObject Background = null;
		
		[SerializeField]
		public UILabel Instruction = null;
		
		[SerializeField]
		public string InstructionLocalizationKey = null;
		/// <summary>
		/// Joined with a head ID to find a fight set by Name; for example, head 2 uses "CutOff_2".
		/// </summary>
		private static readonly string FIGHT_PREFIX = "CutOff_";

		public int TotalPickCount{ get; private set; }
		public int CuttedOffSequence{ get; private set; }
		
		/// <summary>
		/// Reaction clips keyed by head ID for heads still uncut; CutOffHead removes the key of
		/// each head it cuts.
		/// </summary>
		private IDictionary<int, GAFMovieClip> beCuttedHydraReactClips = new Dictionary<int, GAFMovieClip>();
		private Queue<HydraData> hydraScores = new Queue<HydraData>();
		private List<HydraSelectingController> remainingHeadSelectClips = new List<HydraSelectingController>();
		
		void Awake()
		{
			foreach(var animSet in FightAnimationSets)
			{
				animSet.Init();
				
				animSet.OnTriggerdEvent += OnHeadCuttedOff;
				animSet.OnClipFinished += OnClipFinished;
			}
			
			foreach(var hsc in HeadSelectClips)
			{
				hsc.OnHydraClicked += OnHeadClicked;
				hsc.gameObject.SetActive(false);
			}

			IntroAnimationSet.Init();
			IntroAnimationSet.OnClipFinished += OnIntroAnimationSetPlayFinished;
			
			IdleAnimationSet.Init();
		}
		
		void Start()
		{}

		/// <summary>
		/// Starts the bonus on its prizes, in the order the heads will pay them: one head is cut per
		/// prize, every head starts uncut, and the intro plays before the heads can be picked.
		/// </summary>
		public void Entry(IList<HydraData> hydraData)
		{
			TotalPickCount = hydraData.Count;
			CuttedOffSequence = 0;
			hydraScores = new Queue<HydraData>(hydraData);

			beCuttedHydraReactClips.Clear();
			// Keys start at 1 to match head IDs: with three reaction clips the keys are 1, 2 and
			// 3.
			for (int i = 0; i < HydraReactClips.Count; i++)
				beCuttedHydraReactClips.Add(i + 1, HydraReactClips[i]);
			remainingHeadSelectClips = new List<HydraSelectingController>(HeadSelectClips);

			foreach (var label in WinLabels)
				label.text = string.Empty;
			Instruction.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(InstructionLocalizationKey);

			Background.SetActive(true);
			IntroAnimationSet.Play();
		}

		public void Exit(){
			foreach (var headSelect in HeadSelectClips) {
				headSelect.gameObject.SetActive (false);
			}
			
			Background.SetActive(false);
			IdleAnimationSet.Disable();
			IdleAnimationSet.Reset();
		}

		public void CutOffHead(int headID)
		{
			if (IsOutOfHeadRange(headID))
				return;
								
			string animSetName = string.Format("{0}{1}", FIGHT_PREFIX, headID);
			
			var clips = new List<GAFMovieClip>();
			
			// Removing first leaves only the other heads' reactions: cutting head 2 out of keys 1,
			// 2 and 3 joins reaction clips 1 and 3 to the fight set. The idle set is hidden while
			// the fight plays.
			beCuttedHydraReactClips.Remove(headID);
			clips.AddRange(
				beCuttedHydraReactClips.Values
				);
			
			IdleAnimationSet.Disable();
			FightAnimationSets.Find(x => x.Name.Equals(animSetName)).JoinAndPlay(clips);
			
			Instruction.gameObject.SetActive(false);
		}

		bool IsOutOfHeadRange(int headID)
		{
			var animSetName = string.Format("{0}{1}", FIGHT_PREFIX, headID);
			return !beCuttedHydraReactClips.ContainsKey(headID) || FightAnimationSets.Find(x => x.Name.Equals(animSetName)) == null || beCuttedHydraReactClips.Count < TotalPickCount;
		}

		#region Events
		void OnHeadCuttedOff(object sender, System.EventArgs e)
		{
			// The head ID comes from the sender's position in FightAnimationSets, so that list
			// must hold head 1 first; the same index picks the win label.
			int index = FightAnimationSets.IndexOf(sender as GAFAnimationSet);
			int headID = index + 1;
			
			if (OnHeadCuttedOffEvent != null)
				OnHeadCuttedOffEvent(this, new HydraEventArgs(headID, CuttedOffSequence));
			
			CuttedOffSequence++;

			// Prizes leave the queue in Entry's order, whichever head is cut; Dequeue throws
			// InvalidOperationException if more cuts trigger than prizes were given.
			WinLabels [index].text = hydraScores.Dequeue ().FormattedPrize;
		}
		
		void OnClipFinished(object sender, System.EventArgs e)
		{
			var animSet = sender as GAFAnimationSet;
			
			int index = FightAnimationSets.IndexOf(animSet);
			int headID = index + 1;
			
			animSet.Disable();
			
			// Only heads not yet picked get their colliders back; OnHeadClicked removed the picked
			// head from this list.
			foreach(var headSelect in remainingHeadSelectClips)
				headSelect.ToggleCollider(true);
			
			// Hides the cut head's idle clip. Ignore records the head ID as a clip index, so the
			// idle Clips must be ordered to match, and index 0 is never recorded.
			IdleAnimationSet.Ignore(headID);
			IdleAnimationSet.Enable();
			
			Instruction.gameObject.SetActive(true);
			
			if (IsFinishedBonus())
			{
				// Colliders were re-enabled above, so the finished case switches all of them off
				// again before raising the event.
				foreach(var headSelect in HeadSelectClips)
					headSelect.ToggleCollider(false);
								
				if (OnBonusFinished != null)
					OnBonusFinished(this, EventArgs.Empty);

			}
		}
		
		void OnHeadClicked(object sender, HydraEventArgs e)
		{
			var headSelect = sender as HydraSelectingController;
			
			// Every remaining collider goes off first, so no second head can be picked while the
			// fight plays.
			foreach(var hsc in remainingHeadSelectClips)
				hsc.ToggleCollider(false);
			
			bool isRemoved = remainingHeadSelectClips.Remove(headSelect);
			
			CutOffHead(e.HeadID);
		}


		#endregion

		bool IsFinishedBonus()
		{
			return CuttedOffSequence == TotalPickCount;
		}

		#region HydraAnimationSet event
		void OnIntroAnimationSetPlayFinished(object sender, System.EventArgs e)
		{
			IdleAnimationSet.Play();
			
			// Heads stay inactive from Awake until the intro set ends; Reset runs after each one
			// is activated.
			foreach(var hsc in HeadSelectClips)
			{
				hsc.gameObject.SetActive(true);
				hsc.Reset();
			}
		}
		#endregion
	}
	
	public class HydraData
	{
		public HydraData(int idx, string formattedPrize, long prize, bool isMultiplierPicked)
		{
			Index = idx;
			FormattedPrize = formattedPrize;
			Prize = prize;
			IsMultiplierPicked = isMultiplierPicked;
		}
		
		public int Index
		{ get; private set; }
		
		public string FormattedPrize
		{ get; private set; }
		
		public long Prize
		{ get; private set; }
		
		public bool IsMultiplierPicked
		{ get; private set; }
	}
	
	public class HydraEventArgs : System.EventArgs
	{
		public HydraEventArgs(int headID, int cuttedOffSequence)
		{
			HeadID = headID;
			CuttedOffSequence = cuttedOffSequence;
		}
		
		public int HeadID
		{ get; private set; }
		
		public int CuttedOffSequence
		{ get; private set; }
	}
	
	[Serializable]
	public class GAFAnimationSet
	{
		public EventHandler<System.EventArgs> OnTriggerdEvent = null;
		public EventHandler<System.EventArgs> OnClipFinished = null;
		
		public string Name;
		public GAFMovieClip MainClip;
		public List<GAFMovieClip> Clips;
		
		/// <summary>
		/// Frame for OnTriggerdEvent. Init registers it only when it lies strictly between 0 and
		/// the last frame, for example 1 to 48 for a 50-frame clip, so 0 turns the event off.
		/// </summary>
		public uint TriggerdEventFrame = 0;
		
		public bool IsDisabledSetAfterFinished;
		
		/// <summary>
		/// Clips last passed to Play or JoinAndPlay; Disable, Enable and the finish handler act on
		/// this list.
		/// </summary>
		List<GAFMovieClip> allPlayedClips = new List<GAFMovieClip>();
		/// <summary>
		/// Positions in the played list whose clips are shown inactive and stopped instead of
		/// played; Reset clears them.
		/// </summary>
		List<int> ignoredClipIndex = new List<int>();
		
		#region public method
		public void Init()
		{
			if (MainClip != null)
			{
				if (TriggerdEventFrame > 0 && TriggerdEventFrame < MainClip.getFramesCount() - 1)
					MainClip.addTrigger(OnMainClipTriggeredEvent, TriggerdEventFrame);
				
				MainClip.addTrigger(OnMainClipFinished,  MainClip.getFramesCount() - 1);
			}
		}
		
		public void Reset()
		{
			allPlayedClips.Clear();
			ignoredClipIndex.Clear();
		}
		
		public void Play()
		{
			allPlayedClips.Clear();
			allPlayedClips.AddRange(Clips);
			
			Play(allPlayedClips);
		}
		
		public void Play(List<GAFMovieClip> clips)
		{
			if (clips != null)
			{
				for (int i = 0; i < clips.Count; i ++)
				{
					// Ignore indices are positions in the list being played, so in a joined list
					// they can fall on joined clips as well.
					if (IsIgnoredClip(i))
					{
						clips[i].gameObject.SetActive(false);
						clips[i].stop();
					}
					else
					{
						clips[i].gameObject.SetActive(true);
						clips[i].stop();
						clips[i].play();
					}
				}
			}
		}
		
		bool IsIgnoredClip(int clipIndex)
		{
			return ignoredClipIndex.Count > 0 && ignoredClipIndex.IndexOf (clipIndex) != -1;
		}
		
		/// <summary>
		/// Set clip which won't be played ex: Hydra reaction
		/// </summary>
		/// <param name="clipIndex">Clip index.</param>
		public void Ignore(int clipIndex)
		{
			// Only indices from 1 to Clips.Count - 1 are kept, and others are dropped without
			// notice. A repeated index is added again.
			if (clipIndex > 0 && clipIndex < Clips.Count)
				ignoredClipIndex.Add(clipIndex);
		}
		
		public void Disable()
		{
			if (allPlayedClips != null && allPlayedClips.Count > 0)
			{
				for (int i = 0; i < allPlayedClips.Count; i++)
					allPlayedClips[i].gameObject.SetActive(false);
			}
		}
		
		public void Enable()
		{
			if (allPlayedClips != null && allPlayedClips.Count > 0)
			{
				for (int i = 0; i < allPlayedClips.Count; i++)
				{
					if (IsIgnoredClip(i))
						allPlayedClips[i].gameObject.SetActive(false);
					else 
						allPlayedClips[i].gameObject.SetActive(true);
				}
			}
		}
		
		/// <summary>
		/// The set's own Clips come first, then joinClips, and either may be null; nothing plays
		/// when both are null or empty.
		/// </summary>
		public void JoinAndPlay(List<GAFMovieClip> joinClips)
		{
			allPlayedClips.Clear();
			if (Clips != null && joinClips != null)
			{
				allPlayedClips.AddRange(Clips);
				
				allPlayedClips.AddRange(joinClips);
			}
			else if (Clips != null && joinClips == null)
			{
				allPlayedClips.AddRange(Clips);
			}
			
			else if (Clips == null && joinClips != null)
			{
				allPlayedClips.AddRange(joinClips);
			}
			
			if (allPlayedClips.Count > 0)
				Play(allPlayedClips);
		}
		
		#endregion
		
		#region event
		void OnMainClipTriggeredEvent(GAFBaseClip clip)
		{
			if (OnTriggerdEvent != null)
				OnTriggerdEvent(this, System.EventArgs.Empty);
		}
		
		void OnMainClipFinished(GAFBaseClip clip)
		{
			// When the flag is set, every played clip is hidden before the listeners run.
			if (IsDisabledSetAfterFinished)
			{
				for (int i = 0; i < allPlayedClips.Count; i++)
					allPlayedClips[i].gameObject.SetActive(false);				
			}
			
			if (OnClipFinished != null)
				OnClipFinished(this, System.EventArgs.Empty);
		}
		#endregion
	}
}
