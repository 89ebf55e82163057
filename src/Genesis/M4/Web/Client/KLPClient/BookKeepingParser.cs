namespace Genesis.M4.Web.Client.KLPClient
{
    /// <summary>
    /// The book-keeping envelope of a B9 game answer; json holds the game answer itself.
    /// </summary>
    public class BookKeepingParser
    {
        public string json;
    }
}
