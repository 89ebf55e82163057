/*
 * Keeps the spin button label and an auto-spin label in step with SlotUI state. After the base
 * class enables or disables the spin button, the label is rewritten from eCurrentSpinStatus. The
 * auto label is hidden while auto spins remain or a free-spin counter is shown.
 */
using UnityEngine;
using Genesis.Presentation.UI;
using EVDALIX.UI;

namespace EVDALIX.Games.I0
{
	/// <summary>兔女郎UI機制</summary>
	public class TWSlotMachineUI : SlotUI
	{
		//=============================================================
		// Properites/Fields:
		//=============================================================
		#region Properties/Fields
		
		[SerializeField]
		private UILabel labelSpin;		//按鈕文字
		
		[SerializeField]
		private UILabel labelAuto;		//自動次數文字

		#endregion


		//=============================================================
		// Methods:
		//=============================================================
		#region Methods
		/// <summary>
		/// 設定Spin按鈕開關並更新按鈕文字
		/// </summary>
		/// <param name="isEnable"></param>
		protected override void SetBtnSpinEnable(bool isEnable)
		{
			base.SetBtnSpinEnable(isEnable);
			SetSpinLabel();
		}

		/// <summary>
		/// 設定按鈕文字
		/// </summary>
		private void SetSpinLabel()
		{
			if (labelSpin != null)
			{
				// Any status other than eSpin or eStop leaves the label text unchanged.
				switch (eCurrentSpinStatus)
				{
					case E_SpinStatus.eSpin:
						labelSpin.text = "SPIN";
						break;
					case E_SpinStatus.eStop:
						labelSpin.text = "STOP";
						break;
				}
			}
		}

		/// <summary>
		/// 自動Spin次數改變時，強制顯示文字
		/// </summary>
		public override void OnAutoSpinCounterChange(int autoCounter)
		{
			base.OnAutoSpinCounterChange(autoCounter);
			if (labelAuto != null)
			{
				// A positive counter hides the label; zero or negative shows it.
				if (autoCounter > 0)
					labelAuto.enabled = false;
				else
					labelAuto.enabled = true;
			}
		}

		/// <summary>
		/// FS次數改變時，強制顯示文字
		/// </summary>
		public override void SetFreeSpinCounter(string strFreeSpinCounter, bool isShow = true, bool isInit = false)
		{
			base.SetFreeSpinCounter(strFreeSpinCounter, isShow, isInit);
			if (labelAuto != null)
			{
				if (isShow)
					labelAuto.enabled = false;
				else
				{
					// Once the free-spin counter is hidden, visibility falls back on
					// iAutoBetCounter, but only when labelAutoSpinCounter is assigned; otherwise
					// the label is left as it was.
					if (labelAutoSpinCounter != null)
					{
						if (iAutoBetCounter > 0)
							labelAuto.enabled = false;
						else
							labelAuto.enabled = true;
					}
				}
			}
		}

		#endregion
	}
}
