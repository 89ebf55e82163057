/*
 * Switches the background music between the base and bonus loops. Each public call cancels any
 * pending switch, stops the other loop at once, waits, then starts its own loop with looping on.
 * The base loop waits one second and the bonus loop half a second.
 */
using System.Collections;
using UnityEngine;
namespace Genesis.Audio
{
public class FGAudioManager : EvsaVoAudioManager
{
    private const string mc_sIntroTrigger = "Music.BaseGame.1";
    private const string mc_sBaseLoopTrigger = "Music.BaseGame.1";
    private const string mc_sBonusLoopTrigger = "Music.Bonus.Loop";

    private const float mc_fInitialWait = 1.0f;
    /// <summary>
    /// This works out to 0.5 seconds.
    /// </summary>
    private const float mc_fIntroTime = 5.0f*0.1f;

    public override void PlayBaseBGM()
    {
        // Cancelling first stops an earlier switch from starting the wrong loop after its wait.
        StopAllCoroutines();
        StartCoroutine("RunBGM");
    }

    public override void PlayBonusBGM()
    {
        StopAllCoroutines();
        StartCoroutine("RunBonusBGM");
    }

    private IEnumerator RunBGM()
    {
        StopBGM(mc_sBonusLoopTrigger, false);

        yield return new WaitForSeconds(mc_fInitialWait);

        PlayBGM(mc_sBaseLoopTrigger, true);
    }

    private IEnumerator RunBonusBGM()
    {
        StopBGM(mc_sBaseLoopTrigger, false);
        yield return new WaitForSeconds(mc_fIntroTime);

        PlayBGM(mc_sBonusLoopTrigger, true);
    }
}
}
