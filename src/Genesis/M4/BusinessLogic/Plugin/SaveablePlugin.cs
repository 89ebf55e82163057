namespace Genesis.M4.BusinessLogic.Plugin
{
    /// <summary>
    /// String-only counterpart of M4Plugin, with the interface, the class and the data all held as
    /// text.
    /// </summary>
    public class SaveablePlugin
    {
        public string GameInterface;
        public string UnderlyingClass;
        public string JsonData;

        public SaveablePlugin()
        {
        }
    }
}
