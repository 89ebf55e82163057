/*
 * Drives the slot machine's control panel: the spin/stop, auto-spin, max-bet and bet-line buttons,
 * plus the win, bonus, bet and free-spin labels. Every assignment to M_UIStatus reruns SetSlotUI,
 * which picks one of four button layouts. Each layout reads M_MachineStatus, eCurrentSpinStatus
 * and iAutoBetCounter, so callers must set those before changing the status. Button and key
 * presses are passed on to the shared SlotMachine instance, spin and stop after first dropping to
 * the pending layout. The public Set and On methods let the slot machine report spin readiness,
 * auto-spin counts, bets and free-spin progress.
 */
using EVDALIX.UI;
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I000/UI")]
    public class SlotUI : UIBaseWidget
    {
        #region Inspector field
        /// <summary>
        /// One button serves as both spin and stop. SetBtnSpinEnable swaps its message target and
        /// icon, and Update reads that target to route the space key.
        /// </summary>
        [SerializeField]
        protected UIImageButton imBtnSpin; 
        [SerializeField]
        protected UISprite spBtnSpinIcon; 
        [SerializeField]
        protected UIImageButton imBtnAutoSpin; 
        [SerializeField]
        protected UISprite spBtnAutoIcon;
        [SerializeField]
        protected GameObject objAutoSpinPopup;   
        [SerializeField]
        protected UILabel labelAutoSpinCounter;
        [SerializeField]
        protected UILabel labelFreeSpinCounter;

        [SerializeField]
        protected UILabel labelWinTitle;
        [SerializeField]
        protected UILabel labelWinMoney;

        [SerializeField]
        protected UILabel labelBonusTitle;
        [SerializeField]
        protected UILabel labelBounsWin;

        [SerializeField]
        protected UILabel labelTotalBetTitle;
        [SerializeField]
        protected UILabel labelTotalBet;

        [SerializeField]
        protected UILabel labelBetLine;
        [SerializeField]
        protected UILabel labelBetMoneyPreLine;

        [SerializeField]
        protected UIImageButton imBtnMaxBet;
        [SerializeField]
        protected UILabel labelMaxBetMoneyTitle;
        [SerializeField]
        protected UILabel labelMaxBetMoney;
   
        [SerializeField]
        protected UIImageButton btnBetLinePlus; 
        [SerializeField]
        protected UIImageButton btnBetLineMinus;
        [SerializeField]
        protected UIImageButton btnBetPreLinePlus;
        [SerializeField]
        protected UIImageButton btnBetPreLineMinus;

        [SerializeField] 
        protected UIImageButton imBtnSetting;
        [SerializeField]
        protected UISprite spBtnSettingIcon;
        [SerializeField]
        protected GameObject objSettingPopUp;

        /// <summary>
        /// Its collider is switched on and off by SetBtnDemoStatus; StartUp destroys its
        /// GameObject.
        /// </summary>
        [SerializeField]
        protected BoxCollider objDemo;
        #endregion

         #region Stuct & Enum

        /// <summary>
        /// Base play versus bonus play; in eBonus the auto-spin button is always disabled and its
        /// counter hidden.
        /// </summary>
        protected enum E_MachineStatus
        {
            eBase, eBonus
        }
        
        /// <summary>
        /// Chooses which face the spin button shows when it is enabled: the spin target and icon,
        /// or the stop target and icon.
        /// </summary>
        protected enum E_SpinStatus
        {
            eSpin, eStop
        }

        /// <summary>
        /// eBet enables every control, eNextSpin only the spin button, and eStop the spin button as
        /// stop plus auto while auto spins remain. ePending disables the spin button.
        /// </summary>
        protected enum E_UIStatus
        {
            eBet, eNextSpin, eStop, ePending
        }

        #endregion

        #region Protected field
        protected E_MachineStatus M_MachineStatus;

        E_UIStatus uiStatus;
        /// <summary>
        /// The setter repaints at once, so even reassigning the same value refreshes the buttons.
        /// </summary>
        protected E_UIStatus M_UIStatus
        {
            get
            {
                return uiStatus;
            }
            set
            {
                uiStatus = value;
                SetSlotUI();
            }
        }
        protected E_SpinStatus eCurrentSpinStatus;
        /// <summary>
        /// Remaining auto spins as set through OnAutoSpinCounterChange. Any value above zero locks
        /// the max-bet, bet-line and demo controls and switches the auto icon to its stop form with
        /// the count shown.
        /// </summary>
        protected int iAutoBetCounter;
        #endregion

        #region Private property
        /// <summary>
        /// Reads the static instance on each access. Every forwarding handler checks it for null,
        /// so without a machine a click only changes the UI.
        /// </summary>
        SlotMachine M_SlotMachine
        {
            get
            {
                return SlotMachine.ms_oInstance;
            }
        }
        #endregion

        #region Inspector field sub
        /// <summary>
        /// Local scales applied together with each icon sprite swap on the spin and auto buttons.
        /// </summary>
        [SerializeField]
        protected Vector3 v3BtnSpinIconLocalScale = new Vector3(78f, 78f, 1f);
        [SerializeField]
        protected Vector3 v3BtnStopIconLocalScale = new Vector3(78f, 78f, 1f);
        [SerializeField]
        protected Vector3 v3BtnAutoIconLocalScale = new Vector3(60f, 61f, 1f);
        [SerializeField]
        protected Vector3 v3BtnAutoStopIconLocalScale = new Vector3(48f, 48f, 1f);
        
        [SerializeField]
        protected UIWidget.Pivot pivotBaseGameWinTitle = UIWidget.Pivot.Center;
        /// <summary>
        /// Positions for the win title and money labels; SetBounsCurrentWin switches between this
        /// base set and the bonus set below.
        /// </summary>
        [SerializeField]
        protected Vector3 v3BaseGameWinTitle = Vector3.zero;
        [SerializeField]
        protected Vector3 v3BaseGameWinMoney = Vector3.zero;
        
        [SerializeField]
        protected UIWidget.Pivot pivotBaseBonusWinTitle = UIWidget.Pivot.Left;
        [SerializeField]
        protected Vector3 v3BaseBonusWinTitle = Vector3.zero;
        [SerializeField]
        protected Vector3 v3BaseBonusWinMoney = Vector3.zero;

        /// <summary>
        /// Tint for both max-bet labels, following the button's enabled state after the auto-spin
        /// override.
        /// </summary>
        [SerializeField]
        protected Color colorMaxBetEnable = Color.white;
        [SerializeField]
        protected Color colorMaxBetDisable = Color.gray;
        #endregion

        /// <summary>
        /// Localizes the fixed titles, then forces the pending layout so spin stays locked until
        /// SetPlayerCanSpin or SetPlayerStop is called. The status is set before objDemo is
        /// destroyed, so that repaint still disables the demo collider; Unity defers the destroy to
        /// the end of the frame.
        /// </summary>
        protected void StartUp()
        {
            if (labelWinTitle != null)
            {
                labelWinTitle.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.Win");
            }
            if (labelBonusTitle != null)
            {
                labelBonusTitle.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.Bonus");
            }
            if (labelMaxBetMoneyTitle != null)
            {
                labelMaxBetMoneyTitle.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.MaxBet");
            }
            if (labelTotalBetTitle != null)
            {
                labelTotalBetTitle.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.TotalBet");
            }
            // UI status
            M_UIStatus = E_UIStatus.ePending;
            //disable demomode
            if (objDemo != null)
            {
                Destroy(objDemo.gameObject);
            }
        }

        #region Public: interface
        /// <summary>
        /// Reruns StartUp on every call, hiding included, so each show resets the panel to pending
        /// and re-localizes the titles.
        /// </summary>
        public void Show(bool show)
        {
            StartUp();

            CommonTools.SetActive(this, show);
        }
        #endregion

        #region UI status operation
        /// <summary>
        /// Sets the slot UI anonymous.
        /// </summary>
        protected virtual void SetSlotUI()
        {
            // Dispatches on the current status to one layout method, each of which derived classes
            // can override.
            switch (M_UIStatus)
            {
                case E_UIStatus.eBet:
                    SetBetStatus();
                    break;

                case E_UIStatus.eNextSpin:
                    SetNextSpinStatus();
                    break;

                case E_UIStatus.eStop:
                    SetStopStatus();
                    break;
                case E_UIStatus.ePending:
                    SetPendingStatus();
                    break;
            }
        }

        /// <summary>
        /// Idle layout between spins. Everything is asked to enable, but the auto-spin check inside
        /// the max-bet, bet-line and demo helpers can still lock those controls.
        /// </summary>
        protected virtual void SetBetStatus()
        {
            SetBtnSpinEnable(true);
            SetIsBtnAutoEnable(true);
            SetIsBtnMaxBetEnable(true);
            SetIsBtnBetPreLineEnable(true);
            SetBtnDemoStatus(true);
        }

        /// <summary>
        /// Chosen by SetPlayerCanSpin(true) for free spins: only the spin button stays usable.
        /// </summary>
        protected virtual void SetNextSpinStatus()
        {
            SetBtnSpinEnable(true);
            SetIsBtnAutoEnable(false);
            SetIsBtnMaxBetEnable(false);
            SetIsBtnBetPreLineEnable(false);
            SetBtnDemoStatus(false);
        }

        /// <summary>
        /// Reached through SetPlayerStop, which sets eCurrentSpinStatus to eStop first, so the
        /// enabled button shows the stop face and target.
        /// </summary>
        protected virtual void SetStopStatus()
        {
            SetBtnSpinEnable(true);
            if (iAutoBetCounter > 0)
            {
                SetIsBtnAutoEnable(true);
            }
            else
            {
                SetIsBtnAutoEnable(false);
            }
            SetIsBtnMaxBetEnable(false);
            SetIsBtnBetPreLineEnable(false);
            SetBtnDemoStatus(false);
        }

        protected virtual void SetPendingStatus()
        {
            // Only the spin button differs from the stop layout. The auto button stays enabled
            // just while auto spins remain and the machine is in base play.
            SetBtnSpinEnable(false);
            if (iAutoBetCounter > 0)
            {
                SetIsBtnAutoEnable(true);
            }
            else
            {
                SetIsBtnAutoEnable(false);
            }
            SetIsBtnMaxBetEnable(false);
            SetIsBtnBetPreLineEnable(false);
            SetBtnDemoStatus(false);
        }

        /// <summary>
        /// When enabled, the UIButtonMessage target and icon follow eCurrentSpinStatus; for
        /// example, eStop routes clicks to OnStopClicked with the stop icon and scale. When
        /// disabled, the target is emptied, which also makes the space key in Update do nothing.
        /// </summary>
        protected virtual void SetBtnSpinEnable(bool isEnable)
        {
            if (imBtnSpin != null)
            {
                UIButtonMessage btnMsg = imBtnSpin.GetComponent<UIButtonMessage>();
                if (isEnable)
                {
                    switch (eCurrentSpinStatus)
                    {
                        case E_SpinStatus.eSpin:
                            if (btnMsg != null)
                            {
                                btnMsg.functionName = "OnSpinClicked";
                            }
                            if (spBtnSpinIcon != null)
                            {
                                spBtnSpinIcon.spriteName = "Spin_Icon";
                                spBtnSpinIcon.transform.localScale = v3BtnSpinIconLocalScale;
                            }
                            break;

                        case E_SpinStatus.eStop:
                            if (btnMsg != null)
                            {
                                btnMsg.functionName = "OnStopClicked";
                            }
                            if (spBtnSpinIcon)
                            {
                                spBtnSpinIcon.spriteName = "Stop_Icon";
                                spBtnSpinIcon.transform.localScale = v3BtnStopIconLocalScale;
                            }
                            break;
                    }
                }
                else
                {
                    if (btnMsg != null)
                    {
                        btnMsg.functionName = string.Empty;
                    }
                }
                imBtnSpin.isEnabled = isEnable;
            }
        }

        /// <summary>
        /// Closes the auto popup first on every refresh. In base play with iAutoBetCounter 10, the
        /// icon takes its stop form and the counter shows "10"; at 0, the plain autoplay icon shows
        /// and the counter is hidden. isEnable is honoured only in base play, and bonus play always
        /// disables the button.
        /// </summary>
        protected virtual void SetIsBtnAutoEnable(bool isEnable)
        {
            CommonTools.SetActive(objAutoSpinPopup, false);
            if (M_MachineStatus == E_MachineStatus.eBase)
            {
                if (iAutoBetCounter > 0)
                {
                    if (spBtnAutoIcon != null)
                    {
                        spBtnAutoIcon.spriteName = "UI_AutospinStopBoxIcon_Idle";
                        spBtnAutoIcon.transform.localScale = v3BtnAutoStopIconLocalScale;
                    }

                    if (labelAutoSpinCounter != null)
                    {
                        CommonTools.SetActive(labelAutoSpinCounter, true);
                        labelAutoSpinCounter.text = iAutoBetCounter.ToString();
                    }
                }
                else
                {
                    if (spBtnAutoIcon != null)
                    {
                        spBtnAutoIcon.spriteName = "UI_AutoplayIcon_Idle";
                        spBtnAutoIcon.transform.localScale = v3BtnAutoIconLocalScale;
                    }

                    if (labelAutoSpinCounter != null)
                        CommonTools.SetActive(labelAutoSpinCounter, false);
                }
                CommonTools.SetButtonEnable(imBtnAutoSpin, isEnable);
            }
            else
            {
                CommonTools.SetActive(labelAutoSpinCounter, false);
                CommonTools.SetButtonEnable(imBtnAutoSpin, false);
            }
        }

        /// <summary>
        /// The auto-spin override wins over the caller. With iAutoBetCounter 5, SetBetStatus's true
        /// still yields a disabled button and the disable colour on both labels.
        /// </summary>
        protected virtual void SetIsBtnMaxBetEnable(bool isEnable)
        {
            // Disable if Auto spin
            if (iAutoBetCounter > 0)
            {
                isEnable = false;
            }

            if (imBtnMaxBet != null)
            {
                imBtnMaxBet.isEnabled = isEnable;
            }

            if (labelMaxBetMoney != null)
            {
                if (isEnable)
                {
                    labelMaxBetMoney.color = colorMaxBetEnable;
                }
                else
                {
                    labelMaxBetMoney.color = colorMaxBetDisable;
                }
            }

            if (labelMaxBetMoneyTitle != null)
            {
                if (isEnable)
                {
                    labelMaxBetMoneyTitle.color = colorMaxBetEnable;
                }
                else
                {
                    labelMaxBetMoneyTitle.color = colorMaxBetDisable;
                }
            }
        }

        /// <summary>
        /// All four bet-size buttons share one flag, with the same auto-spin override as max bet.
        /// </summary>
        protected virtual void SetIsBtnBetPreLineEnable(bool isEnable)
        {
            // Disable if Auto spin
            if (iAutoBetCounter > 0)
            {
                isEnable = false;
            }
            if (btnBetLinePlus != null)
            {
                btnBetLinePlus.isEnabled = isEnable;
            }

            if (btnBetLineMinus != null)
            {
                btnBetLineMinus.isEnabled = isEnable;
            }

            if (btnBetPreLinePlus != null)
            {
                btnBetPreLinePlus.isEnabled = isEnable;
            }
            if (btnBetPreLineMinus != null)
            {
                btnBetPreLineMinus.isEnabled = isEnable;
            }
        }
        #endregion

        /// <summary>
        /// Keyboard shortcuts mirror the on-screen buttons and fire only when the matching button
        /// is enabled, so a locked layout also locks the keys. A bet shortcut returns after firing,
        /// so one frame never handles both a bet step and a spin.
        /// </summary>
        private void Update()
        {
            if (Input.anyKeyDown)
            {
                // Plus or right arrow raises the per-line bet, minus or left arrow lowers it.
                // These checks run only on a frame where some key went down.
                if (Input.inputString == "+" || Input.GetKey(KeyCode.RightArrow))
                {
                    if (btnBetPreLinePlus != null)
                    {
                        if (btnBetPreLinePlus.isEnabled)
                        {
                            OnClickBetMoneyPlus();
                            return;
                        }
                    }
                }
                if (Input.inputString == "-" || Input.GetKey(KeyCode.LeftArrow))
                {
                    if (btnBetPreLineMinus != null && btnBetPreLineMinus.isEnabled)
                    {
                        OnClickBetMoneyMinus();
                        return;
                    }
                }
                // Space does whatever the spin button would currently do, read from its message
                // target; with an empty target nothing happens.
                if (Input.inputString == " ")
                {
                    if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnStopClicked")
                    {
                        OnStopClicked();
                    }
                    else if (imBtnSpin.GetComponent<UIButtonMessage>().functionName == "OnSpinClicked")
                    {
                        OnSpinClicked();
                    }
                }
            }
        }

        /// <summary>
        /// Only SetPlayerCanSpin or SetPlayerStop move the panel out of the pending layout set
        /// here, so the spin button stays disabled until the machine reports back.
        /// </summary>
        public virtual void OnSpinClicked()
        {
            // Not allow changing UI or sending spam event when spinning machine
            M_UIStatus = E_UIStatus.ePending;

            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnClickSpin();
            }
        }

        /// <summary>
        /// Same pending lock as a spin, after which the stop request is forwarded.
        /// </summary>
        protected virtual void OnStopClicked()
        {
            // Not allow changing UI or sending spam event when spinning machine
            M_UIStatus = E_UIStatus.ePending;

            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnStopBtnClicked();
            }
        }

        /// <summary>
        /// The popup shown here is hidden again by any later auto-button refresh or counter change.
        /// </summary>
        protected virtual void OnShowAutoSpinPopup()
        {
            CommonTools.SetActive(objAutoSpinPopup, true);

            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnShowAutoSpinPopup();
            }
        }

        // Calls when player select the number of auto spin
        protected virtual void OnAutoSpinItemClicked(GameObject button)
        {
            // The chosen item is handed to the machine before the spin starts, so the spin request
            // follows the selection.
            CommonTools.SetActive(objAutoSpinPopup, false);

            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnSelectAutoSpin(button);
            }

            OnSpinClicked();
        }

        /// <summary>
        /// These bet handlers only forward to the machine. The labels change only when
        /// OnTotalBetChange or SetMaxBetLabel is called.
        /// </summary>
        protected virtual void OnMaxBetBtnClicked()
        {
            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnClickMaxBet();
            }
        }

        protected virtual void OnClickBetLinePlus()
        {
            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnClickBetLinePlus();
            }
        }

        protected virtual void OnClickBetLineMinus()
        {
            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnClickBetLineMinus();
            }
        }

        protected virtual void OnClickBetMoneyPlus()
        {
            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnClickBetMoneyPlus();
            }
        }

        protected virtual void OnClickBetMoneyMinus()
        {
            if (M_SlotMachine != null)
            {
                M_SlotMachine.OnClickBetMoneyMinus();
            }
        }

        #region public Interface for SlotMachine
        /// <summary>
        /// Changes only the mode; the buttons keep their look until the next status change or
        /// counter update repaints them.
        /// </summary>
        public virtual void SetBaseSpinUI()
        {
            M_MachineStatus = E_MachineStatus.eBase;
        }

        public virtual void SetFreeSpinUI()
        {
            M_MachineStatus = E_MachineStatus.eBonus;
        }

        /// <summary>
        /// Mode and spin face are set before M_UIStatus because its setter repaints at once from
        /// them. A free spin gets the spin-only layout, and a base spin gets the full bet layout.
        /// </summary>
        public void SetPlayerCanSpin(bool isFreeSpin = false)
        {
            M_MachineStatus = isFreeSpin ? E_MachineStatus.eBonus : E_MachineStatus.eBase;
            eCurrentSpinStatus = E_SpinStatus.eSpin;
            M_UIStatus = isFreeSpin?E_UIStatus.eNextSpin:E_UIStatus.eBet;
        }

        /// <summary>
        /// eStop must be set first so the repaint gives the spin button its stop target and icon.
        /// </summary>
        public void SetPlayerStop()
        {
            eCurrentSpinStatus = E_SpinStatus.eStop;
            M_UIStatus = E_UIStatus.eStop;
        }

        public virtual void SetIsBtnSpinEnable(bool isEnable)
        {
            M_UIStatus = E_UIStatus.ePending; 
        }

        /// <summary>
        /// Swaps the settings icon between its idle and disabled sprites along with the button
        /// state.
        /// </summary>
        void SetIsBtnSettingEnable(bool isEnable)
        {
            CommonTools.SetButtonEnable(imBtnSetting, isEnable);

            if (spBtnSettingIcon != null)
            {
                if (isEnable)
                {
                    spBtnSettingIcon.spriteName = "UI_GardatorMenuIcon_Idle";
                }
                else
                {
                    spBtnSettingIcon.spriteName = "UI_GardatorMenuIcon_Disabled";
                }
            }
        }

        /// <summary>
        /// Stores the new count and repaints the current layout, so the auto icon, counter and bet
        /// locks update without changing status. A count of 0 restores the plain autoplay icon and
        /// unlocks the bet controls in the bet layout.
        /// </summary>
        public virtual void OnAutoSpinCounterChange(int autoCounter)
        {
            CommonTools.SetActive(objAutoSpinPopup, false);
            iAutoBetCounter = autoCounter;
            SetSlotUI();
        }

        public void SetMaxBetLabel(string strMaxBet)
        {
            labelMaxBetMoney.text = strMaxBet;
        }

        /// <summary>
        /// Both amounts go through the shared money format; the line count is shown as a plain
        /// integer.
        /// </summary>
        public void OnTotalBetChange(int iTotalBetMoney, int iBetLineCount, int iBetMoneyPerLine)
        {
            if (labelTotalBet != null)
            {
                labelTotalBet.text = CommonTools.MoneyFormat(iTotalBetMoney);
            }
            if (labelBetLine != null)
            {
                labelBetLine.text = iBetLineCount.ToString();
            }
            if (labelBetMoneyPreLine != null)
            {
                labelBetMoneyPreLine.text = CommonTools.MoneyFormat(iBetMoneyPerLine);
            }

        }

        void OnShowSettingMenu()
        {
            CommonTools.SetActive(objSettingPopUp, true);
        }

        //Calls when player click on "Paytable" button in SettingMenu Popup
        void OnShowPaytable()
        {
            // Hide setting menu
            CommonTools.SetActive(objSettingPopUp, false);
        }

        /// <summary>
        /// Shows the free-spin counter and, while auto spins remain, hides the auto counter in its
        /// place, or shows it again when isShow is false. Unless isInit is set, the auto button is
        /// then refreshed as disabled, and in bonus play that also hides the auto counter.
        /// </summary>
        public virtual void SetFreeSpinCounter(string strFreeSpinCounter, bool isShow = true, bool isInit = false)
        {
            if (labelFreeSpinCounter != null)
            {
                labelFreeSpinCounter.gameObject.SetActive(isShow);
                labelFreeSpinCounter.text = strFreeSpinCounter;
            }

            if (labelAutoSpinCounter != null && iAutoBetCounter > 0)
            {
                labelAutoSpinCounter.gameObject.SetActive(!isShow);
            }
            
            //help check from base set
            if (!isInit) 
            {
                SetIsBtnAutoEnable(false); //disable autospin
            }
        }

        /// <summary>
        /// Switches the win labels between two arrangements. With the bonus shown, the win money is
        /// right-pivoted at the bonus positions and the auto icon is hidden; otherwise it is
        /// centred at the base positions and the icon returns.
        /// </summary>
        public void SetBounsCurrentWin(string strCurrentWin, bool isShow = true)
        {

            if (labelBounsWin != null)
            {
                CommonTools.SetActive(labelBounsWin, isShow);
                labelBounsWin.text = strCurrentWin;
            }

            if (labelBonusTitle != null)
            {
                CommonTools.SetActive(labelBonusTitle, isShow);
                if (isShow)
                {
                    if (labelWinTitle != null)
                    {
                        labelWinTitle.transform.localPosition = v3BaseBonusWinTitle;
                    }

                    if (labelWinMoney != null)
                    {
                        labelWinMoney.pivot = UIWidget.Pivot.Right;
                        labelWinMoney.transform.localPosition = v3BaseBonusWinMoney;
                    }

                    if (spBtnAutoIcon != null)
                    {
                        spBtnAutoIcon.gameObject.SetActive(false);
                    }

                }
                else
                {
                    if (labelWinTitle != null)
                    {
                        labelWinTitle.transform.localPosition = v3BaseGameWinTitle;
                    }

                    if (labelWinMoney != null)
                    {
                        labelWinMoney.pivot = UIWidget.Pivot.Center;
                        labelWinMoney.transform.localPosition = v3BaseGameWinMoney;
                    }
                    if (spBtnAutoIcon != null)
                    {
                        spBtnAutoIcon.gameObject.SetActive(true);
                    }
                }

            }
            // Applies the auto icon's visibility even when labelBonusTitle is null.
            CommonTools.SetActive(spBtnAutoIcon, !isShow);   
        }

        /// <summary>
        /// The demo collider is enabled only when asked, the spin face is showing, no auto spins
        /// remain and the free-spin counter is inactive; for example, the bet layout with
        /// iAutoBetCounter 3 leaves it disabled. Returns at once when objDemo is null, which after
        /// StartUp's destroy holds from the next frame on.
        /// </summary>
        protected void SetBtnDemoStatus(bool isEnable)
        {
            if(objDemo == null)
            {
                return;
            }
            if (isEnable)
            {
                if (eCurrentSpinStatus == E_SpinStatus.eSpin)
                {
                    if (iAutoBetCounter > 0)
                    {
                        objDemo.enabled = false;
                    }
                    else
                    {
                        if (labelFreeSpinCounter != null)
                        {
                            if (labelFreeSpinCounter.gameObject.activeSelf)
                            {
                                objDemo.enabled = false;
                                return;
                            }
                        }
                        objDemo.enabled = true;
                    }
                }
                else
                {
                    objDemo.enabled = false;
                }
            }
            else
            {
                objDemo.enabled = false;
            }
            
        }
        #endregion
    }
}
