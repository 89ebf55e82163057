/*
 * Debug panel hooks for slot testing. They set the global time scale, choose a test event type,
 * open an input field pre-filled from the clipboard, and show a short-lived debug message. Each
 * frame, Unity's log switch is kept in line with the debugLog checkbox.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.H0
{
    public class SlotTest : MonoBehaviour
    {
		[Header("[Test Event Type]"), Range(0,7), SerializeField]
		int eventType;

		[Space(5)]
		[SerializeField]
        public Text debugMessage;

		[SerializeField]
		public InputField debugInput;

		[SerializeField]
		public GameObject testMenu;

		[Space(5)]
		[SerializeField]
		public bool debugLog = true;

		SlotMachine SlotMachine { get { return UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }

		void Start()
		{
			CommonTools.SetActive(testMenu, false);
		}

		public void ChangeTime(float value)
		{
			// Time.timeScale scales Time.deltaTime and WaitForSeconds. A value of 0 pauses
			// time-based motion and 2 doubles its speed.
			Time.timeScale = value;
		}

		public void SetTestEvent(int type)
		{
			// Types 1 to 3 are refused while a free spin is in its Start, Spin or Result state, so
			// eventType keeps its previous value.
			if ((SlotMachine.FreeSpinState == FreeSpinState.Start ||
				SlotMachine.FreeSpinState == FreeSpinState.Spin ||
				SlotMachine.FreeSpinState == FreeSpinState.Result) &&
				(type == 1 || type == 2 || type == 3))
				return;

			eventType = type;

			if (SlotMachine.UseLocalServer == false)
			{
				string web = "";
				switch (eventType)
				{
				case 1: // Megawin
					web = "megawin";
					break;
				case 2: // FreeSpin
					web = "freespins";
					break;
				}
			}
		}

		public void ShowHideTestInputField()
		{
			if (debugInput.gameObject.activeSelf)
			{
				CommonTools.SetActive(debugInput, false);
			}
			else
			{
				CommonTools.SetActive(debugInput, true);
				// On opening, the field is filled with the current clipboard text.
				debugInput.text = CommonTools.Clipboard;
			}
		}

		public void SetTestEvent()
		{
		}

		void ShowDebugMessage(string deck)
		{
			debugMessage.text = deck;
			CommonTools.SetActive(debugMessage, true);
			// Cancelling the pending hide first gives every new message its full 2 seconds.
			// Without it, an older Invoke could hide the new message early. Invoke finds the
			// method by its string name, so renaming HideDebugMessage silently breaks this.
			CancelInvoke("HideDebugMessage");
			Invoke("HideDebugMessage", 2f);
		}

		void HideDebugMessage()
		{
			CommonTools.SetActive(debugMessage, false);
		}

		public int GetTestEvent()
		{
			return eventType;
		}

		void Update ()
		{
			// 로그 On/Off
			if (Debug.logger.logEnabled != debugLog)
			{
				CommonTools.DebugLog = debugLog;
				Debug.logger.logEnabled = debugLog;
			}
		}
    }
}
