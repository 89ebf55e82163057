namespace EVDALIX.Games.I0.I018
{
    public enum CTCDemoType
    {
        /// <summary>
        /// Implicit values run from none at 0 to N at 13. WheelGame is 2, unlike BonusType.
        /// </summary>
        none,
        FreeGame,
        WheelGame,
        PickGame,
        Pic1,
        Pic2,
        Pic3,
        Pic4,
        A,    // Table Games
        K,    // Table Games
        Q,    // Table Games
        J,    // Table Games
        T,    // Table Games
        N,    // Table Games
    }
}
