namespace EVDALIX.Games
{
	/**
	 * @brief 여러 게임에서 사용하는 High Low Swing
	 */
	enum _HighLowPoker_HLS
	{
		/// <summary>
		/// The enum is internal, and HLS_NONE is 0, so an unset field reads as HLS_NONE.
		/// </summary>
		HLS_NONE,
		HLS_HIGH,
		HLS_LOW,
		HLS_SWING,
	}
}
