/*
 * Wraps a WCF channel to the IWCFOms service so callers get each operation as a local method that
 * reports failures through MethodResult instead of throwing, and, when built as duplex, receives
 * the service's callbacks and re-raises them as .NET events. A channel factory is built lazily
 * from the named client endpoint, and its address is then rewritten from AppConfig. CreateChannel,
 * which Ping calls first, runs the factory's CreateChannel on a separate thread that the caller
 * joins. Every other operation first calls Connect, which throws unless Client holds a channel in
 * the Opened state, then forwards the call and turns any exception into a generalOMSException
 * entry. CloseChannel aborts the channel and clears the connected flag so that the next
 * CreateChannel builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Common.Model;

namespace BELROBEX
{
    /// <summary>
    /// Multiple lets WCF dispatch several callbacks on this object at once, and
    /// UseSynchronizationContext = false means they run on WCF's own threads rather than being
    /// posted to a UI context, so event handlers below may be invoked concurrently and off the UI
    /// thread.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFOmsClient : IWCFOms, IWCFOmsCallback, IDisposable
    {

        /// <summary>
        /// The channel proxy every forwarded call goes through; null until Run succeeds and reset
        /// to null by CloseChannel.
        /// </summary>
        private IWCFOms client;
        /// <summary>
        /// Lazily built by GetChannelFactory and used only when isDuplex is false; Run resets it to
        /// null when channel creation fails.
        /// </summary>
        private ChannelFactory<IWCFOms> factory;
        /// <summary>
        /// Lazily built by GetDuplexChannelFactory with this object as the callback instance; Run
        /// resets it to null on a failed channel creation, just like factory.
        /// </summary>
        private DuplexChannelFactory<IWCFOms> duplexFactory;
        /// <summary>
        /// Set once CreateChannel's worker thread has finished and cleared by CloseChannel; while
        /// it is true, CreateChannel does nothing.
        /// </summary>
        private bool connected;
        /// <summary>
        /// Name of the client endpoint in the WCF configuration; it is used both to build the
        /// factory and to look up host, port and suffix in AppConfig.
        /// </summary>
        private string endpointName;
        /// <summary>
        /// Chooses between the duplex and the plain factory in GetFactory; it is fixed at
        /// construction.
        /// </summary>
        private bool isDuplex;

        /// <summary>
        /// Public construction is always duplex, so the factory registers this instance to receive
        /// the service's callbacks.
        /// </summary>
        public WCFOmsClient(string endpointName)
            : this(endpointName, true)
        {
        }

        /// <summary>
        /// Only stores settings; no factory or channel exists until the first GetFactory or
        /// CreateChannel call.
        /// </summary>
        protected WCFOmsClient(string endpointName, bool isDuplex)
        {
            this.endpointName = endpointName;
            this.isDuplex = isDuplex;
        }

        /// <summary>
        /// Overrides the factory's endpoint address with the host, port and suffix stored in
        /// AppConfig for endpointName, keeping the scheme the factory already has.
        /// </summary>
        public void UpdateEndpoint()
        {
            // Reads AppConfig afresh on each call, so a changed configuration takes effect the
            // next time a factory is built.
            var endPoint = AppConfig.Load().GetClientEndpoint(endpointName);
            // EndpointAddressUri goes through GetFactory; when UpdateEndpoint is reached from
            // inside GetChannelFactory or GetDuplexChannelFactory, the factory field is already
            // assigned, so this returns it instead of recursing. Called directly before any
            // factory exists, GetFactory builds one and runs a nested UpdateEndpoint first, and
            // the address is then set twice to the same value.
            var uriBuilder = new UriBuilder(EndpointAddressUri.Scheme, endPoint.AddressHost, endPoint.AddressPort, endPoint.Suffix);
            // The new address only shows up in channels the factory creates afterwards; a channel
            // already held in Client keeps its old address until CloseChannel and a new
            // CreateChannel.
            MyEndpointAddress = new EndpointAddress(uriBuilder.Uri);
        }

        /// <summary>
        /// Makes a second wrapper over the same channel and factories. Aborting the channel through
        /// one instance leaves the other still referencing the aborted proxy, with its own
        /// connected flag unchanged.
        /// </summary>
        protected WCFOmsClient(WCFOmsClient client)
        {
            Client = client.Client;
            factory = client.factory;
            duplexFactory = client.duplexFactory;
            connected = client.connected;
            endpointName = client.endpointName;
            isDuplex = client.isDuplex;
        }

        /// <summary>
        /// Finalizer path; it runs the same CloseChannel as Dispose, unless Dispose already ran and
        /// suppressed finalization.
        /// </summary>
        ~WCFOmsClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Guards Dispose(bool) so that CloseChannel runs at most once per instance, whether it is
        /// reached through Dispose or the finalizer.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// The disposing flag is not consulted; both paths abort the channel. Factories are left as
        /// they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                CloseChannel();
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer no longer needs to run, because the channel
            // has already been closed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Exposed with a public setter, so outside code can also install or clear the proxy that
        /// every forwarded call uses.
        /// </summary>
        public IWCFOms Client
        {
            get { return client; }
            set { client = value; }
        }

        /// <summary>
        /// Reading this builds the factory if none exists yet, because it goes through GetFactory.
        /// </summary>
        public Uri EndpointAddressUri
        {
            get { return GetFactory().Endpoint.Address.Uri; }
        }

        /// <summary>
        /// Write-only; assigning it also builds the factory if none exists yet. UpdateEndpoint is
        /// its caller in this class.
        /// </summary>
        public EndpointAddress MyEndpointAddress
        {
            set { GetFactory().Endpoint.Address = value; }
        }

        /// <summary>
        /// Every forwarding method calls this from its catch block; it has no body, so after a
        /// failed call the channel and the connected flag stay as they were. Only CloseChannel and
        /// Ping reset them.
        /// </summary>
        public void CloseConnection()
        {
        }

        /// <summary>
        /// Tears down the current channel so that the next CreateChannel starts over. Ping calls it
        /// on failure, as do Dispose and CreateChannel's error path.
        /// </summary>
        public void CloseChannel()
        {
            // Cleared before the abort so that, even if the abort throws, the next CreateChannel
            // still rebuilds the channel.
            connected = false;
            try
            {
                // Abort rather than Close, so there is no graceful handshake that could block or
                // throw on a faulted channel; any exception here is swallowed.
                if (Client != null)
                {
                    (client as ICommunicationObject).Abort();
                    // Leaves Client null, so until a new channel is created each Connect call
                    // throws and every forwarded call returns a generalOMSException result.
                    Client = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing while connected is true, even if the channel held in Client has since
        /// faulted; callers reach a fresh channel only after CloseChannel has cleared the flag.
        /// </summary>
        public void CreateChannel()
        {
            if (!connected)
            {
                try
                {
                    // Channel creation runs in Run on its own named thread, and Join below blocks
                    // the caller until it finishes, so the call as a whole stays synchronous.
                    System.Threading.Thread t = new System.Threading.Thread(this.Run)
                    {
                        Name = "CreateChannel thread" 
                    };
                    t.Start();
                    t.Join();

                    // Run catches and logs its own exceptions, so connected becomes true once the
                    // thread ends even when no channel was built and Client is still null. The
                    // next call on Client then throws, and Ping's catch handles it through
                    // CloseChannel.
                    connected = true;
                }
                catch (Exception e)
                {
                    // Only failures to start or join the thread arrive here; the partial state is
                    // cleared before the exception is rethrown to the caller.
                    CloseChannel();
                    throw e;
                }
            }
        }

        /// <summary>
        /// The only forwarding method that creates the channel itself; the others assume a channel
        /// already in the Opened state.
        /// </summary>
        public void Ping(Guid guid, out MethodResult result)
        {
            // Replaced by the service's own result when the forwarded call returns normally.
            result = MethodResult.OK;
            try
            {
                // A no-op when connected is already true; otherwise it builds a new channel
                // through the factory.
                CreateChannel();
                Client.Ping(guid, out result);
                // When the returned result carries code 13 in the Wcf error domain, the channel is
                // aborted even though the call returned, so the next Ping builds a new one.
                if (result.Contains(ErrorCode.ErrorDomain.Wcf, 13))
                {
                    CloseChannel();
                }
            }
            catch (Exception e)
            {
                CloseChannel();
                // Unlike the other operations, the failure is recorded as pingFailed and carries
                // the whole exception text, stack trace included, not just its message.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.pingFailed, e.ToString()));
            }
        }

        /// <summary>
        /// Single entry point to the factory for Run, EndpointAddressUri and MyEndpointAddress; the
        /// duplex factory derives from ChannelFactory&lt;IWCFOms&gt;, so both kinds can be returned
        /// as that type.
        /// </summary>
        private ChannelFactory<IWCFOms> GetFactory()
        {
            if (isDuplex)
                return GetDuplexChannelFactory();
            return GetChannelFactory();
        }

        private ChannelFactory<IWCFOms> GetChannelFactory()
        {
            if (factory == null)
            {
                // Built from the configuration entry named endpointName, and assigned to the field
                // before UpdateEndpoint runs so that the nested GetFactory call finds it.
                factory = new ChannelFactory<IWCFOms>(endpointName);
                // Replaces the configured address with the one from AppConfig before any channel
                // is created from this factory.
                UpdateEndpoint();
            }
            return factory;
        }

        private DuplexChannelFactory<IWCFOms> GetDuplexChannelFactory()
        {
            if (duplexFactory == null)
            {
                // Passing this as the callback instance routes every IWCFOmsCallback message from
                // the service to the DataOms… methods of this same object.
                duplexFactory = new DuplexChannelFactory<IWCFOms>(this, endpointName);
                // Same ordering as in GetChannelFactory: the field is set first so UpdateEndpoint
                // can reach the new factory.
                UpdateEndpoint();
            }
            return duplexFactory;
        }

        /// <summary>
        /// Despite its name, it opens nothing; it only verifies the channel and throws a plain
        /// Exception, which each forwarding method's catch turns into a generalOMSException result.
        /// </summary>
        public void Connect()
        {
            // Both a missing channel and one in any state other than Opened, such as Created,
            // Faulted or Closed, fail this check.
            if (Client == null || (Client as ICommunicationObject).State != CommunicationState.Opened)
            {
                throw new Exception("Communication channel not in opened state.");
            }
        }

        #region IWCF methods.


        /// <summary>
        /// interface callback function
        /// </summary>
        public void PingCallback()
        {
        }

        /// <summary>
        /// Thread method
        /// </summary>
        private void Run()
        {
            try
            {
                // Runs on the CreateChannel thread; the proxy it returns is stored in Client for
                // every later forwarded call.
                Client = GetFactory().CreateChannel();
            }
            catch (Exception ex)
            {
                factory = null;             // reset because the factory will throw an exception if it points to a closed endpoint
                // Whichever factory was in use, both are cleared, so the next GetFactory call
                // builds a new one and reads the AppConfig address again.
                duplexFactory = null;
                // The exception is logged and swallowed; CreateChannel cannot see it, and the only
                // trace left is Client being null.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "CreateChannel failed : Exception : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Login method
        /// </summary>
        public void Login(string user, string pass, out MethodResult result)
        {
            // Same pattern as every other operation after Ping: preset to OK, then overwritten by
            // the service's result, or, if anything throws, extended with an error entry.
            result = MethodResult.OK;
            try
            {
                // Throws when no opened channel exists, for example before any Ping, so Login then
                // fails without contacting the service.
                Connect();
                Client.Login(user, pass, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                // The entry records the method name and only the exception message, not its stack
                // trace.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "Login", ex.Message));
            }
        }

        /// <summary>
        /// Logout method
        /// </summary>
        public void Logout(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Logout(out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException,"Logout", ex.Message));
            }
        }

        /// <summary>
        /// GetNetworkElementsAndLinks method
        /// </summary>
        public void GetNetworkElementsAndLinks(out NetworkElementData networkElements, out List<LinkAddress> linkAddresses, out MethodResult result)
        {
            // Outputs are preset so they stay as empty objects rather than null unless the
            // forwarded call assigns them.
            result = MethodResult.OK;
            networkElements = new NetworkElementData();
            linkAddresses = new List<LinkAddress>();
            try
            {
                Connect();
                // On success, the service's values replace the empty defaults set above.
                Client.GetNetworkElementsAndLinks(out networkElements, out linkAddresses, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetNetworkElementsAndLinks", ex.Message));
            }
        }

        /// <summary>
        /// GetNetworkElements method
        /// </summary>
        public void GetNetworkElements(out NetworkElementData networkElements, out MethodResult result)
        {
            // Empty NetworkElementData is the default if the forwarded call does not assign the
            // output.
            result = MethodResult.OK;
            networkElements = new NetworkElementData();
            try
            {
                Connect();
                Client.GetNetworkElements(out networkElements, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetNetworkElements", ex.Message));
            }
        }

        /// <summary>
        /// GetLinks method
        /// </summary>
        public void GetLinks(out List<LinkAddress> linkAddresses, out MethodResult result)
        {
            result = MethodResult.OK;
            // Empty list default for the link addresses, as in GetNetworkElementsAndLinks.
            linkAddresses = new List<LinkAddress>();
            try
            {
                Connect();
                Client.GetLinks(out linkAddresses, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetLinks", ex.Message));
            }
        }

        /// <summary>
        /// GetOperationalState method
        /// </summary>
        public void GetOperationalState(string omsAddr, out string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // String.Empty is the default state value when the forwarded call does not assign it.
            value = String.Empty;
            try
            {
                Connect();
                Client.GetOperationalState(omsAddr, out value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetOperationalState", ex.Message));
                // The six state getters, for operational, connection and link state, are the only
                // forwarding methods that also write the failure, along with the full exception,
                // to the WCF trace.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "{0}. Exception details: Details: {1}", result, ex);
            }
        }

        /// <summary>
        /// GetOperationalState method
        /// </summary>
        public void GetOperationalState(Address address, out string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // Overload keyed by Address instead of a string address; apart from that key it
            // behaves like the one above.
            value = String.Empty;
            try
            {
                Connect();
                Client.GetOperationalState(address, out value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetOperationalState", ex.Message));
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "{0}. Exception details: Details: {1}", result, ex);
            }
        }

        /// <summary>
        /// GetConnectionState method
        /// </summary>
        public void GetConnectionState(string omsAddr, out string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // Empty string default when no connection state comes back.
            value = string.Empty;
            try
            {
                Connect();
                Client.GetConnectionState(omsAddr, out value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetConnectionState", ex.Message));
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "{0}. Exception details: Details: {1}", result, ex);
            }
        }

        /// <summary>
        /// GetConnectionState method
        /// </summary>
        public void GetConnectionState(Address address, out string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // Address-keyed overload with the same defaults, error entry and logging as the string
            // version.
            value = string.Empty;
            try
            {
                Connect();
                Client.GetConnectionState(address, out value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetConnectionState", ex.Message));
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "{0}. Exception details: Details: {1}", result, ex);
            }
        }

        /// <summary>
        /// GetLinkState method
        /// </summary>
        public void GetLinkState(LinkAddress linkAddress, out string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // Keyed by a LinkAddress; otherwise identical to the other state getters.
            value = string.Empty;
            try
            {
                Connect();
                Client.GetLinkState(linkAddress, out value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetLinkState", ex.Message));
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "{0}. Exception details: Details: {1}", result, ex);
            }
        }

        /// <summary>
        /// GetLinkState method
        /// </summary>
        public void GetLinkState(string omsAddr, out string value, out MethodResult result)
        {
            result = MethodResult.OK;
            // String-keyed variant of GetLinkState.
            value = string.Empty;
            try
            {
                Connect();
                Client.GetLinkState(omsAddr, out value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetLinkState", ex.Message));
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "{0}. Exception details: Details: {1}", result, ex);
            }
        }

        /// <summary>
        /// ChangeSubscription method
        /// </summary>
        public void ChangeSubscription(SubscriptionType subscriptionType, List<Address> addresses, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Subscription changes decide which DataOms… callbacks the service sends to this
            // object; they take effect only over a duplex channel.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ChangeSubscription(subscriptionType, addresses, profile, cookie, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ChangeSubscription", ex.Message));
            }
        }

        /// <summary>
        /// ChangeSubscription method
        /// </summary>
        public void ChangeSubscription(SubscriptionType subscriptionType, List<string> omsAddresses, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Same as the overload above, but with addresses given as strings.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ChangeSubscription(subscriptionType, omsAddresses, profile, cookie, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ChangeSubscription", ex.Message));
            }
        }

        /// <summary>
        /// GetProperty method
        /// </summary>
        public string GetProperty(string omsAddr, string propertyName, out MethodResult result)
        {
            // The return value comes straight from the service when the call succeeds.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetProperty(omsAddr, propertyName, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetProperty", ex.Message));
            }
            // Reached only after an exception, so a null return together with an error entry in
            // result marks a failed call.
            return null;
        }

        /// <summary>
        /// GetMeasuredProperty method
        /// </summary>
        public string GetMeasuredProperty(string omsAddr, string propertyName, out MethodResult result)
        {
            // Same return convention as GetProperty: the service's value on success, null after an
            // exception.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetMeasuredProperty(omsAddr, propertyName, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetMeasuredProperty", ex.Message));
            }
            return null;
        }

        /// <summary>
        /// FindProperties method
        /// </summary>
        public List<PropertyData> FindProperties(string strUrl, string searchString, bool bExpected, out MethodResult result)
        {
            // On failure this returns null, not an empty list, so callers need to check for null
            // before iterating.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.FindProperties(strUrl, searchString, bExpected, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "FindProperties", ex.Message));
            }
            return null;
        }

        /// <summary>
        /// GenerateReport method
        /// </summary>
        public string GenerateReport(ReportType repType, out MethodResult result)
        {
            // The report text is returned as the service produced it; null means the call threw.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GenerateReport(repType, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GenerateReport", ex.Message));
            }
            return null;
        }

        /// <summary>
        /// Forwards the request for ring data; returns null when Connect or the call throws.
        /// </summary>
        public List<ExtRingData> GetExtRingIds(out MethodResult result)
        {
            // Preset OK result, replaced by the service's result once the call returns.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetExtRingIds(out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetExtRingIds", ex.Message));

            }
            return null;
        }


        /// <summary>
        /// Same null-on-failure convention as GetExtRingIds, applied to the device list.
        /// </summary>
        public List<ExtDevDeviceData> GetExtOTNDevs(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetExtOTNDevs(out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GetExtOTNDevs", ex.Message));

            }
            return null;
        }

        /// <summary>
        /// Sends the device description to the service; any outcome is reported only through
        /// result.
        /// </summary>
        public void CreateExtOTNDev(ExtDevDeviceData data, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateExtOTNDev(data, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "CreateExtOTNDev", ex.Message));
            }
        }

        /// <summary>
        /// GenerateAlarms method
        /// </summary>
        public void GenerateAlarms(int num, int delay, out MethodResult result)
        {
            // Both count and delay are passed to the service without being checked or changed
            // here.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GenerateAlarms(num, delay, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "GenerateAlarms", ex.Message));
            }
        }

        /// <summary>
        /// Network and subnetwork creation, deletion, node and property setters that follow share
        /// one shape: Connect, forward, and on exception add a generalOMSException entry naming the
        /// method.
        /// </summary>
        public void CreateNetwork(string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateNetwork(name, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "CreateNetwork", ex.Message));
            }
        }

        /// <summary>
        /// Deletes by name on the service side; a missing channel shows up as an error entry, not
        /// as an exception.
        /// </summary>
        public void DeleteNetwork(string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteNetwork(name, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "DeleteNetwork", ex.Message));
            }
        }

        /// <summary>
        /// The subnetwork type and id are forwarded unchanged alongside the name.
        /// </summary>
        public void CreateSubNetwork(string name, SubNetworkType type, string id, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateSubNetwork(name, type, id, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "CreateSubNetwork", ex.Message));
            }
        }

        /// <summary>
        /// Mirror of CreateSubNetwork, keyed only by name.
        /// </summary>
        public void DeleteSubNetwork(string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteSubNetwork(name, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "DeleteSubNetwork", ex.Message));
            }
        }

        /// <summary>
        /// All node attributes are forwarded in one call; nothing is checked locally.
        /// </summary>
        public void CreateNode(string address, string name, int number, NodeType type, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateNode(address, name, number, type, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "CreateNode", ex.Message));
            }
        }

        /// <summary>
        /// Like CreateNode, with an extra IP address argument forwarded to the service.
        /// </summary>
        public void CreateEtsExtDevNode(string address, string name, int number, NodeType type, string ipaddress, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateEtsExtDevNode(address, name, number, type, ipaddress, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "CreateEtsExtDevNode", ex.Message));
            }
        }

        /// <summary>
        /// Removes a node by its address string.
        /// </summary>
        public void DeleteNode(string address, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteNode(address, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "DeleteNode", ex.Message));
            }
        }

        /// <summary>
        /// Writes one key/value pair at the given address; reading it back goes through
        /// GetProperty.
        /// </summary>
        public void SetProperty(string address, string key, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetProperty(address, key, value, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "SetProperty", ex.Message));
            }
        }

        /// <summary>
        /// Forwards the address only; the service's answer arrives in result.
        /// </summary>
        public void ConnectSubNetwork(string address, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ConnectSubNetwork(address, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ConnectSubNetwork", ex.Message));
            }
        }

        /// <summary>
        /// Counterpart of ConnectSubNetwork, with the same error handling.
        /// </summary>
        public void DisconnectSubNetwork(string address, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DisconnectSubNetwork(address, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "DisconnectSubNetwork", ex.Message));
            }
        }

        #region services

        /// <summary>
        /// The service operations in this region follow the same Connect, forward and catch pattern
        /// as the rest, each naming itself in the error entry.
        /// </summary>
        public void ServiceCreate(string name, ServiceType type, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ServiceCreate(name, type, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ServiceCreate", ex.Message));
            }
        }

        /// <summary>
        /// Adds a port, given as a URL string, to the named service.
        /// </summary>
        public void ServiceInsertPort(string name, string portUrl, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ServiceInsertPort(name, portUrl, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ServiceInsertPort", ex.Message));
            }
        }

        /// <summary>
        /// Removes the given port URL from the named service.
        /// </summary>
        public void ServiceDeletePort(string name, string portUrl, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ServiceDeletePort(name, portUrl, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ServiceDeletePort", ex.Message));
            }
        }

        /// <summary>
        /// Forwards a reservation request for the named service.
        /// </summary>
        public void ServiceReserve(string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ServiceReserve(name, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ServiceReserve", ex.Message));
            }
        }

        /// <summary>
        /// Removes the named service on the server side.
        /// </summary>
        public void ServiceDelete(string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ServiceDelete(name, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ServiceDelete", ex.Message));
            }
        }

        /// <summary>
        /// Forwards a load request for the named service; its outcome comes back only in result.
        /// </summary>
        public void ServiceLoad(string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ServiceLoad(name, out result);
            }
            catch (Exception ex)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalOMSException, "ServiceLoad", ex.Message));
            }
        }

        #endregion

        /// <summary>Occurs when [data oms connection state changed event].</summary>
        public event DataOmsConnectionStateChangedDelegate DataOmsConnectionStateChangedEvent;

        /// <summary>Datas the oms connection state changed.</summary>
        /// <param name="address">The address.</param>
        /// <param name="value">The value.</param>
        public void DataOmsConnectionStateChanged(Address address, string value)
        {
            // Called by WCF on a callback thread when the service reports a connection state
            // change; it only re-raises the data as an event.
            try
            {
                // With no subscriber the notification is dropped; nothing is queued for later
                // subscribers.
                if (DataOmsConnectionStateChangedEvent != null)
                {
                    DataOmsConnectionStateChangedEvent(address, value);
                }
            }
            catch (Exception ex)
            {
                // A handler exception is logged and swallowed, so it never propagates back into
                // WCF's callback dispatch and the remaining callbacks keep arriving.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms operational state changed event].</summary>
        public event DataOmsOperationalStateChangedDelegate DataOmsOperationalStateChangedEvent;

        /// <summary>Datas the oms operational state changed.</summary>
        /// <param name="address">The address.</param>
        /// <param name="value">The value.</param>
        public void DataOmsOperationalStateChanged(Address address, string value)
        {
            // Re-raises operational state notifications; the handling is identical to
            // DataOmsConnectionStateChanged.
            try
            {
                if (DataOmsOperationalStateChangedEvent != null)
                {
                    DataOmsOperationalStateChangedEvent(address, value);
                }
            }
            catch (Exception ex)
            {
                // Handler failures are logged and not rethrown, as in every callback here.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms name changed event].</summary>
        public event DataOmsNameChangedDelegate DataOmsNameChangedEvent;

        /// <summary>Datas the oms name changed.</summary>
        /// <param name="address">The address.</param>
        /// <param name="value">The value.</param>
        public void DataOmsNameChanged(Address address, string value)
        {
            // Name change notifications carry the element's Address and its new name as a string.
            try
            {
                if (DataOmsNameChangedEvent != null)
                {
                    DataOmsNameChangedEvent(address, value);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms link state changed event].</summary>
        public event DataOmsLinkStateChangedDelegate DataOmsLinkStateChangedEvent;

        /// <summary>Datas the oms link state changed.</summary>
        /// <param name="address">The address.</param>
        /// <param name="value">The value.</param>
        public void DataOmsLinkStateChanged(Address address, string value)
        {
            // Link state notifications are re-raised unchanged to DataOmsLinkStateChangedEvent
            // subscribers.
            try
            {
                if (DataOmsLinkStateChangedEvent != null)
                {
                    DataOmsLinkStateChangedEvent(address, value);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms element added event].</summary>
        public event DataOmsElementAddedDelegate DataOmsElementAddedEvent;

        /// <summary>Datas the oms element added.</summary>
        /// <param name="data">The data.</param>
        public void DataOmsElementAdded(NetworkElementData data)
        {
            // Carries the whole NetworkElementData of the added element instead of an Address and
            // a value.
            try
            {
                if (DataOmsElementAddedEvent != null)
                {
                    DataOmsElementAddedEvent(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms element deleted event].</summary>
        public event DataOmsElementDeletedDelegate DataOmsElementDeletedEvent;

        /// <summary>Datas the oms element deleted.</summary>
        /// <param name="address">The address.</param>
        public void DataOmsElementDeleted(Address address)
        {
            // Deletion notifications carry only the Address of the removed element.
            try
            {
                if (DataOmsElementDeletedEvent != null)
                {
                    DataOmsElementDeletedEvent(address);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms link added event].</summary>
        public event DataOmsLinkAddedDelegate DataOmsLinkAddedEvent;

        /// <summary>Datas the oms link added.</summary>
        /// <param name="address">The address.</param>
        public void DataOmsLinkAdded(Address address)
        {
            // Link additions are reported by Address alone, with no link details.
            try
            {
                if (DataOmsLinkAddedEvent != null)
                {
                    DataOmsLinkAddedEvent(address);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>Occurs when [data oms link deleted event].</summary>
        public event DataOmsLinkDeletedDelegate DataOmsLinkDeletedEvent;

        /// <summary>Datas the oms link deleted.</summary>
        /// <param name="address">The address.</param>
        public void DataOmsLinkDeleted(Address address)
        {
            // Link deletions are reported by Address, like element deletions.
            try
            {
                if (DataOmsLinkDeletedEvent != null)
                {
                    DataOmsLinkDeletedEvent(address);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Nested delegate types for the callback events; each takes the same parameters as the
        /// IWCFOmsCallback method that raises it, so a method's arguments pass straight through.
        /// </summary>
        public delegate void DataOmsConnectionStateChangedDelegate(Address address, string value);
        public delegate void DataOmsElementAddedDelegate(NetworkElementData data);
        public delegate void DataOmsElementDeletedDelegate(Address address);
        public delegate void DataOmsLinkAddedDelegate(Address address);
        public delegate void DataOmsLinkDeletedDelegate(Address address);
        public delegate void DataOmsLinkStateChangedDelegate(Address address, string value);
        public delegate void DataOmsNameChangedDelegate(Address address, string value);
        public delegate void DataOmsOperationalStateChangedDelegate(Address address, string value);
    }
}
