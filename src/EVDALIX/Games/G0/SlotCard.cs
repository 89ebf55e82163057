/*
 * Card widget that shows a symbol sprite chosen by Kind and plays clips from its own Animation
 * component. Each animation method returns the clip length, or 0 when nothing plays, so callers
 * can time their sequences. Select, MadeScatter and MadeBonus also hide the symbol sprite and add
 * an instance of the per-kind prefab from the machine's reel player in its place. Reset stops
 * effects and clips, restores the transform and sprite and destroys that instance, so a card can
 * be reused.
 */
using unity = UnityEngine;
using EVDALIX.Games.G0;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.G0
{
	////////////////////////////////////////////////////
	// SlotCard

	[unity.AddComponentMenu("EVDALIX/SLOTS/G0/G000/Card")]
	public class SlotCard : UIBaseWidget
	{
		#region Variables
	
		[unity.SerializeField]
		protected UISprite background;
		[unity.SerializeField]
		protected UISprite symbol;
		[unity.SerializeField]
		protected unity.GameObject selectContainer;
		[unity.SerializeField]
		protected unity.GameObject feverContainer;
		
		// Animations
		[unity.SerializeField]
		protected unity.GameObject animationContainer;
		
		// Card Data
		protected unity.GameObject cardAnimation = null;
		[unity.SerializeField]
		protected string symbolPrefix = "card.";
		protected int kind = -1;
		
		#endregion
		
		#region Unity Event Handlers
		
		protected override void Awake()
		{
			base.Awake();
			
			if(background == null)
			{
				// Both references are required: Size reads background and the Kind setter writes
				// to symbol.
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Background] must not be empty");
			}
			if(symbol == null)
			{
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Symbol] must not be empty");
				return;
			}
		}
		
		#endregion
		
		#region Tool Methods
		
		protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		
		#endregion
		
		#region Interface Methods
		
		/* Card Size */
		public unity.Vector2 Size { get { return (new unity.Vector2(background.relativeSize.x * background.cachedTransform.localScale.x, background.relativeSize.y * background.cachedTransform.localScale.y)); } }
		
		/* Card Kind */
		public int Kind 
		{
			get { return kind; }
			set 
			{
				kind = value; 
				// Prefix "card." with kind 7 gives sprite "card.07" at depth 8, so higher kinds
				// draw above lower ones.
				symbol.spriteName = (symbolPrefix + kind.ToString("00"));
				symbol.depth = kind + 1;
				symbol.MakePixelPerfect();
			}
		}
		
		/* Reset */
		public void Reset()
		{
			// Passing true includes inactive children, so hidden particle effects are cleared as
			// well.
			foreach(unity.ParticleSystem particle in GetComponentsInChildren<unity.ParticleSystem>(true))
			{
				particle.Clear();
			}
			GetComponent<unity.Animation>().Stop();
			
			// Undoes scale and rotation that a clip may have left on the card.
			transform.localScale = new unity.Vector3(1f, 1f, 1f);
			transform.localRotation = unity.Quaternion.identity;
			
			symbol.enabled = true;
			CommonTools.SetActive(selectContainer, false);
			CommonTools.SetActive(feverContainer, false);
			
			if(null != cardAnimation) 
			{
				// Destroys the per-kind animation instance, so a later PlayCardAnimation starts
				// with none.
				unity.Object.Destroy(cardAnimation);
				cardAnimation = null;
			}
		}
		
		/* Animations*/
		public float ShowIntro() { return PlayDefaultAnimation("REELPLAYER.Card.Intro"); }
		public float Activate() { return PlayDefaultAnimation("REELPLAYER.Card.Activate"); }
		public float Select() 
		{ 
			// Update Card Animation
			PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.Select"); 
		}
		public float MadeScatter() 
		{ 
			// Update Card Animation
			PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2"); 
		}
		public float MadeBonus() 
		{ 
			// Update Card Animation
			PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2"); 
		}
		public float ScatterFever(int count) 
		{ 
			// A count below the pay count for SYMBOL10 plays variant 0, otherwise variant 1;
			// BonusFever does the same with SYMBOL11.
			if(count < Logic.PayCount(SlotLogic.ReelSymbolIndex.SYMBOL10))
			{ 
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0"); 
			}
			else 
			{ 
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1"); 
			}
		}
		public float BonusFever(int count) 
		{ 
			if(count < Logic.PayCount(SlotLogic.ReelSymbolIndex.SYMBOL11))
			{ 
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0"); 
			}
			else 
			{ 
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1"); 
			}
		}
		
		public float PlayDefaultAnimation(string name) 
		{
			// Returns 0 when there is no Animation or no clip of that name, so a caller waiting on
			// the length does not wait.
			if(null == GetComponent<unity.Animation>()) { return 0.0f; }
			unity.AnimationClip clip = GetComponent<unity.Animation>().GetClip(name);
			if(null == clip) { return 0.0f; }
			GetComponent<unity.Animation>().Play(name);
			return clip.length;
		}
		
		/* Play Card Animation */
		protected void PlayCardAnimation()
		{
			if(null != cardAnimation) 
			{
				unity.Object.Destroy(cardAnimation);
				cardAnimation = null;
			}

			// Kind indexes the prefab list directly, so it must hold a valid index before Select,
			// MadeScatter or MadeBonus runs; a null entry leaves the symbol sprite visible.
			unity.GameObject prefab = Machine.ReelPlayer.PrefabCardAnimation[Kind];
			if(null != prefab)
			{
				// Falls back to the card itself when no container is assigned.
				unity.GameObject container = (null != animationContainer) ? (animationContainer.gameObject) : this.gameObject;
				symbol.enabled = false;
				cardAnimation = NGUITools.AddChild(container, prefab);
			}
		}
		
		#endregion
	}
}
