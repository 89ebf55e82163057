namespace EVDALIX
{
	/// <summary>
	/// Sound channel; the value indexes the per-channel arrays of the sound system.
	/// </summary>
	public enum SoundType
	{
		EFX = 0,
		BGM = 1,
	}
}
