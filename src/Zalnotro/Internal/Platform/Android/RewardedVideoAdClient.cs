/*
 * Android bridge for rewarded videos. Load, LoadAll and Show pass the current Unity activity and
 * this proxy to static Java methods, so the native side reports back to this object. IsLoaded is a
 * plain synchronous query. Native callbacks reach the private on* methods by name, and each raises
 * its C# event with unit id, reward data or a converted error.
 */
using System;
using UnityEngine;
using Zalnotro.Internal.Interface;
using Zalnotro.Model;

namespace Zalnotro.Internal.Platform.Android
{
	/// <summary>
	/// Loads and shows native rewarded videos and is their listener: the native side calls the on* methods
	/// below by name.
	/// </summary>
	internal class RewardedVideoAdClient : AndroidJavaProxy, IRewardedVideoAdClient
	{
		private const string REWARDED_VIDEO_CLASS = "com.nps.zalnotro.ads.RewardedVideoAd";

		public event EventHandler<EventArgs> OnLoaded;
		public event EventHandler<LoadFailure> OnFailedToLoad;
		public event EventHandler<ShowResult> OnOpened;
		public event EventHandler<ShowResult> OnClosed;
		public event EventHandler<RewardItem> OnRewarded;
		public event EventHandler<ShowFailure> OnFailedToShow;

		public RewardedVideoAdClient() : base("com.nps.zalnotro.ads.IRewardedVideoAdListener")
		{
		}

		public void LoadAll()
		{
			using (AndroidJavaClass rewardedVideoClass = new AndroidJavaClass(REWARDED_VIDEO_CLASS))
			{
				// This proxy is passed as listener, so every unit's load result comes back through
				// onLoaded or onFailedToLoad.
				rewardedVideoClass.CallStatic("loadAll", CurrentActivity(), this);
			}
		}

		public void Load(string unitId)
		{
			using (AndroidJavaClass rewardedVideoClass = new AndroidJavaClass(REWARDED_VIDEO_CLASS))
			{
				rewardedVideoClass.CallStatic("load", CurrentActivity(), unitId, this);
			}
		}

		public bool IsLoaded(string unitId)
		{
			using (AndroidJavaClass rewardedVideoClass = new AndroidJavaClass(REWARDED_VIDEO_CLASS))
			{
				// Needs no activity, only the unit id, and answers synchronously.
				return rewardedVideoClass.CallStatic<bool>("isLoaded", unitId);
			}
		}

		/// <summary>
		/// Shows the loaded video; false when the native side declines, for example while one is showing.
		/// </summary>
		public bool Show()
		{
			using (AndroidJavaClass rewardedVideoClass = new AndroidJavaClass(REWARDED_VIDEO_CLASS))
			{
				// No unit id is passed; the native side shows whichever video it holds loaded.
				return rewardedVideoClass.CallStatic<bool>("show", CurrentActivity(), this);
			}
		}

		/// <summary>
		/// Only the UnityPlayer class handle is disposed here. The returned activity reference goes
		/// to the caller.
		/// </summary>
		private static AndroidJavaObject CurrentActivity()
		{
			using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				return unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		#region Native callbacks

		private void onLoaded(string unitId)
		{
			// The unit id is dropped and EventArgs.Empty is sent, so subscribers must use IsLoaded
			// to learn which unit is ready.
			OnLoaded?.Invoke(this, EventArgs.Empty);
		}

		private void onFailedToLoad(string unitId, AndroidJavaObject error)
		{
			OnFailedToLoad?.Invoke(this, new LoadFailure(unitId, Utils.ConvertToZalnotroError(error)));
		}

		private void onOpened(string unitId)
		{
			OnOpened?.Invoke(this, new ShowResult(unitId));
		}

		private void onClosed(string unitId)
		{
			OnClosed?.Invoke(this, new ShowResult(unitId));
		}

		private void onRewarded(string unitId, string rewardType, int rewardAmount)
		{
			// Reward type and amount are passed through from the native side unchanged.
			OnRewarded?.Invoke(this, new RewardItem(unitId, rewardType, rewardAmount));
		}

		private void onFailedToShow(string unitId, AndroidJavaObject error)
		{
			OnFailedToShow?.Invoke(this, new ShowFailure(unitId, Utils.ConvertToZalnotroError(error)));
		}

		#endregion
	}
}
