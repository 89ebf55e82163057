/*
 * Drives the slot background's Animator and reel panel for the base game, the bonus game, the
 * anticipation light, and the bonus gun and shield-hit effects. Animator layer 0 carries the gun
 * and intruder-attack clips, layer 1 the base or bonus scene, and layer 2 the anticipation light.
 * Switching to the bonus hides the reel panel, resets the gun set's scale and calls SetupBonus on
 * the bonus game, so that bonus must already have its round data from SetFreeSpinBonusData. During
 * the bonus, Bit8BonusIntruders calls ShieldAttacked.
 */
using UnityEngine;
namespace EVDALIX.Games.I0
{
    public class Bit8BackgroundController : SlotBackgroundController
    {
        [SerializeField]
        private UIPanel ReelBackground;

        [SerializeField]
        private Transform GunSet;

        [SerializeField]
        private Animator anim;

        [SerializeField]
        private I016.Bit8BonusGame bonus;

        [SerializeField]
        private Transform ShieldAttack;

        public override void SetBaseGame()
        {
            base.SetBaseGame();
            IsShowingReelBackground(true);
            anim.Play("BaseGame", 1, 0);
        }

        public override void SetBounsGame()
        {
            base.SetBounsGame();
            // Puts the gun set back to normal scale, because LaserGun may have left it mirrored on
            // x for the right-hand reels.
            GunSet.localScale = Vector3.one;
            IsShowingReelBackground(false);
            anim.Play("BonusGame", 1, 0);
            bonus.SetupBonus();
        }

        public void StartAnticipationBG()
        {
            // Layer 2 is given over to the anticipation light, so starting or ending it leaves the
            // scene and gun layers alone.
            anim.Play("BonusInsto_Light", 2, 0);
        }

        public void EndAnticipationBG()
        {
            anim.Play("Idle", 2);
        }

        private void IsShowingReelBackground(bool isShow)
        {
            if (ReelBackground != null)
            {
                // Alpha on a UIPanel fades the whole panel at once. The null check lets a scene
                // with no reel panel skip this step.
                ReelBackground.alpha = isShow ? 1 : 0;
            }
        }

        public void ShieldAttacked(Vector3 pos)
        {
            // The hit effect is moved before the clip starts, and the clip restarts from time 0 so
            // back-to-back hits each replay in full.
            ShieldAttack.localPosition = pos;
            anim.Play("Instruder_Attack",0,0);
        }
        /// <summary>
        /// Picks a gun clip on layer 0 from the reel and the row. Reel 1 and reel 0 (and anything
        /// below) keep the gun set at normal scale. Reel 3 and reel 4 (and anything above) mirror
        /// it: one plus twice left gives a scale of (-1, 1, 1). Reel 2 uses the middle clips.
        /// Mirrored reels reuse the right-gun clips, so reel 1 row 0 and reel 3 row 0 both play
        /// BaseGunRight_1. Reels 0 and 4 get the even-numbered clips. A row outside 0 to 2 plays
        /// nothing, but the scale is still set.
        /// </summary>
        public void LaserGun(int reel,int pos)
        {
            if (reel < 2)
            {
                GunSet.localScale = Vector3.one;
                if (reel ==1)
                {
                    if (pos == 0)
                    {
                        anim.Play("BaseGunRight_1", 0, 0f);
                    }
                    else if (pos == 1)
                    {
                        anim.Play("BaseGunRight_3", 0, 0f);
                    }
                    else if (pos == 2)
                    {
                        anim.Play("BaseGunRight_5", 0, 0f);
                    }
                }
                else
                {
                    if (pos == 0)
                    {
                        anim.Play("BaseGunRight_2", 0, 0f);
                    }
                    else if (pos == 1)
                    {
                        anim.Play("BaseGunRight_4", 0, 0f);
                    }
                    else if (pos == 2)
                    {
                        anim.Play("BaseGunRight_6", 0, 0f);
                    }
                }
            }
            else if(reel>2)
            {
                GunSet.localScale = Vector3.one + 2f * Vector3.left;
                if(reel==3)
                {
                    if (pos == 0)
                    {
                        anim.Play("BaseGunRight_1", 0, 0f);
                    }
                    else if (pos == 1)
                    {
                        anim.Play("BaseGunRight_3", 0, 0f);
                    }
                    else if (pos == 2)
                    {
                        anim.Play("BaseGunRight_5", 0, 0f);
                    }
                }
                else
                {
                    if (pos == 0)
                    {
                        anim.Play("BaseGunRight_2", 0, 0f);
                    }
                    else if (pos == 1)
                    {
                        anim.Play("BaseGunRight_4", 0, 0f);
                    }
                    else if (pos == 2)
                    {
                        anim.Play("BaseGunRight_6", 0, 0f);
                    }
                }                
            }
            else  
            {
                if (pos == 0)
                {
                    anim.Play("BaseGunMid_1", 0, 0f);
                }
                else if (pos == 1)
                {
                    anim.Play("BaseGunMid_2", 0, 0f);
                }
                else if (pos == 2)
                {
                    anim.Play("BaseGunMid_3", 0, 0f);
                }
            }

        }

    }
}
