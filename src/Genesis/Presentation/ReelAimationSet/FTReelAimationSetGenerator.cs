/*
 * Creates keyed FTReelAimation sets over the generator's reel set and looks them up by key.
 */
using System.Collections.Generic;
using UnityEngine;

using Genesis.M4.BusinessLogic;

namespace Genesis.Presentation.ReelAimationSet
{
    public class FTReelAimationSetGenerator : ReelAimationSetGenerator
    {
        #region Members

        protected Dictionary<string, FTReelAimation> diFTReelAnimationCell = new Dictionary<string, FTReelAimation>();

        #endregion

        #region Public Methods
        
		/// <summary>
		/// Each setting gets its own GameObject. If initialization returns null because the reels
		/// are not ready, that object is left unparented and nothing is registered. A repeated
		/// strAnimationKey makes Dictionary.Add throw.
		/// </summary>
		public override void InitAnimations(ReelAnimationSetting aniSetting)
		{
			GameObject aObject = new GameObject();
            aObject.name = "ReelAnimation_" + aniSetting.strAnimationKey;
			FTReelAimation FTAni = aObject.AddComponent<FTReelAimation>();
			
			FTAni = FTAni.InitFTAnimationObject(aObject, FTAni, objReels, aniSetting , false, this.gameObject.layer);
			if(null != FTAni)
			{
				FTAni.gameObject.transform.parent = this.gameObject.transform;
				FTAni.transform.localPosition = aniSetting.GlobalOffset;
				FTAni.ResetAnimations(aniSetting.iCallbackFrameCountDown);
				diFTReelAnimationCell.Add(aniSetting.strAnimationKey, FTAni);
			}
		} 
		
        /// <summary>
        /// Returns null for an unknown key instead of throwing.
        /// </summary>
        public FTReelAimation GetFTReelAimationByKey(string key)
        {
            if (diFTReelAnimationCell.ContainsKey(key))
            {
                return diFTReelAnimationCell[key];
            }
            return null;
        }

        #endregion
    }
}
