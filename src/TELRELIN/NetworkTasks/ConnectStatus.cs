namespace TELRELIN.NetworkTasks
{
    /// <summary>
    /// State of NetworkTask's connection: IDLE until the first connect, then Connecting and one of
    /// the three final states.
    /// </summary>
    public enum ConnectStatus
    {
        IDLE,
        Connecting,
        Connected,
        FailedConnect,
        DisConnected,
    }
}
