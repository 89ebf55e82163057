/*
 * Shows a loading popup whose bar grows by widening a panel's clip range, then closes and notifies
 * subscribers. Open sets the clip width to 10 and starts LoadingBarDelay. That coroutine adds 6
 * after each 0.01 s wait while the width is at most 595, then waits 0.2 s, closes the popup and
 * raises OnComplete through OnCompleteCallbacl.
 */
namespace EVDALIX.Games.I0
{
	using UnityEngine;
	using System.Collections;
	using EVDALIX.Popup;

	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Loading Page")]
	public class SlotLoadingPage : PopupBase
	{
		[SerializeField]
		protected UIPanel				objLoadingBar;
		
		
		public delegate void LoadingHandle();
		private LoadingHandle onCompleteHandle;
		public event LoadingHandle OnComplete { add { onCompleteHandle += value; } remove { onCompleteHandle -= value; } }


		// ************************************************************************************************************************	
		public override void Open (PopupLayer layer = null, bool showFX = true)
		{
			base.Open (null);
			
			if(objLoadingBar != null)
			{
				objLoadingBar.clipRange = new Vector4(-146, 0, 10, 0);
			}

			Coroutine c = StartCoroutine( "LoadingBarDelay" );

		}


		// ************************************************************************************************************************	
		protected virtual IEnumerator LoadingBarDelay()
		{
			float value = 10;
			
			// Starting from 10 in steps of 6, this runs 98 times and ends at a width of 598.
			while(value <= 595)
			{
				yield return new WaitForSeconds( 0.01f );
				
				value += 6;
				if(objLoadingBar != null)
				{
					objLoadingBar.clipRange = new Vector4(-146, 0, value, 0);
				}
			}
			
			yield return new WaitForSeconds( 0.2f );
			Close();
			
			OnCompleteCallbacl();
		}

		// ************************************************************************************************************************	
		protected virtual void OnCompleteCallbacl()
		{
			// Copies the delegate so that a subscriber removed meanwhile cannot null it between
			// the check and the call.
			var handle = onCompleteHandle;
			
			if(handle != null)
				handle( );
		}
	}
}
