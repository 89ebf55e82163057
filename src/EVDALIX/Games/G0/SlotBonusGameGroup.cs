/*
 * Base class for one set of pickable items in the bonus round. The owning SlotBonusGame holds one
 * group as ActiveGroup and forwards show, interactivity, play, result and restore calls to it.
 * Subclasses supply Initialize, the pickable count, Reveal, OnResult and OnRestore. GetRandomItem
 * chooses among items whose Selected is false and relies on GetPickableCount returning how many of
 * those there are.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using EVDALIX.ELTATEC;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/BonusGame Group")]
	public abstract class SlotBonusGameGroup : UIBaseWidget
	{
        /// <summary>
        /// EnableItems skips null entries in this list, but SetInteractive and GetRandomItem use
        /// every entry directly.
        /// </summary>
        [SerializeField]
        protected List <SlotBonusGameGroupItem>
            items;

        [SerializeField]
        protected Animation
            characterFx;

        #region Properties
        protected SlotLogic Logic
		{
			get { return UIBaseLayout<SlotLogic>.Instance; }
		}

        protected SlotMachine Machine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

        protected SlotGRC Server
		{
			get { return UIBaseLayout<SlotGRC>.Instance; }
		}
		
		[DefaultValue(default(List <SlotMachineG0_BonusItem>))]
        public List <SlotMachineG0_BonusItem>
			CurrentResultItems
		{
			get;
			set;
		}
		
        [DefaultValue(0)]
        public int
			CurrentStrikes
		{
			get;
			set;
		}
		
        [DefaultValue(0)]
        public int
			CurrentStage
		{
			get;
			set;
		}
        #endregion


        public abstract void Initialize();
		public abstract int GetPickableCount();
		
        /// <summary>
        /// Only the stage and strike counters are cleared; CurrentResultItems keeps its value.
        /// </summary>
        public virtual void Reset()
        {
            // reset strikes|stage => should be reset after revealing all
            CurrentStage = 0;
			CurrentStrikes = 0;

            // disable this
            CommonTools
                .SetActive(this,
                           false);
        }

        public virtual void Show(bool show)
        {
            // show this
            CommonTools
                .SetActive(this,
                           show);
            
            // Every item is shown even when the group is being hidden; only Enable receives the
            // flag.
            EnableItems(show);
        }

        public virtual void EnableItems(bool enable)
        {
            for (int i = 0;
                 i < items.Count;
                 i++)
            {
                SlotBonusGameGroupItem item
                    =
                    items[i];
                if (item == null)
                    continue;
                
                item
                    .Show();
                
                item
                    .Enable(enable);
            }
        }

		/// <summary>
		/// Sets Interactive state
		/// </summary>
		public virtual void SetInteractive(bool value)
		{
			for (int i = 0; i < items.Count; i ++)
			{
				SlotBonusGameGroupItem item =
					items[i];

                item
                    .SetInteractive(value);
			}
		}

        /// <summary>
        /// Random.Range with ints excludes the upper bound. Example: 5 items, items 1 and 3
        /// selected, count 3, drawn index 2: item 0 makes index 1, item 2 makes index 0, so item 4
        /// is returned. It returns null if the unselected items run out before index reaches zero.
        /// </summary>
        public virtual SlotBonusGameGroupItem GetRandomItem()
        {
            int index = Random.Range(0, GetPickableCount());

            for (int i = 0;
                 i < items.Count;
                 i++)
            {
                if (items[i].Selected)
                    continue;
                if (index == 0)
                {
                    return items[i];
                }
                index--;
            }

            return null;
        }

        /// <summary>
        /// Position of the item by reference in the list, or -1 when it is not in this group.
        /// </summary>
        public virtual int GetPickIndex(SlotBonusGameGroupItem pick)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (pick == items[i])
                {
                    return i;
                }
            }

            return -1;
        }
        
		
        public abstract IEnumerator Reveal(bool jackpot);
        public abstract IEnumerator OnResult(int index,
                                             int stage,
                                             List<SlotMachineG0_BonusItem> resultItems,
                                             long accLoot,
                                             int accMultiplier,
                                             int accStrikes);
        public abstract void OnRestore(int stage,
                                       List<SlotMachineG0_BonusItem> resultItems,
                                       long accLoot,
                                       int accMultiplier,
                                       int accStrikes);
        /// <summary>
        /// Only Playing mode reloads the group through Initialize; any other mode keeps the current
        /// item state.
        /// </summary>
        public virtual void PlayGame(SlotMachine.PlayMode playmode)
        {
            // load initial data..
            // simple reset
            if (playmode == SlotMachine.PlayMode.Playing)
            {
				Initialize();
            }
        }
    }
}
