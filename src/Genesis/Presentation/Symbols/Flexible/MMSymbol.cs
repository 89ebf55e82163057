/*
 * A reel symbol that can use a serialized GAF win movie in place of its Animator win state. When
 * WinMovie is set, the win state plays that clip and Stop calls Reset; when it is missing, win and
 * stop go through the base Animator path, with every state name prefixed "MM". ToggleBonus swaps
 * the blur and static sprites between base and bonus versions, but only on symbols flagged as
 * mirror.
 */
using Genesis;
using UnityEngine;
using UnityEngine.UI;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Audio;
using GAF.Core;

namespace Genesis.Presentation.Symbols.Flexible
{
    public class MMSymbol : FlexibleSymbol
    {
        [SerializeField] protected GAFMovieClip WinMovie;

        [SerializeField] private bool bIsMirror = false;

        [SerializeField] private SpriteRenderer BlurRenderer;
        [SerializeField] private Sprite sprBaseBlur;
        [SerializeField] private Sprite sprBonusBlur;

        [SerializeField] private SpriteRenderer StaticRenderer;
        [SerializeField] private Sprite sprBaseStatic;
        [SerializeField] private Sprite sprBonusStatic;

        private bool bIsBonus = false;

        public void ToggleBonus(bool isBonus)
        {
            // A repeated call with the same value changes nothing, so sprites are only reassigned
            // on a real switch.
            if(bIsBonus != isBonus)
            {
                bIsBonus = isBonus;
                // Non-mirror symbols still record the bonus flag but keep their sprites; mirror
                // symbols need BlurRenderer and StaticRenderer assigned.
                if(bIsMirror == true)
                {
                    BlurRenderer.sprite = isBonus ? sprBonusBlur : sprBaseBlur;
                    StaticRenderer.sprite = isBonus ? sprBonusStatic : sprBaseStatic;
                }
            }
        }

        public bool isMirror()
        {
            return bIsMirror;
        }

        protected override void SetAnimatorStatus(E_Status status)
        {
            if (E_Status.eWin == status && null == WinMovie)
            {
                Animator anim = gameObject.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.enabled = false;
                    anim.enabled = true;
                }
                PlayAnimatorStatus("eWinAnim");
            }
            else
                base.SetAnimatorStatus(status);
        }
        protected override void PlayAnimatorStatus(string statusName)
        {
            // For example, "eWinAnim" becomes "MMeWinAnim", so the controller's states must carry
            // this prefix.
            statusName = "MM" + statusName;
            base.PlayAnimatorStatus(statusName);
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

            if (WinMovie != null)
            {
                SetMovieActive(WinMovie, false);
            }
        }

        protected override void SetWin()
        {
            if (WinMovie != null)
            {
                bool bPlayed = PlayMovieClip(WinMovie, false);
            }
            else            
               base.SetWin();            
        }

        public override void Stop()
        {
            // Only the win status is handled; in any other status Stop does nothing.
            if (M_Status == FlexibleSymbol.E_Status.eWin)
            {
                if (WinMovie == null)
                    base.Stop();
                else
                    Reset();
            }
        }
    }
}
