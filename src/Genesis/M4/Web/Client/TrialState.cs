namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// Whether the player is on a trial; a trial lasts until it is ended.
    /// </summary>
    public static class TrialState
    {
        private static bool ms_bTrial = true;

        public static bool IsTrial()
        {
            return ms_bTrial;
        }
    }
}
