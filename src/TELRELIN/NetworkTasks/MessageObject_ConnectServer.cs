namespace TELRELIN.NetworkTasks
{
    /// <summary>
    /// Parameter of a connect message: the server's address and the connect timeout in seconds
    /// (an int timeout converts to this float).
    /// </summary>
    public class MessageObject_ConnectServer
    {
        public string ipaddress;
        public ushort port;
        public float timeout;

        public MessageObject_ConnectServer(string ipaddress, ushort port, float timeout)
        {
            this.ipaddress = ipaddress;
            this.port = port;
            this.timeout = timeout;
        }
    }
}
