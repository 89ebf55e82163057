/*
 * Debug helper for the slot machine that toggles a text input field and takes test event requests
 * by number. The input field is shown with the clipboard text already in it. Test requests go past
 * the first checks only while the reels are not started and the local server is not in use.
 */
using EVDALIX;
using EVDALIX.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.Games.E0
{
	public class SlotTest : MonoBehaviour
	{
		[SerializeField]
		protected InputField debugInput;

		private SlotMachine SlotMachine
		{
			get
			{
				return EVDALIX.UI.UIBaseLayout<EVDALIX.Games.GameMain>.Instance as SlotMachine;
			}
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		public void SetTestEvent(int type)
		{
			bool isReelStart = this.SlotMachine.IsReelStart;
			if (!isReelStart)
			{
				bool useLocalServer = this.SlotMachine.UseLocalServer;
				if (!useLocalServer)
				{
					switch (type)
					{
					case 0:
					{
						string str = "normalSpin";
						break;
					}
					case 1:
					{
						string str = "bounsWheel1";
						break;
					}
					case 2:
					{
						string str = "bounsWheel2";
						break;
					}
					case 3:
					{
						string str = "randomFire";
						break;
					}
					case 4:
					{
						string str = "bonusFire";
						break;
					}
					case 5:
					{
						string str = "bonusMatch";
						break;
					}
					case 6:
					{
						string str = "jackPot";
						break;
					}
					}
				}
			}
		}

		/// <summary>
		/// Hiding keeps the field's text. Each time the field is shown, its text is replaced by the
		/// current clipboard contents.
		/// </summary>
		public void ShowHideTestInputField()
		{
			bool activeSelf = this.debugInput.gameObject.activeSelf;
			if (activeSelf)
			{
				CommonTools.SetActive(this.debugInput, false);
			}
			else
			{
				CommonTools.SetActive(this.debugInput, true);
				this.debugInput.text = CommonTools.Clipboard;
			}
		}

		public void SetTestEvent()
		{
		}
	}
}
