/*
 * Switches a UISprite's sprite name according to the display ratio class and reports the chosen
 * name to an optional listener. Unlike the root and scale variants, Awake only resolves the
 * sprite, falling back to a UISprite on the same object, and does not run Update. The first
 * assignment therefore happens in the first Update, triggered by the zero-initialised cached size
 * or by Start setting updateNow.
 */
using UnityEngine;

namespace EVDALIX.UI
{

	[AddComponentMenu("EVDALIX/GUI/Ratio Sprite")]
	[ExecuteInEditMode]
	public class UIRatioSprite : UIBaseWidget
	{
		[SerializeField]
		protected bool updateNow = false;
		[SerializeField]
		protected UISprite targetSprite;
		[SerializeField]
		protected GameObject eventListener;
		
		protected int screenWidth;
		protected int screenHeight;
		
		[SerializeField]
		protected string sprite_16_9 = string.Empty;
		[SerializeField]
		protected string sprite_5_3 = string.Empty;
		[SerializeField]
		protected string sprite_8_5 = string.Empty;
		[SerializeField]
		protected string sprite_3_2 = string.Empty;
		[SerializeField]
		protected string sprite_4_3 = string.Empty;
		
		[SerializeField]
		protected string eventMethod = "OnChangeRatioSprite";
		
		
		
		protected override void Awake ()
		{
			base.Awake ();
			
			if( null == targetSprite )
			{
				targetSprite = GetComponent<UISprite>();
			}
		}
		
		protected virtual void Start()
		{
			updateNow = true;
		}
		
		protected virtual void Update()
		{
			if( ( this.screenWidth != Screen.width ) || ( this.screenHeight != Screen.height ) )
			{
				this.screenWidth = Screen.width;
				this.screenHeight = Screen.height;
				this.updateNow = true;
			}
			
			if( true == updateNow )
			{
				UpdateTargetSprite ();
				updateNow = false;
			}
		}
		
		protected void UpdateTargetSprite ()
		{
			string resultSprite = string.Empty;
			
			DisplayRatio ratio = UIDisplayRatio.GetRatio (); 
			switch( ratio )
			{
			case DisplayRatio.Ratio_16_9:
				resultSprite = sprite_16_9;
				break;
				
			case DisplayRatio.Ratio_5_3:
				resultSprite = sprite_5_3;
				break;
				
			case DisplayRatio.Ratio_8_5:
				resultSprite = sprite_8_5;
				break;
				
			case DisplayRatio.Ratio_3_2:
				resultSprite = sprite_3_2;
				break;
				
			case DisplayRatio.Ratio_4_3:
				resultSprite = sprite_4_3;
				break;
				
			default:
				// Unlisted ratios use the 3:2 sprite name; a ratio field left at its empty default
				// is assigned as an empty name.
				resultSprite = sprite_3_2;
				break;
			}
			
			if( targetSprite != null )
			{
				this.targetSprite.spriteName = resultSprite;
				
				if (this.eventListener != null )
				{
					// The listener is notified only when a sprite exists, and this call keeps
					// Unity's default receiver requirement rather than DontRequireReceiver.
					eventListener.SendMessage( eventMethod, resultSprite );
				}				
			}
		}		
	}
}
