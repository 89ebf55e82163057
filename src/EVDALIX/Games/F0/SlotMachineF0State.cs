namespace EVDALIX.Games.F0
{
    /**
     * @brief 게임 상태
     */
    public enum SlotMachineF0State
    {
        SMF0S_Undefined,		// 로비에 들어오기 전 초기상태
        SMF0S_Wait,				// 대기(Shine 상태)
        SMF0S_Reset,
        SMF0S_Betting,			// 배팅(Bantting 상태)
        SMF0S_SpinWait,		    // 스핀 중
        SMF0S_Spin,			    // 스핀 끝이 났을 때. 결과 상태는 GameInfo에서 확인.
    }
}
