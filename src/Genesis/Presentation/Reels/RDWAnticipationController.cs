/*
 * Plays a reel anticipation effect in which an animated figure slides along X over the reels while
 * masks cover the reels up to the anticipating one. Init places every mask once. ShowAnticipation
 * then sets the start point, the distance and the duration, and enters the moving state, and
 * FixedUpdate advances the figure each physics step. HideAnticipation works in two passes. If the
 * figure is short of the end, it shrinks the remaining time to the stop delay and enters the
 * quick-stop state. Once the end is reached, that state calls HideAnticipation again, which resets
 * the figure, stops the clips and the sound, and hides the masks.
 */
using UnityEngine;
using Genesis.Audio;
using GAF.Core;
namespace Genesis.Presentation.Reels
{
    public class RDWAnticipationController : MonoBehaviour
    {
        private const string mc_sDefaultMaskPrefab = "Prefabs/CubeMask";
        [SerializeField]
        private Camera camPresentation;
        [SerializeField]
        private UITexture texPresentation;
        [SerializeField]
        private Transform tranAnticipationAntelopeParent;
        [SerializeField]
        private Transform tranAnticipationAntelope;
        [SerializeField]
        private GAFMovieClip[] clipAntelopes;
        [SerializeField]
        private Vector3 RightMaskPostion;
        /// <summary>
        /// Seconds of travel for each reel from the start reel through the last one; the total
        /// duration is worked out in ShowAnticipation.
        /// </summary>
        [SerializeField]
        private float AnticipationTimePerReel = 1.5f;
        [SerializeField]
        private float ReelAnticipationStartPostionX;
        [SerializeField]
        private float ReelAnticipationEndPostionX;
        [SerializeField]
        private float fColumnSpacing;
        /// <summary>
        /// Sets how many reel masks exist and how many reels the duration formula counts; it must
        /// be at least 1, because Init indexes iRow - 1.
        /// </summary>
        [SerializeField]
        private int iRow;
        [SerializeField]
        private string strAnticipationSound;
        private GameObject m_RightMask;
        private GameObject m_LeftMask;
        private GameObject[] objReelMasks;
        private Vector3 V3AnticipationAntelopeRest;
        private enum E_Anticipation
        {
            eNone,
            eAnticipation,
            eAnticipationQuickStop
        }
        /// <summary>
        /// Distance still to travel; each step uses it together with fCurrentDeltaTime, the seconds
        /// still left, to size that step.
        /// </summary>
        private float fCurrentDeltaX;
        private float fCurrentDeltaTime;
        /// <summary>
        /// Seconds allowed for the quick finish after HideAnticipation is called early; the full
        /// run also adds this time.
        /// </summary>
        private float fStopTremblingDelay;
        private E_Anticipation eCurrentStatus;
        private void Start()
        {
            Init();
        }
        /// <summary>
        /// Motion runs on physics steps with Time.fixedDeltaTime, so its speed does not depend on
        /// frame rate.
        /// </summary>
        private void FixedUpdate()
        {
            switch (eCurrentStatus)
            {
                case E_Anticipation.eAnticipation:
                    AnticipationMove(Time.fixedDeltaTime);
                    break;
                case E_Anticipation.eAnticipationQuickStop:
                    AnticipationQuickMove(Time.fixedDeltaTime);
                    break;
                default:
                    break;
            }
        }
        private void Init()
        {

            // Every mask is an instance of this Resources prefab, placed under the figure's parent
            // on this object's layer.
            GameObject prefabMask = (GameObject)Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject));
            // The rest position is captured before any movement so that the final HideAnticipation
            // pass can put the figure back.
            V3AnticipationAntelopeRest = tranAnticipationAntelope.localPosition;
            m_RightMask = (GameObject)GameObject.Instantiate(prefabMask);
            m_RightMask.name = "ReelRightMask";
            m_RightMask.layer = this.gameObject.layer;
            m_RightMask.transform.parent = tranAnticipationAntelopeParent;
            m_RightMask.transform.localPosition = RightMaskPostion;
            m_RightMask.transform.localScale = new Vector3(150f, 400f);
            m_RightMask.SetActive(false);


            objReelMasks = new GameObject[iRow];
            // The last mask sits two column spacings left of the right mask, and each lower index
            // sits 70 units farther left; with iRow 4, a right mask at x 500 and spacing 150,
            // masks 3, 2, 1 and 0 land at 200, 130, 60 and -10.
            objReelMasks[iRow - 1] = (GameObject)GameObject.Instantiate(prefabMask);
            objReelMasks[iRow - 1].name = "ReelMask_3";
            objReelMasks[iRow - 1].layer = this.gameObject.layer;
            objReelMasks[iRow - 1].transform.parent = tranAnticipationAntelopeParent;
            objReelMasks[iRow - 1].transform.localPosition = new Vector3(RightMaskPostion.x - (fColumnSpacing * 2), RightMaskPostion.y, RightMaskPostion.z);
            objReelMasks[iRow - 1].transform.localScale = new Vector3(70f, 300f);
            objReelMasks[iRow - 1].SetActive(false);
            int width = 1;
            for (int i = iRow - 2; i >= 0; i--)
            {
                objReelMasks[i] = (GameObject)GameObject.Instantiate(prefabMask);
                objReelMasks[i].name = "ReelMask_" + i;
                objReelMasks[i].layer = this.gameObject.layer;
                objReelMasks[i].transform.parent = tranAnticipationAntelopeParent;
                objReelMasks[i].transform.localPosition = new Vector3(objReelMasks[iRow - 1].transform.localPosition.x - (70 * width), RightMaskPostion.y, RightMaskPostion.z);
                objReelMasks[i].transform.localScale = new Vector3(70f, 300f);
                objReelMasks[i].SetActive(false);
                ++width;
            }
            m_LeftMask = (GameObject)GameObject.Instantiate(prefabMask);
            m_LeftMask.name = "ReelLeftMask";
            m_LeftMask.layer = this.gameObject.layer;
            m_LeftMask.transform.parent = tranAnticipationAntelopeParent;
            m_LeftMask.transform.localScale = new Vector3(200, 400);
            // The left mask sits 100 units left of mask 0, so it relies on the loop having filled
            // index 0; in the example above it lands at -110.
            m_LeftMask.transform.localPosition = new Vector3(objReelMasks[0].transform.localPosition.x - 100f, RightMaskPostion.y, RightMaskPostion.z);
            m_LeftMask.SetActive(false);
        }
        public void ShowAnticipation(int startIdx, float stopTremblingDelay)
        {
            if (camPresentation != null)
            {
                camPresentation.enabled = true;
            }
            if (texPresentation != null)
            {
                texPresentation.enabled = true;
            }
            m_RightMask.SetActive(true);
            m_LeftMask.SetActive(true);
            fStopTremblingDelay = stopTremblingDelay;
            for (int i = 0; i < clipAntelopes.Length; ++i)
            {
                clipAntelopes[i].play();
            }
            // Masks from startIdx down to 0 are shown, so startIdx must be below iRow.
            for (int i = startIdx; i >= 0; i--)
            {
                objReelMasks[i].SetActive(true);
            }
            // With a start X of 0, spacing 150 and startIdx 2, startX is 150; with 1.5 seconds per
            // reel, iRow 5 and a 0.5 delay, the duration is 1.5 × 3 + 0.5 = 5 seconds.
            float startX = ReelAnticipationStartPostionX + ((startIdx * fColumnSpacing) / 2f);
            tranAnticipationAntelope.localPosition = new Vector3(startX, V3AnticipationAntelopeRest.y, V3AnticipationAntelopeRest.z);
            fCurrentDeltaX = ReelAnticipationEndPostionX - startX;
            fCurrentDeltaTime = AnticipationTimePerReel * (iRow - startIdx) + fStopTremblingDelay;
            eCurrentStatus = E_Anticipation.eAnticipation;
            var audioManager = (RDWAudioManager)AudioManager.Get();
            if (null != audioManager && !string.IsNullOrEmpty(strAnticipationSound))
            {
                audioManager.Play(strAnticipationSound);
            }
        }
        private void AnticipationMove(float fDeltaTime)
        {
            // Once no more than one step of time remains, the figure is placed exactly on the end X.
            float deltaTimes = fCurrentDeltaTime / fDeltaTime;
            // Dividing the remaining distance by the number of remaining steps keeps the steps
            // even: with 100 units and 1 second left at a 0.02 step, deltaTimes is 50 and each
            // step moves 2 units.
            float deltaX = deltaTimes > 1f ? fCurrentDeltaX / deltaTimes : fCurrentDeltaX;
            float newX = deltaTimes > 1f ? tranAnticipationAntelope.localPosition.x + deltaX : ReelAnticipationEndPostionX;
            tranAnticipationAntelope.localPosition = new Vector3(newX, V3AnticipationAntelopeRest.y, V3AnticipationAntelopeRest.z);

            // After arrival the remaining time drops to zero or below, so deltaTimes is no longer
            // above 1 and later steps keep X on the end position.
            fCurrentDeltaTime -= fDeltaTime;
            fCurrentDeltaX -= deltaX;
        }
        private void AnticipationQuickMove(float fDeltaTime)
        {
            // Larger X counts as farther along; once the end is reached, the second
            // HideAnticipation call does the full teardown.
            if (tranAnticipationAntelope.localPosition.x >= ReelAnticipationEndPostionX)
            {
                HideAnticipation();
                return;
            }
            AnticipationMove(fDeltaTime);
        }
        public void HideAnticipation()
        {
            // On an early call, only the state and the remaining values change here and the method
            // returns; nothing is hidden until the figure arrives.
            if (tranAnticipationAntelope.localPosition.x < ReelAnticipationEndPostionX)
            {
                // The rest of the run must now finish within the stop delay; with a delay of zero,
                // the next step snaps straight to the end X.
                fCurrentDeltaTime = fStopTremblingDelay;
                fCurrentDeltaX = ReelAnticipationEndPostionX - tranAnticipationAntelope.localPosition.x;
                eCurrentStatus = E_Anticipation.eAnticipationQuickStop;
                return;
            }

            eCurrentStatus = E_Anticipation.eNone;
            tranAnticipationAntelope.localPosition = V3AnticipationAntelopeRest;
            for (int i = 0; i < clipAntelopes.Length; ++i)
            {
                clipAntelopes[i].stop();
            }
            var audioManager = (RDWAudioManager)AudioManager.Get();
            if (null != audioManager)
            {
                if (!string.IsNullOrEmpty(strAnticipationSound))
                {
                    audioManager.StopSound(strAnticipationSound);
                }
            }       
            m_RightMask.SetActive(false);
            m_LeftMask.SetActive(false);
            for (int i = 0; i < objReelMasks.Length; ++i)
            {
                objReelMasks[i].SetActive(false);
            }
        }
    }
}
