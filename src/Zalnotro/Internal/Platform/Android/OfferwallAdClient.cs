/*
 * Android bridge for the offer wall. Show gets the current Unity activity and passes it, the unit
 * id and this proxy to a static Java show method. Because the proxy implements the Java listener
 * interface, native callbacks land on the private on* methods. Those wrap the unit id, and any
 * native error after conversion, into event args and raise the matching C# event. Each event fires
 * only if something subscribed.
 */
using System;
using UnityEngine;
using Zalnotro.Internal.Interface;
using Zalnotro.Model;

namespace Zalnotro.Internal.Platform.Android
{
	/// <summary>
	/// Shows the native offer wall and is its listener: the native side calls the on* methods below by name.
	/// </summary>
	internal class OfferwallAdClient : AndroidJavaProxy, IOfferwallAdClient
	{
		private const string OFFERWALL_CLASS = "com.nps.zalnotro.ads.OfferwallAd";

		public event EventHandler<ShowResult> OnOpened;
		public event EventHandler<ShowResult> OnClosed;
		public event EventHandler<ShowFailure> OnFailedToShow;
		public event EventHandler<ShowResult> OnOpenedBackground;
		public event EventHandler<ShowResult> OnClosedBackground;
		public event EventHandler<ShowFailure> OnFailedToShowBackground;

		/// <summary>
		/// The base name must match the Java listener interface exactly, since Unity dispatches
		/// native calls to these methods by name. Renaming an on* method silently drops that
		/// callback.
		/// </summary>
		public OfferwallAdClient() : base("com.nps.zalnotro.ads.IOfferwallAdListener")
		{
		}

		/// <summary>
		/// False when the native side declines, for example while another offer wall is showing.
		/// </summary>
		public bool Show(string unitId)
		{
			// The using blocks release the JNI handles for the class, the activity and the
			// offer-wall class after the call. The proxy passed as listener is not disposed.
			using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaClass offerwallClass = new AndroidJavaClass(OFFERWALL_CLASS))
			{
				return offerwallClass.CallStatic<bool>("show", activity, unitId, this);
			}
		}

		#region Native callbacks

		private void onOpened(string unitId)
		{
			OnOpened?.Invoke(this, new ShowResult(unitId));
		}

		private void onClosed(string unitId)
		{
			OnClosed?.Invoke(this, new ShowResult(unitId));
		}

		private void onFailedToShow(string unitId, AndroidJavaObject error)
		{
			// The native error object is converted by Utils.ConvertToZalnotroError before it
			// reaches subscribers.
			OnFailedToShow?.Invoke(this, new ShowFailure(unitId, Utils.ConvertToZalnotroError(error)));
		}

		private void onOpenedBackground(string unitId)
		{
			OnOpenedBackground?.Invoke(this, new ShowResult(unitId));
		}

		private void onClosedBackground(string unitId)
		{
			OnClosedBackground?.Invoke(this, new ShowResult(unitId));
		}

		private void onFailedToShowBackground(string unitId, AndroidJavaObject error)
		{
			// Same conversion as the foreground failure, raised on the background event instead.
			OnFailedToShowBackground?.Invoke(this, new ShowFailure(unitId, Utils.ConvertToZalnotroError(error)));
		}

		#endregion
	}
}
