namespace ELTATEC
{
    /// <summary>
    /// Called on the pushing thread for every event pushed while a pause callback is installed.
    /// </summary>
    public delegate void KLPEventCallback(IKLPEvent klpEvent);
}
