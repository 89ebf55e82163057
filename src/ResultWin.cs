/*
 * Shows the big, super or mega win popup. SetupUI picks a count-up time and sound for the tier,
 * sets the reward, stores the tier and then activates the object. OnEnable passes the stored tier
 * to the Animator's "State" integer, so the tier has to be stored before activation. OnClickSkip
 * shortens the count-up, fires "Skip", hides the skip button and stops the tier's sound. OnDisable
 * shows the skip button again and resets the stored tier to Normal.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.UI;
using EVDALIX.Tools;

public class ResultWin : LinkedEventBase {
    /// <summary>
    /// Numeric values are what SetupUI receives as an int and what is written to the Animator
    /// "State" parameter.
    /// </summary>
    private enum ResultWinType {
        Normal,
        Big,
        Super,
        Mega,

        Max,
    }

    [SerializeField]
    private UGUIMoneyText reward;
    [SerializeField]
    private Button skip;
    [SerializeField]
    private float blendRewarTimeBig;
    [SerializeField]
    private float blendRewarTimeSuper;
    [SerializeField]
    private float blendRewarTimeMega;
    [SerializeField]
    private AudioClip bigSound;
    [SerializeField]
    private AudioClip superSound;
    [SerializeField]
    private AudioClip megaSound;
    [SerializeField]
    private AudioClip rewardSound;

    private Animator animator;
    private int animationState;

    void Awake() {
        animator = GetComponent<Animator>();
    }

    public void SetupUI(int type, long value) {
        // Normal, or any int outside Big to Mega, returns here without setting the reward or
        // activating anything, so no popup appears.
        switch ((ResultWinType)type) {
            case ResultWinType.Big:
                reward.blendTime = blendRewarTimeBig;
                AudioSource bigAudio = EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(bigSound);
                break;
            case ResultWinType.Super:
                reward.blendTime = blendRewarTimeSuper;
                AudioSource superAudio = EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(superSound);
                break;
            case ResultWinType.Mega:
                reward.blendTime = blendRewarTimeMega;
                AudioSource megaAudio = EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(megaSound);
                break;
            default:
                return;
        }
        reward.resetTime = 999.0f;
        reward.Money = value;

        // Must come before activation below, because OnEnable reads animationState when the object
        // turns on.
        SetAnimation(type);

        CommonTools.SetActive(this.skip, true);
        CommonTools.SetActive(this.gameObject, true);
    }

    public void OnClickSkip() {
        // Replaces whatever tier blend time SetupUI set with 1.0 for the rest of the count-up.
        reward.blendTime= 1.0f;

        if (animator) {
            animator.SetTrigger("Skip");
        }

        CommonTools.SetActive(this.skip, false);
        // animationState still holds the tier from SetupUI, so only that tier's sound is stopped.
        switch ((ResultWinType)animationState) {
            case ResultWinType.Big:
                EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.StopSoundEFX(bigSound, true);
                break;
            case ResultWinType.Super:
                EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.StopSoundEFX(superSound, true);
                break;
            case ResultWinType.Mega:
                EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.StopSoundEFX(megaSound, true);
                break;
        }
        
    }

    public void PlayCoinSound() {
        // The reward clip loops and keeps playing until StopCoinSound stops it.
        AudioSource audioClip = EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(rewardSound, loop: true);
    }

    public void StopCoinSound() {
        EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.StopSoundEFX(rewardSound, true);
    }
    private void SetAnimation(int type) {
        animationState = type;
    }

    void OnEnable() {
        if (animator) {
            animator.SetInteger("State", animationState);
        }
    }
    /// <summary>
    /// Resetting to 0 means a later enable without SetupUI sends Normal to the Animator.
    /// </summary>
    void OnDisable() {
        CommonTools.SetActive(this.skip, true);
        SetAnimation(0);
    }

}
