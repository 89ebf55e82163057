/*
 * Single-bit betting flags that combine with OR; BET_RAISE_MASK gathers the raise-style bits plus
 * the unnamed bit 0x800.
 */
namespace EVDALIX.Games
{
	/**
	 * @brief 여러 게임에서 사용하는 배팅 info
	 */
	public enum _BettingMASK
	{
		BET_Die = 0x01,
		BET_Check = 0x02,
		BET_Call = 0x04,
		BET_BBing = 0x08,
		BET_DDaDang = 0x10,
		BET_Quarter = 0x20,
		BET_Half = 0x40,
		BET_Full = 0x80,
		BET_BigRaise = 0x100,
		BET_SmallRaise = 0x200,
		BET_Allin = 0x400,		

		BET_RAISE_MASK = BET_SmallRaise | BET_BigRaise | BET_Quarter | BET_Half | BET_Full | BET_BBing | BET_DDaDang | BET_Allin | 0x800,
		
		/// <summary>
		/// These reuse bit values 1 and 2, the same values as BET_Die and BET_Check, and
		/// CALL_SIDEMONEY equals 3.
		/// </summary>
		RAISE_TOONG = (1 << 0),
		RAISE_ALLIN = (1 << 1),
		CALL_SIDEMONEY = (1 << 0) | (1 << 1),
        
	}
}
