/*
 * Holds a WCF channel to the contract T. The channel comes from a ChannelFactory or, when isDuplex
 * is set, a DuplexChannelFactory, built lazily from the named configuration endpoint.
 * CreateChannel builds the channel on a separate thread and exposes it as Client through a proxy
 * that runs contract calls one at a time. Any failure drops the factories and the channel. The
 * next CreateChannel or Ping then rebuilds them at the address last set through MyEndpointAddress,
 * or else at the one from AppConfig.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// Contract calls go through Client. Once CreateChannel succeeds, Client is a proxy over the
    /// real channel. T must be IWCFPingable because Ping forwards to Client.Ping.
    /// </summary>
    public abstract class WCFClient<T> : IDisposable where T : IWCFPingable
    {
        /// <summary>
        /// Null until CreateChannel succeeds, and null again after CloseChannel.
        /// </summary>
        private T client;

        /// <summary>
        /// Only one of the two factories is used, picked by isDuplex in GetFactory. Null means the
        /// next GetFactory builds a new one.
        /// </summary>
        private ChannelFactory<T> factory;
        private DuplexChannelFactory<T> duplexFactory;
        /// <summary>
        /// Set by CreateChannel after its thread ends and cleared by CloseChannel. Run catches its
        /// own exceptions, so this can be true while Client is null; Ping checks Client for that
        /// case.
        /// </summary>
        private bool connected;
        // The address last set through MyEndpointAddress: a factory built again (after a failed channel) keeps it.
        private EndpointAddress endpointAddress;
        /// <summary>
        /// Configuration endpoint name, used both to build the factories and to look up host, port
        /// and suffix in AppConfig.
        /// </summary>
        private readonly string endpointName;
        private readonly bool isDuplex;

        #region abstract
        #region Constructors
        /// <summary>
        /// Builds nothing: the factory and channel are created on first use.
        /// </summary>
        protected WCFClient(string endpointName, bool isDuplex)
        {
            this.endpointName = endpointName;
            this.isDuplex = isDuplex;
        }
        #endregion
        public void UpdateEndpoint()
        {
            EndPoint ep = AppConfig.Load().GetClientEndpoint(endpointName);

            var uriBuilder = new UriBuilder(this.EndpointAddressUri.Scheme, ep.AddressHost, ep.AddressPort, ep.Suffix);

            this.MyEndpointAddress = new EndpointAddress(uriBuilder.Uri);
        }

        /// <summary>
        /// The copy refers to the same channel and factory objects as the source, so CloseChannel
        /// on either aborts the channel the other still holds.
        /// </summary>
        protected WCFClient(WCFClient<T> client)
        {
            Client = client.Client;
            factory = client.factory;
            duplexFactory = client.duplexFactory;
            connected = client.connected;
            endpointAddress = client.endpointAddress;
            endpointName = client.endpointName;
            isDuplex = client.isDuplex;
        }

        ~WCFClient()
        {
            this.Dispose(false);
        }
        #region Properties
        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        #endregion
        #region Methods

        /// <summary>
        /// disposing is not looked at, so both paths abort the channel. IsDisposed makes any later
        /// call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                CloseChannel();

                // Flag the object as disposed
                this.IsDisposed = true;
            }
        }


        /// <summary>
        /// Releases the resources used.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        #endregion
        #region Properties
        public T Client
        {
            get { return client; }
            set { client = value; }
        }

        /// <summary>
        /// Reading this builds a factory if none exists.
        /// </summary>
        public Uri EndpointAddressUri
        {
            get
            {
                return GetFactory().Endpoint.Address.Uri;
            }
        }

        /// <summary>
        /// Set-only. The value is kept in endpointAddress and written to the current factory, which
        /// is built first if needed.
        /// </summary>
        public EndpointAddress MyEndpointAddress
        {
            set
            {
                endpointAddress = value;
                GetFactory().Endpoint.Address = value;
            }
        }

        #endregion
        #region Methods

        public void CloseConnection()
        {
        }

        public void CloseChannel()
        {
            // Cleared first, so the next CreateChannel builds a new channel even if the abort
            // below throws, from new factories: under Mono aborting a channel disposes its factory's
            // channel factory too (ObjectDisposedException on the next CreateChannel).
            connected = false;
            factory = null;
            duplexFactory = null;
            // Abort rather than Close, so nothing waits on the server. Exceptions are dropped; if
            // Abort throws, Client keeps its old value until the next CreateChannel replaces it.
            try
            {
                if (Client != null)
                {
                    ((ICommunicationObject)client).Abort();
                    Client = default(T);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Does nothing while connected. Otherwise it runs Run on its own thread and blocks in Join
        /// until that thread ends. Because Run catches its own exceptions, this catch only sees
        /// failures to start or join the thread.
        /// </summary>
        public void CreateChannel()
        {
            if (!connected)
            {
                try
                {
                    var thread = new Thread(Run) { Name = "CreateChannel thread" };
                    thread.Start();
                    thread.Join();
                    connected = true;
                }
                catch (Exception ex)
                {
                    CloseChannel();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// result starts as OK. Each way the ping can fail aborts the channel, so the next Ping
        /// builds a new one through CreateChannel: no channel, an exception, or a pingFailed code
        /// in the answer.
        /// </summary>
        public void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                CreateChannel();

                if (Client == null)
                {
                    CloseChannel();
                    result.AddErrorCode(new WCFMethodResult(WCFErrorCode.pingFailed, "Client is null."));
                    return;
                }

                Client.Ping(guid, out result);

                if (result.Contains(ErrorCode.ErrorDomain.Wcf, (int)WCFErrorCode.pingFailed))
                    CloseChannel();
            }
            catch (Exception ex)
            {
                CloseChannel();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.pingFailed, ex.ToString()));
            }
        }

        private ChannelFactory<T> GetFactory()
        {
            return isDuplex ? (ChannelFactory<T>)GetDuplexChannelFactory() : GetChannelFactory();
        }

        private ChannelFactory<T> GetChannelFactory()
        {
            if (factory == null)
            {
                // factory is assigned before UpdateEndpoint runs because UpdateEndpoint reads the
                // scheme through GetFactory. Assigned later, that call would keep building
                // factories.
                factory = new ChannelFactory<T>(endpointName);
                if (endpointAddress != null)
                    factory.Endpoint.Address = endpointAddress;
                else
                    UpdateEndpoint();
            }

            return factory;
        }

        private DuplexChannelFactory<T> GetDuplexChannelFactory()
        {
            if (duplexFactory == null)
            {
                // This instance is passed as the callback object, so the server's callbacks on a
                // duplex channel are dispatched to it.
                duplexFactory = new DuplexChannelFactory<T>(this, endpointName);
                if (endpointAddress != null)
                    duplexFactory.Endpoint.Address = endpointAddress;
                else
                    UpdateEndpoint();
            }

            return duplexFactory;
        }
        
        #endregion

        #region IWCFPingable Members
        #region IWCFPingable Members

        /// <summary>
        /// Throws unless a channel exists and is Opened. The cast works on the proxy because
        /// CanCastTo accepts any type the real channel implements.
        /// </summary>
        public void Connect()
        {
            if (Client == null || ((ICommunicationObject)client).State != CommunicationState.Opened)
            {
                throw new Exception("Communication channel not in opened state.");
            }
        }

        public void PingCallback()
        {
        }


        #endregion
        #endregion

        /// <summary>
        /// Stores the proxy wrapping a new channel as Client. Errors are logged, not rethrown.
        /// </summary>
        private void Run()
        {
            try
            {
                Client = (T)new OneCallAtATime(GetFactory().CreateChannel()).GetTransparentProxy();
            }
            catch (Exception e)
            {
                // Both factories are dropped, so the next attempt rebuilds one at the address last
                // set (else the config's).
                factory = null;
                duplexFactory = null;
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "CreateChannel failed : Exception : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Hands the calls of the contract on to the channel one at a time; other calls (the channel's
        /// ICommunicationObject) go straight through. Under Mono a server's callback on a duplex channel (the
        /// servers' Ping calls back) reads the client's next request instead of its answer when two threads
        /// call on one channel at once (callbackFailed, pingFailed).
        /// </summary>
        private class OneCallAtATime : RealProxy, IRemotingTypeInfo
        {
            private readonly T channel;

            public OneCallAtATime(T channel) : base(typeof(T))
            {
                this.channel = channel;
            }

            public string TypeName { get; set; }

            /// <summary>
            /// Lets the proxy be cast to any type the real channel implements, such as the
            /// ICommunicationObject used by CloseChannel and Connect.
            /// </summary>
            public bool CanCastTo(Type fromType, object o)
            {
                return fromType.IsInstanceOfType(channel);
            }

            /// <summary>
            /// Calls declared on T, or on an interface T extends, run under a lock on this proxy.
            /// Others, such as Abort, skip the lock and can run during a contract call. The
            /// arguments array receives the call's out values and is returned in the ReturnMessage,
            /// which is how Ping's result reaches the caller.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                object[] arguments = call.Args;
                try
                {
                    object returned;
                    if (call.MethodBase.DeclaringType.IsAssignableFrom(typeof(T)))
                    {
                        lock (this)
                        {
                            returned = call.MethodBase.Invoke(channel, arguments);
                        }
                    }
                    else
                    {
                        returned = call.MethodBase.Invoke(channel, arguments);
                    }
                    return new ReturnMessage(returned, arguments, arguments.Length, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    // Unwraps the reflection wrapper so the caller sees the channel's own
                    // exception. Other exception types are not caught here.
                    return new ReturnMessage(e.InnerException, call);
                }
            }
        }
    }
}
