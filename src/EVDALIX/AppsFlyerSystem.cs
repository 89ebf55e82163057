/*
 * Sends analytics events through the AppsFlyer plugin. Awake initializes the plugin on Android
 * only, logging the launch and requesting conversion data; on other platforms setup is skipped,
 * while LogEvent and LogSaleEvent still call the plugin.
 */
using System.Collections.Generic;

using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX
{
	public sealed class AppsFlyerSystem : BaseSystem<AppsFlyerSystem>
	{
		// Construct & Destruct

		public AppsFlyerSystem()
		{
			// Do nothing.
		}

		// Public

		public void LogEvent(string eventId, string param)
		{
			var values = new Dictionary<string, string>();
			values.Add("af_description", param);

			AppsFlyer.trackRichEvent(eventId, values);
		}

		/// <summary>
		/// Records a single-unit sale: price and currency go in as revenue and currency, and
		/// quantity is fixed at "1", so each call counts one item.
		/// </summary>
		public void LogSaleEvent(string eventId, string productID, string price, string currency)
		{
			var values = new Dictionary<string, string>();
			values.Add("af_currency", currency);
			values.Add("af_revenue", price);
			values.Add("af_quantity", "1");

			AppsFlyer.trackRichEvent(eventId, values);
		}

		// Protected

		protected override void Awake()
		{
			base.Awake();

			SetupAppsFlyer();
		}

		private void SetupAppsFlyer()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
			AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
			AppsFlyer.setAppID(PluginTools.GetBundleID());
			AppsFlyer.trackAppLaunch();
			// The callback object and handlers are passed as strings, so renaming
			// didReceiveConversionData or didReceiveConversionDataWithError breaks delivery
			// without a compile error.
			AppsFlyer.loadConversionData("AppsFlyerSystem", "didReceiveConversionData", "didReceiveConversionDataWithError");
			}
		}

		// Callbacks

		private void didReceiveConversionData(string conversionData)
		{
		}

		private void didReceiveConversionDataWithError(string error)
		{
		}

		private void didFinishValidateReceipt(string validateResult)
		{
		}

		private void didFinishValidateReceiptWithError(string error)
		{
		}

		private void onAppOpenAttribution(string validateResult)
		{
		}

		private void onAppOpenAttributionFailure(string error)
		{
		}

	}
}
