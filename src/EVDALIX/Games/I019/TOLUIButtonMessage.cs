/*
 * Gates a bonus pick button's click target using the machine's events. Clearing functionName when
 * a background switch begins disables the callback, and OnFeatureClicked is restored 0.8 seconds
 * after the switch finishes. Start subscribes through TOLSlotMachine.TOLInstance, so that instance
 * must exist by then, and OnDestroy unsubscribes only while it still exists.
 */
using UnityEngine;
using Genesis;
using EVDALIX.Games.I0;

namespace EVDALIX.Games.I019
{
    public class TOLUIButtonMessage : UIButtonMessage
    {
        private void OnBackgroundSwitchBegin(object sender, System.EventArgs e)
        {
            functionName = string.Empty;
        }

        private void OnBackgroundSwitchFinished(object sender, System.EventArgs e)
        {
            Invoke("DelayedButtonsEnable", 0.8f);
        }

        private void DelayedButtonsEnable()
        {
            functionName = "OnFeatureClicked";
        }

        private void OnFeatureBegin(object sender, System.EventArgs e)
        {
            // Returns the button's animator to its default state for the new feature.
            GetComponent<Animator>().Rebind();
        }

        public void Start()
        {
            TOLSlotMachine.TOLInstance.OnBackgroundSwitchBegin += OnBackgroundSwitchBegin;
            TOLSlotMachine.TOLInstance.OnBackgroundSwitchFinished += OnBackgroundSwitchFinished;
            TOLSlotMachine.TOLInstance.OnFeatureBegin += OnFeatureBegin;
        }

        private void OnDestroy()
        {
            if (TOLSlotMachine.TOLInstance == null)
                return;
            TOLSlotMachine.TOLInstance.OnBackgroundSwitchBegin -= OnBackgroundSwitchBegin;
            TOLSlotMachine.TOLInstance.OnBackgroundSwitchFinished -= OnBackgroundSwitchFinished;
            TOLSlotMachine.TOLInstance.OnFeatureBegin -= OnFeatureBegin;
        }
    }
}
