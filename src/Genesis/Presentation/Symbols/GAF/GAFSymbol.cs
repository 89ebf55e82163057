/*
 * A reel symbol that switches between a static sprite, a blur sprite, a lose sprite and two GAF
 * movie clips (win and idle), showing only the set that fits the current state. Play, Idle, Blur,
 * Lose, Stop, Reset and onReelStop all change visibility through EnableSpriteInternal and
 * SetMovieActive. Both helpers skip null references and only call SetActive when the state
 * differs. When no static sprite is assigned, the win movie is shown in its place as the resting
 * image. Awake hooks the idle clip's last frame so that OnIdleFinished hides the clip and raises
 * IdleFinished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GAF.Core;

namespace Genesis.Presentation.Symbols.GAF
{
    public class GAFSymbol : Symbol
    {
        #region Properties

        [SerializeField]
        protected SpriteRenderer spStaticSymbol;        // Static Symbol

        [SerializeField]
        protected GAFMovieClip WinMovie;                // Animations

        [SerializeField]
        protected GAFMovieClip IdleMovie;               // Animations

        [SerializeField]
        protected SpriteRenderer BlurSprite;            // Static Blur Symbol

        [SerializeField]
        protected SpriteRenderer LoseSprite;            // Static Lose Symbol

        public EventHandler<EventArgs> IdleFinished;    // Idle Event handler

        public string SymbolKey;                        // Symbol Name

        /// <summary>
        /// Size comes from the blur sprite's local scale, not from the sprite's pixel bounds, so a
        /// blur object scaled to 2 by 3 reports 2 by 3; it is 0 when no blur sprite is assigned.
        /// </summary>
        public override float Width
        {
            get
            {
                if (null != BlurSprite)
                {
                    return BlurSprite.gameObject.transform.localScale.x;
                }
                return 0.0f;
            }
        }

        public override float Height
        {
            get
            {
                if (null != BlurSprite)
                {
                    return BlurSprite.gameObject.transform.localScale.y;
                }
                return 0.0f;
            }
        }

        public override string SymbolName { get { return SymbolKey; } }

        #endregion
        #region Methods

        /// <summary>
        /// Play, Win Animation 
        /// </summary>
        /// <param name="bLoop">Loop the animation</param>
        public override void Play(bool bLoop)
        {
            // Idle, blur and lose visuals are cleared even when there is no win movie; in that
            // case the static sprite is left as it was.
            SetMovieActive(IdleMovie, false);
            EnableSpriteInternal(BlurSprite, false);
            EnableSpriteInternal(LoseSprite, false);

            if (null != WinMovie)
            {
                // The wrap mode is set while the clip is stopped: Loop repeats the win animation,
                // Once plays it a single time.
                WinMovie.stop();
                EnableSpriteInternal(spStaticSymbol, false);

                if (bLoop)
                {
                    WinMovie.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
                }
                else
                {
                    WinMovie.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
                }

                // SetMovieActive stops the clip again, so play() has to come after it.
                SetMovieActive(WinMovie, true);
                WinMovie.play();
            }
        }

        /// <summary>
        /// With isActive true the lose sprite replaces the static sprite, and with false the static
        /// sprite returns; the win movie is hidden and stopped in both cases.
        /// </summary>
        public override void Lose(bool isActive)
        {
            EnableSpriteInternal(LoseSprite, isActive);
            EnableSpriteInternal(spStaticSymbol, !isActive);
            SetMovieActive(WinMovie, false);
        }

        /// <summary>
        /// Play, Idel Animation 
        /// </summary>
        /// <param name="bLoop">Loop the animation</param>
        public virtual bool Idle(bool bLoop)
        {
            // Returns false and changes nothing when no idle movie is assigned.
            if (null != IdleMovie)
            {
                if (bLoop)
                {
                    IdleMovie.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
                }
                else
                {
                    IdleMovie.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
                }

                // The win movie is hidden while the idle one is shown, unless it stands in for a
                // missing static sprite; SetMovieActive also stops both clips.
                SetMovieActive(WinMovie, null == spStaticSymbol);
                SetMovieActive(IdleMovie, true);
                EnableSpriteInternal(BlurSprite, false);

                // The returned coroutine is not kept, and Stop cancels it through
                // StopAllCoroutines before it can call play.
                Coroutine co = StartCoroutine(PlayNextFrame(IdleMovie));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits until the end of the current frame, then starts the clip; if the coroutine is
        /// stopped first, the clip stays stopped.
        /// </summary>
        protected IEnumerator PlayNextFrame(GAFMovieClip clip)
        {
            yield return new WaitForEndOfFrame();
            clip.play();
        }

        /// <summary>
        /// Shows only the blur sprite; both movies are deactivated and stopped.
        /// </summary>
        public virtual void Blur()
        {
            EnableSpriteInternal(BlurSprite, true);
            EnableSpriteInternal(spStaticSymbol, false);
            SetMovieActive(WinMovie, false);
            SetMovieActive(IdleMovie, false);
        }

       

        /// <summary>
        /// The trigger is placed on the frame index getFramesCount() - 1, so a 30-frame clip fires
        /// at 29. It is registered once, only for the idle movie assigned when Awake runs.
        /// </summary>
        protected virtual void Awake()
        {
            if (null != IdleMovie)
            {
                IdleMovie.addTrigger(OnIdleFinished, IdleMovie.getFramesCount() - 1);
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so the delegate that was checked
        /// is the one invoked; IdleFinished is a public field, so callers may also replace it.
        /// </summary>
        protected virtual void OnIdleFinished(GAFInternal.Core.GAFBaseClip c)
        {
            SetMovieActive(IdleMovie, false);

            EventHandler<EventArgs> handler = IdleFinished;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stop to Animate and reset movie 
        /// </summary>
        public override void Stop()
        {
            // Cancels a deferred idle play started by Idle.
            StopAllCoroutines();
            EnableSpriteInternal(LoseSprite, false);

            // Only the win movie is stopped and reset to play once; the idle movie and blur sprite
            // keep their current state.
            if (null != WinMovie)
            {
                WinMovie.stop();
                WinMovie.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);

                // When the win movie is hidden, a resting image is restored: the win movie if
                // there is no static sprite, otherwise the static sprite if it was hidden. An
                // already visible win movie stays visible but stopped.
                if (!WinMovie.gameObject.activeSelf)
                {
                    if (spStaticSymbol == null)
                    {
                        SetMovieActive(WinMovie, true);                  
                    }
                    else if (!spStaticSymbol.gameObject.activeSelf)
                    {
                        spStaticSymbol.gameObject.SetActive(true);
                        SetMovieActive(WinMovie, false);
                    }
                }
            }

        }

        /// <summary>
        /// Enable and disable our sprite
        /// </summary>
        /// <param name="bEnable">if true, we going to enable sprite</param>
        protected void EnableSpriteInternal(SpriteRenderer sprite, bool bEnable)
        {
            if (null != sprite)
            {
                if (sprite.gameObject.activeSelf != bEnable)
                {
                    sprite.gameObject.SetActive(bEnable);
                }
            }
        }

        /// <summary>
        /// Enable and disable our movie
        /// </summary>
        /// <param name="bEnable">if true, we going to enable movie</param>
        protected void SetMovieActive(GAFMovieClip clip, bool bEnable)
        {


            // The clip is stopped on every call, even when its active state already matches. When
            // the state changes, every descendant, inactive ones included, is set to the same
            // state; the root is skipped because GetComponentsInChildren also returns it.
            if (null != clip)
            {
                clip.stop();
                if (clip.gameObject.activeSelf != bEnable)
                {
                    clip.gameObject.SetActive(bEnable);
                    Transform[] oTransforms = clip.gameObject.GetComponentsInChildren<Transform>(true);
                    foreach (Transform oTransform in oTransforms)
                    {
                        if ((null != oTransform) &&
                            (null != oTransform.gameObject) &&
                            (clip.gameObject != oTransform.gameObject))
                        {
                            oTransform.gameObject.SetActive(bEnable);
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Returns to the resting image: the static sprite with the win movie hidden or, without a
        /// static sprite, the win movie shown stopped; blur and idle are always hidden.
        /// </summary>
        public override void Reset()
        {
            if (spStaticSymbol != null)
            {
                EnableSpriteInternal(spStaticSymbol, true);
                SetMovieActive(WinMovie, false);
            }
            else
            {
                SetMovieActive(WinMovie, true);
            }

            EnableSpriteInternal(BlurSprite, false);
            SetMovieActive(IdleMovie, false);
        }

        /// <summary>
        /// When our reel stops we going to reset our symbol
        /// </summary>
        public override void onReelStop()
        {
            // Unlike Reset, a visible win movie is not hidden when a static sprite exists, and the
            // lose sprite is left untouched.
            if (spStaticSymbol != null)
            {
                EnableSpriteInternal(spStaticSymbol, true);
            }
            else
            {
                SetMovieActive(WinMovie, true);
                WinMovie.stop();
            }
            
            SetMovieActive(IdleMovie, false);
            
            EnableSpriteInternal(BlurSprite, false);
        }

        #endregion
    }
}
