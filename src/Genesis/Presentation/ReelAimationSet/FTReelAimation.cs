/*
 * Builds one hidden animation clone per reel cell and plays a chosen cell on demand, reporting
 * progress through two events. The OnClipFInishedCallBack override hides a finished GAF clip and
 * raises OnFTAnimationComplete, unless the object also has an Animator. Animator cells instead run
 * a coroutine that raises OnFTSymbolHide after 0.4 seconds and OnFTAnimationComplete 0.2 seconds
 * later. Play indexes the list that InitFTAnimationObject fills, so initialization must come
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GAF.Core;
using GAF;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.ReelAimationSet
{
    public class FTReelAimation : ReelAimation
    {
		public EventHandler<System.EventArgs> OnFTSymbolHide;
		public EventHandler<System.EventArgs> OnFTAnimationComplete;

        #region PublicMethod
       
		/// <summary>
		/// Returns null and builds nothing if the reel set is not initialized. Otherwise it
		/// destroys clones from any earlier call, then creates Columns × Rows clones in
		/// column-major order, so index = col * Rows + row; with 3 rows, index 4 is column 1, row
		/// 1. On success it returns the _ani argument.
		/// </summary>
		public virtual FTReelAimation InitFTAnimationObject(GameObject aniObj, FTReelAimation _ani,
			ReelSet reels, ReelAnimationSetting animationSetting, bool bVisible ,int nLayer)
		{
			if(false == reels.Initialized)
			{
				return null;
			}
			
			iReelRow = reels.Rows;
			iReelColumn = reels.Columns;
			if(null == m_AnimationObj)
			{
				m_AnimationObj = new List<GameObject>();
			}
			else
			{
				for(int i = 0; i < m_AnimationObj.Count; i ++)
				{
					if(null != m_AnimationObj[i])
					{
						Destroy(m_AnimationObj[i]);
					}
				}
				m_AnimationObj.Clear();
			}

			for(int i = 0; i < reels.Columns * reels.Rows; i++)
			{
				int col = i / reels.Rows;
				int row = i % reels.Rows;
				Reel reel = reels.Reels[col];
				Symbol symbol = reel.Symbols[row];
				m_AnimationObj.Add(
					(GameObject)GameObject.Instantiate(animationSetting.objClip, 
				           new Vector3(aniObj.transform.position.x, aniObj.transform.position.y, aniObj.transform.position.z), aniObj.transform.rotation));
				m_AnimationObj[i].transform.parent = aniObj.transform;
				m_AnimationObj[i].transform.localScale = animationSetting.v3CellScale;
				// x adds the reel's offset because symbol positions are local to their reel; y and
				// z come from the symbol alone.
				m_AnimationObj[i].transform.localPosition = new Vector3(symbol.transform.localPosition.x + reel.transform.localPosition.x,
				                                                        symbol.transform.localPosition.y, symbol.transform.localPosition.z);
				m_AnimationObj[i].layer = nLayer;
				// Clones start inactive; Play activates only the requested cell.
				m_AnimationObj[i].SetActive(false);
			}
			
			return _ani;
		}
		
		/// <summary>
		/// Objects that also carry an Animator return early, since the coroutine raises their
		/// completion. A null clip skips straight to the event.
		/// </summary>
		protected override void OnClipFInishedCallBack(GAFInternal.Core.GAFBaseClip c ) 
		{
			if(null != c)
			{
				c.gameObject.SetActive(false);
				if(null != c.GetComponent<Animator>())
				{
					return;
				}
			}

			EventHandler<EventArgs> handler = OnFTAnimationComplete;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// A cell with an Animator raises completion once, after the timed sequence.
		/// </summary>
		public override void Play(int symbolIdx)
		{
			m_AnimationObj[symbolIdx].SetActive(true);
			Animator animator = m_AnimationObj[symbolIdx].GetComponent<Animator>();
            GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAFMovieClip>();

            // A cell with neither a GAF clip nor an Animator completes at once. A cell with both
            // plays both, and its completion still comes only from the coroutine.
            if (clip != null)
            {
                clip.stop();
                clip.play();
            }
            else if (animator == null)
            {
				OnClipFInishedCallBack(null);
            }
            if (animator != null)
            {
                animator.Play("ePlay", 0, 0);
                StartCoroutine(PlayAnim(animator));
            }
		}

		IEnumerator PlayAnim(Animator anim)
		{
			yield return new WaitForSeconds(.4f);
			OnAnimationMidCallBack();
			yield return new WaitForSeconds(.2f);
			OnAnimationFInishedCallBack(anim);
		}
		
		protected void OnAnimationMidCallBack()
		{
			EventHandler<EventArgs> handler = OnFTSymbolHide;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}		
		}

		protected void OnAnimationFInishedCallBack(Animator a)
		{
			if(null != a)
			{
				// Returns the Animator to eIdle before deactivating the cell.
				a.Play("eIdle",0,0);
				a.gameObject.SetActive(false);
			}

			EventHandler<EventArgs> handler = OnFTAnimationComplete;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}

        #endregion
    }
}
