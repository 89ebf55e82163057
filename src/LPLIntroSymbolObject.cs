/*
 * Shows and plays one intro symbol clip with its particle a set number of times. A trigger on the
 * clip's last frame counts each finished run and replays the clip until the count passes
 * repeatTimes.
 */
using UnityEngine;
using GAF.Core;
using GAFInternal.Core;

public class LPLIntroSymbolObject : MonoBehaviour
{
    [SerializeField]
    protected GAFMovieClip movieClip;
    [SerializeField]
    protected ParticleSystem particle;
    [SerializeField]
    protected uint repeatTimes;

    private uint currentPlayTimes = 1;

    private void Awake()
    {
        if(movieClip)
        {
            movieClip.addTrigger(OnMovieClipPlayFinish, (uint)movieClip.getFramesCount() - 1);
        }
    }

    public void Play()
    {
        gameObject.SetActive(true);

        if (movieClip)
        {
            currentPlayTimes = 1;

            movieClip.gameObject.SetActive(true);
            movieClip.stop();
            movieClip.play();
            particle.Play();
        }
    }

    void OnDisable()
    {
        if(movieClip)
        {
            movieClip.gameObject.SetActive(false);
            movieClip.stop();
        }
    }

    void OnMovieClipPlayFinish(GAFBaseClip clip)
    {
        currentPlayTimes++;
        // With repeatTimes 3 the clip runs three times: the finishes bring the count to 2, 3 and
        // then 4, and 4 stops it; a repeatTimes of 0 or 1 gives a single run.
        if(currentPlayTimes > repeatTimes)
        {
            movieClip.stop();
        }
        else
        {
            movieClip.stop();
            movieClip.play();
        }
    }
}
