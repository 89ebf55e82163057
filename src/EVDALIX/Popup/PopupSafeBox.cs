/*
 * Lets the player move money between the game balance and a safe with a digit keypad. Create opens
 * the popup, and Initialize resets to deposit mode, clears the input and requests /user_asset with
 * the buttons disabled until the reply arrives. While enabled, the popup listens to session
 * replies and MyInfo updates that refresh balances, safe class and expiry text. Keypad handlers
 * build inputValue, which CurrentInputMoney scales by filterValue when the filter is on and which
 * GetMaxValue caps for the current mode. The deposit or withdraw button sends that amount, and the
 * matching reply clears the input.
 */
namespace EVDALIX.Popup
{
    using System;
    using UnityEngine;
    using EVDALIX.UI;
    using EVDALIX.Tools;
    using EVDALIX.DataPool;


    public sealed class PopupSafeBox : PopupBaseLayout<PopupSafeBox>
    {
        [SerializeField]
        private GameObject[] activeObjects;
        [SerializeField]
        private GameObject[] hideObjects;
        [SerializeField]
        private UIButton[] interfaceButtons;
        /// <summary>
        /// Multiplier for typed digits while the filter is on; with the default 10000, typing 3
        /// means 30000.
        /// </summary>
        [SerializeField]
        private int filterValue = 10000;
        [SerializeField]
        private UIButton depositButton;
        [SerializeField]
        private UIButton withdrawButton;
        [SerializeField]
        private UILabel gameBalance;
        [SerializeField]
        private UILabel safeBalance;
        [SerializeField]
        private UILabel inputDisplay;
        [SerializeField]
        private UILabel classDescription;
        [SerializeField]
        private GameObject classGold;
        [SerializeField]
        private GameObject classSilver;

        private bool depositMode = true;
        /// <summary>
        /// Holds the typed number in the current unit: plain money, or multiples of filterValue
        /// while inputFilter is set.
        /// </summary>
        private long inputValue = 0L;
        private bool inputFilter = false;

        public PopupSafeBox()
        { }


        public static PopupSafeBox Create()
        {
            PopupSafeBox popup = PopupSafeBox.OnCreate("POPUP.SafeBox");
            popup.Initialize();
            return popup;
        }

        public void Initialize()
        {
            DepositMode = true;
            SetupUI();
            SetupData();
        }

        private void SetupUI()
        {
            ClearInputValue();
            CommonTools.SetActive(activeObjects, true);
            CommonTools.SetActive(hideObjects, false);
        }

        private void SetupData()
        {
            ShowLoading(true);
            // The buttons stay disabled until OnGetUserAsset handles the reply to this request.
            CommonTools.SetButtonEnable(interfaceButtons, false);

            SingletonNetwork<SessionService>.Instance.Request("/user_asset", "{}");
        }


        protected override void OnEnable()
        {
            base.OnEnable();
            // Every subscription here has a matching removal in OnDisable, so a disabled popup
            // stops reacting to replies and updates.
            SingletonNetwork<SessionService>.Instance.ActionUserAsset += OnGetUserAsset;
            SingletonNetwork<SessionService>.Instance.ActionSafeDeposit += OnGetSafeDeposit;
            SingletonNetwork<SessionService>.Instance.ActionSafeWithdraw += OnGetSafeWithdraw;

            MyInfo info = Singleton<MyInfo>.Instance;
            info.ActionUpdateAssetInfo += OnUpdateAssetInfo;
            info.ActionUpdateSafeInfo += OnUpdateSafeInfo;
            // Refreshes both displays at once so the labels are right without waiting for the next
            // update event.
            OnUpdateAssetInfo();
            OnUpdateSafeInfo();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            SingletonNetwork<SessionService>.Instance.ActionUserAsset -= OnGetUserAsset;
            SingletonNetwork<SessionService>.Instance.ActionSafeDeposit -= OnGetSafeDeposit;
            SingletonNetwork<SessionService>.Instance.ActionSafeWithdraw -= OnGetSafeWithdraw;

            MyInfo info = Singleton<MyInfo>.Instance;
            info.ActionUpdateAssetInfo -= OnUpdateAssetInfo;
            info.ActionUpdateSafeInfo -= OnUpdateSafeInfo;
        }


        private void OnGetUserAsset(object msg)
        {
            ShowLoading(false);
            // The buttons come back only when the player has a safe box; otherwise they stay
            // disabled.
            CommonTools.SetButtonEnable(interfaceButtons, CommonTools.HasSafeBox());
        }

        private void OnGetSafeDeposit(object msg)
        {
            // Show(false) closes the loading popup that OnClickDeposit or OnClickWithdraw opened.
            PopupLoading loading = PopupLoading.Show(false);                        // 기존에 사용하던 팝업을 강제종료시킨다
            ClearInputValue();
        }

        private void OnGetSafeWithdraw(object msg)
        {
            PopupLoading loading = PopupLoading.Show(false);                        // 기존에 사용하던 팝업을 강제종료시킨다
            ClearInputValue();
        }

        private void OnUpdateAssetInfo()
        {
            if (gameBalance != null)
            {
                gameBalance.text = CommonTools.MoneyFormat(Singleton<MyInfo>.Instance.Asset.Balance, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
            }
        }

        private void OnUpdateSafeInfo()
        {
            // Class 1 shows the silver badge, class 2 the gold badge, and any other value hides
            // both.
            switch (Singleton<MyInfo>.Instance.Safe.Class)
            {
                case 1:
                    CommonTools.SetActive(classSilver, true);
                    CommonTools.SetActive(classGold, false);
                    break;

                case 2:
                    CommonTools.SetActive(classSilver, false);
                    CommonTools.SetActive(classGold, true);
                    break;

                default:
                    CommonTools.SetActive(classSilver, false);
                    CommonTools.SetActive(classGold, false);
                    break;
            }

            if (safeBalance != null)
            {
                safeBalance.text = CommonTools.MoneyFormat(Singleton<MyInfo>.Instance.Safe.Balance, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
            }

            if (classDescription != null)
            {
                if (CommonTools.HasSafeBox())
                {
                    TimeSpan span = Singleton<MyInfo>.Instance.Safe.ExpireDate - Singleton<ClientInfo>.Instance.ServerTime;
                    // A negative span leaves the previous description text unchanged.
                    if (span >= TimeSpan.Zero)
                    {
                        classDescription.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.POPUP.SAFEBOX.ExpireDate"), CommonTools.DisplayLongTime(span));
                    }
                }
                else
                {
                    // Without a safe box the description switches to the expired text.
                    classDescription.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.POPUP.SAFEBOX.Expired");
                }
            }
        }


        private bool DepositMode
        {
            get { return depositMode; }
            set
            {
                depositMode = value;
            }
        }

        /// <summary>
        /// With the filter on, inputValue 3 and filterValue 10000 give 30000; with it off the value
        /// is used as it is.
        /// </summary>
        private long CurrentInputMoney
        {
            get
            {
                if (inputFilter)
                {
                    return (inputValue * filterValue);
                }
                else
                {
                    return inputValue;
                }
            }
        }


        /// <summary>
        /// 금액 입력을 처음부터 시작한다
        /// </summary>
        private void ClearInputValue()
        {
            inputValue = 0;
            if (inputDisplay != null)
            {
                // The reset display shows 0 with the base-unit label in filter mode and the
                // balance-unit label otherwise.
                inputDisplay.text = string.Format("{0}{1}", inputValue, inputFilter ? SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.POPUP.SAFEBOX.FILTER.BASEUNIT") : SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.BALANCE.UNIT"));
            }

            // Only the button of the current mode is updated; a zero amount disables it.
            CommonTools.SetButtonEnable((DepositMode) ? depositButton : withdrawButton, CurrentInputMoney > 0);
        }

        private void UpdateInputValue()
        {
            if (inputDisplay != null)
            {
                // After typing, the display shows the full scaled amount, not the unit count.
                inputDisplay.text = CommonTools.MoneyFormatKorean(CurrentInputMoney) + " " + SingletonNetwork<LocalizationSystem>.Instance.Localize("PCS.BALANCE.UNIT");
            }

            CommonTools.SetButtonEnable((DepositMode) ? depositButton : withdrawButton, CurrentInputMoney > 0);
        }

        /// <summary>
        /// In deposit mode, with safe 300, wallet 500 and safe limit 1000, the total 800 is under
        /// the limit, so the whole wallet of 500 may be moved. With a safe limit of 700 the cap
        /// becomes 700 - 300 = 400. Withdraw mode works the same way, but compares against the
        /// asset balance limit and caps at either the safe balance or the room left in the wallet.
        /// </summary>
        private long GetMaxValue()
        {
            long value = 0;
            if (DepositMode)
            {
                if ((Singleton<MyInfo>.Instance.Safe.Balance + Singleton<MyInfo>.Instance.Balance) < Singleton<MyInfo>.Instance.Safe.BalanceLimit)
                {
                    value = Singleton<MyInfo>.Instance.Balance;
                }
                else
                {
                    value = Singleton<MyInfo>.Instance.Safe.BalanceLimit - Singleton<MyInfo>.Instance.Safe.Balance;
                }
            }
            else
            {
                if ((Singleton<MyInfo>.Instance.Safe.Balance + Singleton<MyInfo>.Instance.Balance) < Singleton<MyInfo>.Instance.Asset.BalanceLimit)
                {
                    value = Singleton<MyInfo>.Instance.Safe.Balance;
                }
                else
                {
                    value = Singleton<MyInfo>.Instance.Asset.BalanceLimit - Singleton<MyInfo>.Instance.Balance;
                }
            }

            return value;
        }


        private void OnClickNumber(GameObject button)
        {
            int gap;
            // A name that does not parse leaves gap at 0, so that button acts as the 0 key.
            int.TryParse(button.name, out gap);
            if ((gap < 0) || (gap > 9))
            {
                return;
            }

            long max = GetMaxValue();

            if (inputFilter)
            {
                // When one filter unit is already above the cap, the filter is dropped and the
                // existing count is read as plain money from then on.
                inputFilter = (filterValue > max) ? false : true;
            }
            // Appends the digit, so 12 followed by 5 becomes 125.
            inputValue = inputValue * 10 + gap;

            if (inputFilter)
            {
                // In filter mode the clamp uses whole units: count 35 at 10000 is 350000, and with
                // a cap of 25000 it becomes 25000 / 10000 = 2, which is 20000.
                if ((inputValue * filterValue) > max)
                {
                    inputValue = max / filterValue;
                }
            }
            else
            {
                if (inputValue > max)
                {
                    inputValue = max;
                }
            }

            UpdateInputValue();
        }

        private void OnClickErase()
        {
            // Integer division removes the last digit, so 125 becomes 12 and 0 stays 0.
            inputValue = inputValue / 10;
            UpdateInputValue();
        }

        private void OnClickFilter()
        {
            inputFilter = !inputFilter;

            // Toggling the filter changes what one unit means, so the input is reset instead of
            // rescaled.
            ClearInputValue();
        }

        private void OnClickMaxChip()
        {
            this.inputValue = this.GetMaxValue();
            if (inputFilter)
            {
                // The cap is converted to whole units and the remainder is dropped, so a cap of
                // 25000 gives 2 units.
                inputValue = inputValue / filterValue;
            }

            UpdateInputValue();
        }

        private void OnClickClear()
        {
            ClearInputValue();
        }

        private void OnClickDepositTab()
        {
            // Switching tabs shows only that tab's action button and clears the input, so an
            // amount typed for one direction is never sent in the other.
            DepositMode = true;
            CommonTools.SetActive(depositButton, true);
            CommonTools.SetActive(withdrawButton, false);

            ClearInputValue();
        }

        private void OnClickWithdrawTab()
        {
            DepositMode = false;
            CommonTools.SetActive(depositButton, false);
            CommonTools.SetActive(withdrawButton, true);

            ClearInputValue();
        }

        private void OnClickDeposit()
        {
            PopupLoading loading = PopupLoading.Show(true, 10.0f);
            // The amount is sent in money after scaling and is built into a JSON body with string
            // concatenation.
            SingletonNetwork<SessionService>.Instance.Request("/deposit", "{\"amount\":" + CurrentInputMoney + "}");
        }

        private void OnClickWithdraw()
        {
            PopupLoading loading = PopupLoading.Show(true, 10.0f);
            SingletonNetwork<SessionService>.Instance.Request("/withdraw", "{\"amount\":" + CurrentInputMoney + "}");
        }
    }
}
