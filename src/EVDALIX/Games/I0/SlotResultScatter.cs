/*
 * Shows the free-spin count won from scatter symbols in a sprite text and plays the open and close
 * clips around it. PlayResult is a coroutine that shows the widget, records and displays the
 * count, and waits while the open clip plays. It then plays the close clip and waits for that
 * clip's length. PlayTicker only shows the widget and the count. The start button or the Space key
 * calls OnClickClose, which disables the button and stops the open clip, letting PlayResult move
 * on; Reset re-enables the button and hides the widget.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.UI;
//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotResultScatter, type]
namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Result Scatter")]
	public class SlotResultScatter : UIBaseWidget
	{
		[SerializeField]
		protected UIButton startButton;

		[SerializeField]
		protected Animation showingFx;

		#region IMPLICIT

		protected override void Awake()
		{
			base.Awake();
			// Only an error is logged here; Awake goes on.
			if(spriteText == null)
			{
				Error(MethodInfo.GetCurrentMethod().Name + " > [Sprite Text] must not be empty");
			}
		}

		/// <summary>
		/// Set by UpdateCount, so it holds the last count shown by PlayResult or PlayTicker, after
		/// a negative count has become zero.
		/// </summary>
		public int LastCount
		{
			get;
			set;
		}

		private SlotMachine Machine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		#endregion
		//[OPENCODING_END, N:SlotGame.I0, C:SlotResultScatter, type, implicit]

		//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotResultScatter, type, props]
		[SerializeField]
		protected UISpriteText spriteText;
		//[OPENCODING_END, N:SlotGame.I0, C:SlotResultScatter, type, props]

		//[OPENCODING_BEGIN, N:SlotGame.I0, C:SlotResultScatter, type, methods]
		public void Reset()
		{
			spriteText.Reset();
			CommonTools.SetButtonEnable(startButton, true);
			CommonTools.SetActive(this, false);
		}

		private void UpdateCount(int freeSpinCount)
		{
			LastCount = freeSpinCount;
			spriteText.Text = freeSpinCount.ToString();
		}

		public IEnumerator PlayResult(int freeSpinCount)
		{
			// A negative count shows as zero, so -3 displays "0" and LastCount becomes 0.
			if(freeSpinCount < 0)
			{
				freeSpinCount = 0;
			}
			CommonTools.SetActive(this, true);
			UpdateCount(freeSpinCount);
			if(showingFx == null)
			{
				// With no animation set, the coroutine ends on its first step and leaves the
				// widget shown with its count.
				yield break;
			}
			showingFx.Play("RESULT.Scatter.Open");
			// The wait ends when the open clip finishes or when OnClickClose stops it.
			while(showingFx.isPlaying)
			{
				yield return null;
			}
			showingFx.Play("RESULT.Scatter.Close");
			AnimationClip clip = showingFx.GetClip("RESULT.Scatter.Close");
			// The coroutine waits for the close clip's length instead of polling isPlaying.
			yield return new WaitForSeconds(clip.length);
		}

		#region NETWORK_DRIVEN

		public void PlayTicker(int freeSpinCount)
		{
			if(freeSpinCount < 0)
			{
				freeSpinCount = 0;
			}
			CommonTools.SetActive(this, true);
			UpdateCount(freeSpinCount);
		}

		#endregion

		// 버튼의 OnClick에 의해 호출됩니다.
		#region BUTTON_CALLBACK

		private void OnClickClose(GameObject button)
		{
			CommonTools.SetButtonEnable(startButton, false);
			CommonTools.StopAnimation(showingFx);
		}

		#endregion

		#region ABNORMAL

		private void Update()
		{
			if(Input.GetKeyUp(KeyCode.Space))
			{
				// A Space key release acts like a button press; OnClickClose never reads its
				// argument, so null is passed.
				OnClickClose(null);
			}
		}
		#endregion
		//[OPENCODING_END, N:SlotGame.I0, C:SlotResultScatter, type, methods]
	}
}
//[OPENCODING_END, N:SlotGame.I0, C:SlotResultScatter, type]
