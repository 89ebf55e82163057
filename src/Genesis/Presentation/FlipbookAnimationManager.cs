/*
 * Plays flipbook animations by swapping the main texture of cloned materials on each fixed step.
 * Every registered name keys a list of slots that share one frame list but each own a material
 * copy. GetMovie hands out a fitting idle slot's material or appends a new slot, and a play
 * request joins the active list only after a short coroutine delay. StopMovie, after a longer
 * delay, counts down a shared slot and resets and removes a slot once no user remains.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Genesis.Presentation {
public class FlipbookAnimationManager : MonoBehaviour
{
	public Material AnimationMaterial;
	public float FrameRate = 30.0f;
	
	/// <summary>
	/// StopMovieInternal waits 0.15 s, longer than this delay, so a stop issued in the same frame
	/// as a play still finds the slot in the active list.
	/// </summary>
	private const float mc_fDelay = 0.1f;
	
	private object m_oLock = new object();
	
	
	/// <summary>
	/// One playback slot: a frame list, its own material clone and play state. referenceCount is -1
	/// for an unshared slot and counts users from 0 for a shared one.
	/// </summary>
	private class FlipbookItem
	{
		private const int m_nMaterialMax = 100;
        private static int ms_nMaterialCounter = 0;
		
		public readonly List<Texture2D> frames;
		public Material mat = null;
		public bool RequestPlay = false;
		public bool Playing = false;
		public bool loop = false;
		
		public int referenceCount = 0;
		public float timer = 0.0f;
		
		public FlipbookItem(List<Texture2D> texData, Material animMaterial, bool bLoop, bool bShared)
		{
			// With null or empty frames the slot keeps null frames and a null material.
			if(null == texData)
			{
				return;
			}
			
			if(texData.Count <= 0)
			{
				return;
			}
			
			frames = texData;
			mat = Instantiate<Material>(animMaterial);
			ms_nMaterialCounter = (ms_nMaterialCounter+1)%m_nMaterialMax;
			mat.name = "FlipbookMaterial("+ms_nMaterialCounter+")";
			mat.mainTexture = frames[0];
			timer = 0.0f;
			loop = bLoop;
			Playing = false;
			RequestPlay = false;
			referenceCount = (bShared)?(0):(-1);
		}
	}
	
	private List<FlipbookItem> m_loActiveAnim = new List<FlipbookItem>();
	
	private Dictionary<string, List<FlipbookItem>> m_dictMovies = new Dictionary<string, List<FlipbookItem>>();
	
	public void RegisterAnimation(FlipbookData data)
	{
		List<FlipbookItem> loItems = new List<FlipbookItem>();
		
		loItems.Add(new FlipbookItem(data.Frames, AnimationMaterial, data.LoopAsDefault, data.SharedMovie));

		m_dictMovies.Add(data.AnimationName, loItems);
	}
	
	public List<Texture2D> GetFrames(string sMovieName)
	{
		if(false == m_dictMovies.ContainsKey(sMovieName))
		{
			return null;
		}
		
		List<FlipbookItem> loItems = m_dictMovies[sMovieName];
		
		if( null == loItems )
		{
			return null;	
		}
		
		if( 0 >= loItems.Count)
		{
			return null;	
		}
		
		return loItems[0].frames;
	}
	
	public Texture2D GetMovieFirstFrame(string sMovieName)
	{
		lock (m_oLock)
		{
			if((null == m_dictMovies) || (false == m_dictMovies.ContainsKey(sMovieName)))
			{
				return null;
			}
			
			List<FlipbookItem> loItems = m_dictMovies[sMovieName];
			
			return loItems[0].frames[0];
		}
	}
	
	public Material GetMovie(string sMovieName, bool bLoop, bool bPlay)
	{
		lock(m_oLock)
		{
			if(false == m_dictMovies.ContainsKey(sMovieName))
			{
				return null;
			}
			
			// A slot qualifies when it is not yet Playing, loops the same way, and is shared or
			// has no play pending. A shared slot still waiting to play can be handed out again,
			// raising its count.
			List<FlipbookItem> loItems = m_dictMovies[sMovieName];
			
			//Find an item that is not playing with the specified settings
			foreach(FlipbookItem item in loItems)
			{
				if(true == item.Playing)
				{
					continue;
				}
				else if (item.loop != bLoop)
				{
					continue;
				}
				else if ((item.referenceCount < 0) && (true == item.RequestPlay))
				{
					continue;
				}
				
				if(true == bPlay)
				{
					if(false == item.RequestPlay)
					{
						item.RequestPlay = true;
						StartCoroutine(manageMovie(item));
					}
					
					if(item.referenceCount >= 0)
					{
						item.referenceCount++;
					}
				}				

				return item.mat;
			}
			
			//If we're here, we didn't see an item that 
			//matched our needs, so at least one must be added
			FlipbookItem itemNew = new FlipbookItem(loItems[0].frames, AnimationMaterial, bLoop, (loItems[0].referenceCount >= 0) & true);
			
			// The new slot reuses the first slot's frames and copies its shared or unshared mode.
			// It is appended so later calls can reuse it.
			List<FlipbookItem> loActiveItems = m_dictMovies[sMovieName];
			loActiveItems.Add(itemNew);

			if(true == bPlay)
			{
				itemNew.RequestPlay = true;
				StartCoroutine(manageMovie(itemNew));
				if(itemNew.referenceCount >= 0)
				{
					itemNew.referenceCount++;
				}
			}
			
			return itemNew.mat;
		}
	}
	
	public void StopMovie(Material mat)
	{
		StartCoroutine(StopMovieInternal(mat));
	}
	
	private IEnumerator StopMovieInternal(Material mat)
	{
		yield return new WaitForSeconds(0.15f);
		
		FlipbookItem frRemove = null;
		foreach(FlipbookItem frx in m_loActiveAnim)
		{
			if(mat == frx.mat)
			{
				frRemove = frx;
				break;
			}
		}
		
		if(null != frRemove)
		{
			//verify we can remove it - make sure we don't have an ref count
			bool bFullRemove = false;
			
			// A shared slot is only reset once its count drops to 0. For example, two play
			// requests within the start delay leave a count of 2, and only the second stop removes
			// the slot.
			if(frRemove.referenceCount >= 0)
			{
				frRemove.referenceCount--;
				
				if(frRemove.referenceCount == 0)
				{
					bFullRemove = true;
				}
			}
			else
			{
				bFullRemove = true;
			}
			
			if(bFullRemove == true)
			{
				frRemove.Playing = false;
				frRemove.RequestPlay = false;
				frRemove.timer = 0.0f;
				frRemove.mat.mainTexture = frRemove.frames[0];
				
				bool bSuccess = m_loActiveAnim.Remove(frRemove);
			}
		}
	}
	
	private IEnumerator manageMovie(FlipbookItem mov)
	{
		yield return new WaitForSeconds(mc_fDelay);
		mov.Playing = true;
		m_loActiveAnim.Add(mov);
	}
	
	void FixedUpdate()
	{
		if(null == m_loActiveAnim)
		{
			return;
		}
		
		foreach(FlipbookItem anim in m_loActiveAnim)
		{
			UpdateAnimation(anim, Time.fixedDeltaTime);
		}
	}
	
	
	void UpdateAnimation(FlipbookItem anim, float fDeltaTime)
	{
		if(false == anim.Playing)
		{
			return;
		}
		
		anim.timer += fDeltaTime;
			
		float fRate = 1.0f/FrameRate;
		float fTime = anim.frames.Count * fRate;
		
		if(anim.timer > fTime)
		{
			if(true == anim.loop)
			{
				anim.timer -= fTime;
			}
			else
			{
				anim.timer = fTime;
			}
		}
		
		// Example at 30 fps with 10 frames: a cycle lasts 0.333 s, and a timer of 0.2 s maps to
		// 0.2/0.333*9 = 5.4, which is frame 5. A clamped timer maps to frame 9.
		float fCurrentTime = anim.timer/fTime*(anim.frames.Count-1);
		int nIndex = (int)fCurrentTime;
		
		nIndex %= anim.frames.Count;
		
		anim.mat.mainTexture = anim.frames[nIndex];
	}
}
}
