/*
 * Builds the reel set from GOGScrollingReel components. After the base reels exist, it adds one
 * spinning-animation object and one mask per visible cell, stored on each reel in row order so the
 * reel can toggle them in pairs by index. SetSymbols passes the result symbols to each reel as its
 * stop override. SetReelSetResultData gives scatter stop sound names to the reels flagged as
 * holding scatters.
 */
using System.Collections.Generic;
using Genesis.Presentation.Reels.Events;
using Genesis.M4.BusinessLogic;
using UnityEngine;
using Genesis.Presentation;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Reels
{
    public class GOGScrollingReelSet : ScrollingReelSet
    {

        #region Private Field

        /// <summary>
        /// Spacing between animation columns and between rows, in local units.
        /// </summary>
        private const float reelOffset = 150;
        private const float symbolOffset = -150;

        [SerializeField]
        string[] ReelScatterStopSounds;

        #endregion

        #region Public Field

        public Transform animationSet;
        public GameObject spinningAnimationPrefab;
        public GameObject maskPrefab;
        #endregion


        #region Private Method

        /// <summary>
        /// Every reel is a GOGScrollingReel, and the casts in this class depend on that.
        /// </summary>
        protected override ScrollingReel AddReelComponent(GameObject rootObj)
        {
            ScrollingReel scrollingReel = rootObj.AddComponent<GOGScrollingReel>();
            return scrollingReel;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// newReels must not have more entries than Reels; reel i receives newReels[i].
        /// </summary>
        public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
        {
            for (int i = 0; i < newReels.Length; i++)
            {
                GOGScrollingReel reel = Reels[i] as GOGScrollingReel;
                reel.SetSymbols(newReels[i].Symbols);
            }
        }
        #endregion

        #region Protected Method

        /// <summary>
        /// Animations and masks are built after the base call because they read Reels and their
        /// Symbols.
        /// </summary>
        protected override void constructReels(List<List<string>> llSymbols, SymbolList symbols, SymbolPool pool, long[] anReelStops)
        {
            base.constructReels(llSymbols, symbols, pool, anReelStops);
            ConstructAnimations();
            ConstructMasks();
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Each column gets a container under animationSet, shifted by i * 150 on x, with one
        /// inactive prefab per row shifted by j * -150 on y. Column 2, row 1 therefore sits at x
        /// +300, y -150 from the starting point.
        /// </summary>
        public void ConstructAnimations()
        {
            for (int i = 0; i < Columns; i++)
            {
                GameObject animationBundle = GameObject.Instantiate(new GameObject()) as GameObject;
                animationBundle.transform.parent = animationSet;
                animationBundle.name = "AnimatedReel" + i;
                Vector3 postion = animationBundle.transform.localPosition;
                postion.x += i * reelOffset;
                postion.z = 0;
                animationBundle.transform.localPosition = postion;
                animationBundle.transform.localScale = Vector3.one;

                for (int j = 0; j < Rows; j++)
                {
                    GameObject symboleSpinSficker = GameObject.Instantiate(spinningAnimationPrefab) as GameObject;
                    symboleSpinSficker.transform.parent = animationBundle.transform;
                    symboleSpinSficker.transform.localScale = Vector3.one;
                    Vector3 newPos = symboleSpinSficker.transform.localPosition;
                    newPos.y += (j * symbolOffset);
                    newPos.x = 0;
                    newPos.z = 0;
                    symboleSpinSficker.transform.localPosition = newPos;
                    symboleSpinSficker.SetActive(false);
                    (Reels[i] as GOGScrollingReel).symbolsAnimation.Add(symboleSpinSficker);
                }
            }
        }

        /// <summary>
        /// Each mask is placed at its symbol's world position, parented to that reel with local z
        /// set to 0, and starts inactive.
        /// </summary>
        public void ConstructMasks()
        {
            for (int i = 0; i < Columns; i++) 
            {
                for (int j = 0; j < Rows; j++)
                {
                    GameObject newMask = Instantiate (maskPrefab, Reels[i].Symbols[j].transform.position, Quaternion.identity) as GameObject;
                    newMask.transform.parent = Reels[i].transform;
                    Vector3 newPos = newMask.transform.localPosition;
                    newPos.z = 0;
                    newMask.transform.localPosition = newPos;
                    (Reels[i] as GOGScrollingReel).masks.Add (newMask);
                    newMask.SetActive (false);
                }
            }
        }

        /// <summary>
        /// Sound names go in order to the reels whose flag is set: flags false, true, false, true
        /// give reel 1 the first name, reel 3 the second and the other reels an empty name. There
        /// must be as many names as set flags, and no more flags than reels. Null or empty input
        /// leaves the earlier names in place.
        /// </summary>
        public void SetReelSetResultData(bool[] scatterSoundLogic)
        {
            if (null == scatterSoundLogic || scatterSoundLogic.Length <= 0)
            {
                return;
            }

            byte soundIndex = 0;

            for (byte i = 0; i < scatterSoundLogic.Length; i++) 
            {
                GOGScrollingReel reel = (GOGScrollingReel)Reels[i];
                if (scatterSoundLogic[i])
                {
                    reel.ReelScatterStopSound = ReelScatterStopSounds[soundIndex];
                    soundIndex++;
                }
                else
                {
                    reel.ReelScatterStopSound = string.Empty;
                }
            }
        }

        #endregion
    }
}
