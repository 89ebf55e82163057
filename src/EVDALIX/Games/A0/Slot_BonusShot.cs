/*
 * Runs a pick-a-prize bonus panel on a slot machine, in which the player spends a counted number
 * of shots on reward items. PlayGame shows the panel and, when the count is zero, takes a new
 * count from Logic and plays the open animation. Each click uses a shot, marks the item selected
 * and sends its index to the server. OnResult, a coroutine, reveals the picked item; at zero shots
 * it reveals all items, plays the close animation and hands control back to the machine. OnRestore
 * rebuilds a game in progress from saved picks, and SlotBonusShotItem draws one item.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineA0;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/BonusShot")]
	public class SlotBonusShot : UIBaseWidget
	{
		/// <summary>
		/// Order matters: an item's array position is the index sent to the server and is matched
		/// against resultItems by position.
		/// </summary>
		[SerializeField] protected SlotBonusShotItem[] rewardItems;
		[SerializeField] protected Animation introFx;
		
		/// <summary>
		/// The counter sprite name is this prefix plus the count, so 3 shots selects "character.3".
		/// </summary>
		[SerializeField] protected string counterSpritePrefix = "character.";
		[SerializeField] protected UISprite counter;
		/// <summary>
		/// Always change this through ShotCount so the counter sprite stays in step.
		/// </summary>
		protected int shotCount = 0;

		protected override void Awake()
		{
			base.Awake();
			
			if (rewardItems == null || rewardItems.Length <= 0)
				Error(MethodBase.GetCurrentMethod().Name + " > [Reward Items] must not be empty");
			if (counter == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Counter] must not be empty");
		}
		
		#region Properties
		
		/// <summary>
		/// These resolve shared instances on every access. Machine is null when the GameMain
		/// instance is not a SlotMachine.
		/// </summary>
		protected SlotLogic Logic { get{ return UIBaseLayout<SlotLogic>.Instance; } }
		protected SlotMachine Machine { get{ return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		protected SlotGRC Server { get{ return UIBaseLayout<SlotGRC>.Instance; } }
		
		protected int ShotCount
		{
			get{ return shotCount; }
			// Swaps the counter sprite and resizes it to the new sprite's pixel size.
			set
			{
				shotCount = value;
				counter.spriteName = counterSpritePrefix + shotCount;
				counter.MakePixelPerfect();
			}
		}
		
		/// <summary>
		/// A zero count here is what makes the next PlayGame draw a fresh count and replay the
		/// intro.
		/// </summary>
		public void Reset()
		{
			ShotCount = 0;
			
			ResetItems();
			
			CommonTools.SetActive( gameObject, false );
		}
		
		public void ResetItems()
		{
			for( int i=0; i<rewardItems.Length; ++i )
			{
				rewardItems[i].Reset();
			}
		}
		
		#endregion

		public void PlayGame()
		{
			CommonTools.SetActive( gameObject, true );
			// A count above zero means a game is already running, so the panel is only reshown
			// without a new count or intro.
			if( ShotCount == 0 )
			{
				ShotCount = (int)Logic.RewardBonusShot();
				
				ShowIntro(1f);
			}
			
			Machine.PlayBGM( SlotMachineA0State.SMA0S_FreeSpinBonusShotStart );
		}
		
		protected void ShowIntro( float speed )
		{
			if( introFx != null )
			{
				// Speed scales the open clip. OnRestore passes float.MaxValue so the clip is
				// effectively finished at once.
				introFx["BONUSSHOT.Open"].speed = speed;
				introFx.Play("BONUSSHOT.Open");
			}
		}
		
		protected int FindItemIndexFromButton( UIButton button )
		{
			for( int i=0; i<rewardItems.Length; ++i )
			{
				if(rewardItems[i].IsYourButton(button) )
					return i ;
			}
			// -1 means the button belongs to no item, which OnClickItem asserts against.
			return -1 ;
		}
		
		protected void OnClickItem( GameObject button )
		{
			// Forwards to the UIButton overload; the GameObject must carry a UIButton for the
			// lookup to match.
			OnClickItem( button.GetComponent<UIButton>() );
		}
		
		protected void OnClickItem( UIButton button )
		{
			int index = FindItemIndexFromButton( button );
			Assert(index >= 0 );
			
			// With 2 shots, the first click leaves 1 and disables only that item. The second
			// reaches 0 and disables every item so nothing more can be picked before the results
			// arrive.
			ShotCount--;
			if(ShotCount <= 0)
			{
				for( int i=0; i<rewardItems.Length; ++i )
				{
					rewardItems[i].EnableButton = false;
				}
			}
			else
				rewardItems[index].EnableButton = false;
			
			rewardItems[index].Select();
			
			Server.SendToGRC( GameAdlGroupID.GAGID_SlotMachineA0, TAGID._BonusShotReq_Tag, new long[]{index} );
		}
		
		/// <summary>
		/// Restores the free-spin UI state, sets the remaining count and replays each saved pick as
		/// disabled, selected and revealed. Each item.Index must be a valid rewardItems position.
		/// </summary>
		public void OnRestore( List<SlotMachineA0_BonusItem> bonusShotSelectedItems, int bonusShotCount )
		{
			CommonTools.SetActive( gameObject, true );
			CommonTools.SetActive( Machine.UISpin, false );
			CommonTools.SetActive( Machine.UIFreeSpin, true );
			
			ShotCount = bonusShotCount;
			
			for( int i=0; i<bonusShotSelectedItems.Count; ++i )
			{
				var item = bonusShotSelectedItems[i] ;
				
				rewardItems[item.Index].EnableButton = false;
				rewardItems[item.Index].Select();
				rewardItems[item.Index].ShowResult(item);
			}
			
			ShowIntro(float.MaxValue);
		}
		
		/// <summary>
		/// The wait is the picked item's animation length, or 2 seconds when it has none.
		/// </summary>
		public IEnumerator OnResult( SlotMachineA0_BonusItem selectedItem, List<SlotMachineA0_BonusItem> resultItems, int bonusShotCount )
		{
			PlayItemSound(selectedItem);
			float delay = rewardItems[selectedItem.Index].ShowResult(selectedItem);
			
			yield return new WaitForSeconds(delay);
			
			// While shots remain, the coroutine ends after the delay and the player picks again.
			if(bonusShotCount <= 0)
			{
				Assert( resultItems!=null);
				Assert( resultItems.Count > 0 );
				
				// resultItems needs at least as many entries as rewardItems, because entry i is
				// shown on item i.
				for( int i=0; i<rewardItems.Length; ++i )
				{
					float showTime = rewardItems[i].ShowResult(resultItems[i]);
				}
				
				// Reuses the picked item's delay plus one second as the time allowed for the full
				// reveal.
				yield return new WaitForSeconds(delay+1);
				
				if(introFx != null)
				{
					introFx.Play("BONUSSHOT.Close");
					
					yield return new WaitForSeconds( introFx.GetClip("BONUSSHOT.Close").length );
				}
				
				Machine.OnResult(SlotMachine.PlayMode.Playing);
			}
		}
		
		/// <summary>
		/// Chooses the worse or better sound per type. For Reward, 0 is worse; for Multiply, below
		/// 100 (below x1) is worse; for FreeSpin, below 0 is worse. Other types play nothing.
		/// </summary>
		public void PlayItemSound( SlotMachineA0_BonusItem item)
		{
			switch(item.Type)
			{
			case (long)SlotMachineA0_BonusItemTypeEnum.SMA0BIT_Reward:
				SoundSystem.Instance.PlaySoundEFX( item.Reward==0? Machine.WorseItemSound : Machine.BetterItemSound , 0, false, false, false);
				break;
			case (long)SlotMachineA0_BonusItemTypeEnum.SMA0BIT_Multiply:
				SoundSystem.Instance.PlaySoundEFX( item.Reward<100? Machine.WorseItemSound : Machine.BetterItemSound , 0, false, false, false);
				break;
			case (long)SlotMachineA0_BonusItemTypeEnum.SMA0BIT_FreeSpin:
				SoundSystem.Instance.PlaySoundEFX( item.Reward<0? Machine.WorseItemSound : Machine.BetterItemSound , 0, false, false, false);
				break;
			}
		}
		
		/// <summary>
		/// Each frame, the first enabled item reporting a shortcut is clicked. The break limits
		/// this to one pick per frame.
		/// </summary>
		protected virtual void Update()
		{
			
			foreach( SlotBonusShotItem item in rewardItems )
			{
				if( item.EnableButton && item.ShortCut )
				{
					OnClickItem( item.Button.gameObject );
					break;
				}
			}
			
		}
	}
	
	/// <summary>
	/// One pickable item, made of a button, a selection mark and separate containers for money,
	/// multiplier and free-spin results.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/BonusShot Item")]
	public class SlotBonusShotItem : UIBaseWidget
	{
		[SerializeField] protected UIButton clickButton;
		[SerializeField] protected GameObject selectContainer;
		[SerializeField] protected GameObject moneyContainer;
		[SerializeField] protected UILabel moneyLabel;
		[SerializeField] protected GameObject multipleContainer;
		[SerializeField] protected UISpriteText multipleSpriteText;
		[SerializeField] protected GameObject freeSpinContainer;
		[SerializeField] protected UILabel freeSpinLabel;
		[SerializeField] protected KeyCode[] shortCut;
		
		protected override void Awake()
		{
			base.Awake();
			
			if ( clickButton == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Click Button] must not be empty");
			if ( selectContainer == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Select Container] must not be empty");
			if ( moneyContainer == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Money Container] must not be empty");
			if ( multipleContainer == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Multiple Container] must not be empty");
			if ( freeSpinContainer == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Free Spin Container] must not be empty");
			
			if ( moneyLabel == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Money Sprite Text] must not be empty");
			if ( multipleSpriteText == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Multiple Sprite Text] must not be empty");
			if ( freeSpinLabel == null)
				Error(MethodBase.GetCurrentMethod().Name + " > [Free Spin Label] must not be empty");
			
		}
		
		protected SlotMachine Machine { get{ return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		
		/// <summary>
		/// Returns the item to its unpicked look, with the button shown and enabled and all result
		/// containers hidden.
		/// </summary>
		public void Reset()
		{
			multipleSpriteText.Reset();
			
			CommonTools.SetActive( clickButton, true );
			CommonTools.SetButtonEnable(clickButton, true );
			
			CommonTools.SetActive( selectContainer, false );
			CommonTools.SetActive( moneyContainer, false );
			CommonTools.SetActive( multipleContainer, false );
			CommonTools.SetActive( freeSpinContainer, false );
		}

		public bool ShortCut {
			get {
				return false;
			}
		}

		public UIButton Button  {
			get {
				return clickButton;
			}
		}
		
		/// <summary>
		/// Maps straight to the button's enabled state. Update skips items where this is false.
		/// </summary>
		public bool EnableButton
		{
			get{ return clickButton.isEnabled; }
			
			set
			{
				clickButton.isEnabled = value;
			}
		}
		
		public bool IsYourButton( UIButton button )
		{
			return clickButton == button;
		}
		
		public void ShowButton( bool show )
		{
			CommonTools.SetActive( clickButton, show );
		}
		
		public void Select()
		{
			ShowButton(false);
			
			CommonTools.SetActive( selectContainer, true );
		}
		
		/// <summary>
		/// Shows the result in the container for its type and returns the seconds to wait. An
		/// unknown type shows nothing and returns 0.
		/// </summary>
		public float ShowResult( SlotMachineA0_BonusItem item )
		{
			switch( (SlotMachineA0_BonusItemTypeEnum)item.Type )
			{
			case SlotMachineA0_BonusItemTypeEnum.SMA0BIT_Reward:
				return UpdateRewardMoney( item.Reward );
			case SlotMachineA0_BonusItemTypeEnum.SMA0BIT_Multiply:
				return UpdateRewardMultiple( item.Reward );
			case SlotMachineA0_BonusItemTypeEnum.SMA0BIT_FreeSpin:
				return UpdateRewardFreeSpin( item.Reward );
			}
			
			return 0;
		}
		
		public float UpdateRewardMoney( long reward )
		{
			ShowButton(false);
			
			moneyContainer.SetActive(true);
			// The reward is in hundredths of the total bet: a bet of 1000 with a reward of 250
			// shows 2500, and the long cast drops any fraction.
			moneyLabel.text = CommonTools.MoneyFormat( (long)(Machine.TotalBetMoney * (reward/100f)), MoneyCurrency.None, MoneyType.Normal, false, false, true, true );
			
			// The wait is the length of the container's default animation clip, falling back to 2
			// seconds.
			return moneyContainer.GetComponent<Animation>() != null && moneyContainer.GetComponent<Animation>().clip != null ?
				moneyContainer.GetComponent<Animation>().clip.length : 2 ;
		}
		
		public float UpdateRewardMultiple( long reward )
		{
			ShowButton(false);
			
			multipleContainer.SetActive(true);
			// The reward is in hundredths, so 150 displays as "x1.5".
			multipleSpriteText.Text = "x" + (reward/100f);
			
			return multipleContainer.GetComponent<Animation>() != null && multipleContainer.GetComponent<Animation>().clip != null ?
				multipleContainer.GetComponent<Animation>().clip.length : 2 ;
		}
		
		public float UpdateRewardFreeSpin( long reward )
		{
			ShowButton(false);
			
			freeSpinContainer.SetActive(true);
			freeSpinLabel.text = "" + reward;
			
			return freeSpinContainer.GetComponent<Animation>() != null && freeSpinContainer.GetComponent<Animation>().clip != null ?
				freeSpinContainer.GetComponent<Animation>().clip.length : 2 ;
		}
	}
}
