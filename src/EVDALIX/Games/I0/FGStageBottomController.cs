/*
 * Drives the bottom stage light Animator on the same GameObject through idle, winning and
 * big-winning states. Each public setter stores the state, and SetStatus plays the matching
 * Animator state by name. Every play is skipped when no Animator was found.
 */
using System;

using UnityEngine;
using GAF.Core;
using EVDALIX.UI;
using Genesis;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
    public class FGStageBottomController : MonoBehaviour
    {
        Animator BottomLight;

        enum E_Status
        {
            eIdel = 0,
            eWinning,
            eBigWining,
        }

        E_Status eStatus;

        void Start()
        {
            // The Animator is looked up in Start, so any setter called before then is skipped by
            // the null checks below.
            BottomLight = gameObject.GetComponent<Animator>();
            SetIdel();
        }

        public void SetIdel()
        {
            eStatus = E_Status.eIdel;
            SetStatus();
        }

        public void SetWinning()
        {
            eStatus = E_Status.eWinning;
            SetStatus();
        }

        public void SetBigWinning()
        {
            eStatus = E_Status.eBigWining;
            SetStatus();
        }

        void SetStatus()
        {
            switch(eStatus)
            {
                case E_Status.eIdel:
                    Idel();
                    break;
                case E_Status.eWinning:
                    Winning();
                    break;
                case E_Status.eBigWining:
                    BigWinning();
                    break;
            } 
        }

        void Idel()
        {
            if(BottomLight != null)
            {
                BottomLight.Play("BottomSatgeLightIdle");
            }

        }

        void Winning()
        {
            if(BottomLight != null)
            {
                // Random.Range with int arguments excludes the upper bound, so the suffix is 1 or
                // 2 and the clip name ends in "01" or "02".
                string strPlay = string.Format("BottimStageLighting0{0}", UnityEngine.Random.Range(1,3));
                BottomLight.Play(strPlay);
            }
        }

        void BigWinning()
        {
            if(BottomLight != null)
            {
                // Big win uses the same random choice between the two lighting clips as a normal
                // win.
                string strPlay = string.Format("BottimStageLighting0{0}", UnityEngine.Random.Range(1,3));
                BottomLight.Play(strPlay);
            }

        }
    }
}
