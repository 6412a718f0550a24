/*
 * Wraps a duplex WCF proxy to the inventory manager service so that callers get a MethodResult
 * instead of an exception. Nearly every outgoing method has the same shape. It sets result to OK,
 * calls Connect and forwards its arguments unchanged to Client. On any exception it closes the
 * connection, appends a generalIMException error code holding the method name and the exception
 * text, and returns a fallback value. Calls coming back from the server go two ways: model
 * synchronisation messages are queued on a WCFModelUpdater created by InitializeModelCallback,
 * while entry point, property, IP address and feedback notifications are raised as events.
 * Exceptions thrown inside these callbacks are logged and never reach the server.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// Provides access to WCF server inventory manager functions: Subnet setup, AddNode, DeleteNode, GetAllNodes, etc.
    ///                                                            Also provides callback to inventory manager
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext=false)]
    public class WCFInventoryManagerClient : WCFClient<IWCFInventoryManager>, IWCFInventoryManagerCallback, IWCFInventoryManager
    {
        #region Callback registration
        /// <summary>
        /// Null until InitializeModelCallback runs. While it is null, the element and link
        /// synchronisation callbacks further down drop their data without logging it. It is
        /// disposed only on the Dispose(true) path, never from the finalizer.
        /// </summary>
        private WCFModelUpdater modelUpdater;

        #region Event delegates
        /// <summary>
        /// Each delegate has the same parameters as the callback method that raises it, so that
        /// method can pass its arguments straight through to subscribers without changing them.
        /// </summary>
        public delegate void EntryPointAddedDelegate(EntryPointData entryPointData);
        public delegate void EntryPointDeleteDelegate(EntryPointData entryPointData);
        public delegate void EntryPointPropertyChangeDelegate(Address address, PropertyData data);
        public delegate void ConfiguredPropertyChangeDelegate(Address address, PropertyData data);
        public delegate void MeasuredPropertyChangeDelegate(Address address, PropertyData data);
        public delegate void IpAddressChangeDelegate(string nodeIp, Address nodeAddress, IList<string> otherIps);
        public delegate void FeedbackReceivedDelegate(FeedbackData feedback);
        public delegate void ScenarioFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);
        public delegate void ScenarioStepFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int stepsCompleted);
        #endregion

        #region Event implementation
        /// <summary>
        /// These events are raised from the callback methods at the end of the class. The class is
        /// marked ConcurrencyMode.Multiple with UseSynchronizationContext false, so WCF may run
        /// callbacks on worker threads, and several may run at once. Handlers therefore run off any
        /// UI thread and must do their own marshalling and locking.
        /// </summary>
        public event EntryPointAddedDelegate EntryPointAddedEvent;
        public event EntryPointDeleteDelegate EntryPointDeletedEvent;
        public event EntryPointPropertyChangeDelegate EntryPointPropertyChangeEvent;
        public event ConfiguredPropertyChangeDelegate ConfiguredPropertyChangeEvent;
        public event MeasuredPropertyChangeDelegate MeasuredPropertyChangeEvent;
        public event IpAddressChangeDelegate IpAddressChangeEvent;
        /// <summary>
        /// Raised only by SendFeedback, which the server calls directly. No other method here
        /// raises it.
        /// </summary>
        public event FeedbackReceivedDelegate FeedbackReceived;
        public event ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;
        public event ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Passes the endpoint configuration name and a true flag to WCFClient. The constructor
        /// body does nothing more: every method below calls Connect itself before touching Client.
        /// </summary>
        public WCFInventoryManagerClient(string endpointName)
            : base(endpointName, true)
        {
        }

        /// <summary>
        /// Builds on the WCFClient copy constructor. The modelUpdater field and the event
        /// subscribers are per instance and are not carried over, so the new client applies no
        /// model synchronisation until InitializeModelCallback is called on it.
        /// </summary>
        public WCFInventoryManagerClient(WCFInventoryManagerClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Finalizer path. It passes false, so the managed modelUpdater is not touched and only the
        /// base class cleanup for the non-disposing case runs.
        /// </summary>
        ~WCFInventoryManagerClient()
        {
            Dispose(false);
        }
        #endregion

        #region Desctructor

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing, including a finalizer run after an
        /// explicit Dispose. With disposing true, the model updater is disposed before the base
        /// class runs its own Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && modelUpdater != null)
                {
                    modelUpdater.Dispose();
                }

                base.Dispose(disposing);
                // The flag is set last, so if base.Dispose throws, IsDisposed stays false and a
                // later call runs the whole sequence again.
                IsDisposed = true;
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Must run before synchronisation callbacks arrive for them to reach the model. Each call
        /// builds a new updater bound to the given root and factory and stores it in modelUpdater,
        /// in place of any earlier one.
        /// </summary>
        public void InitializeModelCallback(INetworkElement root, NetworkElementFactory factory)
        {
            modelUpdater = new WCFModelUpdater(root, factory);
        }

        #endregion

        #region Places where communication fails but not initiated for anything specific

        /// <summary>
        /// Gets the possible IP addresses for creating an entry point.
        /// </summary>
        /// <param name="possibleIpAddresses">The possible IP addresses.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public void GetCreateEntryPointParameters(out List<string> possibleIpAddresses, Cookie cookie, out MethodResult result)
        {
            // result is an out parameter and the catch block appends to it, so it has to be
            // assigned before the try. On success the proxy call replaces it with the server's own
            // result.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.GetCreateEntryPointParameters(out possibleIpAddresses, cookie, out result);
            }
            catch (Exception ex)
            {
                // An out parameter must be assigned on every path that leaves the method. The
                // failure path therefore hands back an empty list, not null, and an empty list
                // alone does not show whether the call failed.
                possibleIpAddresses = new List<string>();

                // The connection is closed before the error is recorded, so the next method call
                // reaches Connect with the connection already closed.
                CloseConnection();
                // ex.ToString() carries the exception type, message and stack trace. That whole
                // text travels in the WCFMethodResult together with the generalIMException code
                // and the method name used as a label.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetCreateEntryPointParameters", ex.ToString()));
            }
        }

        /// <summary>
        /// Gets the proposed deployment range for a host (and network gateway)
        /// </summary>
        /// <param name="ipAddress">The IP address of the device.</param>
        /// <param name="gateway">The network gateway (if any) </param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public string DetectSubnetRange(string ipAddress, string gateway, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            // Same wrapping as above. The SNMP v2 and v3 values are all forwarded together, and
            // none is checked or cleared here.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.DetectSubnetRange(ipAddress, gateway, useSNMPv2, snmpCommunity, snmpUser, snmpAuthPassword, snmpPrivPassword, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "DetectSubnetRange", e.ToString()));
                // Null means the call failed and the error is in result. Callers should test
                // result before using the returned range, because the server's own reply could
                // also be null.
                return null;
            }
        }

        /// <summary>
        /// Verifies that the given deployment range is valid
        /// </summary>
        /// <param name="deploymentRange">The submitted range</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public void VerifyNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result)
        {
            // There is no return value. A connection failure shows up as a generalIMException code
            // in the same result object the server would otherwise fill.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.VerifyNewDeploymentRange(entrypointName, deploymentRange, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "VerifyNewDeploymentRange", e.ToString()));
            }
        }

        /// <summary>
        /// Apply a new deployment range to the specific entry point
        /// </summary>
        /// <param name="deploymentRange">The new deployment range</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public void SetNewDeploymentRange(string entrypointName, string deploymentRange, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // Takes the same entrypointName and deploymentRange arguments as
                // VerifyNewDeploymentRange, so a caller can verify a range and then apply it with
                // identical values.
                Connect();
                Client.SetNewDeploymentRange(entrypointName, deploymentRange, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetNewDeploymentRange", e.ToString()));
            }
        }

        /// <summary>
        /// Repolls the EntryPoint.
        /// </summary>
        /// <param name="names">The entry point names.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public void RepollEntryPoint(IList<string> names, Cookie cookie, out MethodResult result)
        {
            // names is forwarded exactly as given. Nothing here checks for an empty or null list,
            // so that case is left to the server.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RepollEntryPoint(names, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "RepollEntryPoint", e.ToString()));
            }
        }

        /// <summary>
        /// Create a new network entrypoint
        /// </summary>
        /// <param name="name">Name of entrypoint</param>
        /// <param name="ipAddress">IP address of entrypoint</param>
        /// <param name="gateway">IP address of network gateway</param>
        /// <param name="rangeStart">First (bottom) IP-address in the range i.e. Layer 3 Network Address. Last octet is ignored.</param>
        /// <param name="rangeMask">Mask for the range</param>
        /// <param name="useSNMPv2">True for using SNMPv2 as security</param>
        /// <param name="snmpCommunity">SNMP Community string for use with SNMPv2</param>
        /// <param name="snmpUser">SNMP Username for use with SNMPv3 Authentication and Privacy</param>
        /// <param name="snmpAuthPassword">SNMP Authencication Password for use with SNMPv3 Authentication and Privacy</param>
        /// <param name="snmpPrivPassword">SNMP Privacy Password for use with SNMPv3 Authentication and Privacy</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void CreateEntryPoint(string name, string ipAddress, string gateway, string rangeStart, String rangeMask, bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            // All ten connection and SNMP settings plus the cookie go to the server in one call.
            // The useSNMPv2 flag travels alongside both the community string and the v3 user and
            // passwords, so the server decides which of them apply.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateEntryPoint(name, ipAddress, gateway, rangeStart, rangeMask, useSNMPv2, snmpCommunity, snmpUser, snmpAuthPassword, snmpPrivPassword, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "CreateEntryPoint", e.ToString()));
            }
        }

        /// <summary>
        /// Create an entry point from a another network(backup network) that should take over from the current acitve network
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ipAddress"></param>
        /// <param name="gateway"></param>
        /// <param name="activeEntryPoint"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void CreateBackupEntryPoint(string name, string ipAddress, string gateway, string activeEntryPoint, Cookie cookie, out MethodResult result)
        {
            // Unlike CreateEntryPoint, no range or SNMP settings are passed. The new entry point
            // is tied to an existing one by the activeEntryPoint name.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreateBackupEntryPoint(name, ipAddress, gateway, activeEntryPoint, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "CreateBackupEntryPoint", e.ToString()));
            }
        }

        /// <summary>
        /// Forwards only the entry point name and cookie. As with the other void calls, a failure
        /// is visible only through result.
        /// </summary>
        public void ActivatedEntryPoint(string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ActivatedEntryPoint(name, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ActivatedEntryPoint", e.ToString()));
            }
        }

        /// <summary>
        /// Delete an existing network entrypoint. Delete the network behind it if the added entry point is the only one with that network assigned.
        /// </summary>
        /// <param name="name">Name of entry point</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void DeleteEntryPoint(string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // The delete is sent by name only. This class keeps no local list of entry points,
                // so nothing here changes whether the call succeeds or fails.
                Connect();
                Client.DeleteEntryPoint(name, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "DeleteEntryPoint", e.ToString()));
            }
        }

        /// <summary>
        /// Get addresses on entrypoints
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns>list of all entrypoints</returns>
        public List<EntryPointData> GetAllEntryPoints(Cookie cookie, out MethodResult result)
        {
            // On failure this returns null, not an empty list, so callers that iterate the return
            // value must check for null or inspect result first.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetAllEntryPoints(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetAllEntryPoints", e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Gets the model of the nodes for a specific entry point
        /// </summary>
        /// <param name="name"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public NetworkElementData GetNodesForEntryPoint(string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetNodesForEntryPoint(name, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetNodesForEntryPoint", e.ToString()));
                // Null on failure. Because the server could also answer with null, result is the
                // only reliable way to tell a failed call apart.
                return null;
            }
        }

        /// <summary>
        /// Unlike most calls, this takes no cookie. The dictionary maps each node Address to a bool
        /// supplied by the server, and is null when the call fails.
        /// </summary>
        public Dictionary<Address, bool> GetCsmsWithValidMemoryCard(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetCsmsWithValidMemoryCard(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetNodesWithValidMemoryCard", e.ToString()));

                return null;
            }
        }

        /// <summary>
        /// Clear DCNs expected values.
        /// This is used to make the system "forget" an expected Link and its DCN values instead to discover what is actually connected.
        /// </summary>
        /// <param name="endPointAddress">Address of the end point</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void ClearDcnExpectedValues(Address endPointAddress, Cookie cookie, out MethodResult result)
        {
            // Works on a single end point Address. SetDcnExpectedValues takes a LinkAddress
            // instead, and the two All variants take an entry point name.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ClearDcnExpectedValues(endPointAddress, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ClearDcnExpectedValues", e.ToString()));
            }
        }

        /// <summary>
        /// Set DCNs expected values.
        /// This is used to verify against specific values based on the Expected values in the DataModel rather than what is already connected
        /// </summary>
        /// <param name="linkAddress">Address of the link</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void SetDcnExpectedValues(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
        {
            // Takes a LinkAddress rather than a plain Address, so the expected values are set for
            // one link as a whole.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetDcnExpectedValues(linkAddress, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetDcnExpectedValues", e.ToString()));
            }
        }

        /// <summary>
        /// Clear all DCNs expected values for an entrypoint
        /// This is used to make the system "forget" all expected Links and their DCN values instead to discover what is actually connected.
        /// </summary>
        /// <param name="entryPointName">Name of EntryPoint</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void ClearAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result)
        {
            // Acts on every link under the named entry point in one server call. There is no
            // per-link result, only the single MethodResult.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ClearAllDcnExpectedValues(entryPointName, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ClearAllDcnExpectedValues", e.ToString()));
            }
        }

        /// <summary>
        /// Set all DCNs expected values for an entrypoint.
        /// This is used to verify against specific values based on the Expected values in the DataModel rather than what is already connected
        /// </summary>
        /// <param name="entryPointName">Name of EntryPoint</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void SetAllDcnExpectedValues(string entryPointName, Cookie cookie, out MethodResult result)
        {
            // Counterpart of ClearAllDcnExpectedValues, with the same arguments and the same
            // single result for the whole entry point.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetAllDcnExpectedValues(entryPointName, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetAllDcnExpectedValues", e.ToString()));
            }
        }

        /// <summary>
        /// Check if node is an entry point to the network
        /// </summary>
        /// <param name="nodeAddress"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool IsNodeEntryPointToNetwork(Address nodeAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.IsNodeEntryPointToNetwork(nodeAddress, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "IsNodeEntryPointToNetwork", e.ToString()));
                // On failure this returns true, not false, so a caller that ignores result will
                // treat the node as an entry point. Check result before acting on the value.
                return true;
            }
        }

        /// <summary>
        /// All five security values get defaults before the try. When the call fails the caller
        /// therefore receives false and empty strings, and the catch block needs no assignments of
        /// its own.
        /// </summary>
        public void GetNetworkSecurityParameters(out bool useSNMPv2, out string snmpCommunity, out string snmpUser, out string snmpAuthPassword, out string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            useSNMPv2 = false;
            snmpCommunity = "";
            snmpUser = "";
            snmpAuthPassword = "";
            snmpPrivPassword = "";

            try
            {
                Connect();
                Client.GetNetworkSecurityParameters(out useSNMPv2, out snmpCommunity, out snmpUser, out snmpAuthPassword, out snmpPrivPassword, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetNetworkSecurityParameters", e.ToString()));

            }
        }

        #endregion

        #region Places where communication could be interrupted by model synchronisation 

        /// <summary>
        /// Gets all measured links.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public List<LinkAddress> GetAllMeasuredLinks(Cookie cookie, out MethodResult result)
        {
            // Same wrapping as the other calls. The list of LinkAddress values comes from the
            // server unchanged.
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.GetAllMeasuredLinks(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetAllMeasuredLinks", e.ToString()));
                // Null on failure rather than an empty list, so callers must check for null before
                // iterating the links.
                return null;
            }

        }

        /// <summary>
        /// Creates a node under the given parent
        /// </summary>
        /// <param name="parentAddress">The parent address.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="ipAddress">The IP address of the device.</param>
        /// <param name="number">The number.</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public Address CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result)
        {
            // type, name, ipAddress and number are forwarded unchecked. The Address of the created
            // node comes back from the server.
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.CreateNode(parentAddress, type, name, ipAddress, number, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "CreateNode", e.ToString()));
                // No Address is produced on failure. Callers must check result before using the
                // returned value, for example as the parent of further CreateNode calls.
                return null;
            }
        }

        /// <summary>
        /// Sent by element manager to inform inventory manager of its existance
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void ElementManagerStarted(int elementManagerId, Cookie cookie, out MethodResult result)
        {
            // Sends the given element manager id to the server. There is no return value, so
            // success shows only as an OK result.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ElementManagerStarted(elementManagerId, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ElementManagerStarted", e.ToString()));
            }
        }

        /// <summary>
        /// Get nodes related to each element manager Id
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns>assignment dictionary</returns>
        public Dictionary<int, List<Address>> GetElementManagerNodeAssignment(Cookie cookie, out MethodResult result)
        {
            // The server's dictionary is keyed by int, with a list of node addresses per key. It
            // is returned as is, or null when the call fails.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetElementManagerNodeAssignment(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetElementManagerNodeAssignment", e.ToString()));
                return null;
            }
        }

        #endregion

        #region Places where communication could be interrupted by a new message from the model

        /// <summary>
        /// Returns a data version of the network element structure according to the given selection
        /// </summary>
        /// <param name="elementAddress">Node address</param>
        /// <param name="selection">Selection of network element</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public NetworkElementData GetNetworkElement(Address elementAddress, Selection selection, Cookie cookie, out MethodResult result)
        {
            // selection is forwarded unchanged and shapes the structure the server sends back.
            // Null comes back on failure.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetNetworkElement(elementAddress, selection, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetNetworkElement", e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Get all properties values (configured and measured) for given element
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="selection">The selection.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="configuredValues">The configured values.</param>
        /// <param name="measuredValues">The measured values.</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void GetBothPropertyValues(Address address, Selection selection, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GetBothPropertyValues(address, selection, properties, out configuredValues, out measuredValues, cookie, out result);
            }
            catch (Exception e)
            {
                // Both lists are replaced with empty ones because out parameters must be set on
                // every path. An empty pair therefore does not by itself mean the element has no
                // properties; check result.
                configuredValues = new List<PropertyData>();
                measuredValues = new List<PropertyData>();

                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetBothPropertyValues", e.ToString()));
            }
        }

        /// <summary>
        /// Set property value
        /// </summary>
        /// <param name="address">Node address</param>
        /// <param name="data">Property values</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out List<MethodResult> result)
        {
            // Unlike the other methods, result is a list and is not preset. On success it holds
            // whatever list the server returns; on failure it is built fresh in the catch.
            try
            {
                Connect();
                Client.SetPropertyValues(address, data, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                // A single entry stands for the whole request, however many properties data held.
                // For example, a call with three properties that fails to reach the server yields
                // a list of one MethodResult carrying the generalIMException code.
                result = new List<MethodResult>();
                MethodResult r = new MethodResult();
                r.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetPropertyValues", e.ToString()));

                result.Add(r);
            }
        }

        /// <summary>
        /// Subscribe for notifications from the subprocess. This must be done in order to receive SendData callbacks on both
        /// Measured and Configured datavalues
        /// </summary>
        /// <param name="address">Address to subscribe to</param>
        /// <param name="profile">Profile to subscribe to</param>
        /// <param name="applyToChildren">If true child link addresses are automatically subscribed</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            // This class keeps no local record of subscriptions. Whatever was subscribed exists
            // only on the server, and a failed call is reported through result and not retried.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Subscribe(address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "Subscribe", e.ToString()));
            }
        }

        /// <summary>
        /// Cancel subscription for notifications from the subprocess.
        /// </summary>
        /// <param name="address">Element to unsubscribe</param>
        /// <param name="profile">Profile to unsubscribe</param>
        /// <param name="applyToChildren">If true everything underneath the specified element is also un-subscribed</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            // Takes the same address, profile, applyToChildren and cookie arguments as Subscribe.
            // It is wrapped in the same way, with no local bookkeeping.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Unsubscribe(address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "Unsubscribe", e.ToString()));
            }
        }

        /// <summary>
        /// Subscribe for notifications for a given property value from the subprocess.
        /// </summary>
        /// <param name="properties">List of properties whose value changes should be notified</param>
        /// <param name="address">Address to subscribe to</param>
        /// <param name="profile">Profile to subscribe to</param>
        /// <param name="applyToChildren">If true child link addresses are automatically subscribed</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            // The property identifiers are sent together with the address and profile in one call,
            // so a failure affects the whole list at once.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SubscribeProperties(properties, address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SubscribeProperties", e.ToString()));
            }
        }
        /// <summary>
        /// Cancel subscription for notifications for a given property value from the subprocess.
        /// </summary>
        /// <param name="properties">List of properties whose value changes should be unsubscribed</param>
        /// <param name="address">Element to unsubscribe</param>
        /// <param name="profile">Profile to unsubscribe</param>
        /// <param name="applyToChildren">If true everything underneath the specified element is also un-subscribed</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            // Mirrors SubscribeProperties argument for argument, with the same single result for
            // all properties.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UnsubscribeProperties(properties, address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "UnsubscribeProperties", e.ToString()));
            }
        }

        /// <summary>
        /// Gets a dictionary of all nodes and their IP addresses. It also syncs/updates them first.
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public Dictionary<string, Address> SyncNodeIpAddresses(Cookie cookie, out MethodResult result)
        {
            // The returned dictionary is keyed by IP address string, with the node Address as the
            // value. It is null when the call fails.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.SyncNodeIpAddresses(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SyncNodeIpAddresses", e.ToString()));
                return null;
            }

        }

        /// <summary>
        /// Gets the remote node list from TMSServerModel
        /// </summary>
        /// <param name="result">OUT Result</param>
        /// <returns></returns>
        public Dictionary<Address, bool> GetRemoteNodeList(out MethodResult result)
        {
            // Takes no cookie. The dictionary maps node addresses to a bool from the server, or is
            // null on failure.
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetRemoteNodeList(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetRemoteNodeList", e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Takes a cookie although GetRemoteNodeList does not. The dictionary is forwarded as
        /// given, with no local copy kept.
        /// </summary>
        public void SetRemoteNodeList(Dictionary<Address, bool> remoteList, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetRemoteNodeList(remoteList, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetRemoteNodeList", e.ToString()));
            }
        }

        #endregion

        #region Place where no communication should be needed

        /// <summary>
        /// Received from the server with feedback, passed on through the FeedbackReceived event
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        public void SendFeedback(FeedbackData feedback)
        {
            // Called by the server, so it does no connection work. An exception from a
            // FeedbackReceived handler is logged under the WCF tracer and swallowed, so the server
            // never sees it. If one handler throws, the handlers after it in the invocation list
            // are not run.
            try
            {
                if (FeedbackReceived != null)
                {
                    FeedbackReceived(feedback);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Gets the server software versions.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public List<VersionInfo> GetServerSoftwareVersions(Cookie cookie, out MethodResult result)
        {
            // A list of VersionInfo from the server, or null if the call fails.
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.GetServerSoftwareVersions(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetServerVersions", e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Gets the download settings.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public DownloadSettings GetDownloadSettings(Cookie cookie, out MethodResult result)
        {
            // Returns the server's DownloadSettings, or null when the call fails. Callers must
            // check before reading its members.
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.GetDownloadSettings(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetDownloadSettings", e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// The settings object is forwarded as given. SaveDownloadSettings is the write counterpart
        /// of GetDownloadSettings, and failure is reported only through result.
        /// </summary>
        public void SaveDownloadSettings(DownloadSettings value, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveDownloadSettings(value, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SaveDownloadSettings", e.ToString()));
            }
        }

        /// <summary>
        /// Checks the upgrade status.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public List<Address> CheckUpgradeStatus(Cookie cookie, out MethodResult result)
        {
            // Returns the list of addresses the server reports, or null on failure, so an empty
            // list and a failed call can be told apart.
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.CheckUpgradeStatus(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "CheckUpgradeStatus", e.ToString()));
                return null;
            }
        }

        /// <summary>
        /// upgradeData is an IEnumerable passed straight to the proxy. The WCF serializer
        /// enumerates it when it builds the request, so any lazily built sequence is evaluated at
        /// this point.
        /// </summary>
        public void StartUpgrade(IEnumerable<UpgradeData> upgradeData, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.StartUpgrade(upgradeData, feedback, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "StartUpgrade", e.ToString()));
            }
        }

        /// <summary>
        /// A validation call whose verdict arrives only in result. It takes plain addresses, while
        /// CommitUpgrade takes a dictionary from Address to int, so a caller holding that
        /// dictionary can pass its Keys here.
        /// </summary>
        public void CheckCommitIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.CheckCommitIsValid(networkElements, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "StartUpgrade", e.ToString()));
            }
        }

        /// <summary>
        /// Same shape as CheckCommitIsValid. The addresses are forwarded unchanged and the answer
        /// is carried only by result.
        /// </summary>
        public void CheckRevertToBackupIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.CheckRevertToBackupIsValid(networkElements, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "StartUpgrade", e.ToString()));
            }
        }

        /// <summary>
        /// Validation call for the same set of addresses that AcceptUpgrade takes. Nothing is
        /// returned except result.
        /// </summary>
        public void CheckAcceptIsValid(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.CheckAcceptIsValid(networkElements, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "StartUpgrade", e.ToString()));
            }
        }

        /// <summary>
        /// Both new passwords and the PasswordType go to the server together for one entry point.
        /// ApplySnmpPassword is a separate call that takes only the entry point name.
        /// </summary>
        public void ChangeSnmpPassword(string entryPointName, string newAdminPassword, string newUserPassword, PasswordType type, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ChangeSnmpPassword(entryPointName, newAdminPassword, newUserPassword, type, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ChangeSnmpPassword", e.ToString()));
            }
        }

        public void ApplySnmpPassword(string entryPointName, Cookie cookie, out MethodResult result)
        {
            // Takes only the entry point name and cookie. No password values are sent in this
            // call.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ApplySnmpPassword(entryPointName, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ApplySnmpPassword", e.ToString()));
            }
        }

        /// <summary>
        /// Get all properties values (configured and measured) for given entry point.
        /// </summary>
        /// <param name="entryPointName">Name of EntryPoint</param>
        /// <param name="properties">The properties.</param>
        /// <param name="configuredValues">The configured values.</param>
        /// <param name="measuredValues">The measured values.</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">OUT Result</param>
        public void GetBothEntryPointPropertyValues(string entryPointName, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GetBothEntryPointPropertyValues(entryPointName, properties, out configuredValues, out measuredValues, cookie, out result);
            }
            catch (Exception e)
            {
                // As in GetBothPropertyValues, both out lists become empty on failure, but here
                // the element is chosen by entry point name and no Selection is passed.
                configuredValues = new List<PropertyData>();
                measuredValues = new List<PropertyData>();

                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetBothEntryPointPropertyValues", e.ToString()));
            }
        }

        public PortIpSettings PingNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result)
        {
            // Same wrapping, except for what the caller receives when the call fails, shown below.
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.PingNodeFrontPortIpAddressSettings(ipAddress, cookie, out result);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "PingNodeFrontPortIpAddressSettings", e.ToString()));
            }

            // Reached only when the try block threw, because a successful call returns from inside
            // it. The caller gets a default-constructed PortIpSettings, so only result tells a
            // failed call apart from real settings.
            return new PortIpSettings();
        }

        public void SetNodeFrontPortIpAddressSettings(string ipAddress, PortIpSettings newSettings, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.SetNodeFrontPortIpAddressSettings(ipAddress, newSettings, cookie, out result);
                // Leaves the method before the catch. Since nothing follows the try/catch, this
                // return has no further effect on the outcome.
                return;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetNodeFrontPortIpAddressSettings", e.ToString()));
            }
        }

        public void ClearNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result)
        {
            // Takes only the IP address and cookie. The result of the clear is reported only
            // through result.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ClearNodeFrontPortIpAddressSettings(ipAddress, cookie, out result);
                return;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ClearNodeFrontPortIpAddressSettings", e.ToString()));
            }
        }

        public void RebootNode(string ipAddress, Cookie cookie, out MethodResult result)
        {
            // The node is addressed by IP string rather than by Address. As with the two front
            // port calls above, the only outcome is result.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.RebootNode(ipAddress, cookie, out result);
                return;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "RebootNode", e.ToString()));
            }
        }

        public bool MemoryCardPresentOnCsm(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.MemoryCardPresentOnCsm(address, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "MemoryCardPresentOnNode", e.ToString()));
            }
            // Reached only after a failure. false therefore means either no card or a failed call,
            // and only result tells them apart.
            return false;
        }

        public Dictionary<Address, string> GetIpAddressForNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetIpAddressForNodes(addresses, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetIpAddressForNodes", e.ToString()));
            }
            // An empty dictionary is returned on failure, so lookups by address find nothing
            // instead of throwing on null.
            return new Dictionary<Address, string>();
        }

        public void CommitUpgrade(Dictionary<Address, int> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            // Each Address in networkElements is paired with an int. The dictionary and the
            // feedback object are sent in one request.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.CommitUpgrade(networkElements, feedback, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "CommitUpgrade", e.ToString()));
            }
        }

        public void AcceptUpgrade(IEnumerable<Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            // Same wrapping as CommitUpgrade, but this call takes plain addresses and no int per
            // element.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.AcceptUpgrade(networkElements, feedback, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "AcceptUpgrade", e.ToString()));
            }
        }

        public void ResetUpgrade(IEnumerable<Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            // Forwards the addresses and feedback object as given, with failure reported only
            // through result.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.ResetUpgrade(networkElements, feedback, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "ResetUpgrade", e.ToString()));
            }

        }

        public void Fallback(IEnumerable<Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            // Takes the same address list and feedback object as AcceptUpgrade and ResetUpgrade,
            // wrapped in the same way.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.Fallback(networkElements, feedback, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "Fallback", e.ToString()));
            }
        }

        #region FTP / SFTP logfiles

        /// <summary>
        /// Sets FTP/SFTP server parameters in the selected COMes
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void SetFtpServerParameters(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result)
        {
            // Sends the addresses in one call. One MethodResult covers all of them, so a partial
            // outcome per element is not visible here.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.SetFtpServerParameters(networkElements, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SetFtpServerParameters", e.ToString()));
            }
        }

        /// <summary>
        /// Retrieve stored logfiles from selected COMes over FTP/SFTP
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void GetLogfilesOverFtp(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result)
        {
            // Starts the transfer for all the given addresses in one call. Per-element outcomes
            // are read later through GetLogfileResults.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.GetLogfilesOverFtp(networkElements, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetLogfilesOverFtp", e.ToString()));
            }
        }

        /// <summary>
        /// Gets IP addresses and results for all transfers so far
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Dictionary<Address, string> GetLogfileResults(IEnumerable<Address> networkElements, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.GetLogfileResults(networkElements, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetLogfileResults", e.ToString()));

                // An empty dictionary on failure rather than null, so callers can iterate the
                // value without a null check.
                return new Dictionary<Address, string>();
            }
        }
        #endregion

        public IList<string> GetAvailableFirmwareVersions(List<string> loadNames, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();

                // loadNames is forwarded as given. The returned list is null when the call fails.
                return Client.GetAvailableFirmwareVersions(loadNames, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetAvailableFirmwareVersions", e.ToString()));

                return null;
            }
        }

        #region Class private methods and variables

        /// <summary>
        /// Takes no cookie, only the result, and forwards the call to the server.
        /// </summary>
        public void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "Stop", e.ToString()));
            }
        }

        /// <summary>
        /// The key and value strings are forwarded unchecked. This is the write counterpart of
        /// GetComponentSetting.
        /// </summary>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "UpdateComponentSetting", e.ToString()));
            }
        }

        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "GetComponentSetting", e.ToString()));
                // An empty string rather than null on failure, so string operations on the value
                // do not throw. An empty setting and a failed call look the same, though, so check
                // result.
                return string.Empty;
            }
        }

        /// <summary>
        /// componentId, ipAddress and port are forwarded unchanged. There is no cookie and no
        /// return value.
        /// </summary>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "SwitchServer", e.ToString()));
            }
        }

        public void CheckWCFConnections(out MethodResult result)
        {
            // Takes no arguments besides result, and the check happens on the server side.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CheckWCFConnections(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "CheckWCFConnections", e.ToString()));
            }
        }

        /// <summary>
        /// Set the serverlogging level
        /// </summary>
        /// <param name="tracer"> Pass 'All' for setting all tracerlevels in one method</param>
        /// <param name="parameters">on off verbose or 0 1 2 </param>
        public string Trace(string tracer, string parameters)
        {
            // There is no MethodResult here. On failure the method returns a fixed message and the
            // exception text is discarded, so callers cannot tell that message apart from a reply
            // by comparing types, only by its content.
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                CloseConnection();
                return "Exception while connecting to server!";
            }
        }

        /// <summary>
        /// Gets the result of a previous invocation of PingExtended
        /// </summary>
        /// <param name="result">pong</param>
        public void PingExtended(Guid guid, out MethodResult result)
        {
            // The only method here that uses CreateChannel and CloseChannel instead of Connect and
            // CloseConnection.
            result = MethodResult.OK;

            try
            {
                CreateChannel();
                Client.PingExtended(guid, out result);
            }
            catch (Exception e)
            {
                CloseChannel();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalIMException, "PingExtended", e.ToString()));
            }
        }

        #endregion

        #endregion

        #region IWCFInventoryManagerCallback Members

        /// <summary>
        /// The message is only queued on the updater, so this callback returns as soon as the data
        /// is enqueued and applying the change is left to modelUpdater. If InitializeModelCallback
        /// has not run yet, the data is dropped.
        /// </summary>
        public void ElementsAdded(DataModelSynchronisationElementsAdded data)
        {
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Same route as ElementsAdded: queued on modelUpdater, or dropped while it is null.
        /// </summary>
        public void ElementsDeleted(DataModelSynchronisationElementsDeleted data)
        {
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Name changes go through the same queue as additions and deletions, so they are handed
        /// over in the order the callbacks enqueue them.
        /// </summary>
        public void ElementNameChanged(DataModelSynchronisationElementNameChanged data)
        {
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Queued like the other element messages. It is dropped without logging if no model
        /// callback is registered.
        /// </summary>
        public void ElementNumberChanged(DataModelSynchronisationElementNumberChanged data)
        {
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Link additions share the element queue. An exception from EnqueueProtected is logged and
        /// swallowed.
        /// </summary>
        public void LinkAdded(DataModelSynchronisationLinksAddedAddresses data)
        {
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Same route as LinkAdded: enqueued if modelUpdater exists, otherwise ignored.
        /// </summary>
        public void LinkDeleted(DataModelSynchronisationLinksDeletedAddresses data)
        {
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Raised on the WCF callback thread. A handler exception is logged and swallowed, and
        /// handlers after it in the invocation list are not run.
        /// </summary>
        public void EntryPointAdded(EntryPointData entryPointData)
        {
            try
            {
                if (EntryPointAddedEvent != null)
                {
                    EntryPointAddedEvent(entryPointData);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern as EntryPointAdded, with the EntryPointData passed through unchanged.
        /// </summary>
        public void EntryPointDeleted(EntryPointData entryPointData)
        {
            try
            {
                if (EntryPointDeletedEvent != null)
                {
                    EntryPointDeletedEvent(entryPointData);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Passes the address and PropertyData straight to subscribers. Nothing is cached or merged
        /// here.
        /// </summary>
        public void EntryPointPropertyChange(Address address, PropertyData data)
        {
            try
            {
                if (EntryPointPropertyChangeEvent != null)
                {
                    EntryPointPropertyChangeEvent(address, data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Configured and measured changes go to separate events, so a subscriber that needs both
        /// must attach to ConfiguredPropertyChangeEvent and MeasuredPropertyChangeEvent.
        /// </summary>
        public void ConfiguredPropertyChange(Address address, PropertyData data)
        {
            try
            {
                if (ConfiguredPropertyChangeEvent != null)
                {
                    ConfiguredPropertyChangeEvent(address, data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Same pattern as ConfiguredPropertyChange but raises MeasuredPropertyChangeEvent.
        /// </summary>
        public void MeasuredPropertyChange(Address address, PropertyData data)
        {
            try
            {
                if (MeasuredPropertyChangeEvent != null)
                {
                    MeasuredPropertyChangeEvent(address, data);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        /// <summary>
        /// The node's IP string, its Address and the list of other IPs are passed through unchanged
        /// to IpAddressChangeEvent subscribers.
        /// </summary>
        public void IpAddressChange(string nodeIp, Address nodeAddress, IList<string> otherIps)
        {
            try
            {
                if (IpAddressChangeEvent != null)
                {
                    IpAddressChangeEvent(nodeIp, nodeAddress, otherIps);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", ex.ToString());
            }
        }

        #endregion

    }
}
