/*
 * Keeps one clone of an animation clip for every cell of a reel set, each placed over its symbol
 * and inactive until played. InitAnimationObject must run first, because it creates the list that
 * every other method indexes. ResetAnimations sets GAF clips to play once and adds a trigger near
 * their end. The trigger runs OnClipFInishedCallBack, which hides the clip and raises
 * OnAnimationComplete. A cell with no GAF clip reports completion as soon as it is played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GAF.Core;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using GAFInternal.Core;

namespace Genesis.Presentation.ReelAimationSet
{
	public class ReelAimation : MonoBehaviour
	{

		public bool HideOnConstruction = false;
		protected List<GameObject> m_AnimationObj;
	
		protected int iReelRow;
		protected int iReelColumn;

		public EventHandler<EventArgs> OnAnimationComplete;
		//------------------------------------
		// Public Fuction
		//++++++++++++++++++++++++++++++++++++
		public virtual ReelAimation InitAnimationObject(GameObject aniObj, ReelAimation ani, ReelSet reels, ReelAnimationSetting animationSetting, bool bVisible, int nLayer)
		{
			if (!reels.Initialized)
			{
				return null;
			}

			// Rows and columns are cached from the reel set at initialisation time.
			iReelRow = reels.Rows;
			iReelColumn = reels.Columns;

			if (null == m_AnimationObj )
			{
				m_AnimationObj = new List<GameObject>();
			}
			else
			{
				// Calling it again destroys the previous clones before rebuilding.
				for (int i = 0; i < m_AnimationObj.Count; i++)
				{
					if(null != m_AnimationObj[i])
						Destroy(m_AnimationObj[i]);
				}
				m_AnimationObj.Clear();
			}
			for (int i = 0; i < reels.Columns * reels.Rows; i++)
			{
				// Cells are numbered column by column, unlike the row-major WinIndicator index.
				// With 3 rows, cell 4 is reel 1, symbol 1.
				int nColumn = i / reels.Rows;
				int nRow = i % reels.Rows;
				Reel reel = reels.Reels[nColumn];
				Symbol symbol = reel.Symbols[nRow];
				m_AnimationObj.Add((GameObject)Instantiate(animationSetting.objClip, aniObj.transform.position, aniObj.transform.rotation));
				m_AnimationObj[i].transform.parent = aniObj.transform;
				m_AnimationObj[i].transform.localScale = animationSetting.v3CellScale;
				// The reel's x offset is added because the symbol's position is local to its reel,
				// while the clone is local to the animation object.
				m_AnimationObj[i].transform.localPosition = new Vector3(symbol.transform.localPosition.x + reel.transform.localPosition.x, symbol.transform.localPosition.y, symbol.transform.localPosition.z);
				m_AnimationObj[i].layer = nLayer;

				// OFF
				m_AnimationObj[i].SetActive(false);
			}
			
			// Returns the component passed in, or null if the reels aren't initialised.
			return ani;
		}

		public void ResetAnimations(int animationCallbackFrame)
		{
			for (int i = 0; i < m_AnimationObj.Count; i++)
			{
				GAFMovieClip movieClip = m_AnimationObj[i].GetComponent<GAFMovieClip>();
				if (null != movieClip)
				{
					movieClip.setAnimationWrapMode(GAFWrapMode.Once);
					// The trigger fires this many frames before the clip's end. A 30-frame clip
					// with a countdown of 1 fires at frame 29.
					movieClip.addTrigger(OnClipFInishedCallBack, (UInt32)((Int64)movieClip.getFramesCount() - animationCallbackFrame));
				}
				else
				{
					m_AnimationObj[i].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Activates the cell and restarts its clip from a stop. A cell with no clip raises
		/// completion immediately, with no clip to hide.
		/// </summary>
		public virtual void Play(int symbolIdx)
		{
			m_AnimationObj[symbolIdx].SetActive(true);
			GAF.Core.GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAF.Core.GAFMovieClip>();
			if (null != clip)
			{
				if (null != clip)
				{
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

		public virtual void Play(int symbolIdx, bool isLoop)
		{
			m_AnimationObj[symbolIdx].SetActive(true);
			GAF.Core.GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAF.Core.GAFMovieClip>();
			if (null != clip)
			{
				// The wrap mode persists, so later calls to the one-argument Play keep whatever
				// mode was set here.
				clip.setAnimationWrapMode(isLoop ? GAFWrapMode.Loop : GAFWrapMode.Once);
				clip.stop();
				clip.play();
			}
			else
			{
				OnClipFInishedCallBack(null);
			}
		}

		/// <summary>
		/// Shows the cell with its clip stopped rather than playing.
		/// </summary>
		public virtual void Show(int symbolIdx)
		{
			m_AnimationObj[symbolIdx].SetActive(true);
			GAF.Core.GAFMovieClip clip = m_AnimationObj[symbolIdx].GetComponent<GAF.Core.GAFMovieClip>();
			if (null != clip)
			{
				clip.stop();
			}
		}

		public virtual void Hide(int symbolIdx)
		{
			if (m_AnimationObj[symbolIdx].activeSelf)
			{
				m_AnimationObj[symbolIdx].SetActive(false);
			}
		}

		public virtual void HideAll()
		{
			for (int i = 0; i < m_AnimationObj.Count; i++)
			{
				m_AnimationObj[i].SetActive(false);
			}
		}

		protected virtual void OnClipFInishedCallBack(GAFBaseClip c)
		{
			if (null != c)
			{
				c.gameObject.SetActive(false);
			}

			// Copied to a local before the null check, so a handler removed in between is not
			// invoked.
			EventHandler<EventArgs> animationComplete = OnAnimationComplete;

			// notify that the animation has finished
			if (null != animationComplete)
			{
				animationComplete(this, EventArgs.Empty);
			}
		}

		public virtual GameObject GetAnimationObj(int symbolIdx)
		{
			return m_AnimationObj[symbolIdx];
		}
	}
}
