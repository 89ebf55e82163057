/*
 * Animates a money label from its previous value toward a target set through Money. A repeating
 * invoke about every 0.033 seconds writes the value CommonTools.BlendLeaner returns for oldMoney,
 * money, startTime and blendTime. With reset on, each StopUpdate sets the counter back to 0 and
 * the text back to "0". If resetTime is positive, a delayed StopUpdate is scheduled that many
 * seconds after every start.
 */
using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX.UI{
	public class UGUIMoneyText:LinkedEventBase
	{
		[SerializeField]
		public UnityEngine.UI.Text text;
		private long currentMoney;
		[SerializeField]
		public float blendTime=1f;		
		[SerializeField]
		public float resetTime=2f;
		[SerializeField]
		public bool reset=true;
		private long money;
		private float startTime;

		private long oldMoney;

		private UGUIBitmapBestFit bestFitText;

		/// <summary>
		/// Setting the value only starts the animation while the object is active in the hierarchy.
		/// Otherwise OnEnable starts it later if the value still differs.
		/// </summary>
		public long Money
		{
			get
			{
				return this.money;
			}
			set
			{
				money = value;
				if(gameObject.activeInHierarchy)
				{
					if(currentMoney!=money || reset)
					{
						StartUpdate();
					}
				}
			}
		}

		void Awake()
		{
			if(text==null)
			{
				text = gameObject.GetComponent<UnityEngine.UI.Text>();
			}
			bestFitText = gameObject.GetComponent<UGUIBitmapBestFit>();
		}

		void Start()
		{
			if(bestFitText)
			{
				bestFitText.SetFontSize();
			}
		}
		
		/// <summary>
		/// Zeroes the values and text directly and does not cancel any scheduled UpdateMoney or
		/// StopUpdate invokes.
		/// </summary>
		public void Reset()
		{
			currentMoney = 0;
			money = 0;
			oldMoney = 0;
			text.text = "0";
			if(bestFitText)
			{
				bestFitText.SetFontSize();
			}

		}

		void OnEnable()
		{
			if( currentMoney != money )
			{
				StartUpdate();
			}
		}

		void OnDisable()
		{
			StopUpdate();
		}

		/// <summary>
		/// StopUpdate runs first, so with reset on, currentMoney is 0 and the count always starts
		/// from zero. For example, setting Money to 500 with reset on and resetTime 2 counts 0
		/// toward 500, then shows "0" again after 2 seconds.
		/// </summary>
		void StartUpdate()
		{
			if(text == null)
			{
				return;
			}
			StopUpdate();

			// With reset on, a target of 0 leaves the text as StopUpdate left it, which is "0".
			if( money == 0 && reset )
				return;

			startTime = Time.time;
			oldMoney = currentMoney;

			OnLinkedStartEvent();

			InvokeRepeating("UpdateMoney",0f,0.033f);

			if( resetTime > 0f )
				Invoke("StopUpdate", resetTime);
		}

		void StopUpdate()
		{
			if( text == null )
				return;

			if( reset )
			{
				currentMoney		= 0;
				text.text			= "0";
				if(bestFitText)
				{
					bestFitText.SetFontSize();
				}
				
			}
			OnLinkedEndEvent();
			CancelInvoke("UpdateMoney");
			CancelInvoke("StopUpdate");
		}

		/// <summary>
		/// The animation ends once the blended value equals the target. Until then the text is
		/// formatted and best-fit again on every tick.
		/// </summary>
		void UpdateMoney()
		{
			if( money != currentMoney)
			{
				currentMoney 		= CommonTools.BlendLeaner(oldMoney, money, startTime, blendTime);
				text.text			= CommonTools.MoneyFormat(currentMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);

				if(bestFitText)
				{
					bestFitText.SetFontSize();
				}
			}
			else
			{
				CancelInvoke("UpdateMoney");
				OnLinkedEndEvent();
			}
		}
	}
}
