/*
 * Swaps one UISprite between a base-game and a bonus-game sprite name. Writing M_Status through
 * its setter is what redraws the background, so Start, SetBaseGame and SetBounsGame only pick the
 * state and the setter applies it.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    /// <summary>
    /// 베이스 게임과 BONUS_GAME 진행 상태에 따라 배경 스프라이트를 전환한다
    /// </summary>
    public class SPWBackgroundController : MonoBehaviour
    {
        [SerializeField] private UISprite spBackground;
        [SerializeField]private string strBaseGameBackgroundName;
        [SerializeField]private string strBonusGameBackgroundName;

        private enum status
        {
            eBase,
            eBonus
        }

        private status eStatus;
        /// <summary>
        /// Every write calls SetBackground, even when the value is unchanged, so the sprite is
        /// re-applied each time.
        /// </summary>
        private status M_Status{
            get{
                return eStatus;
            }
            set{
                eStatus = value;
                SetBackground();
            }
        }

        void Start ()
        {
            M_Status = status.eBase;
        }

        public void SetBaseGame()
        {
            this.M_Status = status.eBase;
        }

        public void SetBounsGame()
        {
            this.M_Status = status.eBonus;
        }

        void SetBackground()
        {
            switch (M_Status)
            {
                case status.eBase:
                    // With no sprite assigned, the state still changes but nothing is drawn.
                    if(spBackground!=null)
                    {
                        spBackground.spriteName = strBaseGameBackgroundName;
                    }
                    break;
                case status.eBonus:
                    if(spBackground!=null)
                    {
                        spBackground.spriteName = strBonusGameBackgroundName;
                    }
                    break;
            }
        }

    }
}
