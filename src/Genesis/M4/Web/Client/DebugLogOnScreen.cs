using UnityEngine;

namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// Shows debug messages to the tester; here they go to the log.
    /// </summary>
    public class DebugLogOnScreen
    {
        private static DebugLogOnScreen ms_oInstance = null;

        public static DebugLogOnScreen Instance
        {
            get
            {
                if (null == ms_oInstance)
                {
                    ms_oInstance = new DebugLogOnScreen();
                }
                return ms_oInstance;
            }
        }

        public void ShowDebugLogMessage(string sMessage)
        {
            Debug.LogError(sMessage);
        }
    }
}
