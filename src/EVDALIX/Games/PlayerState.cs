/*
 * Player states: PS_INVALID is -1, and PS_WAIT and PS_GIVEUP take 0 and 1. PS_CK_GAMEPLAYER at
 * 0x100 begins the in-game states, which count up from 0x101.
 */
namespace EVDALIX.Games
{
	/**
	 * @brief 여러 게임에서 사용하는 플레이어 상태(탑블레이드-원카드-섯다-PNG-홀덤-SNG-바카라-세븐포커-머니브레이크)
	 */
	public enum PlayerState
	{
		PS_INVALID = -1,
		PS_WAIT,
		PS_GIVEUP,

		PS_CK_GAMEPLAYER = 0x00000100,
		PS_PLAYING,
		PS_RESULT,
		PS_DEALCARD_HIDDEN_FIRST,
		PS_DEALCARD_OPEN_FIRST,
		PS_SELECTING_OPEN,
		PS_SELECTING_HLS,		// High Low Swing
		PS_BETTING,
		PS_SELECTING_RANK,
		PS_SELECT_CHANGECARDS,
		PS_SHOW_CHANGECARDS,
		PS_SELECT_SUNPAE,
		PS_ASK_CHONGTONG,
		PS_SELECT_THROWPAE,
		PS_ASK_SHAKE,
		PS_ASK_CHOICE_OF_2,
		PS_ASK_MOVABLE10,
		PS_ASK_GO,
	};
}
