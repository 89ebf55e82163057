/*
 * Plays a paired scale-and-alpha animation on its GameObject, run forward to fade out and in
 * reverse to fade in. Awake looks up the TweenScale and TweenAlpha components on the same object,
 * disables them and records the endpoints: scale runs from the current local scale to a scale with
 * x and y multiplied by ScaleRatio, and alpha uses the tweener's own configured from and to
 * values. PlayFadeOut and PlayFadeIn do nothing unless both tweeners were found; otherwise they
 * rewrite each tweener's endpoints and restart it. When the scale tween finishes, its handler
 * detaches itself and raises OnFadeOutFinished.
 */
namespace EVDALIX.Games.I0.I008
{
    using UnityEngine;
    using System;

    public class MysticBackgroundObject : MonoBehaviour 
    {
        public EventHandler<EventArgs>      OnFadeOutFinished;
        public EventHandler<EventArgs>      OnFadInFinished;
        /// <summary>
        /// ScaleRatio multiplies x and y only; with the default 2 and a local scale of (1,1,1), the
        /// enlarged target is (2,2,1).
        /// </summary>
        [ SerializeField ] private uint     ScaleRatio  = 2;
        private TweenScale ScaleTweener;
        private Vector3                     ScaleFrom   = Vector3.zero;
        private Vector3                     ScaleTo     = Vector3.zero;
        private TweenAlpha                  AlphaTweener;
        private float                       AlphaFrom   = 1.0f;
        private float                       AlphaTo;

        private void Awake()
        {
            // Components are looked up once here; if either is absent its field stays null and
            // both play methods become no-ops.
            ScaleTweener = gameObject.GetComponent<TweenScale>();
            AlphaTweener = gameObject.GetComponent<TweenAlpha>();

            if( null != ScaleTweener )
            {
                ScaleTweener.enabled = false;
                // The start size is the scale at Awake, so later changes to localScale do not move
                // the fade endpoints.
                ScaleFrom   = transform.localScale;
				ScaleTo     = new Vector3( transform.localScale.x * ScaleRatio, transform.localScale.y * ScaleRatio, transform.localScale.z );
            }

            if( null != AlphaTweener )
            {
                AlphaTweener.enabled = false;
                AlphaFrom = AlphaTweener.from;
                AlphaTo   = AlphaTweener.to;
            }
        }

        [ ContextMenu( "Test play fade out" ) ]
        public void PlayFadeOut()
        {
            if ( IsBothTweenerExist() )
            {
                SetupAndPlayScaleTween( ScaleFrom, ScaleTo );
                SetupAndPLayAlphaTween( AlphaFrom, AlphaTo );
            }
        }

        [ ContextMenu( "Test play fade in" ) ]
        public void PlayFadeIn()
        {
            if ( IsBothTweenerExist() ) 
            {
                // The endpoints are swapped, so the object shrinks from ScaleTo back to its
                // original scale while alpha runs from AlphaTo back to AlphaFrom.
                SetupAndPlayScaleTween( ScaleTo, ScaleFrom );
                SetupAndPLayAlphaTween( AlphaTo, AlphaFrom );
            }
        }

        /// <summary>
        /// Setups and play scale tween.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        private void SetupAndPlayScaleTween( Vector3 from, Vector3 to )
        {
            // The handler is attached here and removed in OnScalePlayFinished, so each play
            // listens for a single completion.
            ScaleTweener.onFinished += OnScalePlayFinished;
            ScaleTweener.enabled     = true;
            ScaleTweener.Reset();
            ScaleTweener.from        = from;
            ScaleTweener.to          = to;
            ScaleTweener.Play( true );
        }

        /// <summary>
        /// Setups and play alpha tween.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        private void SetupAndPLayAlphaTween( float from, float to )
        {
            // The alpha tween has no finish handler, so completion of the pair is reported only
            // through the scale tween.
            AlphaTweener.Reset();
            AlphaTweener.enabled = true;
            AlphaTweener.from = from;
            AlphaTweener.to = to;
            AlphaTweener.Play( true );
        }

        /// <summary>
        /// Raises the scale play finished event.
        /// </summary>
        /// <param name="tweener">Tweener.</param>
        private void OnScalePlayFinished( UITweener tweener )
        {
            ScaleTweener.onFinished -= OnScalePlayFinished;

            // Both PlayFadeOut and PlayFadeIn end in this handler, so this event is raised after
            // either one; the null check covers the case where nothing has subscribed.
            if( null != OnFadeOutFinished ) 
            {
                OnFadeOutFinished( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Determines if is both tweener exist.
        /// </summary>
        /// <returns><c>true</c> if is both tweener exist; otherwise, <c>false</c>.</returns>
        private bool IsBothTweenerExist()
        {
            return null != ScaleTweener && null != AlphaTweener;
        }
    }
}
