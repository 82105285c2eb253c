namespace TELRELIN.NetworkTasks
{
    /// <summary>
    /// Names that the character screen posts for two NetworkTask message ids: ConnectServer is
    /// NetworkTask.MessageHandle_Reconnect (a new endpoint, then connect) and Send is
    /// NetworkTask.MessageHandle_SendPacketAccount (send at once, no status check).
    /// </summary>
    public enum TaskMessageDefine
    {
        ConnectServer = NetworkTask.MessageHandle_Reconnect,
        Send = NetworkTask.MessageHandle_SendPacketAccount,
    }
}
