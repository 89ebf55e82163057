/*
 * Drives the coloured-light, spotlight, speaker and music-panel animators above the reels. Like
 * the reel-side controller, it keeps a machine mode (base game or free spins) and a presentation
 * status. Each public setter changes one of them, and SetStatus then plays the animator states
 * that fit both. SetBaseGame and SetFreeSpin also set the music panel's IsFreeSpin parameter
 * before returning to idle. A null animator array or a null MusicPanel is skipped, so scenes may
 * leave any of these groups unassigned.
 */
using System;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class FGStageTopController : MonoBehaviour
    {
        [SerializeField]
        Animator[] ColoredLights;
        [SerializeField]
        Animator[] SpotLights;
        [SerializeField]
        Animator[] Acoustics;

        [SerializeField]
        Animator MusicPanel;

        /// <summary>
        /// The machine mode defaults to eBaseSpin, so Start plays the base-game idle states.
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
            eSpinning,
            eWinning,
            eBigWining
        }
        E_Status eStatus;

        public void SetBaseGame()
        {
            eMachineStatus = E_MachineStatus.eBaseSpin;
            if (null != MusicPanel)
                MusicPanel.SetBool("IsFreeSpin", false);
            SetIdel();
        }

        public void SetFreeSpin()
        {
            eMachineStatus = E_MachineStatus.eFreeSpin;
            if (null != MusicPanel)
                MusicPanel.SetBool("IsFreeSpin", true);
            SetIdel();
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

        public void SetWinning()
        {
            eStatus = E_Status.eWinning;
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
                case E_Status.eWinning:
                    Winning();
                    break;
            }
        }

        void Idel()
        {
            // Base-game idle resets all four groups. Free-spin idle changes only the acoustics and
            // the music panel, so the lights keep whatever state the last call gave them.
            switch (eMachineStatus)
            {
                case E_MachineStatus.eBaseSpin:
                    if (null != ColoredLights)
                    {
                        for (int i = 0; i < ColoredLights.Length; i++)
                        {
                            ColoredLights[i].Play("ColorLightIdel");
                        }
                    }
                    if (null != MusicPanel)
                        MusicPanel.Play("MusicIdel");
                    if (null != SpotLights)
                    {
                        for (int i = 0; i < SpotLights.Length; i++)
                        {
                            SpotLights[i].Play("SpotLightIdel");
                        }
                    }
                    if (null != Acoustics)
                    {
                        for (int i = 0; i < Acoustics.Length; i++)
                        {
                            Acoustics[i].Play("AcousticsIdle");
                        }
                    }
                    break;
                case E_MachineStatus.eFreeSpin:
                    if (null != Acoustics)
                    {
                        for (int i = 0; i < Acoustics.Length; i++)
                        {
                            Acoustics[i].Play("AcousticsSoundEffect");
                        }
                    }
                    if (null != MusicPanel)
                        MusicPanel.Play(string.Format("Music0{0}", UnityEngine.Random.Range(1, 2)));
                    break;
            }
        }

        void Spinning()
        {
            switch (eMachineStatus)
            {
                case E_MachineStatus.eBaseSpin:
                    if (null != ColoredLights)
                    {
                        for (int i = 0; i < ColoredLights.Length; i++)
                        {
                            ColoredLights[i].Play("ColorFalshingLight");
                        }
                    }
                    if (null != MusicPanel)
                        MusicPanel.Play(string.Format("Music0{0}", UnityEngine.Random.Range(1, 2)));
                    break;
                // During a free spin the music panel is left as it is, and only the coloured
                // lights switch to flashing.
                case E_MachineStatus.eFreeSpin:
                    if (null != ColoredLights)
                    {
                        for (int i = 0; i < ColoredLights.Length; i++)
                        {
                            ColoredLights[i].Play("ColorFalshingLight");
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Winning plays the same spotlight and coloured-light states in both modes and leaves the
        /// music and acoustics unchanged.
        /// </summary>
        void Winning()
        {
                if (null != SpotLights)
                {
                    for (int i = 0; i < SpotLights.Length; i++)
                    {
                        SpotLights[i].Play("SpotLightLighting");
                    }
                }
                if (null != ColoredLights)
                {
                    for (int i = 0; i < ColoredLights.Length; i++)
                    {
                        ColoredLights[i].Play("ColorLighting");
                    }
                }
        }
    }

}
