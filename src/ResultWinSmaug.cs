/*
 * Shows the big, super or mega win screen with a counting reward, tier sound and animation, and
 * lets the player skip it once. SetupUI stores the tier before activating the object, because
 * OnEnable passes that tier to the animator's State parameter. OnDisable puts the skip button back
 * and resets the tier to 0. OnClickSkip speeds up the count, triggers the animator's Skip and
 * stops the tier sound.
 */
using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;
using UnityEngine.UI;

public class ResultWinSmaug : LinkedEventBase
{
    enum ResultWinType
    {
        Normal,
        Big,
        Super,
        Mega,
        Max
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

    private int animationState = 0;

    private bool useSkip = false;

    private AudioSource rewardAudio;

    void Awake()
    {
        animator = GetComponent<Animator>(); 
    }

    public void SetupUI(int type, long value)
    {
        // Only Big, Super and Mega (1 to 3) show the screen. Normal, Max and any other value
        // return with nothing changed.
        switch ((ResultWinType)type)
        {
            case ResultWinType.Big:
                reward.blendTime = this.blendRewarTimeBig;
                SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.bigSound, 0f, false, false, false, 1f, 1f);
                break;

            case ResultWinType.Super:
                reward.blendTime = this.blendRewarTimeSuper;
                SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.superSound, 0f, false, false, false, 1f, 1f);
                break;

            case ResultWinType.Mega:
                reward.blendTime = this.blendRewarTimeMega;
                SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(this.megaSound, 0f, false, false, false, 1f, 1f);
                break;

            default:
                return;
        }

        reward.resetTime = 999f;
        reward.Money = value;
        useSkip = false;

        // This must come before the activation below: OnEnable sets the animator State from it,
        // and OnEnable runs only if the object was inactive.
        SetAnimation(type);

        CommonTools.SetActive(skip, true);
        CommonTools.SetActive(gameObject, true);
    }

    public void OnClickSkip()
    {
        // useSkip limits this to one skip per showing; SetupUI clears it again.
        if (useSkip == false)
        {
            AnimatorClipInfo[] clips = animator.GetCurrentAnimatorClipInfo(0);
            // Clicks during an end clip are ignored. This reads the first clip on layer 0, so that
            // layer must be playing one.
            string clipName = clips[0].clip.name;

            if (clipName == "ResultWin.Bigwin.End 1" || clipName == "ResultWin.Superwin.End 1" || clipName == "ResultWin.Megawin.End 1")
                return;

            reward.blendTime = 1;

            if (animator)
                animator.SetTrigger("Skip");

            CommonTools.SetActive(skip, false);

            switch ((ResultWinType)animationState)
            {
                case ResultWinType.Big:
                    SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(bigSound, true);
                    
                    break;
                case ResultWinType.Super:
                    SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(superSound, true);
                    break;

                case ResultWinType.Mega:
                    SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(megaSound, true);
                    break;
            }

            useSkip = true;
        }
    }

    public void PlayCoinSound()
    {
        // The returned source is kept so that StopCoinSound stops this playback.
        rewardAudio = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(rewardSound, 0f, true, false, false, 1f, 1f);
    }

    public void StopCoinSound()
    {
        SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(rewardAudio, false);
    }

    void SetAnimation(int type)
    {
        animationState = type;
    }

    void OnEnable()
    {
        if (animator)
            animator.SetInteger("State", animationState);
    }

    void OnDisable()
    {
        CommonTools.SetActive(skip, true);

        SetAnimation(0);
    }
}
