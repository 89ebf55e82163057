/*
 * Applies a per-display-ratio local scale to a target Transform and sends the result to an
 * optional listener. Awake runs Update once. Start raises updateNow so the scale is reapplied on
 * the first frame. Update recomputes only when the screen size changes or the flag is set.
 */
using UnityEngine;


namespace EVDALIX.UI
{
	[AddComponentMenu("EVDALIX/GUI/Ratio Scale")]
	[ExecuteInEditMode]
	public class UIRatioScale : UIBaseWidget
	{
		[SerializeField]
		protected bool updateNow = false;
		[SerializeField]
		protected Transform target;
		[SerializeField]
		protected GameObject eventListener;
		
		protected int screenWidth;
		protected int screenHeight;
		
		[SerializeField]
		protected Vector3 scale_16_9 = Vector3.one;
		[SerializeField]
		protected Vector3 scale_5_3 = Vector3.one;
		[SerializeField]
		protected Vector3 scale_8_5 = Vector3.one;
		[SerializeField]
		protected Vector3 scale_3_2 = Vector3.one;
		[SerializeField]
		protected Vector3 scale_4_3 = Vector3.one;
		
		[SerializeField]
		protected string eventMethod = "OnChangeRatioScale";
		
		
		
		protected override void Awake ()
		{
			base.Awake ();
			
			if( null == target )
			{
				// Without an assigned target, the component scales its own transform.
				target = transform;
			}
			Update();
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
				UpdateScale ();
				updateNow = false;
			}
		}
		
		
		protected void UpdateScale ()
		{
			Vector3 resultScale = Vector3.one;
			DisplayRatio ratio = UIDisplayRatio.GetRatio (); 
			switch( ratio )
			{
			case DisplayRatio.Ratio_16_9:
				resultScale = scale_16_9;
				break;
				
			case DisplayRatio.Ratio_5_3:
				resultScale = scale_5_3;
				break;
				
			case DisplayRatio.Ratio_8_5:
				resultScale = scale_8_5;
				break;
				
			case DisplayRatio.Ratio_3_2:
				resultScale = scale_3_2;
				break;
				
			case DisplayRatio.Ratio_4_3:
				resultScale = scale_4_3;
				break;
				
			// Unlisted ratios use the 3:2 scale; every field defaults to Vector3.one, so a ratio
			// left unconfigured keeps the target at unit scale.
			default:
				resultScale = scale_3_2;
				break;
			}
			
			if( target != null )
			{
				this.target.localScale = resultScale;
			}
			
			if (this.eventListener != null )
			{
				// The message argument is the applied Vector3, and no receiver is required.
				eventListener.SendMessage( eventMethod, resultScale, SendMessageOptions.DontRequireReceiver );
			}		
		}
		
	}
	
}
