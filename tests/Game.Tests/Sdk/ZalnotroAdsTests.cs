/*
 * Tests the Zalnotro ads wrappers, whose events fire on later engine frames. A rewarded video must
 * load, show, then report reward and close. Loading after an empty initialize must fail with
 * INITIALIZE_ERROR, an empty user id must throw, and the offerwall must open then close. Each test
 * unsubscribes in finally, because the shared Instance singletons would otherwise keep firing its
 * handlers in later tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;
using Xunit;
using Zalnotro.Ads;
using Zalnotro.Model;

// The ads SDK layer (Zalnotro) against its native stand-in, answers arriving through the listener proxies on later frames.
[Collection("Engine")]
public class ZalnotroAdsTests
{
	[Fact]
	public void RewardedVideoLoadThenShowGivesRewardedThenClosed()
	{
		Game.Tests.Shell.StartupTests.ResetWorld();
		// Nonempty media and secret values are what let the load succeed.
		Zalnotro.Sdk.Initialize("media", "secret", string.Empty);
		Zalnotro.Sdk.SetUserId("1000000001");
		List<string> events = new List<string>();
		EventHandler<EventArgs> loaded = (s, a) => events.Add("loaded");
		EventHandler<RewardItem> rewarded = (s, a) => events.Add("rewarded " + a.UnitId + " " + a.Amount);
		EventHandler<ShowResult> closed = (s, a) => events.Add("closed " + a.UnitId);
		RewardedVideoAd ad = RewardedVideoAd.Instance;
		ad.OnLoaded += loaded;
		ad.OnRewarded += rewarded;
		ad.OnClosed += closed;
		try
		{
			ad.Load("REWARDEDVIDEO");
			Assert.True(EngineLoop.RunUntil(() => events.Contains("loaded"), 5));
			Assert.True(ad.IsLoaded("REWARDEDVIDEO"));

			Assert.True(ad.Show());
			Assert.True(EngineLoop.RunUntil(() => events.Count == 3, 10));

			// Reward must come before close, with amount 1 for the unit shown.
			Assert.Equal(new[] { "loaded", "rewarded REWARDEDVIDEO 1", "closed REWARDEDVIDEO" }, events);
			// Showing consumes the loaded video, so the unit counts as unloaded after close.
			Assert.False(ad.IsLoaded("REWARDEDVIDEO"));
		}
		finally
		{
			ad.OnLoaded -= loaded;
			ad.OnRewarded -= rewarded;
			ad.OnClosed -= closed;
		}
	}

	[Fact]
	public void LoadBeforeInitializeFailsWithInitializeError()
	{
		EngineLoop.Reset();
		// Empty media and secret leave the SDK uninitialized, as the expected error code shows.
		Zalnotro.Sdk.Initialize(string.Empty, string.Empty, string.Empty);
		LoadFailure failure = null;
		EventHandler<LoadFailure> failed = (s, a) => failure = a;
		RewardedVideoAd.Instance.OnFailedToLoad += failed;
		try
		{
			RewardedVideoAd.Instance.Load("REWARDEDVIDEO");
			Assert.True(EngineLoop.RunUntil(() => failure != null, 5));
			Assert.Equal(ZalnotroError.ErrorCode.INITIALIZE_ERROR, failure.Error.Code);
		}
		finally { RewardedVideoAd.Instance.OnFailedToLoad -= failed; }
	}

	[Fact]
	public void SetUserIdRefusedBySdkThrows()
	{
		// Runs without Initialize; the empty id alone makes SetUserId throw.
		Assert.Throws<ArgumentException>(() => Zalnotro.Sdk.SetUserId(string.Empty));
	}

	[Fact]
	public void OfferwallOpensThenCloses()
	{
		EngineLoop.Reset();
		Zalnotro.Sdk.Initialize("media", "secret", string.Empty);
		List<string> events = new List<string>();
		EventHandler<ShowResult> opened = (s, a) => events.Add("opened " + a.UnitId);
		EventHandler<ShowResult> closed = (s, a) => events.Add("closed " + a.UnitId);
		OfferwallAd.Instance.OnOpened += opened;
		OfferwallAd.Instance.OnClosed += closed;
		try
		{
			// Show only reports that the request was accepted; both events follow on later frames.
			Assert.True(OfferwallAd.Instance.Show("OFFER"));
			Assert.True(EngineLoop.RunUntil(() => events.Count == 2, 10));
			Assert.Equal(new[] { "opened OFFER", "closed OFFER" }, events);
		}
		finally
		{
			OfferwallAd.Instance.OnOpened -= opened;
			OfferwallAd.Instance.OnClosed -= closed;
		}
	}
}
