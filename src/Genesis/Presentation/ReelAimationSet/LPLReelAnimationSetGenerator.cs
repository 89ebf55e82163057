/*
 * After the base animations are generated, builds one LPLReelAimation for each configured setting.
 * Each one is parented under this generator at the setting's offset and stored in
 * diReelAnimationCell under the setting's key. The two serializable classes are inspector data: a
 * clip's object is instantiated for each flat cell position it lists.
 */
using UnityEngine;
using System;

namespace Genesis.Presentation.ReelAimationSet
{
    public class LPLReelAimationSetGenerator : ReelAimationSetGenerator
    {

        [SerializeField] private LPLReelAnimationSetting[] LPLReelAnimationSet;

        /// <summary>
        /// Custom Method for generating animations
        /// </summary>
        public override void GenerateAnimations()
        {
            base.GenerateAnimations();
            // The base animations are generated first, and the LPL entries are then added to the
            // same collection.
            InitLPLReelAimationSet();
        }

        private void InitLPLReelAimationSet()
        {
            for (int i = 0; i < LPLReelAnimationSet.Length; i++)
            {
                InitLPLAnimations(LPLReelAnimationSet[i]);
            }
        }

        public void InitLPLAnimations(LPLReelAnimationSetting aniSetting)
        {
            // If objReels is not initialized, InitLPLAnimationObject returns null, and this new
            // object stays in the scene unparented and unregistered.
            GameObject aniObj = new GameObject();
            aniObj.name = "ReelAnimation_" + aniSetting.strAnimationKey;
            LPLReelAimation ani             = aniObj.AddComponent<LPLReelAimation>();

            // 为aniObj 的Animation 组件添加了相关设置
            ani = (LPLReelAimation)ani.InitLPLAnimationObject(aniObj, ani, objReels,aniSetting, false, this.gameObject.layer);

            // 如果ReelAimation存在，则完成初始化
            if (ani != null)
            {
                ani.gameObject.transform.parent = this.gameObject.transform;
                ani.transform.localPosition = aniSetting.GlobalOffset;
                // Passes the setting's frame countdown, which defaults to 1.
                ani.ResetAnimations(aniSetting.iCallbackFrameCountDown);
                // Store the animation in the animation dictionary
                diReelAnimationCell.Add(aniSetting.strAnimationKey, ani);
            }
        }
    }
    
    [Serializable]
    public class LPLReelAnimationSetting
    {
        public string                   strAnimationKey;
        public int                      iCallbackFrameCountDown = 1;
        public Vector3                  v3CellScale;
        public Vector3                  GlobalOffset;

        /// <summary>
        /// First flat cell index, counted column by column, that gets an object; indexes are
        /// shifted down by this value on every call.
        /// </summary>
        public int                      iStartIdx;
        public LPLReelAnimationClip[]   objClips;
    }

    [Serializable]
    public class LPLReelAnimationClip
    {
        public GameObject               objClip;
        /// <summary>
        /// Flat cell indexes this clip covers. A cell listed by several clips uses the first clip
        /// that lists it.
        /// </summary>
        public int[]                    Positions;

    }
}
