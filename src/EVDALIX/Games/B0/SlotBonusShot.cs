/*
 * Runs a pick-a-prize bonus round: the player spends a limited number of shots on reward items,
 * each pick is sent to the game server, and server results are shown on the items. PlayGame
 * fetches the shot count from SlotLogic and plays the intro, OnClickItem spends a shot and sends
 * the request, and OnResult reveals the outcome. After the last shot, OnResult reveals every item,
 * closes the intro and returns control to the machine. OnRestore rebuilds a round already in
 * progress from saved selections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using EVDALIX.ELTATEC;
using GameAdlGroupID = EVDALIX.ELTATEC.GameAdlGroupID;
using TAGID = EVDALIX.ELTATEC.SlotMachineB0.TAGID;
using SlotMachineB0_BonusItem = EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_BonusItem;
using SlotMachineB0State = EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0State;

namespace EVDALIX.Games.B0
{
	
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusShot")]
	public class SlotBonusShot : EVDALIX.UI.UIBaseWidget
	{
		[SerializeField]
		protected SlotBonusShotItem[] rewardItems = null;
		[SerializeField]
		protected Animation introFx = null;
		[SerializeField]
		protected string counterSpritePrefix = "character.";
		[SerializeField]
		protected UISprite counter = null;
		
		protected int shotCount;
		
		protected override void Awake()
		{
			base.Awake();
			// Both serialized references are used without null checks later on, so a missing one
			// is reported at startup.
			if ((rewardItems == null) || (rewardItems.Length <= 0))
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Reward Items] must not be empty");
			}
			if (counter == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Counter] must not be empty");
			}
		}
		
		protected SlotLogic Logic {get { return SlotLogic.Instance; }}
		protected SlotMachine Machine {get { return SlotMachine.Instance as SlotMachine; }}
		protected SlotGRC Server { get { return SlotGRC.Instance; } }
		
		/// <summary>
		/// Each assignment also swaps the counter sprite; with the default prefix, a count of 3
		/// shows "character.3".
		/// </summary>
		protected int ShotCount {
			get { return shotCount; }
			set {
				shotCount = value;
				counter.spriteName = counterSpritePrefix + shotCount;
				counter.MakePixelPerfect();
			}
		}		
		
		public void Reset()
		{
			ShotCount = 0;
			ResetItems();
			gameObject.SetActive(false);
		}
		
		public void ResetItems()
		{
			for(int i=0; i<rewardItems.Length; ++i)
			{
				rewardItems[i].Reset();
			}
		}
		
		public void PlayGame()
		{
			gameObject.SetActive(true);
			// A nonzero count means the round is already under way (for example, after OnRestore),
			// so the count is kept and the intro is not played again.
			if (ShotCount == 0)
			{
				ShotCount = (int)Logic.RewardBonusShot();
				ShowIntro(1.0f);
			}
			Machine.PlayBGM(SlotMachineB0State.SMB0S_FreeSpinBonusShotStart);
		}
		
		protected void ShowIntro(float speed)
		{
			if(introFx != null)
			{
				introFx["BONUSSHOT.Open"].speed = speed;
				introFx.Play("BONUSSHOT.Open");
			}
		}		
		
		
		protected int FindItemIndexFromButton(UIButton button)
		{
			for(int i=0; i<rewardItems.Length; ++i)
			{
				if(rewardItems[i].IsYourButton(button) == true)
				{
					return i;
				}
			}
			return -1;
		}
		
		protected void OnClickItem(GameObject button)
		{
			OnClickItem(button.GetComponent<UIButton>());
		}
		
		protected void OnClickItem(UIButton button)
		{
			int idx = FindItemIndexFromButton(button);
			Assert(idx >= 0);
			
			ShotCount--;
			// After the final shot every button is locked; otherwise only the chosen item is
			// locked so the others stay pickable.
			if(ShotCount <= 0)
			{
				for(int i=0; i<rewardItems.Length; ++i)
				{
					rewardItems[i].EnableButton = false;
				}
			}
			else
			{
				rewardItems[idx].EnableButton = false;
			}
			
			rewardItems[idx].Select();
			
			// The server receives only the chosen item's index; its reply is expected to drive
			// OnResult.
			Server.SendToGRC(
				GameAdlGroupID.GAGID_SlotMachineB0,
				TAGID._BonusShotReq_Tag,
				new long[]{idx});
		}
		
		public void OnRestore(List<SlotMachineB0_BonusItem> bonusShotSelectedItems, int bonusShotCount)
		{
			gameObject.SetActive(true);
			Machine.UISpin.gameObject.SetActive(false);
			Machine.UIFreeSpin.gameObject.SetActive(true);
			
			ShotCount = bonusShotCount;
			for(int i=0; i<bonusShotSelectedItems.Count; ++i)
			{
				SlotMachineB0_BonusItem item = bonusShotSelectedItems[i];
				rewardItems[item.Index].EnableButton = false;
				rewardItems[item.Index].Select();
				// The returned reveal duration is not used here because a restore shows results
				// without waiting.
				float don = rewardItems[item.Index].ShowResult(item);
			}
			// Playing the open clip at maximum speed makes it reach its final frame at once, so a
			// restored round appears already open.
			ShowIntro(float.MaxValue);
		}
		
		public IEnumerator OnResult(SlotMachineB0_BonusItem selectedItem, List<SlotMachineB0_BonusItem> resultItems, int bonusShotCount)
		{
			PlayItemSound(selectedItem);
			// ShowResult returns how long the reveal takes, and the coroutine waits that long
			// before going on.
			float delay = rewardItems[selectedItem.Index].ShowResult(selectedItem);
			yield return new WaitForSeconds(delay);
			
			if(bonusShotCount <= 0)
			{
				Assert(resultItems != null);
				Assert(resultItems.Count > 0);
				for(int i=0; i<rewardItems.Length; ++i)
				{
					// Pairs rewardItems[i] with resultItems[i], so resultItems needs at least as
					// many entries as there are reward items.
					float don = rewardItems[i].ShowResult(resultItems[i]);
				}
				yield return new WaitForSeconds(delay + 1.0f);

				if (introFx != null)
				{
					introFx.Play("BONUSSHOT.Close");
					yield return new WaitForSeconds(introFx.GetClip("BONUSSHOT.Close").length);
				}
				Machine.OnResult(SlotMachine.PlayMode.Playing);
			}			
		}
		
		public void PlayItemSound(SlotMachineB0_BonusItem item)
		{
			// Picks a better or worse sound from the reward by type: type 0 is worse only when the
			// reward is 0, type 1 is better from 100 up, and type 2 is better from 0 up. Any other
			// type plays no sound.
			switch(item.Type)
			{
			case 0:
			{
				AudioSource audioSource  = 
				SoundSystem.Instance.PlaySoundEFX(
					(item.Reward == 0) ?
						Machine.WorseItemSound : Machine.BetterItemSound,0);
				break;
			}
			case 1:
			{
				AudioSource audioSource  = 
				SoundSystem.Instance.PlaySoundEFX(
					(item.Reward >= 100) ?
						Machine.BetterItemSound : Machine.WorseItemSound,0);
				break;
			}   
			case 2:
			{
				AudioSource audioSource  = 
				SoundSystem.Instance.PlaySoundEFX(
					(item.Reward >= 0) ?
						Machine.BetterItemSound : Machine.WorseItemSound,0);
				break;				
			}
			}
		}
		
		protected virtual void Update()
		{
			// Only the first enabled item whose shortcut is active is clicked, so at most one shot
			// is spent per frame.
			foreach(SlotBonusShotItem item in rewardItems)
			{
				if(item.EnableButton == false)
					continue;
				
				if(item.ShortCut == true)
				{
					OnClickItem(item.Button.gameObject);
					break;
				}
			}
		}
	}

}
