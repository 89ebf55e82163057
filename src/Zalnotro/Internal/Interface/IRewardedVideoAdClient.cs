/*
 * Rewarded-video contract: load one unit or all, check IsLoaded, then Show the loaded video.
 * Results arrive as events, and OnRewarded carries the unit, reward type and amount.
 */
using System;
using Zalnotro.Model;

namespace Zalnotro.Internal.Interface
{
	internal interface IRewardedVideoAdClient
	{
		event EventHandler<EventArgs> OnLoaded;
		event EventHandler<LoadFailure> OnFailedToLoad;
		event EventHandler<ShowResult> OnOpened;
		event EventHandler<ShowResult> OnClosed;
		event EventHandler<RewardItem> OnRewarded;
		event EventHandler<ShowFailure> OnFailedToShow;

		void LoadAll();

		void Load(string unitId);

		bool IsLoaded(string unitId);

		bool Show();
	}
}
