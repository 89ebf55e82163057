/*
 * Drives the side-frame and reel-background animators and sprites from two pieces of state. One is
 * whether the machine is in the base game or in free spins, and the other is whether the reels are
 * idle or spinning. Each public setter changes one state and replays the matching animations
 * through SetStatus. SetBaseGame and SetFreeSpin also swap the reel background sprite and return
 * to idle. The StartSpinngReel coroutine starts the background spinning animations one reel after
 * another, and Idel stops any copy still running.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace EVDALIX.Games.I0
{
    public class FGStageReelController : MonoBehaviour {

        [SerializeField]
        Animator[] SideFrame;

        [SerializeField]
        Animator[] ReelBackdround;

        [SerializeField]
        UISprite[] ReelBackdroundSprites;

        /// <summary>
        /// eMachineStatus starts at its default value, eBaseSpin, so the first idle state uses the
        /// base-game animations.
        /// </summary>
        void Start()
        {
            SetIdel();
        }

        enum E_MachineStatus
        {
            eBaseSpin,
            eFreeSpin
        }
        E_MachineStatus eMachineStatus;

        enum E_Status
        {
            eIdel,
            eSpinning
        }
        E_Status eStatus;

        public void SetBaseGame()
        {
            eMachineStatus = E_MachineStatus.eBaseSpin;
            // The base game uses sprite name "34" and free spins use "35". Every non-null entry of
            // ReelBackdroundSprites receives it.
            SetReelBackground("34");
            SetIdel();
        }

        public void SetFreeSpin()
        {
            eMachineStatus = E_MachineStatus.eFreeSpin;
            SetReelBackground("35");
            SetIdel();
        }

        void SetReelBackground(string spriteName)
        {
            if (null != ReelBackdroundSprites)
            {
                for (int i = 0; i < ReelBackdroundSprites.Length; i++)
                {
                    if(null!= ReelBackdroundSprites[i])
                        ReelBackdroundSprites[i].spriteName = spriteName;
                }
            }
        }

        public void SetIdel()
        {
            eStatus = E_Status.eIdel;
            SetStatus();

        }

        public void SetSpinning()
        {
            eStatus = E_Status.eSpinning;
            SetStatus();
        }

        void SetStatus()
        {
            switch (eStatus)
            {
                case E_Status.eIdel:
                    Idel();
                    break;
                case E_Status.eSpinning:
                    Spinning();
                    break;
            }
        }

        void Idel()
        {
            // Stopping coroutines first ends a stagger still running from an earlier Spinning
            // call, so it cannot switch a reel back to the spinning animation after the idle
            // animation is set.
            StopAllCoroutines();
            switch (eMachineStatus)
            {
                case E_MachineStatus.eBaseSpin:      
                    if (null != SideFrame)
                    {
                        for (int i = 0; i < SideFrame.Length; i++)
                        {
                            SideFrame[i].Play("FrameIdle");
                        }
                    }
                    if (null != ReelBackdround)
                    {
                        for (int i = 0; i < ReelBackdround.Length; i++)
                        {
                            ReelBackdround[i].Play("ReelBackgroundIdle");
                        }
                    }

                    break;
                case E_MachineStatus.eFreeSpin:              
                    if (null != SideFrame)
                    {
                        for (int i = 0; i < SideFrame.Length; i++)
                        {
                            SideFrame[i].Play("FrameSoundEffect");
                        }
                    }
                    // In free spins the idle state itself starts the reel background spinning
                    // sequence, and Spinning adds nothing in that mode.
                    StartCoroutine("StartSpinngReel");
                    break;
            }
        }

        void Spinning()
        {
          
                switch (eMachineStatus)
                {
                    case E_MachineStatus.eBaseSpin:                
                        Coroutine c = StartCoroutine("StartSpinngReel");
                        break;
                }    
        }


        IEnumerator StartSpinngReel()
        {
            if (null != ReelBackdround)
            {
                for (int i = 0; i < ReelBackdround.Length; i++)
                {
                    ReelBackdround[i].Play("ReelBackgroundSpining");
                    // Each reel starts 0.1 s after the one before, so with five backgrounds the
                    // last one starts at 0.4 s.
                    yield return new WaitForSeconds(0.1f);
                }

            }
        }
    }
}
