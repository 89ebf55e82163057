/*
 * Drives one card on a C0 reel. Assigning Kind picks the card's symbol and effect sprites. The
 * play methods run named clips on the card's Animation component and return each clip's length, so
 * callers can time what follows. Select also spawns a per-kind animation prefab as a child, which
 * Reset or the next Select destroys. Reset returns transform, symbol visibility and containers to
 * their rest state between uses.
 */
using UnityEngine;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC.SlotMachineC0;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
	/// <summary>
	/// The slot card.
	/// </summary> 
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/Card")] 
	public class SlotCard : UIBaseWidget
	{
		#region Field
		/// <summary>
		/// Format pattern filled with Kind; for kind 3 it yields Symbol.03.
		/// </summary>
		[SerializeField] protected string symbolName = "Symbol.{0:D2}";
		[SerializeField] protected string effectSymbolName = "Symbol.{0:D2}.Effect";
		
		[SerializeField] protected UISprite background = null;
		[SerializeField] protected UISprite symbol = null;
		[SerializeField] protected UISprite[] effectSymbols = null;
		
		[SerializeField] protected GameObject selectContainer = null;
		[SerializeField] protected GameObject feverContainer = null;
		[SerializeField] protected GameObject animationContainer = null;
		
		/// <summary>
		/// Instance spawned from the machine's per-kind prefab. This card owns it and destroys it
		/// before spawning another, or on Reset.
		/// </summary>
		protected GameObject cardAnimation = null;
				
		protected int kind = -1;
		#endregion
		
		#region Function
		protected override void Awake() 
		{
			base.Awake ();
			
			// Missing references are only reported through Error and Awake carries on, so Size,
			// Kind and Reset still need both assigned.
			if (background == null) 
			{
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Background] must not be empty");
			}
			
			if (symbol == null) 
			{
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Symbol] must not be empty");
			}
		}
		
		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }
		
		/// <summary>
		/// Relative size of the background multiplied by its local scale; for example, 100×150 at
		/// scale 0.5 gives 50×75.
		/// </summary>
		public Vector2 Size
		{
			get
			{
				return new Vector2(background.relativeSize.x * background.cachedTransform.localScale.x,
								   background.relativeSize.y * background.cachedTransform.localScale.y);
			}
		}
		
		public int Kind { 
			get { 
				return kind; 
			}
			// Renames the symbol and every effect sprite with the same index and sets each depth
			// to kind + 1, so sprites of a higher kind get a higher depth.
			set {
				kind = value;
				
				symbol.spriteName = string.Format(symbolName, kind);
				symbol.depth = kind + 1;
				
				if (effectSymbols != null)
				{
					for (int i = 0; i < effectSymbols.Length; ++i) 
					{
						effectSymbols[i].spriteName = string.Format(effectSymbolName, kind);
						effectSymbols[i].depth = kind + 1;
					}
				}
			}
		}
		
		public void Reset() {
			GetComponent<Animation>().Stop();
			
			// Clips may leave scale and rotation changed, so they are restored before the card is
			// reused.
			transform.localScale = new Vector3(1, 1, 1);
			transform.localRotation = Quaternion.identity;

			symbol.enabled = true;
			
			CommonTools.SetActive(selectContainer, false);
			CommonTools.SetActive(feverContainer, false);
			
			if (cardAnimation != null) {
				GameObject.Destroy(cardAnimation);
				cardAnimation = null;
			}
		}
		
		public float ShowIntro() {
			return PlayDefaultAnimation("REELPLAYER.Card.Intro");
		}
		
		public float Activate() {
			return PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}
		
		public float Select() {
			PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.Select");
		}

		/// <summary>
		/// Waits behind the clip already playing; the returned value is only the Select clip's
		/// length and does not include that wait.
		/// </summary>
		public float SelectQueued() {
			return GetComponent<Animation>().PlayQueued("REELPLAYER.Card.Select").length;
		}
		
		public float ScatterFever(int count) {
			// Fewer than two scatters plays the .0 variant; two or more plays .1.
			if (count < 2) {
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
			}
			
			return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
		}

		/// <summary>
		/// Returns the clip length in seconds, or 0 when the card has no Animation component or no
		/// clip of that name, so callers can always wait on the result.
		/// </summary>
		public float PlayDefaultAnimation(string name) {
			if (GetComponent<Animation>() == null) {
				return 0f;
			}
			
			AnimationClip clip = GetComponent<Animation>().GetClip(name);
			if (clip == null) {
				return 0f;
			}
			
			bool playing = GetComponent<Animation>().Play(name);
			return clip.length;
		}

		protected void PlayCardAnimation() {
			if (cardAnimation != null) {
				GameObject.Destroy(cardAnimation);
				cardAnimation = null;
			}
			
			// Kind indexes the prefab list directly, so it must be assigned a valid index before
			// Select. A null entry spawns nothing.
			GameObject anim = Machine.ReelPlayer.PrefabCardAnimation[Kind];
			if (anim != null) {
				GameObject container = animationContainer != null ? animationContainer.gameObject : this.gameObject; 
				cardAnimation = NGUITools.AddChild(container, anim);	
			}
		}
		
		public void StopFever() {
			GetComponent<Animation>().Stop();
			CommonTools.SetActive(feverContainer, false);
		}
		#endregion
	}
}
