namespace EVDALIX.Games.H0
{
	/**
	 * @brief 게임 상태
	 */
	public enum SlotMachineH0State
    {
        /// <summary>
        /// Same layout as the E0 and F0 state enums, with Undefined at 0 as the default.
        /// </summary>
        SMH0S_Undefined,		// 로비에 들어오기 전 초기상태
        SMH0S_Wait,				// 대기(Shine 상태)
        SMH0S_Reset,
        SMH0S_Betting,			// 배팅(Bantting 상태)
        SMH0S_SpinWait,			// 스핀 중
        SMH0S_Spin,				// 스핀 끝이 났을 때. 결과 상태는 GameInfo에서 확인.
    }
}
