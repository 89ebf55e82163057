/*
 * Reel symbol animation that moves each GAF clip between two layouts. Show uses an idle layout:
 * the clip is frozen on a chosen frame, with its own scale and offset position at z 80. Play uses
 * the original x,y at z 40. SetIdelStatus records the positions and must run after the animation
 * objects exist, as the generator does. If a symbol has no clip, Play reports completion at once
 * through OnClipFInishedCallBack(null).
 */
using GAF.Core;
using Genesis.Presentation.Symbols;
using UnityEngine;

namespace Genesis.Presentation.ReelAimationSet
{
    public class FGReelAimation : ReelAimation
    {
        public uint IdelFrame;
        public Vector3 IdelSize;
        Vector3[] OriginalLocalPosition;
        Vector3[] IdelLocalPosition;

        public void SetIdelStatus(uint idelFrame, Vector3 v3IdelSize, Vector3 v3IdelOffset)
        {
            IdelFrame = idelFrame;
            IdelSize = v3IdelSize;
            // Positions are captured only once. For an object at (10, -20, 0) with offset (0, 5,
            // 0), the idle x,y is (10, -15) and the play x,y stays (10, -20).
            OriginalLocalPosition = new Vector3[m_AnimationObj.Count];
            IdelLocalPosition = new Vector3[m_AnimationObj.Count];
            for (int i = 0; i < m_AnimationObj.Count; i++)
            {
                OriginalLocalPosition[i] = m_AnimationObj[i].transform.localPosition;
                IdelLocalPosition[i] = OriginalLocalPosition[i] + v3IdelOffset;
            }
        }

    public override void Play(int symbolIdx)
        {
            m_AnimationObj[symbolIdx].SetActive(true);
            GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAFMovieClip>();
            if (null != clip)
            {
                // This inner check always passes here; a missing clip is handled by the outer else.
                if (null != clip)
                {
                    SetToPlayMode(clip, symbolIdx);
                    clip.stop();
                    clip.play();
                }
                else
                {
                    OnClipFInishedCallBack(null);
                }
            }
            else
            {
                OnClipFInishedCallBack(null);
            }
 
        }


        public override void Play(int symbolIdx, bool isLoop)
        {
            m_AnimationObj[symbolIdx].SetActive(true);
            GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAFMovieClip>();
            if (null != clip)
            {
                SetToPlayMode(clip, symbolIdx);
                clip.gameObject.SetActive(true);
                // Unlike the one-argument Play, this overload sets the wrap mode, so true keeps
                // the clip cycling and false plays it once.
                clip.setAnimationWrapMode(isLoop ? GAFInternal.Core.GAFWrapMode.Loop : GAFInternal.Core.GAFWrapMode.Once);
                clip.stop();
                clip.play();
            }
            else
            {
                OnClipFInishedCallBack(null);
            }
        }

        void SetToPlayMode(GAFMovieClip clip, int symbolIdx)
        {
            // Half scale is applied only when an idle size is configured, which undoes the scale
            // that Show set from IdelSize.
            if (IdelSize != Vector3.zero)
            {
                clip.transform.localScale = new Vector3(.5f, .5f, 1.0f);
            }
            // A zero stored position counts as unset and the clip is left where it is. All
            // positions are left alone when SetIdelStatus has not run.
            if (null != OriginalLocalPosition && OriginalLocalPosition[symbolIdx] != Vector3.zero)
            {
                clip.transform.localPosition = new Vector3(OriginalLocalPosition[symbolIdx].x, OriginalLocalPosition[symbolIdx].y, 40);
            }
        }

        public override void Show(int symbolIdx)
        {
            m_AnimationObj[symbolIdx].SetActive(true);
            GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAFMovieClip>();
            if (null != clip)
            {
                clip.gameObject.SetActive(true);
                // An IdelFrame of 0 means unset and shows frame 1.
                clip.gotoAndStop((IdelFrame == 0) ? (uint)1 : IdelFrame);
                if (IdelSize != Vector3.zero)
                {
                    clip.transform.localScale = new Vector3(IdelSize.x, IdelSize.y, 1.0f);
                }
                if (null != IdelLocalPosition && IdelLocalPosition[symbolIdx] != Vector3.zero)
                {
                    clip.transform.localPosition = new Vector3(IdelLocalPosition[symbolIdx].x, IdelLocalPosition[symbolIdx].y, 80);
                }
            }
        }

        public override void Hide(int symbolIdx)
        {
            if (m_AnimationObj[symbolIdx].activeSelf)
            {
                m_AnimationObj[symbolIdx].SetActive(false);
            }
        }
    }
}
