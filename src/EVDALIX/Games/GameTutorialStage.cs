/*
 * A tutorial popup that tells the GameTutorial singleton when it closes and asks it to show the
 * following step; releasing Space clicks its button.
 */
using UnityEngine;

using EVDALIX.ELTATEC;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games
{
    [AddComponentMenu("EVDALIX/GAMES/Tutorial Stage")]
    public class GameTutorialStage : EVDALIX.Popup.PopupBase
    {
        public override void Close()
        {
            base.Close();

            // Runs after the base close so the tutorial drops its reference to this stage and
            // fires ActionCloseStage.
            GameTutorial.Instance.OnCloseStage(this);
        }

        // 다음 스텝 보여줌
        public void Next()
        {
            EVDALIX.UI.UIBaseLayout<GameTutorial>.Instance.Show(EVDALIX.UI.UIBaseLayout<GameTutorial>.Instance.NextStep);
        }

        // 스페이스 치면 마치 버튼 누른 것 처럼
        protected virtual void Update()
        {
            // Sends OnClick to a UIButtonMessage on the same object, if one exists.
            if (Input.GetKeyUp(KeyCode.Space))
            {
                UIButtonMessage button = GetComponent<UIButtonMessage>();
                if (button != null)
                {
                    button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
