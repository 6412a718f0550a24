// Stand-in for Dart PowerSNMP (Dart.Snmp): the UDP sessions: a manager that receives notifications and
// sends requests through an SnmpSocket, and an agent that receives requests, answers them from its
// variables (CreateResponse) and sends responses and traps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dart.Snmp.SimpleType;

namespace Dart.Snmp
{
    public delegate void NotificationReceived(Manager manager, MessageBase message, object state);

    public delegate void RequestReceived(Agent agent, RequestMessage request, object state);

    /// <summary>An endpoint that also takes a host name or address text.</summary>
    public class IPEndPoint : System.Net.IPEndPoint
    {
        public IPEndPoint(IPAddress address, int port) : base(address, port)
        {
        }

        public IPEndPoint(string host, int port) : base(Resolve(host), port)
        {
        }

        internal static IPAddress Resolve(string host)
        {
            IPAddress address;
            return IPAddress.TryParse(host, out address)
                ? address
                : Dns.GetHostAddresses(host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
        }
    }

    /// <summary>Receives datagrams on a bound socket on a background thread.</summary>
    internal class Listener
    {
        private readonly UdpClient client;

        public Listener(System.Net.IPEndPoint localEndPoint, bool acceptBroadcast, Action<MessageBase> received)
        {
            client = new UdpClient(localEndPoint) { EnableBroadcast = acceptBroadcast };
            new Thread(() => Run(received)) { IsBackground = true, Name = "SNMP " + localEndPoint }.Start();
        }

        public bool Closed { get; private set; }

        public void Send(MessageBase message, System.Net.IPEndPoint remote)
        {
            byte[] data = message.Encode();
            client.Send(data, data.Length, remote);
        }

        public void Close()
        {
            Closed = true;
            client.Close();
        }

        private void Run(Action<MessageBase> received)
        {
            while (!Closed)
            {
                var remote = new System.Net.IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try
                {
                    data = client.Receive(ref remote);
                }
                catch (Exception)
                {
                    // Closed, or an ICMP error reported on the socket: go on unless closed.
                    continue;
                }
                try
                {
                    MessageBase message = MessageBase.Decode(data);
                    message.Origin = new IPEndPoint(remote.Address, remote.Port);
                    received(message);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Dart.Snmp: message from " + remote + " dropped: " + e.Message);
                }
            }
        }
    }

    public class ManagerSecurity
    {
        /// <summary>v3 users accepted on received traps (not used on the wire by this stand-in).</summary>
        public List<User> TrapUsers { get; } = new List<User>();
    }

    /// <summary>Receives traps and informs (Start) and owns the sockets that send requests.</summary>
    public class Manager : IDisposable
    {
        private Listener listener;
        internal readonly List<UdpClient> Sockets = new List<UdpClient>();

        public ManagerSecurity Security { get; } = new ManagerSecurity();

        /// <summary>Listens for notifications on the endpoint; an inform is answered before the callback runs.</summary>
        public void Start(NotificationReceived callback, System.Net.IPEndPoint localEndPoint, bool acceptBroadcast, object state)
        {
            listener = new Listener(localEndPoint, acceptBroadcast, message =>
            {
                if (message is InformMessage)
                {
                    var inform = (InformMessage)message;
                    var response = new ResponseMessage { Version = inform.Version, Community = inform.Community, Id = inform.Id };
                    response.Variables.Add(new Variable(Trap2Message.SysUpTimeOid, new TimeTicks(inform.SysUpTime)));
                    response.Variables.Add(new Variable(Trap2Message.TrapOidOid, new Id(inform.Oid)));
                    foreach (Variable variable in inform.Variables)
                    {
                        response.Variables.Add(variable);
                    }
                    listener.Send(response, inform.Origin);
                }
                callback(this, message, state);
            });
        }

        public void Dispose()
        {
            listener?.Close();
            lock (Sockets)
            {
                Sockets.ForEach(s => s.Close());
                Sockets.Clear();
            }
        }
    }

    /// <summary>Sends a request and waits for the response with the same request id.</summary>
    public class SnmpSocket
    {
        private readonly UdpClient client = new UdpClient(new System.Net.IPEndPoint(IPAddress.Any, 0));

        public SnmpSocket(Manager manager)
        {
            lock (manager.Sockets)
            {
                manager.Sockets.Add(client);
            }
        }

        /// <summary>Milliseconds; 0 waits without limit.</summary>
        public int SendTimeout { get; set; }

        /// <summary>Milliseconds; 0 waits without limit.</summary>
        public int ReceiveTimeout { get; set; }

        /// <summary>Throws a SocketException (TimedOut) when no matching response comes in time.</summary>
        public ResponseMessage GetResponse(RequestMessage request, string address, int port)
        {
            request.Id = MessageBase.NextId();
            byte[] data = request.Encode();
            var target = new IPEndPoint(address, port);
            client.Client.SendTimeout = SendTimeout;
            client.Send(data, data.Length, target);
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                int remaining = ReceiveTimeout - (int)watch.ElapsedMilliseconds;
                if (ReceiveTimeout > 0 && remaining <= 0)
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                // Waits by Poll for the time left: under Mono a receive timeout set on the socket was
                // seen to block far past it in a busy process.
                if (ReceiveTimeout > 0 && !client.Client.Poll(remaining * 1000, SelectMode.SelectRead))
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                var remote = new System.Net.IPEndPoint(IPAddress.Any, 0);
                byte[] answer = client.Receive(ref remote);
                ResponseMessage response;
                try
                {
                    response = MessageBase.Decode(answer) as ResponseMessage;
                }
                catch (Exception)
                {
                    continue;
                }
                if (response != null && response.Id == request.Id)
                {
                    response.Origin = new IPEndPoint(remote.Address, remote.Port);
                    return response;
                }
            }
        }
    }

    public class Engine
    {
        public byte[] Id { get; set; } = Guid.NewGuid().ToByteArray().Take(12).ToArray();
        public Dictionary<string, User> Users { get; } = new Dictionary<string, User>();
    }

    public class SessionSecurity
    {
        public Engine AuthoritativeEngine { get; } = new Engine();
    }

    /// <summary>
    /// Receives requests on its endpoint and hands each to the callback, which usually answers with
    /// CreateResponse (built from Variables, typed and guarded by Mib) and Send.
    /// </summary>
    public class Agent
    {
        private readonly Stopwatch upTime = Stopwatch.StartNew();
        private long upTimeOffset;
        private Listener listener;

        public SessionSecurity Security { get; } = new SessionSecurity();
        public MibNodes Mib { get; } = new MibNodes();
        public VariableList Variables { get; } = new VariableList();

        /// <summary>Hundredths of a second since the agent was made (or since the value set).</summary>
        public long SysUpTime
        {
            get { return upTimeOffset + upTime.ElapsedMilliseconds / 10; }
            set { upTimeOffset = value; upTime.Restart(); }
        }

        public void Start(RequestReceived callback, System.Net.IPEndPoint localEndPoint, bool acceptBroadcast, object state)
        {
            listener = new Listener(localEndPoint, acceptBroadcast, message =>
            {
                var request = message as RequestMessage;
                if (request != null)
                {
                    callback(this, request, state);
                }
            });
        }

        public void Send(MessageBase message, System.Net.IPEndPoint remote)
        {
            if (listener == null)
            {
                listener = new Listener(new System.Net.IPEndPoint(IPAddress.Any, 0), false, m => { });
            }
            listener.Send(message, remote);
        }

        /// <summary>
        /// Answers get, getnext, getbulk and set from Variables. A set changes only existing variables whose
        /// MIB node is read-write or read-create, with a value of the same type; else the response carries
        /// the error (v1: noSuchName or badValue) and the index of the variable at fault.
        /// </summary>
        public ResponseMessage CreateResponse(RequestMessage request)
        {
            var response = new ResponseMessage { Version = request.Version, Community = request.Community, Id = request.Id, Security = request.Security };
            bool v1 = request.Version == SnmpVersion.Ver1;
            lock (this)
            {
                if (request is GetBulkMessage)
                {
                    var bulk = (GetBulkMessage)request;
                    int nonRepeaters = Math.Max(0, Math.Min(bulk.NonRepeaters, bulk.Variables.Count));
                    for (int i = 0; i < nonRepeaters; i++)
                    {
                        response.Variables.Add(NextOrEnd(bulk.Variables[i].Id));
                    }
                    List<string> last = bulk.Variables.Skip(nonRepeaters).Select(v => v.Id).ToList();
                    for (int r = 0; r < Math.Max(0, bulk.Repetitions) && last.Count > 0 && response.Variables.Count < 1000; r++)
                    {
                        List<Variable> row = last.Select(NextOrEnd).ToList();
                        row.ForEach(response.Variables.Add);
                        if (row.All(v => v.Value is EndOfMibView))
                        {
                            break;
                        }
                        last = row.Select(v => v.Id).ToList();
                    }
                    return response;
                }

                for (int i = 0; i < request.Variables.Count; i++)
                {
                    Variable asked = request.Variables[i];
                    Variable found = request is GetNextMessage ? Variables.Next(asked.Id) : Variables[asked.Id];
                    ErrorStatus error = ErrorStatus.NoError;
                    if (request is SetMessage)
                    {
                        MibNode node = found == null ? null : Mib.NodeOf(found.Id);
                        if (found == null)
                        {
                            error = v1 ? ErrorStatus.NoSuchName : ErrorStatus.NoCreation;
                        }
                        else if (node == null || (node.Access != Access.ReadWrite && node.Access != Access.ReadCreate))
                        {
                            error = v1 ? ErrorStatus.NoSuchName : ErrorStatus.NotWritable;
                        }
                        else if (asked.Value.GetType() != found.Value.GetType())
                        {
                            error = v1 ? ErrorStatus.BadValue : ErrorStatus.WrongType;
                        }
                    }
                    else if (found == null && v1)
                    {
                        error = ErrorStatus.NoSuchName;
                    }
                    if (error != ErrorStatus.NoError)
                    {
                        response.ErrorStatus = error;
                        response.ErrorIndex = i + 1;
                        response.Variables.Clear();
                        request.Variables.ToList().ForEach(response.Variables.Add);
                        return response;
                    }
                    if (request is SetMessage)
                    {
                        response.Variables.Add(asked);
                    }
                    else if (found != null)
                    {
                        response.Variables.Add(found);
                    }
                    else if (request is GetNextMessage)
                    {
                        response.Variables.Add(new Variable(asked.Id, new EndOfMibView()));
                    }
                    else
                    {
                        response.Variables.Add(new Variable(asked.Id, Mib.NodeOf(asked.Id) != null ? (SimpleTaggedType)new NoSuchInstance() : new NoSuchObject()));
                    }
                }
                if (request is SetMessage)
                {
                    request.Variables.ToList().ForEach(v => Variables[v.Id].Value = v.Value);
                }
            }
            return response;
        }

        private Variable NextOrEnd(string id)
        {
            return Variables.Next(id) ?? new Variable(id, new EndOfMibView());
        }
    }
}
