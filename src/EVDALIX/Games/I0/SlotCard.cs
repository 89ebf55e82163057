/*
 * Card widget on a reel that drives its look through the legacy Animation component, using clips
 * named "REELPLAYER.Card.*". Awake reports missing containers, then starts the Reset coroutine,
 * which clears child particle systems, starts the idle clip and restores scale and rotation.
 * Actions such as ShowIntro, Activate, Select, MadeScatter and MadeBonus each play one clip
 * through PlayDefaultAnimation and return its length in seconds, or 0 when the component or clip
 * is missing, so callers can wait that long before the next step.
 */
using System;
using System.Reflection;
using EVDALIX.UI;
using UnityEngine;
using System.Collections;
using GAF;
using GAF.Core;
using EVDALIX.Tools;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Card")]
	public class SlotCard : UIBaseWidget
	{
		#region Public properties
		public Vector2 Size
		{
			get
			{
				return new Vector2(0f, 0f);
			}
		}
		
		public int Kind
		{
			get
			{
				return m_nKind;
			}

			set
			{
				m_nKind = value;
			}
		}
		#endregion

		#region Protected fields
		protected GameObject m_oIdleContainer;
		protected GameObject m_oWinContainer;
		protected GameObject m_oBlurContainer;
		protected GAFMovieClip m_oIdleAnimation;
		protected GAFMovieClip m_oWinAnimation;

		/// <summary>
		/// -1 is the kind before anything is assigned; the Kind setter stores any value without
		/// checks.
		/// </summary>
		protected int m_nKind = -1;
		#endregion

		protected override void Awake() 
		{
			base.Awake();
		    // These checks only report; Awake goes on and starts Reset either way.
		    if (m_oWinContainer == null)
		    {
		        Error(MethodBase.GetCurrentMethod().Name + " > [Win Animation] must not be empty");
		    }
		    if (m_oBlurContainer == null)
		    {
		        Error(MethodBase.GetCurrentMethod().Name + " > [Win Animation] must not be empty");
		    }
		    
			// Reset is an iterator, so it must go through StartCoroutine; its body then runs at
			// once up to its single yield.
			IEnumerator i = Reset(); // Initialize visibility setting
			StartCoroutine(i);
		}

		private SlotLogic Logic
		{
			get
			{
				return SlotLogic.Instance;
			}
		}
		
		private SlotMachine Machine
		{
			get
			{
				return GameMain.Instance as SlotMachine;
			}
		}

		/**
		 * Blur Animation
		 */
		public void Blur() 
		{
		}
		
		/**
		 *	Reset the animation settings 
		 */
		public IEnumerator Reset()
		{
		    // Passing true includes inactive children, so particles under disabled objects are
		    // cleared as well.
		    ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
		    for (int i = 0; i < ps.Length; ++i)
		    {
		        ps[i].Clear();
		    }
		    
		    Idle();
		    transform.localScale = new Vector3(1f, 1f, 1f);
		    transform.localRotation = Quaternion.identity;
		    yield return null;
		}
		
		/**
		 * Intro Animation
		 */
		public float ShowIntro()
		{
		    return PlayDefaultAnimation("REELPLAYER.Card.Intro");
		}
		
		public float Activate()
		{
		    return PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}

		public void IdleAnimation()
		{
		    PlayCardIdleAnimation();
		}

		public float Select()
		{
		    DisableCardIdleAnimation();
		    PlayCardAnimation();
		    return PlayDefaultAnimation("REELPLAYER.Card.Select");
		}

		public float MadeScatter()
		{
		    PlayCardAnimation();
		    return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2");
		}
		
		public float MadeBonus()
		{
		    PlayCardAnimation();
		    return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2");
		}

		/**
		 *	Get Scatter 
		 */
		public float ScatterFever(int count)
		{        
            return 0;
		}
		
		/**
		 *	Get Bonus 
		 */
		public float BonusFever(int count)
		{
            return 0;
		}

		public void Idle()
		{
		    // With no idle clip, all playback on the component stops; otherwise the idle clip
		    // starts only when it is not already playing, so repeated calls don't restart it.
		    AnimationClip ac = GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle");
		    if (ac == null)
		    {
		        GetComponent<Animation>().Stop();
		    } 
		    else
		    {
		        if (!GetComponent<Animation>().IsPlaying("REELPLAYER.Card.Idle"))
		        {
		            // The random start makes cards that call Idle together begin at different
		            // points of the loop, e.g. a 2 s clip starts anywhere between 0 and 2 s.
		            PlayDefaultAnimation("REELPLAYER.Card.Idle", UnityEngine.Random.Range(0f, ac.length));
		        }
		    }
		}
		
		public float PlayDefaultAnimation(string name, float start = 0f)
		{
		    if (GetComponent<Animation>() == null ) return 0f;
		    
		    AnimationClip ac = GetComponent<Animation>().GetClip(name);
		    if (ac == null)
		    {
		        return 0f;
		    }
		    GetComponent<Animation>().Play(name);
		    // A start of 0 keeps the time Play set; otherwise the state's time moves, e.g. start
		    // 0.7 on a 2 s clip leaves 1.3 s of playback.
		    if (start != 0) GetComponent<Animation>()[name].time = start;
		    // The returned length is the whole clip, so it ignores the start offset and the
		    // animation speed.
		    return ac.length;
		}
		
		private void PlayCardAnimation()
		{
		}

		private void PlayCardIdleAnimation()
		{
		}

		private IEnumerator UpdateIdleAnimation()
		{
		    yield return true;
		}
		
		public void DisableCardIdleAnimation()
		{
		}
	}
}
