/*
 * Updates a coin-collect counter label, shows or hides its sprite and restarts the eCoin
 * animation, stepping the shown count toward a target.
 */
using UnityEngine;




namespace EVDALIX.Games.I0.I017{
    public class FTCoinCollect : MonoBehaviour {
        [SerializeField] private UILabel CoinCollectLabel;
        [SerializeField] private SpriteRenderer CoinCollectSprite;
        [SerializeField] private Animator Anim;


        public void updateCoinCollect(string num, bool OnOff, long iNum = 0){

            // An empty label being switched on starts at 1; an empty target being switched off
            // clears the label.
            if(CoinCollectLabel.text == string.Empty && true == OnOff)
            {
                CoinCollectLabel.text = 1.ToString();
            }
            else if( num == string.Empty && false == OnOff)
            {
                CoinCollectLabel.text = num;
            }
            else
            {
                // Both texts must parse as int here; the label rises by one per call without
                // passing the target, e.g. label 3 and target 5 give 4, while a label above the
                // target drops to it.
                if((int.Parse(CoinCollectLabel.text) + 1) <= int.Parse(num))
                {
                    CoinCollectLabel.text = (int.Parse(CoinCollectLabel.text) + 1).ToString();
                }
                else
                {
                    CoinCollectLabel.text = num;
                }
            }

            CoinCollectSprite.enabled = OnOff;

            if (true == OnOff)
            {
                Anim.Play("eCoin", 0, 0f);
            }
        }
    }
}
