/*
 * Animator state behaviour that raises TOLSlotMachine's OnBackgroundSwitchFinished each time its
 * state is entered, passing itself as sender.
 */
using UnityEngine;
using EVDALIX.Games.I0;
using EVDALIX.Games.I019;
using System;

public class OnBackgroundSwitchFinished : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventHandler<EventArgs> switchFined = TOLSlotMachine.TOLInstance.OnBackgroundSwitchFinished;
        if (switchFined != null) switchFined(this, new EventArgs());
    }
}
