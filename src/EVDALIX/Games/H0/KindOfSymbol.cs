namespace EVDALIX.Games.H0
{
    /// <summary>
    /// This numbering differs from F0's KindOfSymbol: Scatter is 7 here and 9 there, and Max is 8.
    /// </summary>
    public enum KindOfSymbol
    {
        None = 0,			// 본진(비어있는 1번)-서버 정보 없음
        Cherry,				// 체리(획득-5개->1코인)-서버 정보 없음
        Bar1,               // 바(획득-10개 -> 1코인)-서버 정보 없음
        Bar2,				// 바(획득-20개 -> 1코인)-서버 정보 없음
        Bar3,				// 바(획득-30개 -> 1코인)-서버 정보 없음
        Seven,				// 777(획득-40개 -> 1코인)-서버 정보 없음
        Wild,               // 본진으로 이동
        Scatter,            // 획득--1개 -> 1FreeSpin.-프리스핀
        Max,				// 맥스
    }
}
