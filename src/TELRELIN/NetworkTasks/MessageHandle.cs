namespace TELRELIN.NetworkTasks
{
    /// <summary>
    /// Message ids NetworkTask.HandleMessage handles besides its MessageHandle_* constants.
    /// </summary>
    public enum MessageHandle
    {
        MH_SEND_PACKET = TELRELIN.Tasks.Base.Message.GlobalMessage_SendPacket,
    }
}
