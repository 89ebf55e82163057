/*
 * Shows the total win with a multiplier. SetupUI stores the multiplier and displays the base
 * reward. SetMultipleReward later multiplies the displayed amount, so 500 with multiple 3 becomes
 * 1500. A second call multiplies again, giving 4500.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;
using UnityEngine.UI;

public class TotalWin : LinkedEventBase {
    [SerializeField]
    private UGUIMoneyText rewardText;
    [SerializeField]
    private Text multipleText;
    [SerializeField]
    private AudioClip totalWinSound;

    private int multiple = 1;

    public void SetupUI (long rewardValue, int multipleValue = 1) {
        multiple = multipleValue;
        rewardText.Money = rewardValue;
        multipleText.text = multipleValue.ToString();
    }

    public void SetMultipleReward() {
        // The reset flag is turned off before Money is changed, so it applies to this assignment.
        rewardText.reset = false;
        rewardText.Money *= multiple;
    }

    public void PlaySound() {
        AudioSource audioSource = EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(totalWinSound, 0.0f);
    }

    public void StopSound() {
        EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.StopSoundEFX(totalWinSound, false);
    }

    public void SetActive(bool active) {
        CommonTools.SetActive (gameObject, active);
    }
}
