/*
 * Debug panel for the slot machine that stores a chosen test event number and two percentages,
 * toggles a debug input field filled from the clipboard, shows a timed debug message and sets the
 * time scale. Update keeps Unity's logger and the shared debug-log flag in step with the inspector
 * toggle, writing them only when they differ. The test menu starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.F0
{
	//-------------------------------------------------------------
	public class SlotTest : MonoBehaviour
	{
		#region #variables
		/// <summary>
		/// Test event number from 0 to 7; numbers 1 to 7 each have a case in SetTestEvent, and
		/// GetTestEvent returns whatever is stored.
		/// </summary>
		[Header("[Test Event Type]"), Range(0, 7)]
		[SerializeField] int eventType;

		/// <summary>
		/// Exposed read-only through EventPercent and EventSuccessPercent; the range attributes
		/// limit inspector editing to 0 to 100.
		/// </summary>
		[Header("[Test Random Event Value]"), Range(0.0f , 100.0f)]
		[Space(5)]
		[SerializeField] float eventPercent = 30; 

		[Range(0.0f , 100.0f)]
		[SerializeField]float eventSuccessPercent = 70; 

		[Space(5)]
		[SerializeField] public Text debugMessage;
		[SerializeField] public InputField debugInput;
		[SerializeField] public GameObject testMenu;
		[Space(5)]
		[SerializeField] public bool debugLog = true;
		#endregion


		//---------------------------------------------------------
		#region #database
		private SlotMachine SlotMachine
		{
			get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
		}

		public float EventPercent
		{
			get { return eventPercent; }
		}

		public float EventSuccessPercent
		{
			get { return eventSuccessPercent; }
		}
		#endregion


		//---------------------------------------------------------
		#region #unity methods
		void Start()
		{
			CommonTools.SetActive(testMenu, false);
		}

		public void ChangeTime(float value)
		{
			// Time.timeScale is global, so 2 makes scaled updates and waits run twice as fast and
			// 0 pauses them; the Invoke timer in ShowDebugMessage follows this scale too.
			Time.timeScale = value;
		}
		#endregion


		//---------------------------------------------------------
		#region #public methods

		public void SetTestEvent(int type)
		{
			// The test event cannot change while a free spin is starting, spinning or showing its
			// result; the call then returns without storing the number.
			if(SlotMachine.FreeSpinState == FreeSpinState.Start ||
				SlotMachine.FreeSpinState == FreeSpinState.Spin ||
				SlotMachine.FreeSpinState == FreeSpinState.Result)
				return;
			
			eventType = type;

			if(!SlotMachine.UseLocalServer)
			{
				switch(eventType)
				{
					case 1 : {string t = "event1"; break;} 
					case 2 : {string t = "event2"; break;} 
					case 3 : {string t = "event3"; break;} 
					case 4 : {string t = "freespin3"; break;} 
					case 5 : {string t = "freespin4"; break;} 
					case 6 : {string t = "freespin5"; break;} 
					case 7 : {string t = "bigwin"; break;} 
				}				
			}
		}

		public void ShowHideTestInputField()
		{
			// Acts as a toggle; when the field is opened it is filled with the current clipboard
			// text.
			if(debugInput.gameObject.activeSelf)
				CommonTools.SetActive(debugInput, false);
			else
			{
				CommonTools.SetActive(debugInput, true);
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
			// Cancelling first restarts the two-second timer, so a second message shown 1.5
			// seconds after the first stays a full two seconds instead of vanishing 0.5 seconds
			// later.
			CancelInvoke("HideDebugMessage");
			Invoke("HideDebugMessage", 2.0f);
		}

		void HideDebugMessage()
		{
			CommonTools.SetActive(debugMessage, false);
		}

		public int GetTestEvent()
		{
			return eventType;
		}

		void Update()
		{
			// Checked every frame so the logger and shared flag are written only when the
			// inspector toggle has changed.
			if(Debug.logger.logEnabled != debugLog)
			{
				CommonTools.DebugLog = debugLog;
				Debug.logger.logEnabled = debugLog;
			}
		}
		#endregion

	} // class SlotTest

} // namespace EVDALIX.Games.F0
