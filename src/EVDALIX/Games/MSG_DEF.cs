/*
 * Reservation and exit reasons for a game room. Values count up from RESERVE_NONE at 0, and
 * RESERVE_MAX sits between the two groups at 9, so EXIT_NORMAL takes 10.
 */
namespace EVDALIX.Games
{
	/**
	 * @brief 여러 게임에서 사용하는 메시지(탑블레이드-원카드-섯다-PNG-홀덤-SNG-바카라-세븐포커-머니브레이크)
	 */
	public enum MSG_DEF
	{
		RESERVE_NONE,
		RESERVE_EXIT,
		RESERVE_OBSERVE,
		RESERVE_CHANGEROOM,
		RESERVE_CREATE_ROOM,
		RESERVE_JOIN_OTHERROOM,
		RESERVE_JOIN_FRIENDROOM,
		RESERVE_JOIN_INVITEDROOM,  // 초대 방 입장 
		RESERVE_TOURNAMENT_LOBBY,  // 토너먼트 로비로
		RESERVE_MAX,
 
		EXIT_NORMAL,
		EXIT_NOMONEY,
        EXIT_NOTABLEMONEY,
		EXIT_MINLIMITMONEY,
		EXIT_MAXLIMITMONEY,
		EXIT_DISCONNECT_AUTOPLAY,
        EXIT_KICK_PLAYER,
		EXIT_FORCEEXIT,
		EXIT_MAINTENANCE,
		EXIT_MAINTENANCE_GAME,
	}
}
