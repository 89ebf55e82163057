namespace ELTATEC
{
    /// <summary>
    /// Unity add-ons of the library (the loggers of OptUnity).
    /// </summary>
    public interface IOptUnity
    {
        bool InitLibrary();
    }
}
