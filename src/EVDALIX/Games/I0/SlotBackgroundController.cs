/*
 * Switches a background sprite between a base-game and a bonus-game sprite name, and shows a top
 * message that takes the place of the logo. Writing M_Status stores the state and reapplies the
 * background at once, so Start, SetBaseGame and SetBounsGame all change the art through that
 * setter. The message methods localize a key and pass the text to SetTopMessage, which hides the
 * logo while text is shown; HideMassage brings the logo back and clears the label.
 */
namespace EVDALIX.Games.I0
{
	using UnityEngine;
	using EVDALIX;
	using EVDALIX.UI;
	using GAFInternal.Core;

	public class SlotBackgroundController : MonoBehaviour
	{
	    protected enum status
	    {
	        eBase, 
	        eBonus
	    }
	    
	    [SerializeField] // The container of the background art
	    UISprite spBackground;
	    [SerializeField] // The background for base gam
	    string strBaseGameBackgroundName;
	    [SerializeField] // The background for bonus gam
	    string strBonusGameBackgroundName;
	    
	    [SerializeField]
	    UISprite spLogoTop;
	    [SerializeField]
	    UILabel labelTopMessage;
	    
	    /// <summary>
	    /// Backing field for M_Status; writing it directly would change the state without
	    /// refreshing the sprite.
	    /// </summary>
	    status eStatus;

	    protected status M_Status
	    {
	        get
	        {
	            return eStatus;
	        }
	        set
	        {
	            eStatus = value;
	            // The sprite name is reassigned on every set, even when the new state equals the
	            // old one.
	            SetBackground();
	        }
	    }
	    
		protected virtual void Start()
		{
		    // Start forces the base-game state, so whatever sprite the background held in the
		    // scene is replaced by strBaseGameBackgroundName.
		    M_Status = status.eBase;
		}
		
		public virtual void SetReelFrameActive(bool isActive)
		{
		}

		public virtual void ShowFiveOfkindMessage()
		{
		    SetTopMessage(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FiveOfKind"));
		}

		public virtual void ShowBonusMessage()
		{
		    SetTopMessage(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.Bonus") + "!");
		}
		
		public virtual void ShowRetriggerMessage()
		{
		    SetTopMessage(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.Retrigger") + "!");
		}

		public virtual void HideMassage()
		{
			if (labelTopMessage != null)
			{
                // With a null label the whole method is skipped, including restoring the logo
                // alpha.
                if (spLogoTop != null) spLogoTop.alpha = 1F;
				labelTopMessage.alpha = 0F;
				labelTopMessage.text = string.Empty;
			}
		}
		
		protected virtual void SetTopMessage(string massage)
		{
		    if (labelTopMessage != null)
		    {
		        // Repeating the current text does nothing; after HideMassage the text is empty, so
		        // any non-empty message passes this check and is shown again.
		        if (!labelTopMessage.text.Equals(massage))
		        {
		            if (spLogoTop != null) spLogoTop.alpha = 0F;
		            labelTopMessage.text = massage;
		            labelTopMessage.alpha = 1F;
		        }
		    }
		}

		#region Base / Bonus Mothed
		public virtual void SetBaseGame()
		{
		    M_Status = status.eBase;
		}

		public virtual void SetBounsGame()
		{
		    M_Status = status.eBonus;
		}

		protected virtual void SetBackground()
		{
		    // A status outside the two cases leaves the sprite unchanged.
		    switch(M_Status)
		    {
                case status.eBase:
                    if (spBackground != null) spBackground.spriteName = strBaseGameBackgroundName;
                    break;

                case status.eBonus:
                    if (spBackground != null) spBackground.spriteName = strBonusGameBackgroundName;
                    break;
		    }
		}
		#endregion
	}
}
