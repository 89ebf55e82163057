namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// Values shared by the web clients: the game id sent when a client has none of its own, and
    /// whether the slot scene is ready (a ready scene keeps connection retries quiet).
    /// </summary>
    public static class Globals
    {
        public static string GameId = string.Empty;

        public static bool bSlotSceneReady = false;
    }
}
