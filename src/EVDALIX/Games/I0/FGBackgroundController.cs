/*
 * Coordinates the top, reel and bottom stage controllers of the background through two pieces of
 * state: whether the machine is in base spins or free spins, and which presentation phase (idle,
 * spinning, winning, big winning) is current. Each public phase setter stores the new phase and
 * calls SetStatus, which forwards the matching call to the stage controllers that react to that
 * phase. Switching between base game and free spins updates the top and reel controllers, then
 * drops the phase back to idle.
 */
using UnityEngine;
using GAF.Core;
using EVDALIX.UI;
using Genesis;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
    public class FGBackgroundController : MonoBehaviour
    {
        [SerializeField]
        private FGStageTopController StageTopController;

        [SerializeField]
        private FGStageReelController StageReelController;

        [SerializeField]
        private FGStageBottomController StageBottomController;

        enum E_MachineStatus
        {
            eBaseSpin = 0,
            eFreeSpin,
        }

        E_MachineStatus eMachineStatus;

        enum E_Status
        {
            eIdel = 0,
            eSpinning,
            eWinning,
            eBigWinning,
        }

        E_Status eStatus;

        // Start is called before the first frame update
        void Start()
        {
            // Start sets the mode field directly rather than calling SetBaseGame, so the top and
            // reel controllers get no mode call here, only the idle calls.
            eMachineStatus = E_MachineStatus.eBaseSpin;
            SetIdel();
        }

        public void SetBaseGame()
        {
            eMachineStatus = E_MachineStatus.eBaseSpin;
            StageTopController.SetBaseGame();
            StageReelController.SetBaseGame();
            // A mode change always resets the phase to idle, so all three stage controllers are
            // idled after switching.
            SetIdel();
        }

        public void SetFreeSpin()
        {
            eMachineStatus = E_MachineStatus.eFreeSpin;
            StageTopController.SetFreeSpin();
            StageReelController.SetFreeSpin();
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

        public void SeteBigWinning()
        {
            eStatus = E_Status.eBigWinning;
            SetStatus();
        }

        /// <summary>
        /// Dispatches on the stored phase. Each case forwards to only the stage controllers that
        /// have a state for that phase.
        /// </summary>
        void SetStatus()
        {
            switch(eStatus)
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
                case E_Status.eBigWinning:
                    BigWinning();
                    break;
            } 
        }

        void Idel()
        {
            StageTopController.SetIdel();
            StageReelController.SetIdel();
            StageBottomController.SetIdel();
        }

        /// <summary>
        /// The bottom controller gets no call while spinning, so its lighting stays as last set.
        /// </summary>
        void Spinning()
        {
            StageTopController.SetSpinning();
            StageReelController.SetSpinning();
        }

        void Winning()
        {
            StageTopController.SetWinning();
            StageBottomController.SetWinning();
        }

        /// <summary>
        /// Big win reuses the top controller's ordinary winning state, so only the bottom lighting
        /// differs from a normal win.
        /// </summary>
        void BigWinning()
        {
            StageTopController.SetWinning();
            StageBottomController.SetBigWinning();
        }
    }
}
