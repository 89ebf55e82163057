/**
 *  @brief 게임 룰...종류 마다 다른 값들
 */
namespace EVDALIX.Games
{
    /// <summary>
    /// These are rule key strings, and each value is its name without the const prefix. The string
    /// is the key, so renaming a constant is harmless but editing its value is not.
    /// </summary>
    public static class GameRuleValue
    {
        public const string constUNITMONEY = "UNITMONEY";        //단위 금액
        public const string constJOINOPTION = "JOINOPTION";      //가입 조건
        public const string constROOMMEMO = "ROOMMEMO";          //소개
        public const string constGETMONEYLIMIT = "GETMONEYLIMIT";//식권 추가 제한
        public const string constMINTABLEMONEY = "MINTABLEMONEY";//필요머니 최소
        public const string constMAXTABLEMONEY = "MAXTABLEMONEY";//필요머니 최대
        public const string constMINBETMONEY = "MINBETMONEY";    //베팅금액 최소
        public const string constMAXBETMONEY = "MAXBETMONEY";    //베팅금액 최대
    }
}
