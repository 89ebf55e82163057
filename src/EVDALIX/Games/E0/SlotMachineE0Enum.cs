/*
 * Enums for one slot machine: its reel symbols, game modes, single or auto spin, line-win
 * animation phases, button kinds, camera clips and win tiers.
 */
namespace EVDALIX.Games.E0
{
    public enum symbolList
    {
        /// <summary>
        /// None is -1, so the real symbols number upward from zero.
        /// </summary>
        None = -1,
        One_Bar = 0,
        Two_Bar,
        Three_Bar,
        One_Seven,
        Three_Seven,
        Bonus,
    }

    public enum gameType
    {
        Normal = 0,                     // 일반 게임. 매 턴 승률에 따라 보상
        Fire,
        Match,
        Respin,
        JackPot,
        ReadyRandomFire,
        StartRandomFire,
        RandomFire,
    }


    public enum autoSpinState
    {
        oneSpin = 0,
        autoSpin,
    }

    public enum reelAction
    {
        Triple7MadeLine = -1,
        NormalMadeLine = 0,
        /// <summary>
        /// The explicit 3 leaves values 1 and 2 unnamed, so BonusMadeLine and EndMadeLine take 4
        /// and 5.
        /// </summary>
        EachMadeLine = 3,               // 맞춘 라인들에 대해 순차적 애니
        BonusMadeLine,
        EndMadeLine,
    }

    // 버튼
    public enum buttonKind
    {
        Spin_Button = 0,                // 스핀
        Plus_Button,                    // 배팅 증감
        Minus_Button,
        MaxBat_Button,                  // 배팅 맥스
        Info_Button,
        Stop_Button,
    }

    // 절대여왕 카메라
    public enum cameraAnimationClipEnum
    {
        DragonAction1 = 0,
        ToWheel,
        ReturnCamera,
        ToMachine,
    }

    public enum ResultWinType
    {
        Normal = 0,		
        Big,
        Super,
        Mega,
        Max,
    }
}
