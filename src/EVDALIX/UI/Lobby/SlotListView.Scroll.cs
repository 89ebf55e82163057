namespace EVDALIX.UI.Lobby
{
	/// <summary>
	/// Scroll-stop half of SlotListView.
	/// </summary>
	public sealed partial class SlotListView
	{
		/// <summary>
		/// When a drag ends the arrows follow the new position, and the scroll effect plays toward the
		/// side that is still open.
		/// </summary>
		private void OnStopScroll()
		{
			OnUpdateScroll();

			if (scrollFx == null)
				return;

			float position = GetScrollPosition();
			UnityEngine.AnimationClip clip = (position >= 1f) ? scrollFxLeft : ((position <= 0f) ? scrollFxRight : null);
			if (clip != null)
				Tools.CommonTools.PlayAnimation(scrollFx, clip.name, 1f);
		}
	}
}
