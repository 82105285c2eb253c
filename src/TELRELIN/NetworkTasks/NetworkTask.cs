using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TELRELIN.Tasks.Base;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;

namespace TELRELIN.NetworkTasks
{
    /// <summary>
    /// A Task of type NetworkTask. The task system calls LateUpdate every frame and calls
    /// HandleMessage for each message posted to TaskType.NetworkTask, which is how the rest of the
    /// program drives the connection.
    /// </summary>
    public class NetworkTask : TELRELIN.Tasks.Base.Task
    {
        /// <summary>
        /// Message IDs that HandleMessage understands, alongside MessageHandle.MH_SEND_PACKET.
        /// Reconnect expects a MessageObject_ConnectServer as msg.Param, and SendPacketBackground
        /// and SendPacketAccount expect a ProtocolBase. ResetConnect, Disconnect and
        /// ReconnectTimeout ignore the parameter.
        /// </summary>
        public const int MessageHandle_Reconnect = 20001;
        public const int MessageHandle_ResetConnect = 20002;
        public const int MessageHandle_Disconnect = 20003;
        public const int MessageHandle_ReconnectTimeout = 20004;
        public const int MessageHandle_SendPacketAccount = 20005;
        public const int MessageHandle_SendPacketBackground = 20006;
        
        /// <summary>
        /// The current endpoint. It stays null until the first MessageHandle_Reconnect. Reconnect
        /// and reset never reuse an endpoint: they close it and build a new one with fresh event
        /// subscriptions, so handlers added to an old endpoint do not carry over.
        /// </summary>
        private TcpEndPoint net	= null;

        public NetworkTask(int priority)
            : base(TELRELIN.Tasks.Base.TaskType.NetworkTask, priority)
        {
            // No per-frame work happens until a connection is started. LateUpdate skips the pump
            // while OnCycle is null, and only MessageHandle_Reconnect installs NormalUpdate.
            OnCycle = null;

            this.ConnectStatus = TELRELIN.NetworkTasks.ConnectStatus.IDLE;    
        }

        /// <summary>
        /// Target of the map server connection: ipaddress, port, and a timeout in seconds. It is
        /// never assigned in this class. GlobalMessage_SendPacket compares the live endpoint
        /// against it to decide whether a packet can go out now, and it is the parameter of every
        /// reconnect this class posts.
        /// </summary>
        public static MessageObject_ConnectServer m_MapConnectionMsg = null;
        /// <summary>
        /// Written by the constructor, the endpoint event handlers and the reconnect paths.
        /// GlobalMessage_SendPacket sends directly only while this is Connected.
        /// </summary>
        public ConnectStatus ConnectStatus { get; private set; }
        /// <summary>
        /// Packets waiting for a usable connection, in the order they were posted. They are sent in
        /// that order, and the list is cleared, when M2C_MAP_LOGIN succeeds or when M2C_RECONNECT
        /// succeeds while Connecting. Repatch and MessageHandle_ReconnectTimeout drop them unsent.
        /// </summary>
        private List<ProtocolBase> m_Protocols = new List<ProtocolBase>();
        private delegate void delegateOnCycle();
        /// <summary>
        /// Per-frame callback run from LateUpdate; null means there is nothing to pump.
        /// </summary>
        private delegateOnCycle OnCycle;

        #region Base method
        /// <summary>
        /// Called once per frame by the task system. After a connection has been started, this runs
        /// NormalUpdate and so calls net.Think.
        /// </summary>
        public override void LateUpdate()
        {
            if (OnCycle != null)
            {
                OnCycle();
            }
        }

        /// <summary>
        /// Connected handler for a plain connect. It only records the outcome, and any result other
        /// than ConnectedResult.OK counts as FailedConnect. No packets are flushed here; queued
        /// packets wait for a successful M2C_MAP_LOGIN.
        /// </summary>
        public void OnConnect(object sender, ConnectedEventArgs e)
        {
            TELRELIN.Debug.Loggers.UnityLogger.Instance.Notice("OnConnect:" + e.result);
            switch (e.result)
            {
                case ConnectedResult.OK:
                    this.ConnectStatus = TELRELIN.NetworkTasks.ConnectStatus.Connected;
                    break;
                default:
                    this.ConnectStatus = TELRELIN.NetworkTasks.ConnectStatus.FailedConnect;
                    break;
            }
        }

        /// <summary>
        /// Connected handler used to resume a session instead of starting a fresh login. On success
        /// it leaves ConnectStatus untouched. _M2C_Reconnect moves Connecting to Connected and
        /// flushes m_Protocols only after the server answers the C2M_Reconnect sent here with
        /// M2C_RECONNECT.
        /// </summary>
        public void OnReconnect(object sender, ConnectedEventArgs e)
        {
            switch (e.result)
            {
                case ConnectedResult.OK:
                    {
                        C2M_Reconnect recv_cls = new C2M_Reconnect();

                        // The session is identified by the login ID and account already held in
                        // GData from the earlier login.
                        recv_cls.login_id = global::GData.PlayerParams.m_lLoginID;
                        recv_cls.sAccount = global::GData.g_pAccount;

                        // The tutorial window and editor builds report TYPE_PC whatever the
                        // device. These are the same two cases in which _M2C_Reload skips its CRC
                        // checks.
                        if (TutorialWnd.g_Instance != null || global::GData.g_PatchType == global::GData.PatchType.EDITOR)
                        {                           
                            recv_cls.patch_type = (int)C2M_Reconnect.PatchType.TYPE_PC;
                        }
                        else
                        {                            
                            // The device class comes from g_PatchType. The five Android patch
                            // types give TYPE_ANDROID, the five iPhone types give TYPE_IPHONE, and
                            // any other value falls back to TYPE_PC. For example, TW_IPHONE
                            // outside the tutorial sends TYPE_IPHONE.
                            if (global::GData.g_PatchType == global::GData.PatchType.FY_ANDROID ||
                                global::GData.g_PatchType == global::GData.PatchType.TW_TEST_ANDROID ||
                                global::GData.g_PatchType == global::GData.PatchType.TW_ANDROID ||
                                global::GData.g_PatchType == global::GData.PatchType.JP_TEST_ANDROID ||
                                global::GData.g_PatchType == global::GData.PatchType.JP_ANDROID)

                            {
                               
                                recv_cls.patch_type = (int)C2M_Reconnect.PatchType.TYPE_ANDROID;
                            }
                            else if (global::GData.g_PatchType == global::GData.PatchType.FY_IPHONE ||
                                     global::GData.g_PatchType == global::GData.PatchType.TW_TEST_IPHONE ||
                                     global::GData.g_PatchType == global::GData.PatchType.TW_IPHONE ||
                                     global::GData.g_PatchType == global::GData.PatchType.JP_TEST_IPHONE ||
                                     global::GData.g_PatchType == global::GData.PatchType.JP_IPHONE)
                            {
                                
                                recv_cls.patch_type = (int)C2M_Reconnect.PatchType.TYPE_IPHONE;
                            }
                            else 
                            {
                                recv_cls.patch_type = (int)C2M_Reconnect.PatchType.TYPE_PC;
                            }
                        
                        }
                        // Pack is called after every field is set and before the packet is handed
                        // to the endpoint.
                        recv_cls.Pack();

                        // The packet is sent directly on the endpoint. Routing it through
                        // MH_SEND_PACKET while ConnectStatus is not Connected would queue it and
                        // post yet another reconnect.
                        net.SendProtocol(recv_cls);
                    }
                    break;
                // A failed reconnect is not retried. The status becomes FailedConnect and the
                // login flow restarts from the title task.
                default:
                    this.ConnectStatus = TELRELIN.NetworkTasks.ConnectStatus.FailedConnect;
                    global::GData.gameMainObject.StartCoroutine(TitleTask.C2A_Login()); // 접속 실패시 로긴화면으로 돌아감
                    break;
            }
        }

        /// <summary>
        /// Coroutine that discards the current session, runs the patcher again and then logs in
        /// anew. Queued packets are dropped first, so none are flushed into the new login. The
        /// steps depend on their order: the main task is released and the old patcher destroyed
        /// before a new one is loaded, and login starts only once the new patcher reports success.
        /// </summary>
        IEnumerator Repatch()
        {
            m_Protocols.Clear();

            global::Switching.CreateSwitching();
            if (global::NowLoading.g_Instance != null)
            {
                UnityEngine.Object.Destroy(global::NowLoading.g_Instance.gameObject);
            }

            global::GData.ReleaseTask(TaskType.MainTask);

            if (global::GData.m_PatcherMainObject != null)
            {
                UnityEngine.Object.Destroy(global::GData.m_PatcherMainObject.gameObject);
            }


            // A fresh patcher is instantiated from the PatchMainObject prefab under
            // THSGUIEx/TitleWnd instead of reusing the destroyed one, so its m_UpdateSucess starts
            // from the prefab's own state.
            GameObject pObject = UnityEngine.Object.Instantiate(global::GData.dataLoadManager.LoadObject("THSGUIEx/TitleWnd/PatchMainObject")) as GameObject;
            global::GData.m_PatcherMainObject = pObject.GetComponent<PatcherMainObject>();
            global::GData.m_PatcherMainObject.gameObject.SetActive(true);

            // Polled once per frame. If the patcher never sets m_UpdateSucess, the coroutine waits
            // here indefinitely and login never starts.
            while (global::GData.m_PatcherMainObject.m_UpdateSucess == false)
            {
                yield return null;
            }

            // Login runs as its own coroutine on gameMainObject. Meanwhile this coroutine keeps
            // waiting until the main screen exists before hiding the patcher.
            global::GData.gameMainObject.StartCoroutine(TitleTask.C2A_Login());

            // The appearance of MainScreenControll.g_Instance is taken as the end of login; until
            // then the patcher object stays active.
            while (global::MainScreenControll.g_Instance == null)
            {
                yield return null;
            }

            // The patcher is deactivated, not destroyed, so GData.m_PatcherMainObject still refers
            // to it for the m_uTotalCRC comparisons in _M2C_Reconnect and _M2C_Reload.
            global::GData.m_PatcherMainObject.gameObject.SetActive(false);
        }

        /// <summary>
        /// Handles the server's answer to C2M_Reconnect. The checks run in priority order: a patch
        /// mismatch outranks everything, then a refused reconnect, and only after both is the
        /// session resumed.
        /// </summary>
        void _M2C_Reconnect(M2C_Reconnect recvparam, MainTask main)
        {
            if (global::GData.m_PatcherMainObject != null)
            {
                // The comparison is skipped when crc is 0 or when no patcher object exists.
                // Otherwise any difference from m_uTotalCRC starts Repatch, and the rest of the
                // reply, including success and server_time, is ignored.
                if (recvparam.crc != 0 &&
                    global::GData.m_PatcherMainObject.m_uTotalCRC != recvparam.crc)
                {
                    global::GData.gameMainObject.StartCoroutine(Repatch());
                    return;
                }
            }

            // A refused reconnect sends the player back through login; ConnectStatus and
            // m_Protocols are left as they are.
            if (recvparam.success == false)
            {
                global::GData.gameMainObject.StartCoroutine(TitleTask.C2A_Login());
                return;
            }

            // The session resumes only from Connecting. A duplicate or late M2C_RECONNECT that
            // arrives after the link is already Connected changes nothing beyond the two checks
            // above.
            if (this.ConnectStatus == ConnectStatus.Connecting)
            {
                this.ConnectStatus = ConnectStatus.Connected;
                // Queued packets go out in posting order directly on the endpoint. This bypasses
                // GlobalMessage_SendPacket, so they are not queued a second time.
                foreach (ProtocolBase protocol in m_Protocols)
                {
                    net.SendProtocol(protocol);
                }
                // Only when something was queued, the loading screen's limit is raised to 10
                // seconds to wait for the replies to those packets.
                if (NowLoading.g_Instance != null && m_Protocols.Count > 0)
                {
                    NowLoading.g_Instance.SetMaxTime(10.0f);
                }
                m_Protocols.Clear();

                // The server clock is taken from the reply before the main task reloads its state
                // from the same reply.
                global::GData.ServerTime = recvparam.server_time;

                // This is a fresh lookup instead of the main argument; both come from
                // GData.GetTask(MainTask). A null main task simply skips the reload.
                MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
                if (mainTask != null)
                {
                    mainTask.M2C_ReloadBase(recvparam);
                }
            }



        }

        /// <summary>
        /// Handles a server request to reload. Outside the tutorial and editor, the local patcher
        /// CRC is compared with the CRC for this device's platform, and a mismatch starts Repatch.
        /// The Android and iPhone type lists do not overlap, so at most one Repatch starts per
        /// reply, and any other patch type never repatches here.
        /// </summary>
        void _M2C_Reload(M2C_Reload protocol, MainTask main)
        {         
            if (TutorialWnd.g_Instance == null && global::GData.g_PatchType != global::GData.PatchType.EDITOR)
            {
                if (global::GData.m_PatcherMainObject.m_uTotalCRC != protocol.android_crc)
                {
                    if (global::GData.g_PatchType == global::GData.PatchType.FY_ANDROID ||
                        global::GData.g_PatchType == global::GData.PatchType.TW_TEST_ANDROID ||
                        global::GData.g_PatchType == global::GData.PatchType.TW_ANDROID ||
                        global::GData.g_PatchType == global::GData.PatchType.JP_TEST_ANDROID ||
                        global::GData.g_PatchType == global::GData.PatchType.JP_ANDROID)

                    {
                        global::GData.gameMainObject.StartCoroutine(Repatch());
                    }
                }

                if (global::GData.m_PatcherMainObject.m_uTotalCRC != protocol.iphone_crc)
                {
                    if (global::GData.g_PatchType == global::GData.PatchType.FY_IPHONE ||
						global::GData.g_PatchType == global::GData.PatchType.TW_TEST_IPHONE ||
                        global::GData.g_PatchType == global::GData.PatchType.TW_IPHONE ||
						global::GData.g_PatchType == global::GData.PatchType.JP_TEST_IPHONE ||
                        global::GData.g_PatchType == global::GData.PatchType.JP_IPHONE)

                    {
                        global::GData.gameMainObject.StartCoroutine(Repatch());                       
                    }
                }
            }

            if (main != null)
            {
                // The reload is forwarded to the main task whether or not Repatch was started
                // above.
                main.M2C_ReloadBase(protocol);
            }
        }

        /// <summary>
        /// Only records the drop; it neither reconnects nor clears m_Protocols. If
        /// m_MapConnectionMsg is set, the next MH_SEND_PACKET sees a status other than Connected
        /// and starts the reconnect.
        /// </summary>
        public void OnDisconnect(object sender, DisconnectedEventArgs e)
        {
            TELRELIN.Debug.Loggers.UnityLogger.Instance.Notice("disconnected from server");
            this.ConnectStatus = TELRELIN.NetworkTasks.ConnectStatus.DisConnected;
        }

        public void OnRecvBinary(object sender, BinaryReceivedEventArgs e)
        {
            RecvBinary(e.binary);
        }

        /// <summary>
        /// Wraps a received buffer without copying it. ID comes from UnpackProtocolID and Data
        /// keeps the same array, so each Load(protocolBase.Data) decoder below reads the bytes the
        /// endpoint delivered. Because the method is public, a buffer can also be fed in without an
        /// endpoint event.
        /// </summary>
        public void RecvBinary(byte[] binary)
        {
            ProtocolBase protocol = new ProtocolBase();
            protocol.ID = ProtocolBase.UnpackProtocolID(binary);
            protocol.Data = binary;
            DeliveryPacket(ref protocol);
        }

        /// <summary>
        /// Endpoint exceptions are only logged; ConnectStatus and the queue stay unchanged.
        /// </summary>
        public void OnException(object sender, ExceptionEventArgs e)
        {
            TELRELIN.Debug.Loggers.UnityLogger.Instance.Notice("network task: error");
        }
        #endregion

        #region Private method
        /// <summary>
        /// Pumps the endpoint once per frame; MessageHandle_Reconnect installs this as OnCycle.
        /// </summary>
        private void NormalUpdate()
        {
            net.Think();
        }

        /// <summary>
        /// Decides whether a packet can be sent now. The conditions are checked in order, and the
        /// first one that holds marks a reconnect: no endpoint, an endpoint at a different ip or
        /// port than m_MapConnectionMsg, a status other than Connected, or a send that returns
        /// FAILED or NOT_CONNECT. For example, if the endpoint is on port 7000 but
        /// m_MapConnectionMsg names port 7001, the packet is queued and a reconnect to 7001 is
        /// posted without any send attempt.
        /// </summary>
        private void GlobalMessage_SendPacket(ProtocolBase protocol)
        {
            bool reconnect = false;
            NetworkError errorCode = NetworkError.NONE;

            if (m_MapConnectionMsg == null) // 맵연결이 되여있지 않을때 NetworkTask.MessageHandle_Reconnect 와 NetworkTask.MessageHandle_SendPacketBackground 을 이용해야된다.
            {
                // With no map target, the packet is neither sent nor queued here and no reconnect
                // is posted; only the loading screen below is created.
                reconnect = false;
            }
            else if (net == null)
            {
                reconnect = true;
            }
            else if (net.m_RemoteConnectingIP != m_MapConnectionMsg.ipaddress || net.m_RemoteConnectingPort != m_MapConnectionMsg.port)
            {
                // Compares the endpoint's m_RemoteConnectingIP and port with the map target, so a
                // change of target forces a new connection even while the old one is up.
                reconnect = true;
            }
            else if (this.ConnectStatus != ConnectStatus.Connected)
            {
                reconnect = true;
            }
            else if ((errorCode = net.SendProtocol(protocol)) == NetworkError.FAILED)
            {
                reconnect = true;
            }
            else if (errorCode == NetworkError.NOT_CONNECT)
            {
                // errorCode holds the result of the send tried in the previous condition, which
                // runs only after every earlier check has passed. Any result other than FAILED or
                // NOT_CONNECT leaves reconnect false, and the packet counts as sent.
                reconnect = true;
            }

            if (reconnect)
            {
                // The packet joins m_Protocols and goes out later in the M2C_MAP_LOGIN or
                // M2C_RECONNECT flush.
                m_Protocols.Add(protocol);
            }

            if (reconnect && m_MapConnectionMsg != null)
            {
                // Posting MessageHandle_Reconnect rebuilds the endpoint and starts connecting. The
                // handler swap that follows makes a successful connect run OnReconnect, which
                // sends C2M_Reconnect, instead of OnConnect, which only records the status.
                GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Reconnect, m_MapConnectionMsg);          
                net.Connected -= this.OnConnect;
                net.Connected += this.OnReconnect;
            }

            // Every call ends by showing a 10-second loading screen, even when the packet went
            // straight out. DeliveryPacket removes the screen when a reply with an ordinary
            // protocol ID arrives.
            NowLoading.CreateNowLoading(10f);
        }

        /// <summary>
        /// Dispatches task messages by msg.ID. Unknown IDs are ignored, and every branch returns
        /// null.
        /// </summary>
        public override object HandleMessage(TELRELIN.Tasks.Base.Message msg)
        {
            switch (msg.ID)
            {
                case (int)MessageHandle.MH_SEND_PACKET:
                    GlobalMessage_SendPacket((ProtocolBase)msg.Param);
                    break;
                // Sends one packet over a freshly started connection without using the queue. A
                // reconnect to m_MapConnectionMsg is posted, then two Connected handlers are
                // added: OnReconnect, which sends C2M_Reconnect, and a lambda that sends msg.Param
                // asynchronously. The lambda reads the net field when the event fires, not when it
                // is subscribed.
                case MessageHandle_SendPacketBackground:
                    GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Reconnect, m_MapConnectionMsg);
                    net.Connected += this.OnReconnect;
                    net.Connected += (sender, e) => net.SendProtocolAsync((ProtocolBase)msg.Param);
                    break;
                // Sends at once with no status, address or queue checks, so the endpoint must
                // already be connected to the intended server.
                case MessageHandle_SendPacketAccount:
                    {
                        net.SendProtocol((ProtocolBase)msg.Param);
                    }
                    break;
                // Starts a new connection to the MessageObject_ConnectServer in msg.Param. An
                // existing endpoint is closed and given one more Think before it is replaced.
                case MessageHandle_Reconnect:
                    if (net != null)
                    {
                        net.CloseConnect();
                        net.Think();
                    }
                    // Each new endpoint gets the same four handlers here and in
                    // MessageHandle_ResetConnect. Connected goes to OnConnect, not OnReconnect, so
                    // callers that need the reconnect handshake swap the handler afterwards.
                    net = new global::TELRELIN.Network.TcpEndPoint();
                    net.Connected += this.OnConnect;
                    net.BinaryReceived += this.OnRecvBinary;
                    net.Excepted += this.OnException;
                    net.Disconnected += this.OnDisconnect;
                    MessageObject_ConnectServer message = (MessageObject_ConnectServer)msg.Param;
                    // ConnectStatus stays Connecting until OnConnect or _M2C_Reconnect changes it,
                    // so sends posted in the meantime are queued. The timeout is in seconds and is
                    // converted to milliseconds; 5.0 gives 5000.
                    this.ConnectStatus = TELRELIN.NetworkTasks.ConnectStatus.Connecting;
                    net.StartConnect(message.ipaddress, message.port, (int)(message.timeout * 1000.0f));
                    // From here on, LateUpdate pumps this endpoint every frame.
                    OnCycle = NormalUpdate;
                    if (NowLoading.g_Instance != null)
                    {
                        // The loading screen gets the connect timeout plus half a second, for
                        // example 5.5 seconds for a 5-second timeout, so it outlasts the connect
                        // attempt.
                        NowLoading.g_Instance.SetMaxTime(message.timeout + 0.5f);
                    }

                    break;
                // Replaces the endpoint with a new, subscribed one but starts no connection and
                // leaves ConnectStatus and OnCycle unchanged. The next MessageHandle_Reconnect
                // closes this endpoint too and builds another.
                case MessageHandle_ResetConnect:
                    net.CloseConnect();
                    net.Think();
                    net = new global::TELRELIN.Network.TcpEndPoint();
                    net.Connected += this.OnConnect;
                    net.BinaryReceived += this.OnRecvBinary;
                    net.Excepted += this.OnException;
                    net.Disconnected += this.OnDisconnect;
                    break;
                // Closes the endpoint but keeps the object, so net is not null afterwards and a
                // later reconnect closes it again before replacing it. The status changes only
                // through OnDisconnect.
                case MessageHandle_Disconnect:
                    if (net != null)
                    {
                        net.CloseConnect();
                        net.Think();
                    }
                    break;
                // Drops every queued packet without sending it; the parameter is not used.
                case MessageHandle_ReconnectTimeout:
                    if (msg != null)
                    {
                        m_Protocols.Clear();
                    }
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Convenience overload with no callback target.
        /// </summary>
        public static object PostPacket(ProtocolBase protocolBase)
        {
            return PostPacket(protocolBase, null);
        }

        /// <summary>
        /// Posts the packet to this task as MH_SEND_PACKET and returns whatever PostMessage
        /// returns. When a target is given and a loading screen exists, the target is stored on the
        /// screen, so a later M2C_NOTE or M2C_IAB_NOTE reply calls OnTimeout on that component.
        /// </summary>
        public static object PostPacket(ProtocolBase protocolBase, MonoBehaviour target)
        {
            object ret = GData.PostMessage(TaskType.NetworkTask, (int)MessageHandle.MH_SEND_PACKET, protocolBase);
            if (target != null)
            {
                if (NowLoading.g_Instance != null)
                {
                    NowLoading.g_Instance.m_Target = target;
                }
            }
            return ret; 
        }

        /// <summary>
        /// Routes one received protocol. The loading screen is handled first, then the ID is
        /// switched on. Most cases decode Data with the matching message class and pass it to the
        /// MainTask method for the same subject, doing nothing when no MainTask exists.
        /// </summary>
        private void DeliveryPacket(ref ProtocolBase protocolBase)
        {
            // For these five login, reconnect and reload IDs the loading screen is left as it is.
            // Every other ID, including M2C_HEARTBEAT and unknown ones, closes it.
            if (protocolBase.ID != ProtocolID.M2C_SELF_DATA &&
                protocolBase.ID != ProtocolID.M2C_MAP_LOGIN &&
                protocolBase.ID != ProtocolID.M2C_RECONNECT &&
                protocolBase.ID != ProtocolID.M2C_RELOAD &&
                protocolBase.ID != ProtocolID.M2C_ENTER_WORLD)
            {
                // Note replies first notify the component stored by PostPacket through Unity's
                // SendMessage with the name OnTimeout, and only then is the screen destroyed.
                if (protocolBase.ID == ProtocolID.M2C_NOTE ||
                    protocolBase.ID == ProtocolID.M2C_IAB_NOTE)
                {
                    if (NowLoading.g_Instance != null && NowLoading.g_Instance.m_Target != null)
                    {
                        NowLoading.g_Instance.m_Target.SendMessage("OnTimeout");
                    }
                }

                NowLoading.DestroyNowLoading();
            }

            // Looked up once per packet and may be null. Most cases below then drop the packet,
            // while the title, map login, reconnect and reload paths run without it.
            global::Oblefen.Tasks.MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);

            switch (protocolBase.ID)
            {
                // Entering the world is handled by the title task. The server time is taken from
                // the reply first, then the A2C_EntryWorld coroutine runs on gameMainObject.
                case ProtocolID.M2C_ENTER_WORLD:
                    {
                        A2C_EntryWorld client_enterworld = A2C_EntryWorld.Load(protocolBase.Data);
                        global::GData.ServerTime = client_enterworld.server_time;
                        global::GData.gameMainObject.StartCoroutine(TitleTask.A2C_EntryWorld(client_enterworld));
                    }
                    break;
                // A successful map login is when the packets queued during connecting are sent, in
                // order, directly on the endpoint. The title task gets the reply whether or not
                // the login succeeded, and a failed login leaves the queue in place.
                case ProtocolID.M2C_MAP_LOGIN:
                    {
                        TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MapLogin map_login = TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MapLogin.Load(protocolBase.Data);
                        if (map_login.is_succeeded) // 맵로긴 성공하면m_Protocols을 실행한다
                        {
                            foreach (ProtocolBase protocol in m_Protocols)
                            {
                                net.SendProtocol(protocol);
                            }
                            if (NowLoading.g_Instance != null && m_Protocols.Count > 0)
                            {
                                NowLoading.g_Instance.SetMaxTime(10.0f);
                            }
                            m_Protocols.Clear();
                        }
                        TitleTask.M2C_ResponseMapLogin(map_login);
                    }
                    break;               
                // Decoded here and handled by _M2C_Reconnect, which receives the mainTask looked
                // up above.
                case ProtocolID.M2C_RECONNECT:
                    _M2C_Reconnect(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Reconnect.Load(protocolBase.Data), mainTask);
                    break;
                // Title-screen replies are not decoded here; the raw ProtocolBase is posted to the
                // title task as TitleTask.Message_Protocol.
                case ProtocolID.A2C_LOGIN:
                case ProtocolID.A2C_SERVER_LIST:
                case ProtocolID.A2C_CREATE_ACCOUNT:
                case ProtocolID.M2C_CREATE_PLAYER:
                case ProtocolID.M2C_CHECK_NAME:
                case ProtocolID.M2C_CHOOSE_HERO:
                    GData.PostMessage(TaskType.TitleTask, TitleTask.Message_Protocol, protocolBase);
                    break;
                // From here the pattern repeats: if a MainTask exists, the payload is decoded with
                // the message class's static Load and passed to the handler; without one, the
                // packet is dropped without a log.
                case ProtocolID.M2C_GET_FRIEND:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_GetFriend(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetFriend.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_FRIEND_ID_SEARCH:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_FriendIDSearch(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FriendIDSearch.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_SELF_DATA:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_SelfData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelfData.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_GOVERNMENT:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_Government(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Government.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_ADD_FRIEND:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_AddFriendApply(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AddFriendApply.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_CHECK_ADD:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_CheckAdd(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CheckAdd.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_UPDATE_LOGIN_Point:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_UpdatePoint(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UpdatePoint.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_DELFRIEND:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_DelFriend(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DelFriend.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_HERO:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_Heros(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Heros.Load(protocolBase.Data));
                        }
                    }
                    break;
                case ProtocolID.M2C_ITEM:
                    {
                        if (null != mainTask)
                        {
                            mainTask.M2C_Items(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Items.Load(protocolBase.Data));
                        }
                    }
                    break;

                case ProtocolID.M2C_DRAW_CARD:
                    if (mainTask != null)
                    {
                        mainTask.M2C_DrawCard(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.Load(protocolBase.Data));
                    }

                    break;
                case ProtocolID.M2C_CREATE_BATTLE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_CreateBattle(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateBattle.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_BATTLE_FINISH:
                    if (null != mainTask)
                    {
                        mainTask.M2C_BattleFinish(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BattleFinish.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_ENERGY_RESUME:
                    if (null != mainTask)
                    {
                        mainTask.M2C_EnergyResume(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_EnergyResume.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_EXPLORE_RESUME:
                    if (null != mainTask)
                    {
                        mainTask.M2C_ExploreResume(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ExploreResume.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_READ_MAIL:
                    if (null != mainTask)
                    {
                        mainTask.M2C_ReadMail(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ReadMail.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_REBORN:
                    if (null != mainTask)
                    {
                        mainTask.M2C_BattleReborn(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BattleReborn.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_EXPAND_FENCE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_FenceExpand(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FenceExpand.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_EXPAND_ITEM:
                    if (null != mainTask)
                    {
                        mainTask.M2C_ItemExpand(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ItemExpand.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_EXPAND_FRIEND:
                    if (null != mainTask)
                    {
                        mainTask.M2C_FriendExpand(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FriendExpand.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_DELETE_HEROS:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SellHeros(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SellHeros.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SELL_ITEM:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SellItem(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SellItem.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_DELETE_MAIL:
                    if (null != mainTask)
                    {
                        mainTask.M2C_DelMail(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DelMail.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_COMBINE_HERO:
                    if (null != mainTask)
                    {
                        mainTask.M2C_CombineHero(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CombineHero.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GIFT_TO_HERO:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GiftToHero(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GiftToHero.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SET_FLAG:
                    if (null != mainTask)
                    {
                        mainTask.M2C_ModifyFlag(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ModifyFlag.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_TEAM:
                    if (null != mainTask)
                    {
                        mainTask.M2C_Team(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Team.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_UP:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UPdateFriendNumber(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UPdateFriendNumber.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_NOTE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_Note(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Note.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SAVE_AWARD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SaveAward(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SaveAward.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_AWARD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_AwardRecord(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AwardReocrd.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_LOCK_HERO:
                    if (null != mainTask)
                    {
                        mainTask.M2C_LockHero(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LockHero.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_FINISH_TUTORIAL:
                    if (null != mainTask)
                    {
                        mainTask.M2C_FinishTutorial(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FinishTutorial.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_HERO_EXPLORE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_HeroExplore(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_HeroExplore.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_EXPLORE_RESULT:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetExploreResult(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetExploreResult.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_FAST_GET:
                    if (null != mainTask)
                    {
                        mainTask.M2C_FastGet(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FastGet.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_WORLDBOSSRANK:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetWorldBossRank(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetWorldBossRank.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_UPDATE_WORLDBOSS:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UpdateWorldBoss(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UpdateWorldBoss.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_PRODUCE_CONTINUECODE_RESULT:
                    if (null != mainTask)
                    {
                        mainTask.M2C_ProduceContinueCode(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ProduceContinueCode.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_RECIVE_ENERGY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_ReciveEnergy(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ReciveEnergy.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_MONTHLOGIN:
                    if (null != mainTask)
                    {
                        mainTask.M2C_MONTHLOGIN(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MONTHLOGIN.Load(protocolBase.Data));
                    }
                    break;
                // Some handlers, starting with this one, receive the undecoded ProtocolBase
                // instead of a loaded message.
                case ProtocolID.M2C_GET_ITEMSHOP:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetItemShop(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BUY_ITEMSHOP:
                    if (null != mainTask)
                    {
                        mainTask.M2C_BuyItemShop(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_RANK:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetRank(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_USE_ITEM:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UseItem(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_BUY_MONEY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_BuyMoney(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_MAIL_AWARD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetMailAward(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_SELF_PVP:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetSelfPVP(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PVP_SAVE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PVPSaveTeam(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_RIVALS:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetRivals(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PVP_CREATE_BATTLE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PVPCreateBattle(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PVP_BATTLE_RESULT:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PVPBattleResult(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PVP_TIME_RESULT:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PVPTimeResult(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_PVP_BUYSOMETHING:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PVPBuySomething(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_RECORD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetPVPRecord(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_UPDATA_DAILY_ACTIVITY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UpdataDailyActivity(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_GUILD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetGuild(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuild.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GO_TOGUILD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GoToGuild(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GoToGuild.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SELF_GUILD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SelfGuildInfo(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelfGuildInfo.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SELF_MEMBER:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SelfMember(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelfMember.Load(protocolBase.Data));
                    }
                    break;

                case ProtocolID.M2C_GUILD_CONTRIBUTION:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildContribution(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildContribution.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GUILD_LEAVE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildLeave(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildLeave.Load(protocolBase.Data));
                    }
                    break;
                // Another handler that takes the raw ProtocolBase rather than a decoded message.
                case ProtocolID.M2C_DRAW_INFO:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetDrawInfo(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GUILD_APPLY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildApply(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildApply.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_APPLY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetApply(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetApply.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_CREATE_GUILD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_CreateGuild(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateGuild.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_POINT_RECORD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PointRecord(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PointRecord.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_MEMBER:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetMember(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetMember.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_GUILD_BOSS:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetGuildBoss(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuildBoss.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_WORLD_BOSS_AWARD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetWorldBossAward(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetWorldBossAward.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_CREATE_GUILD_BOSS:
                    if (null != mainTask)
                    {
                        mainTask.M2C_CreateGuildBoss(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateGuildBoss.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GUILD_BOSS_RESUME:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildBossResume(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GUILD_BOSS_BATTLE_FINISH:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildBossBattleFinish(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildBossBattleFinish.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_MEMBER_TITLESET:
                    if (null != mainTask)
                    {
                        mainTask.M2C_MemberTypeSet(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MemberTypeSet.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_MEMBER_EDITTITLE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_MemberEditTitle(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MemberEditTitle.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_GUILDMSG:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetGuildMsg(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuildMsg.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_POST_GUILDMSG:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PostGuildMsg(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PostGuildMsg.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_DEL_MSG:
                    if (null != mainTask)
                    {
                        mainTask.M2C_DelMsg(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DelMsg.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_CHECK_APPLY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildApplyCheck(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildApplyCheck.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GUILD_DELETE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildDelete(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildDelete.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GUILD_CANCELAPPLY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_CancelApply(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CancelApply.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GUILD_LVUP:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GuildLevelUp(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildLevelUp.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GUILD_MASTER_CHANGE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_MasterChange(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MasterChange.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_LOCK_FRIEND:
                    if (null != mainTask)
                    {
                        mainTask.M2C_LockFriend(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LockFriend.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SEND_MAIL: 
                    if (null != mainTask)
                    {
                        mainTask.M2C_SendMail(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SendMail.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_PLAYER_MAIL:
                    if (null != mainTask)
                    {
                        mainTask.M2C_PlayerMail(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PlayerMail.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_MK_CHECK:
                    if (null != mainTask)
                    {
                        mainTask.M2C_MKCheck(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MKCheck.Load(protocolBase.Data));
                    }
                    break; 
                case ProtocolID.M2C_AUTO_COMPOSE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_RequestMate(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_RequestMate.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_ACTIVITY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetActivity(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetActivity.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_IN_APP_BILLING:
                    if (null != mainTask)
                    {
                        mainTask.M2C_InAppBilling(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_InAppBilling.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SEND_ENERGY:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SendEnergy(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SendEnergy.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_ACCOUNT_LOCK:
                    if (null != mainTask)
                    {
                        mainTask.M2C_AccountLock(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AccountLock.Load(protocolBase.Data));
                    }
                    break;
                // Reload requests reach _M2C_Reload even without a MainTask, because its CRC check
                // does not use one; only its final forward checks for null.
                case ProtocolID.M2C_RELOAD:
                    _M2C_Reload(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Reload.Load(protocolBase.Data), mainTask);
                    break;
                case ProtocolID.M2C_UPDATE_MESSAGE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UpdateMessage(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UpdateMessage.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_VITEMFOR_CARDNO:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetVItemForCardNo(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetVItemForCardNo.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_NOTIFYDATA:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetNotifyData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetNotifyData.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_UPDATE_ADVENTURER_BOOK:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UpdateAdventurerBook(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UpdateAdventurerBook.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_ADVENTURER_BOOK_BONUS:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GettAdventurerBookBonus(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GettAdventurerBookBonus.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_MOMOHEROHEAD:
                    if(null != mainTask)
                    {
                        mainTask.M2C_MomoHerohead (TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MomoHerohead.Load(protocolBase.Data));
                    }
                    break;

                case ProtocolID.M2C_EDIT_GUILDINTRO:
                    if(null != mainTask)
                    {
						mainTask.M2C_EditGuildIntro (TELRELIN.Network.Protocols.GameClient.GameServer.M2C_EditGuildIntro.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_CHECK_FRIEND:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetCheckFriend(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetCheckFriend.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_UPDATE_BIRTHDATE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UpdateBirthDate(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_DAILY_ACTIVITY_AWARD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetDailyActivityAward(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_GET_EXPLORE_TREASURE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetExploreTreasure(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetExploreTreasure.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_HEROUP_BYITEM:
                    if (null != mainTask)
                    {
                        mainTask.M2C_HeroUpByItem(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_CREATE_GUILD_BOSS_BYPOINT:
                    if (null != mainTask)
                    {
                        mainTask.M2C_CreateGuildBossByPoint(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateGuildBossByPoint.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_GET_AWARD:
                    if (null != mainTask)
                    {
                        mainTask.M2C_GetAward(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetAward.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_RESOURCES:
                    if (null != mainTask)
                    {
                        mainTask.M2C_Resources(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Resources.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_BATTLE_RESULT:
                    if (null != mainTask)
                    {
                        mainTask.M2C_BattleResult(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BattleResult.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_DEL_MEMBER:
                    if (null != mainTask)
                    {
                        mainTask.M2C_DelMember(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DelMember.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_SEND_OPEN_BOX:
                    if (null != mainTask)
                    {
                        mainTask.M2C_SendOpenBox(protocolBase);
                    }
                    break;
                // Before this dispatch, M2C_IAB_NOTE, like M2C_NOTE, has already triggered
                // OnTimeout on the stored PostPacket target.
                case ProtocolID.M2C_IAB_NOTE:
                    if (null != mainTask)
                    {
                        mainTask.M2C_IabNote(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_IabNote.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_WORLD_BOSS_RESUME:
                    if (null != mainTask)
                    {
                        mainTask.M2C_WorldBossResume(protocolBase);
                    }
                    break;
                case ProtocolID.M2C_RANKUP_HERO:
                    if (null != mainTask)
                    {
                        mainTask.M2C_RankUpHero(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_RankUpHero.Load(protocolBase.Data));
                    }
                    break;
                case ProtocolID.M2C_USE_FRAGMENT_ITEM:
                    if (null != mainTask)
                    {
                        mainTask.M2C_UseFragmentItem(protocolBase);
                    }
                    break;
                // Heartbeats have no handler, but they have already closed the loading screen in
                // the step above.
                case ProtocolID.M2C_HEARTBEAT:
                    break;
                // Unrecognised IDs are only logged; they have already closed the loading screen
                // like any ordinary reply.
                default:
                    TELRELIN.Debug.Loggers.UnityLogger.Instance.Notice("Unknouwn Protocol ID="+ protocolBase.ID);
                    break;
            }
        }
        #endregion
    }
}
