/*
 * Offer-wall contract. Show reports at once whether the wall was accepted, and outcomes arrive
 * later as events, with separate foreground and background variants.
 */
using System;
using Zalnotro.Model;

namespace Zalnotro.Internal.Interface
{
	internal interface IOfferwallAdClient
	{
		event EventHandler<ShowResult> OnOpened;
		event EventHandler<ShowResult> OnClosed;
		event EventHandler<ShowFailure> OnFailedToShow;
		event EventHandler<ShowResult> OnOpenedBackground;
		event EventHandler<ShowResult> OnClosedBackground;
		event EventHandler<ShowFailure> OnFailedToShowBackground;

		bool Show(string unitId);
	}
}
