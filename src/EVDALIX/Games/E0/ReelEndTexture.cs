namespace EVDALIX.Games.E0
{
	/// <summary>
	/// The texture a reel cell stops on (SlotMachine.matchReelPlay loads reelTextureList[selectTexture]).
	/// </summary>
	public class ReelEndTexture
	{
		public int selectTexture;
	}
}
