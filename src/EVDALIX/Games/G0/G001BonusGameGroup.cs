/*
 * Runs a matching pick bonus on a grid of tiles. Initialize deals a shuffled copy of matchNames.
 * PickTileA shows the next dealt name on a chosen tile and adds it to availableMatchNames.
 * OnResult applies a server result for a later pick, sets that tile's sprite and removes the
 * matched name from availableMatchNames. tileACount and pickCount together give the number of
 * tiles left to pick, picksA lets a finished match find its first tile so both are hidden, and
 * OnRestore rebuilds these counters and lists from saved results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G001/BonusGame Group")]
    public class G001BonusGameGroup : SlotBonusGameGroup
    {
        #region FIELDS
        /// <summary>
        /// PickTileA only sets JackpotARevealed when a dealt entry equals jackpotName, so that name
        /// must be among these entries for the flag to be raised outside OnRestore.
        /// </summary>
        [SerializeField]
        protected List<string> matchNames;
        /// <summary>
        /// Counts picks resolved as strike, jackpot, payout or multiplier; tile reveals are counted
        /// separately in tileACount.
        /// </summary>
        protected int pickCount;
        /// <summary>
        /// Number of names dealt from shuffledMatchNames so far, so the next name to deal is at
        /// index tileACount.
        /// </summary>
        protected int tileACount;
        protected List<string> shuffledMatchNames;
        /// <summary>
        /// Names revealed but not yet matched; a name stays here until OnResult or Reveal consumes
        /// it.
        /// </summary>
        protected List<string> availableMatchNames;
        /// <summary>
        /// Tiles picked through PickTileA, searched by GetAPick to hide the first tile of a
        /// completed match.
        /// </summary>
        protected List<SlotBonusGameGroupItem> picksA;
        [SerializeField]
        protected string jackpotName = string.Empty;
        #endregion

        #region PROPERTIES
        [DefaultValue(false)]
        public bool JackpotARevealed { get; set; }
        #endregion

        #region BASIC
        public override void Reset()
        {
            // The lists are set to null rather than cleared, so the next Initialize builds a new
            // shuffle.
            base.Reset();
            this.pickCount = 0;
            this.tileACount = 0;
            this.JackpotARevealed = false;
            this.availableMatchNames = null;
            this.shuffledMatchNames = null;
            this.picksA = null;
        }

        public override void Initialize()
        {
            if (this.availableMatchNames == null) this.availableMatchNames = new List<string>();
            if (this.picksA == null) this.picksA = new List<SlotBonusGameGroupItem>();
            // Shuffling is skipped when a shuffle already exists, so calling Initialize again, as
            // OnRestore does, keeps the deal order.
            if (this.shuffledMatchNames == null)
            {
                this.shuffledMatchNames = new List<string>(this.matchNames);
                // Fisher–Yates shuffle: each position i swaps with a random position from i to the
                // end, since integer Random.Range excludes the upper bound. With three names, i=0
                // draws from 0..2, i=1 from 1..2, and i=2 swaps with itself.
                for (int i = 0; i < this.matchNames.Count; i++)
                {
                    string temp = this.shuffledMatchNames[i];
                    int rand = UnityEngine.Random.Range(i, this.shuffledMatchNames.Count);
                    this.shuffledMatchNames[i] = this.shuffledMatchNames[rand];
                    this.shuffledMatchNames[rand] = temp;
                }
            }
        }
        #endregion

        #region HELPER
        public int GetAvailableACount()
        {
            // Names not yet dealt, less one while the jackpot is still hidden and more than one
            // remains. With 6 names, 2 dealt and the jackpot hidden: 6-2=4, then 3; with 1 left
            // the result stays 1.
            int count = this.matchNames.Count - this.tileACount;
            if (!this.JackpotARevealed && count > 1) count--;
            return count;
        }

        public int GetAvailableBCount()
        {
            int count = this.availableMatchNames.Count;
            // Once revealed, the jackpot name sits in availableMatchNames, but PickTileB never
            // returns it, so it is left out of this count.
            if (this.JackpotARevealed) count--;
            return count;
        }

        public int GetAvailableCCount()
        {
            int count = this.availableMatchNames.Count + 1;
            return count;
        }

        public override int GetPickableCount()
        {
            // Each tile is either a dealt tile or a resolved pick: 15 items with 4 tiles dealt and
            // 3 picks leave 8.
            int count = this.items.Count - this.tileACount - this.pickCount;
            return count;
        }

        public string PickTileA(int index)
        {
            // Returns an empty string once every shuffled name has been dealt, and no tile is
            // changed then.
            if (this.tileACount >= this.shuffledMatchNames.Count) return string.Empty;
            this.tileACount++;

            // The index chooses only the tile; the name comes from the shuffle order, so which
            // tile is chosen does not affect which name appears.
            this.picksA.Add(this.items[index]);
            string matchName = this.shuffledMatchNames[this.tileACount - 1];
            if (matchName == this.jackpotName) this.JackpotARevealed = true;
            this.availableMatchNames.Add(matchName);
            (this.items[index] as G001BonusGameGroupItem).SetMatchName(matchName);
            // The tile is made non-interactive before the reveal animation so it cannot be picked
            // twice.
            this.items[index].SetInteractive(false);
            StartCoroutine(OnPickTileA(index));
            return matchName;
        }

		protected IEnumerator OnPickTileA(int index)
		{
			// Bonus input stays blocked for the whole reveal animation and is only restored after
			// it finishes.
			this.Machine.BonusGame.Interactive = false;
			yield return StartCoroutine(this.items[index].Payout(0, true, true));
			this.Machine.BonusGame.Interactive = true;
		}

        public string PickTileB(int index)
        {
            if (this.availableMatchNames == null || this.availableMatchNames.Count <= 0) return string.Empty;
            // A sole entry equal to jackpotName would make the loop below draw it forever, so that
            // case returns empty instead.
            if (this.availableMatchNames.Count == 1)
            {
                if (this.availableMatchNames[0] == this.jackpotName) return string.Empty;
            }
            string matchName;
            // Draws uniformly from availableMatchNames and draws again whenever the jackpot name
            // comes up.
            do
            {
                matchName = this.availableMatchNames[UnityEngine.Random.Range(0, this.availableMatchNames.Count)];                
            } while (matchName == this.jackpotName);

            return matchName;
        }

        public SlotBonusGameGroupItem GetAPick(string name)
        {
            // Matches by the sprite name set on the tile and returns the first tile found, or
            // null.
            for (int i = 0; i < this.picksA.Count; i++)
            {
                if ((this.picksA[i] as G001BonusGameGroupItem).GetMatchName() == name) return this.picksA[i];
            }            
            return null;
        }

		public override IEnumerator Reveal(bool jackpot)
		{
			// Only a non-jackpot end shows the unpicked tiles; with jackpot true the method just
			// hides every item.
			if (!jackpot)
			{
                yield return new WaitForSeconds(1f);
                for (int i = 0; i < this.items.Count; i++)
                {
                    G001BonusGameGroupItem tile = this.items[i] as G001BonusGameGroupItem;
                    // Only visible tiles the player has not selected are filled in.
                    if (tile.Hidden == false) if (tile.Selected == false)
                    {
                        // Undealt names go first, each added to availableMatchNames so a later
                        // tile in this loop can take it as its pair.
                        if (this.tileACount < this.shuffledMatchNames.Count)
                        {
                            this.tileACount++;
                            string matchName = this.shuffledMatchNames[this.tileACount - 1];
                            tile.SetMatchName(matchName);
                            this.availableMatchNames.Add(matchName);
                        }
                        else
                        {
                            // Once the shuffle is used up, a random revealed name is removed and
                            // shown, which completes that pair. With available [A,B] and a draw of
                            // 1, the tile shows B and available becomes [A].
                            if (this.availableMatchNames.Count > 0)
                            {
                                int rand = UnityEngine.Random.Range(0, this.availableMatchNames.Count);
                                string matchName = this.availableMatchNames[rand];
                                bool removeResult = this.availableMatchNames.Remove(matchName);
                                tile.SetMatchName(matchName);
                            }
                            else
                            {
                                // With nothing left to pair, the tile shows the jackpot sprite.
                                string matachName = this.jackpotName;
                                tile.SetMatchName(matachName);
                            }
                        }
                        tile.Reveal(string.Empty);
                    }
                }
                yield return new WaitForSeconds(2f);
            }
            // Runs in both cases, after the 2 second pause when tiles were revealed.
            for (int i = 0; i < this.items.Count; i++)
            {
                SlotBonusGameGroupItem item = this.items[i];
                item.Hide();
            }
        }

		public override IEnumerator OnResult(int index, int stage, List<SlotMachineG0_BonusItem> resultItems, long accLoot, int accMultiplier, int accStrikes)
		{
			this.CurrentStage = stage;
			this.CurrentStrikes = accStrikes;
            this.CurrentResultItems = resultItems;
			// Counted before the type checks, so a strike also uses up a pickable tile.
			this.pickCount++;

			SlotMachineG0_BonusItem div = resultItems[index];
            G001BonusGameGroupItem tileItem = this.items[index] as G001BonusGameGroupItem;

			bool payout = div.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_PAYOUT;
			bool strike = div.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_STRIKE;
			bool multiplier = div.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_MULTIPLIER;
			bool jackpot = div.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_JACKPOT;

			// A strike leaves the tile's sprite and availableMatchNames untouched.
			if (strike)
			{
                SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
                yield return StartCoroutine(tileItem.Strike(false, true));
				yield break;
			}

			int index_ = 0;
			string description = string.Empty;

            // A jackpot removes the first entry of availableMatchNames; every other match removes
            // the entry named by the result.
            if (jackpot)
            {
                SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
                description = this.jackpotName;
                index_ = 0;
            }
            else
            {
                description = div.Description;
                // The result's description has to be in availableMatchNames, because FindIndex
                // gives -1 otherwise and RemoveAt(-1) throws ArgumentOutOfRangeException.
                index_ = this.availableMatchNames.FindIndex(item => item == div.Description);
            }
			tileItem.SetMatchName(description);
			this.availableMatchNames.RemoveAt(index_);

			if (jackpot)
			{
                // The jackpot animation starts without being awaited, so the character effect
                // plays alongside it.
                StartCoroutine(tileItem.Jackpot(div.Reward, false, true));

				if (this.characterFx != null)
				{
					// Polls once per frame until the effect stops, then returns the character to
					// its ambient loop.
					this.characterFx.Play("CHARACTER.Bonus.Payout");
					while (this.characterFx.isPlaying) yield return null;
					this.characterFx.Play("CHARACTER.Ambient");
				}
				yield break;
			}

			if (multiplier)
			{
                yield return StartCoroutine(tileItem.Multiplier(div.Reward, false, true));

				// The matching tile from PickTileA is looked up by name so both halves of the pair
				// are hidden after the animation.
				SlotBonusGameGroupItem item = GetAPick(description);
				tileItem.Hide();
				item.Hide();

				if (this.characterFx != null)
				{
					this.characterFx.Play("CHARACTER.Bonus.Multiplier");
					while (this.characterFx.isPlaying) yield return null;
					this.characterFx.Play("CHARACTER.Ambient");
				}
				yield break;
			}

			if (payout)
			{
                yield return StartCoroutine(tileItem.Payout(div.Reward, false, true));

				SlotBonusGameGroupItem item = GetAPick(description);
				tileItem.Hide();
				item.Hide();

				if (this.characterFx != null)
				{
					this.characterFx.Play("CHARACTER.Bonus.Payout");
					while (this.characterFx.isPlaying) yield return null;
					this.characterFx.Play("CHARACTER.Ambient");
				}
				yield break;
			}

			// Reached only for a result type other than the four handled above.
			Assert(false);
		}

		public override void OnRestore(int stage, List<SlotMachineG0_BonusItem> resultItems, long accLoot, int accMultiplier, int accStrikes)
		{
			// Initialize only creates lists that are null, so a restore after Reset deals a new
			// shuffle, which the tile entries below then reorder.
			Initialize();

			Show(true);

			this.CurrentStage = stage;
			this.CurrentStrikes = accStrikes;
			this.CurrentResultItems = resultItems;

			// Each saved result replays its end state; the animations start without being awaited,
			// so all tiles update together.
			for (int i = 0; i < resultItems.Count; i++)
			{
				SlotMachineG0_BonusItem resultItem = resultItems[i];
				if (resultItem.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_STRIKE)
				{
					this.pickCount++;
                    items[resultItem.Index].StartCoroutine(items[resultItem.Index].Strike(false, false));
					continue;
				}

				// Non-strike results with no description are skipped entirely and add to neither
				// pickCount nor tileACount.
				if (string.IsNullOrEmpty(resultItem.Description)) continue;
				(items[resultItem.Index] as G001BonusGameGroupItem).SetMatchName(resultItem.Description);

				if (resultItem.Description == jackpotName)
				{
					JackpotARevealed = true;
				}

				if (resultItem.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_TILE)
				{
					this.tileACount++;
					this.picksA.Add(items[resultItem.Index]);
					// Rearranges the shuffle so its first tileACount entries are the names already
					// shown, letting later deals give only the rest. With shuffle [C,A,B] and B as
					// the first restored tile: slot 0 holds C, B is found at 2, and the swap gives
					// [B,A,C].
					if (shuffledMatchNames[this.tileACount - 1] != resultItem.Description)
					{
						int index = shuffledMatchNames.FindIndex(name => name == resultItem.Description);
						string temp = shuffledMatchNames[this.tileACount - 1];
						shuffledMatchNames[this.tileACount - 1] = resultItem.Description;
						shuffledMatchNames[index] = temp;
					}
					// A name that appears in another result too has already been matched, so only
					// unmatched names go back into availableMatchNames.
					if (resultItems.Find(item => item != resultItem && item.Description == resultItem.Description) == null)
					{
						this.availableMatchNames.Add(resultItem.Description);
						items[resultItem.Index].StartCoroutine(items[resultItem.Index].Payout(0, true, false));
					}
					else
					{
                        items[resultItem.Index].StartCoroutine(items[resultItem.Index].Payout(0, false, false));
					}
				}
				else if (resultItem.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_JACKPOT)
				{
					// Jackpot, payout and multiplier results each count as one pick, as in
					// OnResult.
					this.pickCount++;
					items[resultItem.Index].StartCoroutine(items[resultItem.Index].Jackpot(0, false, false));
				}
				else if (resultItem.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_PAYOUT)
				{
					this.pickCount++;
					StartCoroutine(items[resultItem.Index].Payout(0, false, false));
				}
				else if (resultItem.Type == (int)EVDALIX.ELTATEC.SlotMachineG0.BonusType.BONUS_MULTIPLIER)
				{
					this.pickCount++;
					StartCoroutine(items[resultItem.Index].Multiplier(0, false, false));
				}
				else
				{
					Assert(false);
				}
			}
		}
        #endregion
    }
}
