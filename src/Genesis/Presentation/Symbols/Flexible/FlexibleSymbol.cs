/*
 * Drives a reel symbol's look from a status value. Assigning the protected M_Status property
 * stores the status and, if an Animator was found on the object in Awake, restarts that Animator,
 * plays the state named after the enum member, then calls the matching virtual Set hook for
 * subclasses. Reel calls map to statuses: Play sets eWin, Reset and onReelStop set eNormal, and
 * Lose, Shaking, Blur, Hide and Idle set their own. Width and Height come from the serialized
 * static sprite's local scale, or 0 when none is set. Helpers show sprites and start or stop GAF
 * movie clips for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GAF.Core;

namespace Genesis.Presentation.Symbols.Flexible
{
    public class FlexibleSymbol : Symbol
    {
        // a simple solution to edit symbol in editor
        [SerializeField]
        protected SpriteRenderer spStaticSymbol;

        /// <summary>
        /// Member names are passed to Animator.Play as strings through ToString, so each one needs
        /// an Animator state of the same name; for example, eWin plays the state "eWin".
        /// </summary>
        protected enum E_Status
        {
            eNormal,
            eHide,
            eBlur,
            eLose,
            eWin,
            eIdle,
            eShaking,
            eDropped
        }

        Animator SymbolAnimator;
        public string SymbolKey; // as the string is being used to call symbol by its name, "SymbolName" is necessary
        public override string SymbolName { get { return SymbolKey; } } // or override this part, and SymbolKey will be pointless

        private E_Status eStatus;



        /// <summary>
        /// This is the local x scale of the static sprite's object, not a bounds size: a scale of
        /// 1.5 gives a Width of 1.5, and no sprite gives 0.
        /// </summary>
        public override float Width // you need to "override this and give a value", or "make ur Prefab compatible to GetShapeBounds()"
        {
            get
            {
                if(null != spStaticSymbol)
                    return spStaticSymbol.gameObject.transform.localScale.x;
                return 0.0f;
            }
        }
        public override float Height
        {
            get
            {
                if(null != spStaticSymbol)
                    return spStaticSymbol.gameObject.transform.localScale.y;
                return 0.0f;
            }
        }

        protected virtual E_Status M_Status
        {
            get { return eStatus; }
            // Every assignment re-runs SetSymbolStatus, even when the value is unchanged, so
            // setting eWin twice restarts the win animation.
            set
            {
                eStatus = value;
                SetSymbolStatus();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            SymbolAnimator = this.gameObject.GetComponent<Animator>();
        }

        protected virtual void SetSymbolStatus()
        {
            // With no Animator, only the stored status changes; neither the animation nor the Set
            // hooks run.
            if(SymbolAnimator != null)
            {
                SetAnimatorStatus(M_Status);
                switch(M_Status)
                {
                    case E_Status.eNormal:
                        SetNormal();
                        break;
                    case E_Status.eHide:
                        SetHide();
                        break;
                    case E_Status.eBlur:
                        SetBlur();
                        break;
                    case E_Status.eLose:
                        SetLose();
                        break;
                    case E_Status.eWin:
                        SetWin();
                        break;
                    case E_Status.eIdle:
                        SetIdle();
                        break;
                    case E_Status.eShaking:
                        SetShaking();
                        break;
                    case E_Status.eDropped:
                        SetDropped();
                        break;
                }
            }
        }



        protected virtual void SetAnimatorStatus(E_Status status)
        {
            SymbolAnimator.enabled = false; // <-- let it need to restart ( toggle off and me actually gets reset animation to frame 0 )
            SymbolAnimator.enabled = true;
            PlayAnimatorStatus(status.ToString());
        }
        protected virtual void PlayAnimatorStatus(string statusName)
        {
            SymbolAnimator.Play(statusName);
        }



        protected virtual void SetNormal()
        {

        }
        protected virtual void SetHide()
        {

        }
        protected virtual void SetBlur()
        {

        }
        protected virtual void SetLose()
        {

        }
        protected virtual void SetWin()
        {

        }
        protected virtual void SetIdle()
        {

        }
        protected virtual void SetShaking()
        {

        }
        protected virtual void SetDropped()
        {

        }

        /// <summary>
        /// Returns false and does nothing for a null clip. Otherwise the wrap mode is set before
        /// the clip is activated and played.
        /// </summary>
        protected virtual bool PlayMovieClip(GAFMovieClip clip, bool bLoop = false)
        {
            if(clip == null)
                return false;

            if(bLoop)
                clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Loop);
            else
                clip.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);

            // SetMovieActive calls stop on the clip first, so play is always called on a stopped
            // clip.
            SetMovieActive(clip, true);

            clip.play();
            return true;
        }

        /// <summary>
        /// Stopping still activates the clip, so it stays shown after it stops.
        /// </summary>
        protected virtual bool StopMovieClip(GAFMovieClip clip)
        {
            if(clip == null)
                return false;
            SetMovieActive(clip, true);
            clip.stop();
            return true;
        }

        public override void onReelStop()
        {
            Reset();
        }
        public override void Reset()
        {
            M_Status = E_Status.eNormal;
        }

        public override void Play(bool bLoop) // only called when winning;
        {
            M_Status = E_Status.eWin;
        }
        public void Idle()
        {
            M_Status = E_Status.eIdle;
        }
        /// <summary>
        /// Only the win status is cleared; any other status, such as eLose or eShaking, stays in
        /// place.
        /// </summary>
        public override void Stop()
        {
            if(M_Status == E_Status.eWin)
                Reset();
        }

        /// <summary>
        /// A false isActive goes back to eNormal through Reset; it does not restore the status the
        /// symbol had before.
        /// </summary>
        public override void Lose(bool isActive) // will causing some blurring issues if called on dropped
        {
            if(isActive)
                M_Status = E_Status.eLose;
            else
                Reset();            
        }

        public virtual void Blur()
        {
            M_Status = E_Status.eBlur;
        }

        public virtual void Hide() // only called when reeling down for hidden
        {
            M_Status = E_Status.eHide;
        }

        public virtual void Shaking(bool isActive)
        {
            if(isActive)
            {
                M_Status = E_Status.eShaking;
            }
            else
            {
                Reset();
            }

        }

        /// <summary>
        /// Waits until the end of the current frame before calling play; it must be run with
        /// StartCoroutine to take effect.
        /// </summary>
        protected IEnumerator PlayNextFrame(GAFMovieClip clip)
        {
            yield return new WaitForEndOfFrame();
            clip.play();
        }



        /// <summary>
        /// A null sprite is ignored. SetActive is only called when the active state would actually
        /// change.
        /// </summary>
        protected void EnableSpriteInternal(SpriteRenderer sprite, bool bEnable)
        {
            if(null != sprite)
            {
                if(sprite.gameObject.activeSelf != bEnable)
                    sprite.gameObject.SetActive(bEnable);
            }
        }

        protected void SetMovieActive(GAFMovieClip clip, bool bEnable)
        {
            if(null != clip)
            {
                clip.stop();
                // Children are toggled only when the clip root's own state changes. Every
                // descendant except the root, including inactive ones (GetComponentsInChildren is
                // called with true), is set to the same state.
                if(clip.gameObject.activeSelf != bEnable)
                {
                    clip.gameObject.SetActive(bEnable);
                    Transform[] arrTransfrom = clip.gameObject.GetComponentsInChildren<Transform>(true);
                    foreach(var t in arrTransfrom)
                    {
                        if(null == t || (null == t.gameObject || clip.gameObject == t.gameObject))
                            continue;
                        t.gameObject.SetActive(bEnable);
                    }
                }
            }
        }

    }//Flexible Symbol
}
