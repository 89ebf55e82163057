/*
 * Drives the anticipation effect shown while later reels are still spinning. An antelope clip
 * crosses the reel area from a start X to an end X while cube masks cover the reels. Start builds
 * the masks once from a prefab, and ShowAnticipationAntelopes sets the path, distance and duration
 * before switching to the anticipation state. FixedUpdate then moves the antelope on each physics
 * tick. HideAnticipationAntelopes works in two phases: an antelope that has not yet arrived is
 * hurried to the end over the stop delay, and on arrival hide runs again to stop the clips, sound
 * and masks.
 */
namespace Genesis.Presentation.Reels
{
    using GAF;
    using GAF.Core;
    using Genesis.Audio;
    using Genesis.Presentation;
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class SKAntelopeController : MonoBehaviour
    {
        /// <summary>
        /// Seconds of travel added for each reel from the starting index up to iRow.
        /// </summary>
        [SerializeField]
        private float AnticipationTimePerReel = 1.5f;
        [SerializeField]
        private Camera camPresentation;
        [SerializeField]
        private UITexture texPresentation;
        [SerializeField]
        private EVDALIX.Games.I0.SKBigWinController BigWinController;
        [SerializeField]
        private Transform tranAnticipationAntelopeParent;
        [SerializeField]
        private Transform tranAnticipationAntelope;
        [SerializeField]
        private GAFMovieClip[] clipAntelopes;
        [SerializeField]
        private Vector3 RightMaskPostion;
        [SerializeField]
        private float ReelAnticipationStartPostionX;
        [SerializeField]
        private float ReelAnticipationEndPostionX;
        [SerializeField]
        private float fColumnSpacing;
        [SerializeField]
        private int iRow;
        [SerializeField]
        private string strAnticipationSound;
        private GameObject m_RightMask;
        private GameObject m_LeftMask;
        private GameObject[] objReelMasks;
        /// <summary>
        /// Local position captured in Init. The antelope's Y and Z always come from it, and hiding
        /// returns the antelope to it.
        /// </summary>
        private Vector3 V3AnticipationAntelopeRest;
        /// <summary>
        /// Distance still to cover along X; it shrinks by each step taken.
        /// </summary>
        private float fCurrentDeltaX;
        /// <summary>
        /// Time still to spend travelling; it shrinks by one fixed step each tick.
        /// </summary>
        private float fCurrentDeltaTime;
        private float fStopTremblingDelay;
        /// <summary>
        /// Chooses what FixedUpdate does; eNone leaves the antelope where it is.
        /// </summary>
        private E_Antelope eCurrentStatus;
        private const string mc_sDefaultMaskPrefab = "Prefabs/CubeMask";

        private void AnticipationAntelopeMove(float fDeltaTime)
        {
            // Number of fixed steps left; once no more than one step of time remains, the antelope
            // is placed exactly on the end X.
            float num = this.fCurrentDeltaTime / fDeltaTime;
            // Dividing the remaining distance by the remaining steps gives equal steps. For
            // example, 0.1 s left at 0.02 s per tick is 5 steps, so with 100 units left it moves
            // 20 now, then 80 / 4 = 20 on the next tick, and so on.
            float deltaX = (num > 1f) ? (this.fCurrentDeltaX / num) : this.fCurrentDeltaX;
            float x = (num > 1f) ? (this.tranAnticipationAntelope.localPosition.x + deltaX) : this.ReelAnticipationEndPostionX;
            this.tranAnticipationAntelope.localPosition = new Vector3(x, this.V3AnticipationAntelopeRest.y, this.V3AnticipationAntelopeRest.z);
            this.fCurrentDeltaTime -= fDeltaTime;
            this.fCurrentDeltaX -= deltaX;
        }

        private void AnticipationAntelopeQuickMove(float fDeltaTime)
        {
            // Reaching or passing the end X ends the hurried phase, and calling hide again now
            // takes its teardown branch.
            if (this.tranAnticipationAntelope.localPosition.x >= this.ReelAnticipationEndPostionX)
            {
                this.HideAnticipationAntelopes();
            }
            else
            {
                this.AnticipationAntelopeMove(fDeltaTime);
            }
        }

        private void FixedUpdate()
        {
            // Only the two moving states act here, counting down by the same fixed step they move
            // by; eNone does nothing.
            switch (eCurrentStatus)
            {
                case E_Antelope.eAnticipation:
                    AnticipationAntelopeMove(Time.fixedDeltaTime);
                    break;
                case E_Antelope.eAnticipationQuickStop:
                    AnticipationAntelopeQuickMove(Time.fixedDeltaTime);
                    break;
            }
        }

        public void HideAnticipationAntelopes()
        {
            // If the antelope has not yet arrived, nothing is torn down yet. The rest of the path
            // is squeezed into fStopTremblingDelay and the quick-stop state finishes it. With a
            // delay of 0, the next tick snaps it to the end.
            if (this.tranAnticipationAntelope.localPosition.x < this.ReelAnticipationEndPostionX)
            {
                this.fCurrentDeltaTime = this.fStopTremblingDelay;
                this.fCurrentDeltaX = this.ReelAnticipationEndPostionX - this.tranAnticipationAntelope.localPosition.x;
                this.eCurrentStatus = E_Antelope.eAnticipationQuickStop;
            }
            else
            {
                this.eCurrentStatus = E_Antelope.eNone;
                // The presentation camera and texture are turned off only when a big win
                // controller is assigned and not playing, so a running big win keeps its view.
                if ((this.BigWinController != null) && !this.BigWinController.m_bIsPlaying)
                {
                    if (this.camPresentation != null)
                    {
                        this.camPresentation.enabled = false;
                    }
                    if (this.texPresentation != null)
                    {
                        this.texPresentation.enabled = false;
                    }
                }
                // The antelope goes back to the rest position captured in Init, so the next show
                // starts from known Y and Z.
                this.tranAnticipationAntelope.localPosition = this.V3AnticipationAntelopeRest;
                for (int i = 0; i < this.clipAntelopes.Length; i++)
                {
                    this.clipAntelopes[i].stop();
                }
                SKAudioManager manager = (SKAudioManager) AudioManager.Get();
                if (((null != manager) && !string.IsNullOrEmpty(this.strAnticipationSound)))
                {
                    manager.StopSound(this.strAnticipationSound);
                }
                // The masks are created in Init, so this teardown needs Start to have run.
                this.m_RightMask.SetActive(false);
                this.m_LeftMask.SetActive(false);
                for (int j = 0; j < this.objReelMasks.Length; j++)
                {
                    this.objReelMasks[j].SetActive(false);
                }
            }
        }

        private void Init()
        {
            // Every mask is a copy of the CubeMask prefab from Resources. Each is put on this
            // object's layer and under the antelope parent, and starts hidden.
            GameObject original = Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) as GameObject;
            this.V3AnticipationAntelopeRest = this.tranAnticipationAntelope.localPosition;
            this.m_RightMask = UnityEngine.Object.Instantiate<GameObject>(original);
            this.m_RightMask.name = "ReelRightMask";
            this.m_RightMask.layer = base.gameObject.layer;
            this.m_RightMask.transform.parent = this.tranAnticipationAntelopeParent;
            this.m_RightMask.transform.localPosition = this.RightMaskPostion;
            this.m_RightMask.transform.localScale = new Vector3(100f, 400f);
            this.m_RightMask.SetActive(false);
            // There is one mask per reel, iRow in all, so iRow must be at least 1. The last mask
            // sits one column spacing left of the right mask, and each earlier one a further 76
            // units left. For example, a right mask at X 300 with spacing 76 and iRow 5 gives
            // masks at 224, 148, 72, -4 and -80.
            this.objReelMasks = new GameObject[this.iRow];
            this.objReelMasks[this.iRow - 1] = UnityEngine.Object.Instantiate<GameObject>(original);
            this.objReelMasks[this.iRow - 1].name = "ReelMask_3";
            this.objReelMasks[this.iRow - 1].layer = base.gameObject.layer;
            this.objReelMasks[this.iRow - 1].transform.parent = this.tranAnticipationAntelopeParent;
            this.objReelMasks[this.iRow - 1].transform.localPosition = new Vector3(this.RightMaskPostion.x - this.fColumnSpacing, this.RightMaskPostion.y, this.RightMaskPostion.z);
            this.objReelMasks[this.iRow - 1].transform.localScale = new Vector3(76f, 300f);
            this.objReelMasks[this.iRow - 1].SetActive(false);
            int num = 1;
            for (int i = this.iRow - 2; i >= 0; i--)
            {
                this.objReelMasks[i] = UnityEngine.Object.Instantiate<GameObject>(original);
                this.objReelMasks[i].name = "ReelMask_" + i;
                this.objReelMasks[i].layer = base.gameObject.layer;
                this.objReelMasks[i].transform.parent = this.tranAnticipationAntelopeParent;
                this.objReelMasks[i].transform.localPosition = new Vector3(this.objReelMasks[this.iRow - 1].transform.localPosition.x - (76 * num), this.RightMaskPostion.y, this.RightMaskPostion.z);
                this.objReelMasks[i].transform.localScale = new Vector3(76f, 300f);
                this.objReelMasks[i].SetActive(false);
                num++;
            }
            this.m_LeftMask = UnityEngine.Object.Instantiate<GameObject>(original);
            this.m_LeftMask.name = "ReelLeftMask";
            this.m_LeftMask.layer = base.gameObject.layer;
            this.m_LeftMask.transform.parent = this.tranAnticipationAntelopeParent;
            this.m_LeftMask.transform.localScale = new Vector3(200f, 400f);
            // The left mask sits 100 units left of the first reel mask, which is -180 in the
            // example above.
            this.m_LeftMask.transform.localPosition = new Vector3(this.objReelMasks[0].transform.localPosition.x - 100f, this.RightMaskPostion.y, this.RightMaskPostion.z);
            this.m_LeftMask.SetActive(false);
        }

        public void ShowAnticipationAntelopes(int startIdx, float stopTremblingDelay)
        {
            if (this.camPresentation != null)
            {
                this.camPresentation.enabled = true;
            }
            if (this.texPresentation != null)
            {
                this.texPresentation.enabled = true;
            }
            this.m_RightMask.SetActive(true);
            this.m_LeftMask.SetActive(true);
            this.fStopTremblingDelay = stopTremblingDelay;
            int index = 0;
            while (index < this.clipAntelopes.Length)
            {
                this.clipAntelopes[index].play();
                index++;
            }
            // Masks are turned on for reels 0 through startIdx, so startIdx must be below iRow.
            int num2 = startIdx;
            while (num2 >= 0)
            {
                this.objReelMasks[num2].SetActive(true);
                num2--;
            }
            // The start X moves half a column to the right for each reel index. The travel time
            // covers every reel from startIdx to iRow, plus the stop delay. For example, start
            // -200, spacing 76, startIdx 2, iRow 5, 1.5 s per reel and a 0.5 s delay give X = -124
            // and a time of 1.5 × 3 + 0.5 = 5 s.
            float x = this.ReelAnticipationStartPostionX + ((startIdx * this.fColumnSpacing) / 2f);
            this.tranAnticipationAntelope.localPosition = new Vector3(x, this.V3AnticipationAntelopeRest.y, this.V3AnticipationAntelopeRest.z);
            // The whole remaining distance to the end X; FixedUpdate spreads it over
            // fCurrentDeltaTime.
            this.fCurrentDeltaX = this.ReelAnticipationEndPostionX - x;
            this.fCurrentDeltaTime = (this.AnticipationTimePerReel * (this.iRow - startIdx)) + this.fStopTremblingDelay;
            this.eCurrentStatus = E_Antelope.eAnticipation;
            SKAudioManager manager = (SKAudioManager) AudioManager.Get();
            if (((null != manager) && !string.IsNullOrEmpty(this.strAnticipationSound)))
            {
                // The sound plays only when a name is set and the manager is present; hiding stops
                // the same name.
                manager.Play(this.strAnticipationSound);
            }
        }

        private void Start()
        {
            this.Init();
        }
        /// <summary>
        /// eAnticipation is the normal crossing; eAnticipationQuickStop is the hurried finish that
        /// ends in teardown.
        /// </summary>
        private enum E_Antelope
        {
            eNone,
            eAnticipation,
            eAnticipationQuickStop
        }
    }
}
