namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// Game family switches. B9 games wrap their answers in a book-keeping envelope.
    /// </summary>
    public static class GeneralUtils
    {
        public static bool IsB9Game = false;
    }
}
