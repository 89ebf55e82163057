/*
 * Shows the number of free spins won. PlayResult activates the panel, writes the count, plays the
 * intro sound and runs the open and then close animations. PlayTicker only shows the panel and
 * updates the number. LastCount holds the last value written. Space or the start button stops the
 * animation so the open wait ends early.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Result Scatter(FreeSpin)")]
	public class SlotResultScatter : UIBaseWidget
	{
		#region variable

		[SerializeField]
		protected UISpriteText spriteText;

		[SerializeField]
		protected UIButton startButton;

		[SerializeField]
		protected Animation showingFx;

		public int LastCount
		{
			get;
			set;
		} 

		#endregion

		#region accessor

		protected SlotMachine Machine
		{
			get { return GameMain.Instance as SlotMachine; }
		}
		
		#endregion

		#region collaboration - awake, initialize

		protected override void Awake()
		{
			base.Awake();

			if (spriteText == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > [Sprite Text] must not be empty");
			}
		}

		public void Reset()
		{
			spriteText.Reset();
			// The start button is enabled again here after OnClickClose disabled it.
			CommonTools.SetButtonEnable(startButton, true);
			CommonTools.SetActive(gameObject, false);

		}

		protected void UpdateCount(int freeSpinCount)
		{
			LastCount = freeSpinCount;
			spriteText.Text = freeSpinCount.ToString();
		}

		#endregion

		#region collaboration - play

		public IEnumerator PlayResult(int freeSpinCount)
		{
			// A negative count ends the coroutine without showing anything, while PlayTicker shows
			// 0 instead.
			if (freeSpinCount < 0)
			{
				yield break;
			}

			CommonTools.SetActive(gameObject, true);
			UpdateCount(freeSpinCount);

			SoundSystem.Instance.PlaySoundEFX(Machine.ScatterFreeSpinIntroSound);

			if (showingFx != null)
			{
				showingFx.Play("RESULT.Scatter.Open");
				
				// Waits until the open clip ends or OnClickClose stops it, then plays the close
				// clip for its full length.
				do
				{
					yield return null;
				}
				while (showingFx.isPlaying);
				
				showingFx.Play("RESULT.Scatter.Close");
				
				yield return new WaitForSeconds(showingFx.GetClip("RESULT.Scatter.Close").length);
			}
		}

		public void PlayTicker(int freeSpinCount)
		{
			if (freeSpinCount < 0)
			{
				freeSpinCount = 0;
			}
			
			CommonTools.SetActive(gameObject, true);
			UpdateCount(freeSpinCount);
		}

		#endregion

		#region event

		protected void OnClickClose(GameObject button)
		{
			// Disabling the button blocks repeat clicks until Reset. Stopping the Animation makes
			// isPlaying false, which ends the open wait in PlayResult.
			CommonTools.SetButtonEnable(startButton, false);

			if (showingFx != null)
			{
				showingFx.Stop ();
			}
		}

		protected virtual void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				OnClickClose(null);
			}
		}
		#endregion
	}
}
