/*
 * Sets an NGUI UIRoot's manual height according to the screen's display ratio class and notifies
 * an optional listener. Awake finds the root among parents if it is unassigned, then runs Update
 * once. Update watches Screen.width and Screen.height, and on a change or when updateNow is set,
 * calls UpdateRootManualHeight once and clears the flag. Start sets that flag, and it can also be
 * set from the inspector.
 */
using UnityEngine;


namespace EVDALIX.UI
{
	[ExecuteInEditMode]
	[AddComponentMenu("EVDALIX/GUI/Ratio Root")]
	public class UIRatioRoot : UIBaseWidget
	{
		[SerializeField]
		protected bool updateNow = false;
		[SerializeField]
		protected UIRoot target;
		[SerializeField]
		protected GameObject eventListener;
		
		protected int screenWidth;
		protected int screenHeight;
		
		[SerializeField]
		protected int manualHeight_16_9 = 640;
		[SerializeField]
		protected int manualHeight_5_3 = 640;
		[SerializeField]
		protected int manualHeight_8_5 = 640;
		[SerializeField]
		protected int manualHeight_3_2 = 640;
		[SerializeField]
		protected int manualHeight_4_3 = 720;
		
		[SerializeField]
		protected string eventMethod = "OnChangeRatioRoot";
		
		
		public GameObject EventListener
		{
			get { return eventListener; }
			set { eventListener = value; }
		}
		
		protected override void Awake ()
		{
			base.Awake ();
			
			if( target == null )
				target = NGUITools.FindInParents<UIRoot>(gameObject);
			
			// Running the size check here applies the root height before the first frame; the
			// cached size starts at zero, so this first check sees a change.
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
				UpdateRootManualHeight ();
				updateNow = false;
			}
		}
		
		protected void UpdateRootManualHeight ()
		{
			int resultHeight = 640;
			DisplayRatio ratio = UIDisplayRatio.GetRatio (); 
			switch( ratio )
			{
			case DisplayRatio.Ratio_16_9:
				resultHeight = manualHeight_16_9;
				break;
				
			case DisplayRatio.Ratio_5_3:
				resultHeight = manualHeight_5_3;
				break;
				
			case DisplayRatio.Ratio_8_5:
				resultHeight = manualHeight_8_5;
				break;
				
			case DisplayRatio.Ratio_3_2:
				resultHeight = manualHeight_3_2;
				break;
				
			case DisplayRatio.Ratio_4_3:
				resultHeight = manualHeight_4_3;
				break;
				
			// Any ratio not listed falls back to the 3:2 height.
			default:
				resultHeight = manualHeight_3_2;
				break;
			}
			
			if( target != null )
			{
				this.target.manualHeight = resultHeight;
			}
			
			if (this.eventListener != null )
			{
				// The listener receives the chosen height as the message argument, and a missing
				// receiver method is ignored.
				eventListener.SendMessage( eventMethod, resultHeight, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
}
