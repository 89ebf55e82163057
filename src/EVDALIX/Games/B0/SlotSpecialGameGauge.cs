/*
 * Fills a sectioned gauge toward a target. Increase and Decrease take a change in hundredths, and
 * Update moves the fill by fillAmount every updateGap seconds until it reaches the target. After
 * each step CheckChangeSection compares the fill with the section thresholds; on a crossing it
 * fades the sprites through ChangeAlpha and tells cuttingTarget the new section. A full gauge in
 * the last section plays its finish animation. In Spr mode each section has its own sprite holding
 * the fill, while in Tint mode one sprite changes alpha per section.
 */
using UnityEngine;
using System;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame Gauge")]
	public class SlotSpecialGameGauge : UIBaseWidget
	{
		/* < Enum > */
		public enum SectionType
		{
			Spr, Tint,
		}
		/* ------ */
		
		
		/* < Serialize Field > */
		[SerializeField]
		protected SlotSpecialGameCuttingTarget cuttingTarget;
		[SerializeField]
		protected SectionType type = SectionType.Spr;
		[SerializeField]
		protected UISprite [] gauge;
		[SerializeField]
		protected float [] alpha;
		/// <summary>
		/// section[i] is the fill at which section i begins.
		/// </summary>
		[SerializeField]
		protected float [] section;
		
		[SerializeField]
		protected float updateGap;
		[SerializeField]
		protected float fillAmount;
		[SerializeField]
		protected Animation gaugeAni;
		/* ------------------ */
		
		
		protected int currentSection = 0;
		protected bool updateGauge = false;
		protected float updateTime = 0.0f;
		protected float target = 0.0f;
		protected float current = 0.0f;
		protected bool increase = true;
		
		/* < Property > */
		public int CurrentSection { get { return currentSection; } }
		
		public bool IsFever { get { return gauge[(type == SectionType.Spr? currentSection : 0)].fillAmount == 1.0f; } }
		
		protected float CurrentFillAmount
		{
			set { gauge[(type == SectionType.Spr? currentSection : 0)].fillAmount = value; }
			get { return gauge[(type == SectionType.Spr? currentSection : 0)].fillAmount; }
		}
		
		public bool IsNoMoreDecrease { get { return (updateGauge == false && CurrentFillAmount == 0.0f); } }
		/* ------------ */
		
		
		#region Public Method
		public void Reset()
		{
			currentSection = 0;
			
			updateGauge = false;
			increase = true;
			updateTime = 0.0f;
			target = 0.0f;
			current = 0.0f;
			
			for(int count = 0; count < gauge.Length; count++)
			{
				gauge[count].fillAmount = 0.0f;
				
				gauge[count].alpha = (type == SectionType.Spr? 1.0f : alpha[0]);
			}
			
			if(gaugeAni != null)
			{
				// Playing the clip and then setting its speed to zero holds it on its first frame;
				// Update then drives its speed from the fill.
				gaugeAni.Play();

				gaugeAni[gaugeAni.clip.name].speed = 0.0f;
			}
		}
		
		public void Stop()
		{
			updateGauge = false;
			
			if(gaugeAni != null)
			{
				gaugeAni.Stop();
			}
		}
		#endregion // Public Method
	
		
		#region MonoBehaviour Event
		protected virtual void Update()
		{
			if(updateGauge)
			{
				updateTime += Time.deltaTime;
				
				if(updateTime >= updateGap)
				{
					updateTime = 0.0f;
					
					if(increase)
					{
						current += fillAmount;
						
						// The step can pass the target: with fillAmount 0.03 and target 0.1, the
						// fill goes 0.03, 0.06, 0.09, 0.12 and stops there.
						if(target <= current)
						{
							updateGauge = false;
						}
					}
					else
					{
						current -= fillAmount;
						
						if(target >= current)
						{
							updateGauge = false;
						}
					}
					
					CurrentFillAmount = current;
					
					CheckChangeSection(increase);
				}
				
				if(gaugeAni != null)
				{
					string clipName = gaugeAni.clip.name + (CurrentFillAmount == 1.0f? ".fever" : string.Empty);
					
					if(gaugeAni.IsPlaying(clipName) == false)
					{
						gaugeAni.Play(clipName);
					}
	
					// Animation speed follows the fill, so at 0.5 the clip runs at half speed; at
					// exactly 1.0 the .fever clip plays instead.
					gaugeAni[clipName].speed = this.CurrentFillAmount;
				}
			}
		}
		#endregion // MonoBehaviour Event
		
		
		#region External Event
		public void Increase(int inc)
		{
			if(CurrentFillAmount >= 1.0f || target >= 1.0f)
			{
				return;
			}
			
			// At a fill of 0.35, Increase(20) targets 0.55; the target is capped at 1.0.
			target = CurrentFillAmount + inc * 0.01f;
			
			if(target > 1.0f)
			{
				target = 1.0f;
			}

			// On a change of direction, current is resynced to the shown fill; in the same
			// direction it is kept, so a second call extends the run.
			if(increase == false)
			{
				current = CurrentFillAmount;
			}
			
			increase = true;
			
			updateGauge = true;
		}
		
		public void Decrease(int dec)
		{
			if(CurrentFillAmount <= 0.0f || target <= 0.0f)
			{
				return;
			}
			
			target = CurrentFillAmount - (dec) * 0.01f;
			
			if(target < 0.0f)
			{
				target = 0.0f;
			}

			if(increase == true)
			{
				current = CurrentFillAmount;
			}
			
			increase = false;
			
			updateGauge = true;
		}
		#endregion // External Event
		
		
		#region Method
		protected void CheckChangeSection(bool isIncrease)	// 이전의 구간을 그대로 두고 다음 구간 처리.
		{
			if(isIncrease == true)
			{
				int next = this.currentSection + 1;
				
				// Finish
				if(next >= section.Length)
				{
					if(CurrentFillAmount == 1.0f)
					{
						cuttingTarget.PlayFinishAni();
					}

					return;
				}
				
				// At most one section changes per step. With thresholds 0.3 and 0.6, a step from
				// 0.25 to 0.65 moves only to section 1, and the next step catches up if the gauge
				// is still updating.
				if(section[next] <= CurrentFillAmount)
				{
					ChangeAlpha(next, currentSection);
					
					currentSection++;

					cuttingTarget.PlaySectionAni(increase, currentSection);
				}
			}
			else
			{
				int next = this.currentSection - 1;
				
				if(next < 0)
				{
					return;
				}
				
				if(section[this.currentSection] > CurrentFillAmount)
				{
					ChangeAlpha(next, currentSection);
					
					currentSection--;

					cuttingTarget.PlaySectionAni(increase, currentSection);
				}
			}
		}
		
		protected void ChangeAlpha(int next, int current)
		{
			if(type == SectionType.Spr)
			{
				// The new sprite takes over the fill so the bar continues in it, while the old one
				// fades from 0.5 to 0 and the new one from 0.9 to 1.
				gauge[next].fillAmount = gauge[current].fillAmount;
				
				gauge[current].GetComponent<TweenAlpha>().Reset();
				gauge[current].GetComponent<TweenAlpha>().from = 0.5f;
				gauge[current].GetComponent<TweenAlpha>().to = 0.0f;
				gauge[current].GetComponent<TweenAlpha>().Play(true);
				
				gauge[next].GetComponent<TweenAlpha>().Reset();
				gauge[next].GetComponent<TweenAlpha>().from = 0.9f;
				gauge[next].GetComponent<TweenAlpha>().to = 1.0f;
				gauge[next].GetComponent<TweenAlpha>().Play(true);
			}
			else
			{
				gauge[0].GetComponent<TweenAlpha>().Reset();
				gauge[0].GetComponent<TweenAlpha>().from = gauge[0].alpha;
				gauge[0].GetComponent<TweenAlpha>().to = this.alpha[next];
				gauge[0].GetComponent<TweenAlpha>().Play(true);
			}
		}
		#endregion // Method
	}
}
