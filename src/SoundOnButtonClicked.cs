/*
 * On leaving its animator state, plays the sound named Bonus.Pick followed by the serialized level
 * number, for example Bonus.Pick2 for level 2.
 */
using UnityEngine;
using Genesis.Audio;

public class SoundOnButtonClicked : StateMachineBehaviour
{
    private const string clickSoundName = "Bonus.Pick";

    [SerializeField]
    private int level;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TOLAudioManager audioManager = AudioManager.Get() as TOLAudioManager;
        audioManager.Play(clickSoundName + level);
    }
}
