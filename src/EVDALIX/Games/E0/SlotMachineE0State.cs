namespace EVDALIX.Games.E0
{
    /**
     * @brief 게임 상태
     */
    public enum SlotMachineE0State
    {
        /// <summary>
        /// Undefined is 0, so an unassigned state reads as the pre-lobby state.
        /// </summary>
        SME0S_Undefined,		// 로비에 들어오기 전 초기상태
        SME0S_Wait,				// 대기(Shine 상태)
        SME0S_Reset,
        SME0S_Betting,			// 배팅(Bantting 상태)
        SME0S_SpinWait,		// 스핀 중
        SME0S_Spin,				// 스핀 끝이 났을 때. 결과 상태는 GameInfo에서 확인.
    }
}
