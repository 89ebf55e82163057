/*
 * Drives the slot's bottom bar: bet and win amounts, free-spin count and multiplier, and a
 * line-info text built from localized templates. It also switches the visible buttons between
 * manual, auto and free-spin modes. The AutoSpin flag decides what ActiveButtons shows.
 * SetStopAuto can queue a callback that runs at once unless the stop button is currently not
 * interactable. In that case the callback waits for ActiveStopButton(true), while
 * ActiveStopButton(false) drops it.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.UI;

public class SlotBottomUI : LinkedEventBase {
    [SerializeField]
    private Text bettingMoney;
    [SerializeField]
    private UGUIMoneyText winMoney;
    [SerializeField]
    private Text freeSpinCount;
    [SerializeField]
    private Text freeSpinMultiple;
    [SerializeField]
    private Text addFreeSpinCount;
    [SerializeField]
    private Text lineInfo;
    [SerializeField]
    private Button spin;
    [SerializeField]
    private Button stop;
    [SerializeField]
    private Button stopAuto;
    [SerializeField]
    private Button freeSpin;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private AudioClip holdButton;
    [SerializeField]
    private AudioClip enableAuto;

    /// <summary>
    /// Pending stop-auto callback; it runs at most once and is then cleared.
    /// </summary>
    private System.Action ActionStopAuto;

    public bool AutoSpin { get; set; }

    private GameObject addFreeSpinCountEffect;

    private void Start() {
        if (addFreeSpinCount != null) {
            // The parent of the added-count text is the effect object that SetFreeSpinCount turns
            // on.
            addFreeSpinCountEffect = addFreeSpinCount.transform.parent.gameObject;
        }
    }

    /// <summary>
    /// Leaves auto mode and clears the win display to 0 before showing the per-line bet.
    /// </summary>
    public void SetupUI(int bettingMoneyPerLine) {
        AutoSpin = false;
        SetWinMoney(0);
        SetLineInfo(bettingMoneyPerLine);
    }

    /// <summary>
    /// Re-applies the current mode's buttons: the auto layout if AutoSpin is set, otherwise the
    /// manual spin layout.
    /// </summary>
    public void SetupNormalSpin() {
        if (AutoSpin)
            SetAutoSpin();
        else
            SetStopAuto();
    }

    public void SetBettingMoney(int totalBetMoney, int betMoneyPerLine) {
        bettingMoney.text = CommonTools.MoneyFormat(totalBetMoney, MoneyCurrency.None, MoneyType.Normal, false, false, true, true);
        SetLineInfo(betMoneyPerLine);
    }

    public void SetWinMoney(long money, bool reset = true) {
        // The reset flag is assigned before Money so that it applies to this assignment.
        winMoney.reset = reset;
        winMoney.Money = money;
    }

    public void SetFreeSpinCount(int count, bool addEffect = false) {
        if (freeSpinCount != null)
            freeSpinCount.text = count.ToString();

        // This class only turns the effect on; nothing here turns it off.
        if (addEffect) {
            if (addFreeSpinCountEffect != null)
                CommonTools.SetActive(addFreeSpinCountEffect, true);
        }
    }

    public void SetFreeSpinMultiple(string value) {
        if (freeSpinMultiple != null)
            freeSpinMultiple.text = "x" + value;
    }

    public void SetFreeSpinCountEffect(int count) {
        // The guard checks the effect object, which Start sets only when addFreeSpinCount exists,
        // so calls made before Start do nothing.
        if (addFreeSpinCountEffect != null)
            addFreeSpinCount.text = count.ToString();
    }

    public void SetLineInfo(int betMoneyPerLine) {
        if (lineInfo == null)
            return;

        lineInfo.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.Common.WinInfo.Default"), 
            CommonTools.MoneyFormat(betMoneyPerLine, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true));
    }

    public void SetLineInfo(int line, long lineWin) {
        if (lineInfo == null)
            return;

        lineInfo.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.Common.WinInfo.LineWin"),
            line + 1, CommonTools.MoneyFormat(lineWin, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true));
    }

    public void SetLineInfo(long lineWin) {
        if (lineInfo == null)
            return;

        lineInfo.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.Common.WinInfo.Freespin"),
            CommonTools.MoneyFormat(lineWin, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true));
    }

    public void ActiveButtons(bool active) {
        // In auto mode the group is non-interactive and both spin and stop are hidden, whatever
        // value active has.
        if (AutoSpin) {
            canvasGroup.interactable = false;
            CommonTools.SetActive(spin, false);
            CommonTools.SetActive(stop, false);
        } else {
            canvasGroup.interactable = active;
            CommonTools.SetActive(spin, active);
            CommonTools.SetActive(stop, !active);
        }
    }

    public void ActiveStopButton(bool active) {
        stop.interactable = active;
        freeSpin.interactable = active;
        // Re-enabling stop runs any callback queued by SetStopAuto; disabling it discards the
        // callback.
        if (active)
            CheckActionStopAuto();
        else
            ActionStopAuto = null;
    }

    private void CheckActionStopAuto() {
        if (ActionStopAuto != null) {
            ActionStopAuto();
            ActionStopAuto = null;
        }
    }

    public void SetAutoSpin() {
        AutoSpin = true;
        CommonTools.SetActive(stopAuto, true);
        CommonTools.SetActive(spin, false);
        CommonTools.SetActive(stop, false);
    }

    public void SetFreeSpin() {
        CommonTools.SetActive(stopAuto, false);
        CommonTools.SetActive(spin, false);
        CommonTools.SetActive(stop, false);
    }

    /// <summary>
    /// When spinning, the stop button is shown. If stop is not interactable yet, the method returns
    /// with the callback still queued for ActiveStopButton(true). When not spinning, the spin
    /// button is shown and the callback runs immediately.
    /// </summary>
    public void SetStopAuto(System.Action action = null, bool spinning = false) {
        AutoSpin = false;
        ActionStopAuto = action;
        CommonTools.SetActive(stopAuto, false);
        if (spinning) {
            CommonTools.SetActive(stop, true);
            if (!stop.interactable)
                return;
        } else {
            CommonTools.SetActive(spin, true);
        }
        CheckActionStopAuto();
    }

    public void PlaySound_Hold() {
        // The clip is optional; a missing clip skips the sound.
        if (holdButton == null)
            return;

        AudioSource audioSource = EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(holdButton);
    }

    public void PlaySound_EnableAuto() {
        if (enableAuto == null) 
            return;

        EVDALIX.SingletonNetwork<EVDALIX.SoundSystem>.Instance.PlaySoundEFX(enableAuto);
    }
}
