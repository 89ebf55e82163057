/*
 * Provides a reel symbol that uses a GAF movie clip for its win state when one is assigned, and
 * otherwise falls back to the base symbol's behavior. It can also play a change animation that
 * swaps in a new sprite. After a fixed wait, it raises changeSymbolAnimComplete with the new
 * symbol's name and returns to the normal status.
 */
using UnityEngine;
using GAF.Core;
using System.Collections;
using System;
using EVDALIX.Games.I0.I011;

namespace Genesis.Presentation.Symbols.Flexible
{
    public class GumballSymbol : FlexibleSymbol
    {
        [SerializeField]
        protected GAFMovieClip WinMovie;

        [SerializeField]
        private SpriteRenderer specialSymbol;
        [SerializeField]
        private Sprite[] changeSpriteTarget;

        [SerializeField]
        private Animator changeSymbolAnim;

        public EventHandler<GumballChangeSymbolEvent> changeSymbolAnimComplete;

        protected override void SetAnimatorStatus(E_Status status)
        {
            // Checks the current M_Status rather than the requested status. While a win movie is
            // assigned and the symbol is winning, the animator is switched to "eHide" so it does
            // not draw over the movie.
            if (WinMovie != null && this.M_Status == E_Status.eWin)
                PlayAnimatorStatus("eHide");
            else
                base.SetAnimatorStatus(status);
        }

        protected override void Awake()
        {
            base.Awake();
        }
        protected override void SetNormal()
        {
            base.SetNormal();
            SetMovieActive(WinMovie, false);
        }
        protected override void SetBlur()
        {
            base.SetBlur();
            SetMovieActive(WinMovie, false);
        }
        protected override void SetLose()
        {
            base.SetLose();
            SetMovieActive(WinMovie, false);
        }

        protected override void SetWin()
        {
            if (WinMovie != null)
            {
                bool bEx = PlayMovieClip(WinMovie, true);
            }
            else { base.SetWin(); }
        }

        public override void Stop()
        {
            // Stop does nothing unless the symbol is in the win status.
            if (this.M_Status == E_Status.eWin)
            {
                if (WinMovie == null)
                {
                    base.Stop();
                }
                else
                {
                    StopMovieClip(WinMovie);
                }
            }
        }

        public void changeSymbolsByBonus(int myId, int targetSpriteId)
        {
            if (null != changeSymbolAnim)
            {
                // The status is set to hide for the whole change animation and is restored to
                // normal only by changeSymbolAnimationFinished. targetSpriteId must be a valid
                // index into changeSpriteTarget, and specialSymbol must be assigned.
                this.M_Status = E_Status.eHide;
                specialSymbol.sprite = changeSpriteTarget[targetSpriteId];

                changeSymbolAnim.gameObject.SetActive(true);
                changeSymbolAnim.Play("SymbolWin");

                // The completion event follows a fixed wait, not the animator's actual clip
                // length.
                float waitSec = (3.35f);
                StartCoroutine(changeSymbolAnimationFinished(waitSec, myId, targetSpriteId));
            }
        }

        IEnumerator changeSymbolAnimationFinished(float sec, int myId, int targetId)
        {
            string newSymbolStr = string.Empty;
            // The same index selects both the sprite and this name, so they match only if
            // changeSpriteTarget follows this 0 to 11 order. Any other id leaves the name empty.
            switch (targetId)
            {
                case 0:
                    newSymbolStr = "WILD";
                    break;
                case 1:
                    newSymbolStr = "PIC1";
                    break;
                case 2:
                    newSymbolStr = "PIC2";
                    break;
                case 3:
                    newSymbolStr = "PIC3";
                    break;
                case 4:
                    newSymbolStr = "PIC4";
                    break;
                case 5:
                    newSymbolStr = "A";
                    break;
                case 6:
                    newSymbolStr = "K";
                    break;
                case 7:
                    newSymbolStr = "Q";
                    break;
                case 8:
                    newSymbolStr = "J";
                    break;
                case 9:
                    newSymbolStr = "T";
                    break;
                case 10:
                    newSymbolStr = "N";
                    break;
                case 11:
                    newSymbolStr = "SCATTER";
                    break;
            }

            yield return new WaitForSeconds(sec);
            EventHandler<GumballChangeSymbolEvent> OnAnimComplete = changeSymbolAnimComplete;
            if (OnAnimComplete != null)
            {
                GumballChangeSymbolEvent animData = new GumballChangeSymbolEvent();
                animData.setValue(myId, newSymbolStr);
                OnAnimComplete(this, animData);
            }
            // Normal status is restored after the handlers run, whether or not anyone subscribed.
            this.M_Status = E_Status.eNormal;
        }
    }
}
