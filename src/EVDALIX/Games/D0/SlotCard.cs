/*
 * A reel card widget that shows one symbol sprite chosen by Kind and plays named clips from its
 * Animation component for intro, select, scatter, bonus and idle states, returning each clip's
 * length so callers can wait on it. Select, MadeScatter and MadeBonus spawn a per-kind prefab from
 * the machine's reel player and hide the symbol sprite; Reset destroys that copy and restores
 * transform and visibility. Idle spawns a per-kind idle prefab into idleContainer, and a coroutine
 * then loops: random wait, show the copy and hide the symbol for the clip length, optional alpha
 * fade, hide. Kind must be set before these prefab methods run, since they index arrays by it.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;

namespace EVDALIX.Games.D0
{
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Card")]
	public class SlotCard : UIBaseWidget
	{
		[SerializeField]
		protected UISprite background	= null;
		[SerializeField]
		protected UISprite symbol		= null;		// 圖騰
		[SerializeField]
		protected GameObject selectContainer	= null;		// 選取的表演動畫
		[SerializeField]
		protected GameObject feverContainer		= null;		// 演出特效
		[SerializeField]
		protected GameObject animationContainer	= null;		// 形成特殊演出時的動畫
		[SerializeField]
		protected GameObject idleContainer		= null;		// Idle動畫
		protected GameObject cardAnimation		= null;		// 符號圖示
		protected GameObject cardIdleAnimation	= null;		// Idle的Clone物件
		protected float cardIdleAnimationLength; 			// Idle動畫的長度
		protected Coroutine cardIdleAnimationCoroutine = null;	// 圖騰閃動的Coroutine
		protected UISprite[] cardIdleSprite; 				// 閃動降低Alpha的Sprite
		[SerializeField]
		protected string symbolPrefix = "card.";			// 圖示名稱前置稱
		/// <summary>
		/// Stays -1 until Kind is set; the prefab lookups below index by it and check no lower
		/// bound.
		/// </summary>
		protected int kind = -1;

		protected UIMeshBlur blur;

		protected override void Awake()
		{
			base.Awake();

			if(null == background)
			{
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Background] must not be empty");
			}
			if(null == symbol)
			{
				Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Symbol] must not be empty");
			}

			// blur stays null when the symbol has no UIMeshBlur, and the Blur property then reads
			// false and ignores writes.
			if( null != symbol )
				blur = symbol.gameObject.GetComponent<UIMeshBlur>();
		}

		protected SlotLogic Logic
		{
			get { return UIBaseLayout<SlotLogic>.Instance; }
		}

		protected SlotMachine Machine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		public Vector2 Size
		{
			get
			{
				// Relative size times local scale per axis, e.g. relative size 1x1 with scale
				// 120x90 gives (120, 90).
				return new Vector2(background.relativeSize.x * background.cachedTransform.localScale.x,
								   background.relativeSize.y * background.cachedTransform.localScale.y);
			}
		}

		public int Kind
		{
			get { return kind; }
			set
			{
				kind = value;
				// The "00" format pads to two digits, so Kind 7 with the default prefix gives
				// "card.07" and Kind 12 gives "card.12"; depth is kind + 1, so draw order follows
				// the symbol number.
				symbol.spriteName = symbolPrefix + kind.ToString("00");
				symbol.depth = kind + 1;
				symbol.MakePixelPerfect();
			}
		}

		public UISprite Symbol
		{
			get { return symbol; }
		}

		public bool Blur
		{
			get
			{
				if( blur != null )
					return blur.Blur;
				return false;
			}
			set
			{
				if( blur != null )
					blur.Blur = value;
			}
		}

		// 還原卡片
		public IEnumerator Reset()
		{
			// 停止動畫及特效
			ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
			for(int i = 0; i < particleSystems.Length; ++i)
				particleSystems[i].Clear();

			// 還原
			Idle();
			// Undoes what the clips and PlayCardAnimation may leave behind, such as the hidden
			// symbol sprite.
			transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
			transform.localRotation	= Quaternion.identity;
			symbol.enabled			= true;
			EVDALIX.Tools.CommonTools.SetActive(selectContainer, false);
			EVDALIX.Tools.CommonTools.SetActive(feverContainer, false);

			// 刪除表演動畫
			if(null != cardAnimation)
			{
				GameObject.Destroy(cardAnimation);
				cardAnimation = null;
			}

			// 刪除Idle動畫
			if(null != cardIdleAnimationCoroutine)
			{
				// Stopped before the idle copy is destroyed below, so the coroutine no longer
				// touches it.
				StopCoroutine(cardIdleAnimationCoroutine);
				cardIdleAnimationCoroutine = null;
			}

			// 等待動畫播完
			while(null != cardIdleAnimationCoroutine)
				yield return null;

			// 刪除Idle動畫
			if(cardIdleAnimation != null)
			{
				GameObject.Destroy(cardIdleAnimation);
				cardIdleAnimation = null;
			}
		}

		// 圖案登場
		public float ShowIntro()
		{
			return PlayDefaultAnimation("REELPLAYER.Card.Intro");
		}

		// 圖案表演
		public float Activate()
		{
			return PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}

		// Idle
		public void IdleAnimation()
		{
			PlayCardIdleAnimation();
		}

		// 播放選取表演
		public float Select()
		{
			DisableCardIdleAnimation();

			PlayCardAnimation();
			float length = PlayDefaultAnimation("REELPLAYER.Card.Select");
			return length;
		}

		// 卡片造成Scatter
		public float MadeScatter()
		{
			PlayCardAnimation();
			float length = PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2");
			return length;
		}
			
		// 卡片造成Bonus
		public float MadeBonus()
		{
			PlayCardAnimation();
			float length = PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2");
			return length;
		}
			
		// 表演Scatter
		public float ScatterFever(int count)
		{
			// Variant 0 below the pay count, variant 1 at or above it; e.g. if PayCount(10)
			// returned 3, counts 1 and 2 play .0 and 3 or more play .1.
			if(count < Logic.PayCount(10))
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
			else
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
		}

		// 表演Bonus
		public float BonusFever(int count)
		{
			if(count < Logic.PayCount(11))
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0");
			else
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1");
		}

		// 將Idle動畫重新設定
		public void Idle()
		{
			if(GetComponent<Animation>() == null)
				return;
			
			AnimationClip clip = GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle");
			if(clip == null)
			{
				GetComponent<Animation>().Stop();
				return;
			}

			// Restarts the idle clip only when it is not already playing, beginning at a random
			// point within its length so cards do not pulse together.
			if(GetComponent<Animation>().IsPlaying("REELPLAYER.Card.Idle") == false)
			{
				float time = PlayDefaultAnimation("REELPLAYER.Card.Idle", Random.Range(0.0f, clip.length));	// 隨機
			}
		}

		// 播放預設動畫
		public float PlayDefaultAnimation(string name, float start = 0.0f)
		{
			if(GetComponent<Animation>() == null)
				return 0.0f;

			AnimationClip clip = GetComponent<Animation>().GetClip(name);
			if(clip== null)
				return 0.0f;

			bool result = GetComponent<Animation>().Play(name);
			// 設定開始位置
			if(start != 0)
				GetComponent<Animation>()[name].time = start;
			return clip.length;
		}

		// 播放表演動畫
		protected void PlayCardAnimation()
		{
			if(cardAnimation != null)
			{
				GameObject.Destroy(cardAnimation);
				cardAnimation = null;
			}

			// A null prefab for this kind leaves the symbol visible and spawns nothing.
			GameObject anim = Machine.ReelPlayer.PrefabCardAnimation[Kind];
			if(anim != null)
			{
				// Falls back to the card itself when no animation container is assigned.
				GameObject parent = (animationContainer != null ? animationContainer.gameObject : gameObject);
				// 將原始圖案關閉
				symbol.enabled = false;
				// 產生動畫的復本
				cardAnimation = NGUITools.AddChild(parent, anim);
			}
		}

		// 播放閒置動畫
		protected void PlayCardIdleAnimation()
		{
			if(Machine.ReelPlayer.PrefabCardIdleAnimation == null)
				return;
			if(idleContainer == null)
				return;

			// 停掉閃動
			if(cardIdleAnimationCoroutine != null)
			{
				StopCoroutine(cardIdleAnimationCoroutine);
				cardIdleAnimationCoroutine = null;
			}

			// 刪掉舊的Idle動畫物件
			if(cardIdleAnimation != null)
			{
				GameObject.Destroy(cardIdleAnimation);
				cardIdleAnimation = null;
			}

			// 沒有該動畫
			if(Kind >= Machine.ReelPlayer.PrefabCardIdleAnimation.Length)
				return;

			// 取得Prefab
			GameObject gob = Machine.ReelPlayer.PrefabCardIdleAnimation[Kind];
			// 沒有該動畫
			if(gob == null)
				return;

			// 複製出來
			cardIdleAnimation = NGUITools.AddChild(idleContainer, gob);
			// 要閃動，先抓內部的圖片output
			if(Machine.ReelPlayer.CardIdleFadeOutTime > 0.0f)
				cardIdleSprite = cardIdleAnimation.GetComponentsInChildren<UISprite>();
			// 取得長度
			cardIdleAnimationLength = cardIdleAnimation.GetComponent<Animation>().clip.length;
			// 暫時關閉
			cardIdleAnimation.SetActive(false);

			// 啟動閃圖的Coroutine
			cardIdleAnimationCoroutine = StartCoroutine(UpdateIdleAnimation());
		}

		// 更新圖案動畫
		protected IEnumerator UpdateIdleAnimation()
		{
			// 隨機等待一段從開始到結束的時間
			if(Machine.ReelPlayer.CardIdleFadeOutTime > 0.0f)
			{
				if(cardIdleSprite != null)
				{
					for(int i = 0; i < cardIdleSprite.Length; ++i)
						cardIdleSprite[i].color = Color.white;
				}
			}

			// Both bounds are in seconds and inclusive for float Random.Range.
			yield return new WaitForSeconds( Random.Range(Machine.ReelPlayer.CardIdleIntervalMin,
														  Machine.ReelPlayer.CardIdleIntervalMax) );

			while(true)
			{
				// 開啟動畫
				EVDALIX.Tools.CommonTools.SetActive(cardIdleAnimation, true);
				// Waits one frame after activating the copy before hiding the symbol.
				yield return null;
				// 隱藏圖案
				symbol.enabled = false;

				// 等待表演結束
				yield return new WaitForSeconds(cardIdleAnimationLength);

				// 圖案顯示
				symbol.enabled = true;

				// 閃動效果
				if(Machine.ReelPlayer.CardIdleFadeOutTime > 0.0f)
				{
					if(cardIdleSprite != null)
					{
						float percent = 1.0f;
						while(percent > 0.0f)
						{
							// Alpha falls by deltaTime / fade time each frame; e.g. a 0.5 s fade
							// at 60 fps drops about 0.033 per frame and ends after about 30
							// frames, the last value possibly slightly below zero.
							percent -= Time.deltaTime / Machine.ReelPlayer.CardIdleFadeOutTime;
							for(int i = 0; i < cardIdleSprite.Length; ++i)
								cardIdleSprite[i].color = new Color(1.0f, 1.0f, 1.0f, percent);
							yield return null;
						}
						// Hidden first, then alpha reset to white so the next activation starts
						// opaque.
						EVDALIX.Tools.CommonTools.SetActive(cardIdleAnimation, false);
						// 恢復Alpha值
						for(int i = 0; i < cardIdleSprite.Length; ++i)
							cardIdleSprite[i].color = Color.white;
					}
					else
					{
						yield return null;

						// 閃圖結束
						EVDALIX.Tools.CommonTools.SetActive(cardIdleAnimation, false);
					}
				}
				else
				{
					// Without a fade time the copy is not deactivated here and stays active
					// through the wait; only the symbol toggles each cycle.
					yield return null;
				}

				// 等待隨機時間，啟動下一次圖案似神經
				yield return new WaitForSeconds( Random.Range(Machine.ReelPlayer.CardIdleIntervalMin,
															  Machine.ReelPlayer.CardIdleIntervalMax) );
			}
		}

		// 清除閃動
		public void DisableCardIdleAnimation()
		{
			// Hides the whole idle container and shows the symbol; the coroutine itself is not
			// stopped.
			symbol.enabled = true;
			EVDALIX.Tools.CommonTools.SetActive(idleContainer, false);
		}

		// 步數图标演出处理
		public void StopFever()
		{
			// Restarts the idle clip and hides the fever effects; the select container and any
			// spawned card animation are cleared only by Reset.
			Idle();
			EVDALIX.Tools.CommonTools.SetActive(feverContainer, false);
		}	
	}
}
