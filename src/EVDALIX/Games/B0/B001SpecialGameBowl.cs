/*
 * Drives a bowl scene in a special game. Gauge progress sets a signed spin speed, and Update
 * integrates it into rotTime, clamped to 0..10. Each frame the dough turns by rotTime degrees
 * about -Z while the whisk clip plays. PlaySectionAni runs on each gauge section change: it speeds
 * up the whisk, plays a per-section clip and, on the way up, advances doughState by one step.
 * ChangeDough then shows that step with an insert animation followed by a dough color tween.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B001/SpecialGame Bowl")]
	public class B001SpecialGameBowl : SlotSpecialGameCuttingTarget
	{
		/* < Enum > */
		public enum DoughState
		{
			Normal = -1,
			Egg,
			Cocoa,
		}
		/* ------ */
		
		
		/* < Serialize Field > */
		[SerializeField]
		protected GameObject doughRot;
		[SerializeField]
		protected GameObject [] doughObj;
		[SerializeField]
		protected GameObject [] insert;
		[SerializeField]
		protected DoughColor [] doughColor;
		
		[SerializeField]
		protected GameObject chips;
		
		[SerializeField]
		protected Animation whiskAni;
		/* ------------------ */
		
		
		protected DoughState doughState = DoughState.Normal;
		
		protected bool whisking = false;
		protected float speed = 0.0f;
		protected float rotTime = 0.0f;
		
		
		#region Public Method
		public override void Reset()
		{
			doughState = DoughState.Normal;
			speed = 0.0f;
			rotTime = 0.0f;
			
			whisking = false;
			
			// Playing the whisk clip and then setting its speed to zero holds it on its first
			// frame; later code only changes this speed.
			whiskAni.Play();
			whiskAni[whiskAni.clip.name].speed = 0.0f;
			
			for(int count = 0; count < insert.Length; count++)
			{
				CommonTools.SetActive(insert[count], false);
			}
			
			for(int count = 0; count < doughObj.Length; count++)
			{
				UISprite image = doughObj[count].GetComponent<UISprite>();
				
				image.color = doughColor[0].from[count];
			}
			
			CommonTools.SetActive(chips, false);
		}
		
		protected virtual void Update()
		{
			if(speed != 0.0f)
			{
				// With speed 2, spin builds by 2 per second, so rotTime reaches the cap of 10
				// after five seconds; at speed -2 it drains back to zero in five. At zero the
				// whisk freezes and speed is cleared, which ends updates until the next input.
				rotTime += Time.deltaTime * speed;
				
				if(rotTime > 10.0f)
				{
					rotTime = 10.0f;
				}
				else if(rotTime <= 0)
				{
					if(whisking == true)
					{
						whisking = false;
						whiskAni[whiskAni.clip.name].speed = 0.0f;
					}
					
					rotTime = 0.0f;
					speed = 0.0f;
				}
				
				doughRot.transform.Rotate(rotTime * new Vector3(0.0f, 0.0f, -1.0f));
			}
		}
		
		protected IEnumerator ChangeDough()
		{
			AudioSource sound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameChangeSound[(int)doughState], 0.0f, false, false, false, 1.0f, 1.0f);
			
			// Runs only after doughState++, so the index is 0 for Egg or 1 for Cocoa; the color
			// tween waits for the insert animation to finish.
			CommonTools.SetActive(insert[(int)doughState], true);
			
			while(insert[(int)doughState].GetComponent<Animation>().isPlaying == true)
			{
				yield return null;
			}
			
			for(int count = 0; count < doughObj.Length; count++)
			{
				TweenColor tween = doughObj[count].GetComponent<TweenColor>();
				
				tween.from = doughColor[(int)doughState].from[count];
				tween.to = doughColor[(int)doughState].to[count];
				
				tween.Reset();
				tween.enabled = true;
			}
			
			chips.SetActive(doughState == DoughState.Cocoa);
		}

		#endregion // Public Method
		
		
		#region Overrided
		public override void IncreaseGauge(int gaugeSection)			// Player 진행 함수. 주의.
		{
			speed = 2.0f;
			
			if(whisking == false)
			{
				whisking = true;
				
				whiskAni[whiskAni.clip.name].speed = 1.0f;
			}
		}

		public override void DecreaseGauge(int gaugeSection)			// Player 후퇴 함수. 주의.
		{
			speed = -2.0f;
		}
		
		public override void PlaySectionAni(bool increase, int gaugeSection)
		{
			whiskAni[whiskAni.clip.name].speed = gaugeSection > 0? (gaugeSection * 2.0f) : 1.0f;
			
			AudioSource sound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameChangeSound[Machine.SpecialGameChangeSound.Length - 1], 0.0f, false, false, false, 1.0f, 1.0f);
			
			GetComponent<Animation>().Play(string.Format("SPECIALGAME.Bowl.Speed{0}", gaugeSection + 1));
			
			if(increase == true)
			{
				// Skips when the dough is already Cocoa or already matches the new section. From
				// Normal (-1), section 1 gives 0 != -1 and moves to Egg, then section 2 moves to
				// Cocoa; a decrease never reverts the dough.
				if(doughState == DoughState.Cocoa || (gaugeSection - 1) == (int)doughState)
				{
					return;
				}
				
				doughState++;
				
				StartCoroutine(ChangeDough());
			}
		}
		
		public override void StopAni(bool end)
		{
			whisking = false;
			whiskAni[whiskAni.clip.name].speed = 0.0f;
			
			GetComponent<Animation>().Stop();
			
			rotTime = 0.0f;
			speed = 0.0f;
			
			if(end)
			{
				whiskAni.Stop();
				
				base.StopAni(end);
			}
		}
		#endregion // Overrided
	}
}
