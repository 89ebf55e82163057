/*
 * A charge-up popup offering free chips, video ads, offerwall ads, an exchange and a safe box.
 * Create opens it through OnCreate, disables some buttons and requests asset and free-chip data
 * from the session. OnEnable subscribes to session, user-info and offerwall events and OnDisable
 * removes them. Those events re-enable the buttons, update the labels and hide the loading
 * indicators. Create(bool) lets a caller reserve an opening and perform it later.
 */
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
	public sealed class PopupChargeup : PopupBaseLayout<PopupChargeup> {
		#region [SERIALIZE] variables
		[SerializeField] UILabel[] freeChipsCount; 
		[SerializeField] GameObject[] PPIAdsButton;
		[SerializeField] GameObject[] videoAdsButton;
		[SerializeField] GameObject[] freeChipsButton;
		[SerializeField] GameObject[] exchangeButton;
		[SerializeField] GameObject safeBoxButton;
		[SerializeField] UILabel safeBoxStatus;
		[SerializeField] GameObject backLight;
		#endregion
		#region functions
		#region create & restore
		/// <summary>
		/// The attribute sets nothing; the property starts false as any bool does.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public static bool Reserved {
			get;
			set;
		}

		/// <summary>
		/// Create(true) stores a reservation and returns null. A later Create(false) opens the
		/// popup and clears the reservation. Create(false) with nothing reserved returns null.
		/// </summary>
		public static PopupChargeup Create(bool reserve) {
			PopupChargeup popup = null;
			if(reserve == false) {
				if(Reserved) popup = Create();
			}
			Reserved = reserve;
			return popup;
		}

		public static PopupChargeup Create() {
			PopupChargeup popup = OnCreate("POPUP.Chargeup");
			popup.Initialize();
			return popup;
		}

		public void Initialize() {
			SetupUI();
			SetupData();
		}

		private void SetupUI()
		{
			// The free-chips and safe-box buttons stay disabled until the user-info update
			// callbacks enable them again.
			EVDALIX.Tools.CommonTools.SetButtonEnable(freeChipsButton, false);
			EVDALIX.Tools.CommonTools.SetButtonEnable(videoAdsButton, true);
			EVDALIX.Tools.CommonTools.SetButtonEnable(PPIAdsButton, true);
			EVDALIX.Tools.CommonTools.SetButtonEnable(exchangeButton, true);
			EVDALIX.Tools.CommonTools.SetButtonEnable(safeBoxButton, false);
		}

		private void SetupData()
		{
			// The loading indicator stays until the free-chips info response reaches
			// OnGetFreeChipsInfo.
			ShowLoading(true);
			SessionService.Instance.Request("/user_asset", "{}");
			SessionService.Instance.Request("/freechips", "{}");
		}
		#endregion

		#region messages & events
		protected override void OnEnable()
		{
			base.OnEnable();
			SessionService.Instance.ActionFreeChipsInfo += OnGetFreeChipsInfo;
			SessionService.Instance.ActionClaimFreeChips += OnClaimFreeChips;
			MyInfo.Instance.ActionUpdateFreeChipsInfo += OnUpdateFreeChipsInfo;
			MyInfo.Instance.ActionUpdateSafeInfo += OnUpdateSafeInfo;
			Zalnotro.Ads.OfferwallAd.Instance.OnFailedToShow += OnOfferwallAdFailedShow;
			Zalnotro.Ads.OfferwallAd.Instance.OnClosed += OnOfferwallAdClosed;
			// Labels are filled at once from the current cached info, before any event arrives.
			OnUpdateFreeChipsInfo();
			OnUpdateSafeInfo();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Removing exactly the handlers added in OnEnable stops callbacks into a disabled
			// popup and prevents doubled handlers after re-enabling.
			SessionService.Instance.ActionFreeChipsInfo -= OnGetFreeChipsInfo;
			SessionService.Instance.ActionClaimFreeChips -= OnClaimFreeChips;
			MyInfo.Instance.ActionUpdateFreeChipsInfo -= OnUpdateFreeChipsInfo;
			MyInfo.Instance.ActionUpdateSafeInfo -= OnUpdateSafeInfo;
			Zalnotro.Ads.OfferwallAd.Instance.OnFailedToShow -= OnOfferwallAdFailedShow;
			Zalnotro.Ads.OfferwallAd.Instance.OnClosed -= OnOfferwallAdClosed;
		}

		void OnGetFreeChipsInfo(object msg) {
			ShowLoading(false);
		}

		void OnUpdateSafeInfo()
		{
			if(safeBoxStatus != null)
				safeBoxStatus.text = EVDALIX.Tools.CommonTools.HasSafeBox() ? LocalizationSystem.Instance.Localize("PCS.POPUP.CHARGEUP.HasSafe") : LocalizationSystem.Instance.Localize("PCS.POPUP.CHARGEUP.NoSafe");
			EVDALIX.Tools.CommonTools.SetButtonEnable(safeBoxButton, true);
		}

		void OnOfferwallAdFailedShow(object sender, Zalnotro.Model.ShowFailure args)
		{
			// A failed offerwall only hides the overlay; the button comes back in
			// OnOfferwallAdClosed.
			PopupLoading.Show(false);
		}

		void OnOfferwallAdClosed(object sender, Zalnotro.Model.ShowResult args)
		{
			PopupLoading.Show(false);
			EVDALIX.Tools.CommonTools.SetButtonEnable(PPIAdsButton, true);
		}

		void OnClaimFreeChips(object msg) {
			// This ends the loading state and re-enables the button disabled by OnClickFreeChips.
			PopupLoading.Show(false);
			EVDALIX.Tools.CommonTools.SetButtonEnable(freeChipsButton, true);
		}

		void OnUpdateFreeChipsInfo() {
			if(freeChipsCount != null) {
				// Each label gets the localized text formatted with the remaining free-chip count.
				foreach(var source in freeChipsCount)
					source.text = string.Format(LocalizationSystem.Instance.Localize("POPUP.CHARGEUP.FreeChips.Description"), MyInfo.Instance.FreeChips.LeftCount);
			}
			EVDALIX.Tools.CommonTools.SetButtonEnable(freeChipsButton, true);
		}

		void OnClickPPIAds() {
			// The button stays off until the offerwall closes.
			EVDALIX.Tools.CommonTools.SetButtonEnable(PPIAdsButton, false);
			SessionService.Instance.ShowPPIAds();
		}
		void OnClickVideoAds() {
			PopupVideoAds popup = PopupVideoAds.Create();
			Close();
		}

		void OnClickFreeChips() {
			// The checks run in order: online state, balance cap, then remaining count. Example:
			// cap 1000 and balance 1500 shows the limit message. A claim is sent only when the
			// balance is at most the cap and LeftCount is above 0.
			if(!SessionConnection.Instance.CheckOnlineMode()) return;

			if(MyInfo.Instance.FreeChips.AvailableMinMoney < MyInfo.Instance.TotalBalance) {
				var content = string.Format(LocalizationSystem.Instance.Localize("POPUP.MESSAGE.FreeChipsLimit"), MyInfo.Instance.FreeChips.AvailableMinMoney);
				PopupMessage.Create("POPUP.MESSAGE.Notice.Title", content, 0, PopupMessage.Type.Ok);
				return;
			}

			if(MyInfo.Instance.FreeChips.LeftCount <= 0) {
				PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.FreeChipsLimitCount", 0, PopupMessage.Type.Ok);
				return;
			}

			// Showing loading and disabling the button stop repeated claims until OnClaimFreeChips
			// runs.
			PopupLoading.Show(true);
			EVDALIX.Tools.CommonTools.SetButtonEnable(freeChipsButton, false);
			SessionService.Instance.Request("/claim_freechips", "{}");
		}

		void OnClickExchange() {
			// The back light stays on while the exchange popup is open and goes off in its
			// callback, whatever the result.
			EVDALIX.Tools.CommonTools.SetActive(backLight, true);
			SessionAuth.Instance.OpenExchangePopup((result) => {
				EVDALIX.Tools.CommonTools.SetActive(backLight, false);
			});
		}

		void OnClickSafeBox() {
			if(EVDALIX.Tools.CommonTools.HasSafeBox()) {
				Close();
				PopupSafeBox.Create();
			}
			else {
				// Without a safe box, a message offers OK, which opens the configured premium URL,
				// and Cancel, labelled as Ok, which only dismisses.
				PopupMessage popup = PopupMessage.Create("PCS.POPUP.MESSAGE.SAFE.Title", "PCS.POPUP.MESSAGE.SAFE.NeedToClass", 0, PopupMessage.Type.OkCancel);
				popup.OkText = "PCS.POPUP.MESSAGE.ViewPokerPass";
				popup.CancelText = "POPUP.MESSAGE.Ok";
				popup.ActionCommand = (command) => {
					// The handler clears itself so it runs only once.
					popup.ActionCommand = null;
					if(command == PopupMessage.Command.Ok) {
						Application.OpenURL(ConfigInfo.Instance.FindInfo("url.premium_item"));
					}
				};
			}
		}
		#endregion
		#endregion
	}
}
