/*
 * Builds one FGReelAimation for each entry in lsReelAnimationSettings, parents it under this
 * object and registers it by its animation key. GenerateAnimations stores the loop index in
 * iInitIdex before each InitAnimations call, because the overridden signature takes only the
 * setting. That index selects the matching IdelFrame, IdelSize and IdelOffest entries, so each of
 * those arrays needs at least as many entries as there are settings.
 */
using UnityEngine;

namespace Genesis.Presentation.ReelAimationSet
{
    public class FGReelAimationSetGenerator : ReelAimationSetGenerator
    {
        [SerializeField]
        uint[] IdelFrame;
        [SerializeField]
        Vector3[] IdelSize;
        [SerializeField]
        Vector3[] IdelOffest;

        int iInitIdex ;

        public override void GenerateAnimations()
        {
            for (int i = 0; i < lsReelAnimationSettings.Count; i++)
            {
                iInitIdex = i;
                InitAnimations(lsReelAnimationSettings[i] );
            }
        }

        public override void InitAnimations(ReelAnimationSetting aniSetting)
        {
            GameObject animctionRoot = new GameObject();
            animctionRoot.name = "ReelAnimation_" + aniSetting.strAnimationKey;
            FGReelAimation ani = animctionRoot.AddComponent<FGReelAimation>();
            ani = (FGReelAimation)ani.InitAnimationObject(animctionRoot, ani, objReels, aniSetting, false, gameObject.layer);

            // When InitAnimationObject returns null, the setting gets no parenting, idle setup or
            // registration.
            if (null != ani)
            {
                ani.gameObject.transform.parent = gameObject.transform;
                ani.transform.localPosition = aniSetting.GlobalOffset;
                ani.ResetAnimations(aniSetting.iCallbackFrameCountDown);
                ani.SetIdelStatus(IdelFrame[iInitIdex], IdelSize[iInitIdex], IdelOffest[iInitIdex]);
                diReelAnimationCell.Add(aniSetting.strAnimationKey, ani);
            }
        }
    }

}
