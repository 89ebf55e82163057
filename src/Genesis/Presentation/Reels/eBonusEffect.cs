namespace Genesis.Presentation.Reels
{
	/// <summary>
	/// The effects PBDScrollingReel plays on a reel position: the wild's own animation, the dropped bomb, and the
	/// wild's reaction when the bomb finds no target.
	/// </summary>
	public enum eBonusEffect
	{
		Wild,
		Bomb,
		cuss
	}
}
