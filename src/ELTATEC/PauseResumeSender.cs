namespace ELTATEC
{
    /// <summary>
    /// Queues the pause and resume notices that tell the gateway to keep the session without pings.
    /// </summary>
    public static class PauseResumeSender
    {
        public static bool SendPause(double pingAliveSeconds, KLPClient client)
        {
            NtfPause ntfPause = new NtfPause();
            ntfPause.PauseTime = pingAliveSeconds;
            return client.Send(ntfPause);
        }

        public static bool SendResume(KLPClient client)
        {
            return client.Send(new NtfResume());
        }
    }
}
