namespace EVDALIX.Games.I0
{
    /// <summary>
    /// How the machine bets and pays, from the game artifact's GameType ("LINED_GAME" or
    /// "ALL_PAYS"); eNone until init has told.
    /// </summary>
    public enum E_GameType
    {
        eNone = 0,
        eLine,
        eAllPays,
    }
}
