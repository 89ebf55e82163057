/*
 * Builds one child object per reel cell, from a configured start index up to the last cell, and
 * places each one over its symbol. It then shifts every symbol index given to Play, Hide, Show and
 * GetAnimationObj down by that start index, so the base-class lookups match the list it built.
 * InitLPLAnimationObject must run first, because it sets the offset and fills m_AnimationObj. A
 * finished clip raises OnAnimationComplete with empty arguments.
 */
using System;
using System.Collections.Generic;
using GAFInternal.Core;
using UnityEngine;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;


namespace Genesis.Presentation.ReelAimationSet
{
    public class LPLReelAimation : ReelAimation
    {
        /// <summary>
        /// First flat cell index that has an object; list entry k belongs to cell iStartIdx + k.
        /// </summary>
        int iStartIdx;

        public LPLReelAimation()
        {
        }
        
        // 读入谁播放动画
        public ReelAimation InitLPLAnimationObject(GameObject aniObj, ReelAimation ani, ReelSet reels, LPLReelAnimationSetting lplAnimationSetting,bool bVisible,int nLayer)
        {
            // The offset is set before the Initialized check, so it is stored even when the method
            // returns null.
            iStartIdx                   = lplAnimationSetting.iStartIdx;
            if (!reels.Initialized)
                return null;
            iReelRow                = reels.Rows;
            iReelColumn             = reels.Columns;
            // Calling this again destroys the objects from the earlier call before rebuilding, so
            // the list always matches the latest setting.
            if (m_AnimationObj == null)
                m_AnimationObj                 = new List<GameObject>();
            else
            {
                for(int i = 0;i < m_AnimationObj.Count;i++)
                {
                    if (m_AnimationObj[i] != null)
                        GameObject.Destroy(m_AnimationObj[i]);
                }
                m_AnimationObj.Clear();
            }
            
            // Flat indexes run column by column: i / Rows is the column and i % Rows is the row.
            // With 3 rows, i = 7 is column 2, row 1. If iStartIdx is at or past Columns * Rows,
            // the list stays empty.
            for (int i = lplAnimationSetting.iStartIdx; i < reels.Columns * reels.Rows; ++i)
            {
                int idxCol = i / reels.Rows;
                int idxRow = i % reels.Rows;
                Reel reel = reels.Reels[idxCol];
                Symbol symbol = reel.Symbols[idxRow];

                GameObject cellObj = null;
                for(int iClip = 0;cellObj == null && iClip < lplAnimationSetting.objClips.Length; iClip++)
                {
                    for(int iPos = 0;iPos < lplAnimationSetting.objClips[iClip].Positions.Length;iPos++)
                    {
                        // The first clip that lists this cell supplies its object, and later clips
                        // are skipped.
                        if(lplAnimationSetting.objClips[iClip].Positions[iPos] == i)
                        {
                            cellObj = (GameObject)Instantiate(lplAnimationSetting.objClips[iClip].objClip,(Vector3)aniObj.transform.position, (Quaternion)aniObj.transform.rotation);
                            break;
                        }
                    }
                }
                // A cell listed by no clip gets an empty object so the list stays one per cell.
                if (cellObj == null)
                    cellObj = new GameObject();
                m_AnimationObj.Add(cellObj);
                m_AnimationObj[m_AnimationObj.Count-1].transform.parent                          = aniObj.transform;
                m_AnimationObj[m_AnimationObj.Count-1].transform.localScale                      = lplAnimationSetting.v3CellScale;
                // The symbol's position is relative to its reel, so the reel's local x is added. Y
                // and z come from the symbol alone.
                m_AnimationObj[m_AnimationObj.Count-1].transform.localPosition                   = new Vector3(symbol.transform.localPosition.x + reel.transform.localPosition.x,symbol.transform.localPosition.y ,symbol.transform.localPosition.z);
                m_AnimationObj[m_AnimationObj.Count-1].layer                                     = nLayer;
                // Each cell object starts inactive.
                m_AnimationObj[m_AnimationObj.Count-1].SetActive(false);
            }
            // Returns the ani argument that was passed in. It is null only when the reels were not
            // initialized.
            return ani;
        }
        public override void Play(int symbolIdx)
        {
            // Callers pass the flat cell index. With iStartIdx 5, index 7 maps to list entry 2,
            // and an index below iStartIdx becomes negative.
            base.Play(symbolIdx - iStartIdx);
        }
        public override void Hide(int  symbolIdx)
        {
            base.Hide(symbolIdx - iStartIdx);

        }
        protected override void OnClipFInishedCallBack(GAFBaseClip c)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            EventHandler<EventArgs> handler = OnAnimationComplete;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public override void Show(int symbolIdx)
        {
            base.Show(symbolIdx - iStartIdx);
        }

        public override GameObject GetAnimationObj(int symbolIdx)
        {
            return base.GetAnimationObj(symbolIdx - iStartIdx);
        }
    }
}
