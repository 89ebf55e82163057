/*
 * Resizes a background sprite to fit a label's text and can place an icon beside it. Awake finds
 * the label and sprite among the children if they are unassigned, then fits once. Update refits
 * whenever the label text differs from the last fitted text or updateNow is set, so text changed
 * elsewhere is picked up without an explicit call. Adjust does the measuring and records the text
 * it fitted.
 */
using UnityEngine;

namespace EVDALIX.UI
{
	[ExecuteInEditMode]
	[AddComponentMenu("EVDALIX/GUI/Sprite Fitted Label")]
	public class UISpriteFittedLabel : UIBaseWidget
	{
		[SerializeField]
		private bool updateNow = false;
		[SerializeField]
		private UILabel label = null;
		[SerializeField]
		private UISprite sprite = null;	
		[SerializeField]
		private UISprite icon = null;	
		
		[SerializeField]
		private Vector2 margin = Vector2.zero;
		[SerializeField]
		private Vector2 minimum = Vector2.zero;
		[SerializeField]
		private Vector2 maximum = Vector2.zero;
		[SerializeField]
		private Vector3 iconPosition = Vector3.zero;	
		
		private string text = string.Empty;

		
		#region -- UNITY --
		
		protected override void Awake ()
		{
			base.Awake ();
			
			// auto-find label & sprite
			if( label == null )
			{
				label = GetComponentInChildren<UILabel>();
			}
			if( sprite == null )
			{
				sprite = GetComponentInChildren<UISprite>();
			}
			
			this.Adjust();
		}
		
		protected virtual void Start()
		{
			updateNow = true;
		}
		
		protected virtual void Update()
		{
			if( label != null && sprite != null )
			{
				if( text != label.text || true == updateNow )
				{
					this.Adjust();
				}
				updateNow = false;
			}
		}
		
		#endregion
		
		#region -- PLUBIC METHOD --
		
		public virtual void Adjust()
		{
			if( label != null && sprite != null )
			{
				int labelLineWidth = label.lineWidth;
				Vector3 labelSize = label.relativeSize;
				// For a single-line label with a wrap width, the width is cleared briefly so
				// relativeSize reports the unwrapped text width, then restored; MarkAsChanged
				// forces the remeasure.
				if( 0 < labelLineWidth && labelSize.y <= 1 )
				{
					label.lineWidth = 0;
					label.MarkAsChanged();
					labelSize = label.relativeSize;
					label.lineWidth = labelLineWidth;
				}
				// consider scales
				labelSize.x *= label.cachedTransform.localScale.x;
				labelSize.y *= label.cachedTransform.localScale.y;
				// update target
				labelSize.x += margin.x;
				labelSize.y += margin.y;
				// A limit of zero is disabled. For example, label width 80 plus margin 20 gives
				// 100, which a minimum of 120 raises to 120; a maximum of 90 would then clamp it
				// to 90, since maximum is applied last.
				labelSize.x = minimum.x > 0 && labelSize.x < minimum.x ? minimum.x : labelSize.x;
				labelSize.y = minimum.y > 0 && labelSize.y < minimum.y ? minimum.y : labelSize.y;
				labelSize.x = maximum.x > 0 && labelSize.x > maximum.x ? maximum.x : labelSize.x;
				labelSize.y = maximum.y > 0 && labelSize.y > maximum.y ? maximum.y : labelSize.y;
				labelSize.z = 1;
				sprite.cachedTransform.localScale = labelSize;
				
				//update icon
				if( null != icon )
				{
					Vector3 icon_position = sprite.cachedTransform.localPosition + iconPosition;
					// Shifts the icon left by half the sprite's scaled width, which lines it up
					// with the left edge of a centred sprite, plus the iconPosition offset.
					icon_position.x -= labelSize.x/2;
					icon.cachedTransform.localPosition = icon_position;
				}
				
				// store last text to minimize rebuilds
				text = label.text;
			}			
		}
		
		#endregion
		
	}
}
