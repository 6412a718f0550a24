/*
 * Forwards alarms to a remote CAS endpoint over UDP and keeps an alarm-level handshake with it.
 * AlarmAdded and AlarmDeleted map each alarm's code and address to numbers, build a byte payload
 * and enqueue it. A sender thread sends the head of the queue and waits for a one-byte reply, and
 * it dequeues the message only after an acknowledgement. A receive thread parses replies and
 * heartbeats, sets the shared connect status and reply flag, and signals the sender. An optional
 * heartbeat thread sends handshakes. Init must run before anything else, because it creates the
 * buffers, clients and threads, and Close stops them.
 */
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace BELROBEX.CARIP
{
    public class CaripImplementation : ICaripImplementation
    {
        /// <summary>
        /// Guards cas_connect_status, which the receive, sender and heartbeat threads all read or
        /// write.
        /// </summary>
        private object lock_CASAlive_obj;
        /// <summary>
        /// Set true by the receive thread on any recognised reply or heartbeat. Set false on
        /// unknown frames, checksum errors or any receive exception. While false, the sender holds
        /// alarms back and the heartbeat thread may switch to its error pace.
        /// </summary>
        private bool cas_connect_status;

        private object lock_alarmReplay_obj;
        /// <summary>
        /// Set true only by a one-byte 0xFE reply and false by 0xFC or before each new message is
        /// sent. The sender reads it after alarmReplyAutoEvent fires to tell ACK from NACK.
        /// </summary>
        private bool alarm_reply_flag;

        private CfgInfo cfg;

        /// <summary>
        /// Pairs one reply with one waiting send attempt. The receive thread sets it for each
        /// one-byte 0xFC or 0xFE, and auto-reset means a single reply releases a single WaitOne.
        /// </summary>
        private AutoResetEvent alarmReplyAutoEvent;
        /// <summary>
        /// Wakes the sender as soon as a message is enqueued. Without a signal the sender still
        /// polls every Flow_delay.
        /// </summary>
        private AutoResetEvent alarmAddEvent;
        /// <summary>
        /// Holds encoded payloads in FIFO order. The head stays queued until it is acknowledged, so
        /// later messages wait behind it.
        /// </summary>
        private ConcurrentQueue<byte[]> alarmStringBuffer;
        /// <summary>
        /// Active alarms keyed by AlarmId, kept so that AlarmDeleted can rebuild a cleared message
        /// and ClearAlarms can select alarms by server id.
        /// </summary>
        private ConcurrentDictionary<UInt64, AlarmDataWithAlarmServerId> alarmDataBuffer;
        private IUdpClient receive_udpClient;
        private IUdpClient send_udpClient;

        private Thread threadSendAlarm;
        private Thread threadSendHeartbeat;
        private Thread threadRev;
        /// <summary>
        /// Reads the configuration from Carip.cfg in the process's current working directory, so
        /// the file found depends on where the process is started.
        /// </summary>
        public CaripImplementation()
        {
            CaripStartupParameters startupParameters = new CaripStartupParameters(); ;

            IConfigureFileHelper ifc = new ConfigureFileHelper(System.IO.Directory.GetCurrentDirectory()+"/"+"Carip.cfg");
            startupParameters.CfgInfo = new CfgInfo(ifc);

            Init(startupParameters);
        }

        /// <summary>
        /// Takes ready-made configuration, which lets the caller supply CfgInfo without a file.
        /// </summary>
        public CaripImplementation(CaripStartupParameters startupParameters)
        {
            Init(startupParameters);
        }

        /// <summary>
        /// cfg is assigned first because every later step reads it. The queues, events and clients
        /// are created before any thread starts, because each thread uses them as soon as it runs.
        /// </summary>
        public void Init(CaripStartupParameters startupParameters)
        {
            cfg = startupParameters.CfgInfo;
            lock_CASAlive_obj = new object();
            cas_connect_status = false;

            lock_alarmReplay_obj = new object();
            alarm_reply_flag = false;

            alarmStringBuffer = new ConcurrentQueue<byte[]>();
            alarmDataBuffer = new ConcurrentDictionary<UInt64, AlarmDataWithAlarmServerId>();
            // The receiving client is resolved from the container by the name "rx" and bound to
            // the configured receive port. The sending client, resolved as "tx", gets no port.
            receive_udpClient = IoContainer.Container.GetInstanceOfTypeByName<IUdpClient>("rx",
            new Dictionary<string, object>()
            {
                ["port"] = cfg.Ip_ReceiveIp_port
            }
            );
            // Uses the same Flow_delay that the sender uses for its ACK wait and idle poll.
            receive_udpClient.SetReceiveTimeout(cfg.Flow_delay);
            send_udpClient = IoContainer.Container.GetInstanceOfTypeByName<IUdpClient>("tx");

            alarmReplyAutoEvent = new AutoResetEvent(false);
            alarmAddEvent = new AutoResetEvent(false);

            threadSendAlarm = new Thread(new ThreadStart(SendAlarmToCASThread));
            threadSendAlarm.Start();

            // Close tests the same flag, so threadSendHeartbeat is only touched when it was
            // created here.
            if (cfg.Heartbeat_heartbeat)
            {
                threadSendHeartbeat = new Thread(new ThreadStart(SendHeartbeatToCASThread));
                threadSendHeartbeat.Start();
            }
            threadRev = new Thread(new ThreadStart(ReceiveThread));
            threadRev.Start();

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "CaripImplementation initialization completed!");
        }

        public void SetCASConnectStatus(bool status)
        {
            lock (lock_CASAlive_obj)
            {
                cas_connect_status = status;
            }
        }
        public bool GetCASConnectStatus()
        {
            lock (lock_CASAlive_obj)
            {
                return cas_connect_status;
            }
        }

        /// <summary>
        /// Private, so only the sender and receive threads change the reply flag.
        /// </summary>
        private void SetAlarmReplyStatus(bool status)
        {
            lock (lock_alarmReplay_obj)
            {
                alarm_reply_flag = status;
            }
        }

        private bool GetAlarmReplyStatus()
        {
            lock (lock_alarmReplay_obj)
            {
                return alarm_reply_flag;
            }
        }

        /// <summary>
        /// Renders bytes as upper-case, comma-separated hex for logging. For example, {10, 255}
        /// gives "0x0A,0xFF", since Convert.ToString(10, 16) is "a", padded to "0a" and
        /// upper-cased. An empty array yields an empty string.
        /// </summary>
        private string GetAlarmString(Byte[] alarmMsg)
        {
            string data = string.Empty;
            foreach (Byte bt in alarmMsg)
            {
                data = data + "0x" + Convert.ToString(bt, 16).PadLeft(2, '0').ToUpper();
                data = data + ",";
            }
            data = data.TrimEnd(',');
            return data;
        }

        /// <summary>
        /// The factory picks a builder by version, and the message carries the configured UTC flag
        /// and subsystem code. The receive thread calls this with the fixed versions 1 and 4 rather
        /// than the configured one.
        /// </summary>
        public byte[] GetHandShakeMessageByProtocolVersion(Int32 version)
        {
            return HandShakeMessagBuilderFactory.Create(version).
                GetHandShakeMessage(version, cfg.Time_UTC, cfg.Protocol_SubSystemCode);
        }

        /// <summary>
        /// Splits on '/' with empty entries dropped, so "/NODE/A" and "NODE/A" both give two parts.
        /// The first part is never used. With "NODE/A/B", the node comes from FEMNodeMapping["A"]
        /// and the slot from FemPortMapping["B"], with 0 passed as the fallback. Any count other
        /// than 2 or 3 parts returns false, with both outputs at 0.
        /// </summary>
        private bool GetNodeNumberAndSlotNumberForFEM(string sourceId, out int nodeNumber, out int slotNumber)
        {
            string[] parts = sourceId.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            nodeNumber = 0;
            slotNumber = 0;
            if (parts.Length == 2)
            {
                nodeNumber = cfg.FEMNodeMapping.GetOrDefault(parts[1],0);
                slotNumber = 0;
            }
            else if (parts.Length == 3)
            {
                nodeNumber = cfg.FEMNodeMapping.GetOrDefault(parts[1],0);
                slotNumber = cfg.FemPortMapping.GetOrDefault(parts[2],0);
            }
            else
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Error, "Not supported FEM sourceId: {0}.", sourceId);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parts 0 and 1 are ignored. With "a/b/7/s1", the node is "7" converted by ToInt and the
        /// slot is SlotMapping["s1"]. Three parts give a node but slot 0, two parts give 0 and 0,
        /// and one part or more than six returns false.
        /// </summary>
        private bool GetNodeNumberAndSlotNumberForOMS(string omsFullName, out int nodeNumber, out int slotNumber)
        {
            string[] parts = omsFullName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            nodeNumber = 0;
            slotNumber = 0;
            if (parts.Length == 2)
            {
                nodeNumber = 0;
                slotNumber = 0;
            }
            else if (parts.Length == 3)
            {
                nodeNumber = parts[2].ToInt();
                slotNumber = 0;
            }
            else if (parts.Length == 4 ||
                parts.Length == 5 ||
                parts.Length == 6)
            {
                nodeNumber = parts[2].ToInt();
                slotNumber = cfg.SlotMapping.GetOrDefault(parts[3], 0);
            }
            else
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Error, "Not supported OMS fullname: {0}.", omsFullName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses the parser from the address. An alarm without an ElementAddress uses its
        /// SourceId, and an OMS address uses FullNameForOms. In both cases a name longer than four
        /// characters that starts with NODE or PORT, ignoring case, goes to the FEM parser and
        /// everything else to the OMS parser. A bare "NODE" of exactly four characters therefore
        /// reaches the OMS parser, which finds one part and returns false.
        /// </summary>
        public bool GetNodeNumberAndSlotNumber(AlarmData alarm, out int nodeNumber, out int slotNumber)
        {
            nodeNumber = 0;
            slotNumber = 0;

            if (alarm.ElementAddress == null)
            {
                if (alarm.SourceId.Length > 4)
                {
                    if (alarm.SourceId.Substring(0, 4).ToUpper() == "NODE" ||
                        alarm.SourceId.Substring(0, 4).ToUpper() == "PORT")
                    {
                        return GetNodeNumberAndSlotNumberForFEM(alarm.SourceId, out nodeNumber, out slotNumber);
                    }
                }
                return GetNodeNumberAndSlotNumberForOMS(alarm.SourceId, out nodeNumber, out slotNumber);
            }
            else if (alarm.ElementAddress != null && alarm.ElementAddress.AddressType == AddressType.OmsAddress)
            {
                if (alarm.ElementAddress.FullNameForOms.Length > 4)
                {
                    if (alarm.ElementAddress.FullNameForOms.Substring(0, 4).ToUpper() == "NODE" ||
                        alarm.ElementAddress.FullNameForOms.Substring(0, 4).ToUpper() == "PORT")
                    {
                        return GetNodeNumberAndSlotNumberForFEM(alarm.ElementAddress.FullNameForOms, out nodeNumber, out slotNumber);
                    }
                }
                return GetNodeNumberAndSlotNumberForOMS(alarm.ElementAddress.FullNameForOms, out nodeNumber, out slotNumber);
            }
            else if (alarm.ElementAddress != null)
            {
                // A node address supplies its own Id as the node number, and the slot is always 0.
                if (alarm.ElementAddress.AddressType == AddressType.NodeAddress)
                {
                    nodeNumber = alarm.ElementAddress.Id;
                    slotNumber = 0;
                    return true;
                }
                else if (alarm.ElementAddress.AddressType == AddressType.NodeAddress)
                {
                    if (alarm.ElementAddress.ParentAddress != null)
                    {
                        nodeNumber = alarm.ElementAddress.ParentAddress.Id;
                    }
                    else
                    {
                        nodeNumber = 0;
                    }

                    slotNumber = cfg.SlotMapping.GetOrDefault(alarm.ElementAddress.Name, 0);
                    return true;
                }
                else if (alarm.ElementAddress.AddressType == AddressType.CardAddress &&
                        alarm.ElementAddress.ParentAddress != null &&
                        alarm.ElementAddress.ParentAddress.AddressType == AddressType.NodeAddress)
                {
                    if (alarm.ElementAddress.ParentAddress.ParentAddress != null)
                    {
                        nodeNumber = alarm.ElementAddress.ParentAddress.ParentAddress.Id;
                    }
                    else
                    {
                        nodeNumber = 0;
                    }
                    string slotName = alarm.ElementAddress.ParentAddress.Name + "/" + alarm.ElementAddress.Name;
                    slotNumber = cfg.TxCarePortMapping.GetOrDefault(slotName, 0);
                    return true;
                }
            }
            // Address types matching none of the branches leave both numbers at 0 and report
            // failure.
            return false;
        }

        /// <summary>
        /// A mapping failure is only logged, and the message is still built with whatever numbers
        /// were produced, which is 0 on every failing path. Negative values are clamped to 0 before
        /// the node code lookup. The method returns true on every path that completes.
        /// </summary>
        private Boolean BuildAlarmMessage(Int32 version, Int32 casAlarmCode, AlarmData alarm, out Byte[] alarmMsg)
        {
            alarmMsg = null;

            Int32 nodeNumber = 0;
            Int32 slotNumber = 0;
            Int32 casNodeCode = 0;

            if (!GetNodeNumberAndSlotNumber(alarm, out nodeNumber, out slotNumber))
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Warning,
                    "Get nodeNumber and slot number failed for alarm id ={0}", alarm.AlarmId);
            }

            if (nodeNumber < 0)
            {
                nodeNumber = 0;
            }

            if (slotNumber < 0)
            {
                slotNumber = 0;
            }

            // The node number is used as a string key, so node 7 looks up NodeMapping["7"],
            // falling back to 0.
            casNodeCode = cfg.NodeMapping.GetOrDefault(nodeNumber.ToString(),0);

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information,
                            "Build alarm message : alarm id ={0}, clear status ={1}, SourceId :[{2}], address [{3}] >>> CAS AlarmCode:{4}, nodeCode:{5}, nodeNumber:{6}, slotNumber:{7} .",
                            alarm.AlarmId, alarm.Cleared, alarm.SourceId, alarm.ElementAddress,
                            casAlarmCode, casNodeCode, nodeNumber, slotNumber);
            // The payload builder is chosen by the same protocol version as the heartbeat
            // handshake, so both follow cfg.Protocol_ProtocolVersion.
            IMessageBuilder payloadBuilder =
                MessageBuilderFactory.Create(version);

            alarmMsg = payloadBuilder.GetPayloadBytes(
                cfg.Protocol_SubSystemCode,
                nodeNumber,
                casNodeCode,
                slotNumber,
                casAlarmCode,
                alarm.Cleared,
                alarm.Severity,
                cfg.Protocol_NodeNumberUseStationNumber,
                cfg.Time_UTC);

            return true;
        }


        /// <summary>
        /// A code mapped to 0 is indistinguishable from an unmapped one, so both make the alarm get
        /// dropped by the callers.
        /// </summary>
        public Boolean GetCASAlarmCode(string alarmCode, out Int32 casAlarmCode)
        {
            casAlarmCode = cfg.AlarmCodeMapping.GetOrDefault(alarmCode,0);
            if (casAlarmCode == 0)
            {
                return false;
            }
            return true;
        }


        //Heartbeat 
        private void SendHeartbeatToCASThread()
        {
            Byte[] handShakeMsg = null;
            Int32 retryError_count = 0;

            // The endpoint is built once per thread, so later changes to cfg are not seen.
            IPEndPoint casEndPoint_tx_endpoint = new IPEndPoint(cfg.Ip_Ip_address, cfg.Ip_Ip_port);

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Start Heartbeat thread successful.");

            while (true)
            {
                try
                {
                    handShakeMsg = GetHandShakeMessageByProtocolVersion(cfg.Protocol_ProtocolVersion);
                    send_udpClient.Send(handShakeMsg, handShakeMsg.Length, casEndPoint_tx_endpoint);
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Debug, "Heartbeat send.");

                    if (GetCASConnectStatus() == false)
                    {
                        retryError_count++;
                    }
                    else
                    {
                        retryError_count = 0;
                    }

                    if (retryError_count > cfg.Heartbeat_error_max_retries)
                    {
                        Thread.Sleep(cfg.Heartbeat_error_rythm);
                    }
                    else
                    {
                        Thread.Sleep(cfg.Heartbeat_rythm);
                    }
                }
                catch (ThreadAbortException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "SendHeartbeatToCASThread: {0}", ex.Message);
                    Thread.Sleep(cfg.Heartbeat_rythm);
                }
            }
        }

        /// <summary>
        /// Alarms leave the queue only through this thread, which delivers them one at a time and
        /// in order.
        /// </summary>
        private void SendAlarmToCASThread()
        {
            Byte[] alarmMessage = null;
            IPEndPoint casEndPoint_tx = new IPEndPoint(cfg.Ip_Ip_address, cfg.Ip_Ip_port);

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Start Send alarm thread successful.");
            
            while (true)
            {
                try
                {
                    // Waits up to Flow_delay for an enqueue signal, then pauses 200 ms, so
                    // messages enqueued meanwhile go out in the same pass.
                    alarmAddEvent.WaitOne(cfg.Flow_delay);
                    Thread.Sleep(200);

                    if (alarmStringBuffer.Count == 0)
                        continue;
                    // While the CAS is marked disconnected, messages stay queued and a warning
                    // with the pending count is logged on each poll.
                    if (alarmStringBuffer.Count > 0 && GetCASConnectStatus() == false)
                    {
                        Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "SendAlarmToCASThread: Loss CAS heartbeat, stop sending alarm message. there are {0} alarm pending", alarmStringBuffer.Count);
                        continue;
                    }

                    // Connect status is rechecked before each message, so losing the connection
                    // stops the drain once the current message's attempts finish.
                    while (alarmStringBuffer.Count > 0 && GetCASConnectStatus())
                    {
                        if (alarmStringBuffer.TryPeek(out alarmMessage))
                        {
                            // Clearing the event and flag before the first send keeps a reply that
                            // arrived earlier from being taken as the answer to this message.
                            alarmReplyAutoEvent.Reset();
                            SetAlarmReplyStatus(false);
                            // Each attempt resends the same bytes and waits up to Flow_delay. For
                            // example, with Flow_max_retries = 3 and Flow_delay = 1000, a silent
                            // peer gets three sends over about three seconds. With
                            // Flow_max_retries at 0 or below, nothing is sent.
                            for (int retries = 0; retries < cfg.Flow_max_retries; retries++)
                            {
                                send_udpClient.Send(alarmMessage, alarmMessage.Length, casEndPoint_tx);
                                if (retries > 0)
                                {
                                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: Send alarm :{0} , waiting for ACK. retry :{1}", GetAlarmString(alarmMessage), retries);
                                }
                                else
                                {
                                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: Send alarm :{0}, waiting for ACK ", GetAlarmString(alarmMessage));
                                }

                                // The event only says that some one-byte reply arrived. The flag
                                // then tells ACK (true) from NACK (false), and a NACK consumes an
                                // attempt.
                                if (alarmReplyAutoEvent.WaitOne(cfg.Flow_delay))//wait for alarm reply
                                {
                                    if (GetAlarmReplyStatus() == true)
                                    {
                                        Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: ACK received, remove: {0} ", GetAlarmString(alarmMessage));
                                        // This is the only dequeue in the class, so the item
                                        // removed is the one just peeked and acknowledged.
                                        if (!alarmStringBuffer.TryDequeue(out alarmMessage))
                                        {
                                            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: Dequeue msg failed !");
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: NACK received, for alarm message: {0} ", GetAlarmString(alarmMessage));
                                    }
                                }
                                else
                                {
                                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: Waiting alarm reply time out. ");
                                }

                                // After the last attempt the message stays at the head, and the
                                // next inner pass peeks and retries it again while connected.
                                if (retries == cfg.Flow_max_retries - 1)
                                {
                                    Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "SendAlarmToCASThread: unable to deliver message {0}, queue size {1}", GetAlarmString(alarmMessage), alarmStringBuffer.Count);
                                }
                            }
                        }
                        else
                        {
                            Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "SendAlarmToCASThread: TryPeek alarm from buffer failed.");
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                    throw ex;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Classifies each datagram by its length: 1 byte is an alarm reply, 9 bytes a version-1
        /// style heartbeat, and 24 bytes a framed heartbeat. Any other length marks the CAS
        /// disconnected.
        /// </summary>
        public void ReceiveThread()
        {
            Byte[] handShakeMsg = null;
            // Receive overwrites this with each sender's address. Replies are still sent to the
            // configured CAS endpoint.
            IPEndPoint remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

            IPEndPoint casEndPoint_tx = new IPEndPoint(cfg.Ip_Ip_address, cfg.Ip_Ip_port);

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Start Receive thread successful");
            while (true)
            {
                try
                {
                    Byte[] dataReceived = receive_udpClient.Receive(ref remoteIpEndPoint);
                    String dataReceivedStr = GetAlarmString(dataReceived);
                    Int32 checksum = 0;

                    if (dataReceived.Length == 1)
                    {
                        if (dataReceived[0] == 0xFC)
                        {
                            // The flag is written before Set so that the sender, woken by the
                            // event, reads the value belonging to this reply.
                            SetAlarmReplyStatus(false);
                            alarmReplyAutoEvent.Set();
                            SetCASConnectStatus(true);
                        }
                        else if (dataReceived[0] == 0xFE)
                        {
                            SetAlarmReplyStatus(true);
                            alarmReplyAutoEvent.Set();
                            SetCASConnectStatus(true);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread: Received unknown 1 byte msg: {0}", dataReceivedStr);
                        }
                    }
                    else if (dataReceived.Length == 9)
                    {
                        // 0xFF only refreshes the connect status.
                        if (dataReceived[0] == 0xFF)
                        {
                            SetCASConnectStatus(true);
                        }
                        else if (dataReceived[0] == 0xAA)
                        {
                            SetCASConnectStatus(true);
                            handShakeMsg = GetHandShakeMessageByProtocolVersion(1);
                            handShakeMsg[0] = dataReceived[0];
                            handShakeMsg[1] = dataReceived[1];
                            send_udpClient.Send(handShakeMsg, handShakeMsg.Length, casEndPoint_tx);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread: Received unknown 9 byte msg: {0} ", dataReceivedStr);
                            SetCASConnectStatus(false);
                        }
                    }
                    else if (dataReceived.Length == 24)
                    {
                        // A 24-byte frame needs 0x10 and 0x02 in bytes 0 and 1. Byte 3 chooses
                        // between 0x03, which is only checked, and 0x02, which is also answered.
                        // Bytes 2, 22 and 23 are not examined.
                        if ((dataReceived[0] == 0x10) && (dataReceived[1] == 0x02) && (dataReceived[3] == 0x03))
                        {
                            // The checksum is the sum of bytes 0 to 20, and only its low 8 bits
                            // must equal byte 21. For example, a sum of 0x1A3 requires byte 21 to
                            // be 0xA3.
                            for (int i = 0; i < 21; i++)
                            {
                                checksum = checksum + dataReceived[i];
                            }

                            if (dataReceived[21] == (Byte)(checksum & 0x000000FF))
                            {
                                SetCASConnectStatus(true);
                            }
                            else
                            {
                                Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread: checksum ERROR for ack");
                                SetCASConnectStatus(false);
                            }
                        }
                        else if ((dataReceived[0] == 0x10) && (dataReceived[1] == 0x02) && (dataReceived[3] == 0x02))
                        {
                            for (int i = 0; i < 21; i++)
                            {
                                checksum = checksum + dataReceived[i];
                            }

                            if (dataReceived[21] == (Byte)(checksum & 0x000000FF))
                            {
                                SetCASConnectStatus(true);
                                // A valid 0x02 frame is answered with a version-4 handshake,
                                // whatever protocol version is configured.
                                handShakeMsg = GetHandShakeMessageByProtocolVersion(4); ;
                                send_udpClient.Send(handShakeMsg, handShakeMsg.Length, casEndPoint_tx);
                            }
                            else
                            {
                                Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread: 24 byte msg {0}, checksum ERROR", dataReceivedStr);
                                SetCASConnectStatus(false);
                            }
                        }
                        else
                        {
                            Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread: Received unknown 24 byte msg: {0} ", dataReceivedStr);
                            SetCASConnectStatus(false);
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread: unknown message type");
                        SetCASConnectStatus(false);
                    }
                }
                catch (ThreadAbortException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Warning, "ReceiveThread - Loss connection with CAS:{0}", ex.Message);
                    SetCASConnectStatus(false);
                }
            }
        }
        /// <summary>
        /// An alarm whose code has no CAS mapping is dropped completely and is not stored, so a
        /// later delete for it is ignored as well.
        /// </summary>
        public void AlarmAdded(AlarmDataWithAlarmServerId alarm)
        {
            Logging.Write(KnownTracer.CARIP, TracingLevel.Information,
                "CARIP - Alarm added. code ={0}, alarmId = {1} .", alarm.Alarm.AlarmCode,
                alarm.Alarm.AlarmId);

            Int32 casAlarmCode;
            if (!GetCASAlarmCode(alarm.Alarm.AlarmCode.ToString(), out casAlarmCode))
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Error,
                "CARIP - Alarm added. Failed to get CAS alarm code by code ={0}, alarmId = {1} .", alarm.Alarm.AlarmCode,
                alarm.Alarm.AlarmId);
                return;
            }

            // This changes the caller's alarm object, forcing the message to be built as a raise
            // rather than a clear.
            alarm.Alarm.Cleared = false;//for new alarm, should be false
            Byte[] alarmMessBytes = null;

            if (BuildAlarmMessage(cfg.Protocol_ProtocolVersion, casAlarmCode, alarm.Alarm, out alarmMessBytes) == true)
            {
                alarmStringBuffer.Enqueue(alarmMessBytes);
                alarmAddEvent.Set();
            }
            else
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Error,
                    "CARIP - Alarm added. build alarm message failed for alarm Id = {0}. ", alarm.Alarm.AlarmId);
            }

            // With a duplicate AlarmId, TryAdd keeps the stored entry, but the new message has
            // already been enqueued.
            alarmDataBuffer.TryAdd(alarm.Alarm.AlarmId, alarm);

            Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Alarm queue size : {0}. ", alarmDataBuffer.Count);
        }

        /// <summary>
        /// Only replaces a stored entry, and only if it is still the value just read. Nothing is
        /// sent to the CAS, but the later clear message is built from the newest data.
        /// </summary>
        public void AlarmChanged(AlarmDataWithAlarmServerId newAlarm)
        {
            AlarmDataWithAlarmServerId oldAlarm = null;
            if (alarmDataBuffer.TryGetValue(newAlarm.Alarm.AlarmId, out oldAlarm) &&
                alarmDataBuffer.TryUpdate(newAlarm.Alarm.AlarmId, newAlarm, oldAlarm))
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Information,
                    "CARIP - Alarm changed. code ={0}, alarmId = {1} .", newAlarm.Alarm.AlarmCode, newAlarm.Alarm.AlarmId);
            }
        }

        /// <summary>
        /// Unknown ids are ignored. If the code cannot be mapped, the method returns before
        /// TryRemove, so the entry stays stored.
        /// </summary>
        public void AlarmDeleted(UInt64 alarmId)
        {
            AlarmDataWithAlarmServerId alarm = null;
            if (alarmDataBuffer.TryGetValue(alarmId, out alarm))
            {
                Logging.Write(KnownTracer.CARIP, TracingLevel.Information,
                "CARIP - Alarm deleted. Id = {0}.", alarmId);

                Int32 casAlarmCode;
                if (!GetCASAlarmCode(alarm.Alarm.AlarmCode.ToString(), out casAlarmCode))
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Error,
                    "CARIP - Alarm deleted. Failed to get CAS alarm code by code ={0}, alarmId = {1} .", alarm.Alarm.AlarmCode,
                    alarm.Alarm.AlarmId);

                    return;
                }

                //for delete cleared alarms
                alarm.Alarm.Cleared = true;
                // Cleared and Acked are set on the stored object itself before the clear message
                // is built from it.
                alarm.Alarm.Acked = true;
                Byte[] alarmMessBytes = null;

                if (BuildAlarmMessage(cfg.Protocol_ProtocolVersion, casAlarmCode, alarm.Alarm, out alarmMessBytes) == true)
                {
                    alarmStringBuffer.Enqueue(alarmMessBytes);
                    alarmAddEvent.Set();
                }
                else
                {
                    Logging.Write(KnownTracer.CARIP, TracingLevel.Error,
                        "CARIP - Alarm deleted. build alarm message failed for alarm Id = {0}.", alarmId);
                }

                // The alarm is removed only after its clear message has been queued, so
                // ClearAlarms and later deletes no longer find it.
                alarmDataBuffer.TryRemove(alarmId, out alarm);
                Logging.Write(KnownTracer.CARIP, TracingLevel.Information, "Alarm queue size : {0}. ", alarmDataBuffer.Count);
            }
        }

        /// <summary>
        /// Ids are collected first and then each is deleted through AlarmDeleted, so every matching
        /// alarm gets its own clear message.
        /// </summary>
        public void ClearAlarms(Guid alarmServerId)
        {
            List<UInt64> alarmToDelete = new List<UInt64>();

            foreach (var alarm in alarmDataBuffer)
            {
                if (alarm.Value.AlarmServerId == alarmServerId)
                {
                    alarmToDelete.Add(alarm.Key);
                }
            }

            foreach (var alarmToDeleteArmId in alarmToDelete)
            {
                AlarmDeleted(alarmToDeleteArmId);
            }
        }

        /// <summary>
        /// Aborts the sender and receive threads, and the heartbeat thread only if Init created it
        /// under the same flag, then closes both UDP clients.
        /// </summary>
        public void Close()
        {
            threadSendAlarm.Abort();
            threadRev.Abort();

            if (cfg.Heartbeat_heartbeat)
            {
                threadSendHeartbeat.Abort();
            }

            send_udpClient.Close();
            receive_udpClient.Close();
        }
    }
}
