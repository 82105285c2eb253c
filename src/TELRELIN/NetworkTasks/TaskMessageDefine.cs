namespace TELRELIN.NetworkTasks
{
    /// <summary>
    /// Names for the NetworkTask message ids that TitleTask posts as numbers: ConnectServer is
    /// NetworkTask.MessageHandle_Reconnect (a new endpoint, then connect) and Send is
    /// NetworkTask.MessageHandle_SendPacketAccount (send at once, no status check).
    /// </summary>
    public enum TaskMessageDefine
    {
        ConnectServer = 20001,
        Send = 20005,
    }
}
