/*
 * Wraps a WCF duplex proxy to the element manager service and also serves as that service's
 * callback target. Most operations call Connect and forward their arguments to Client. On an
 * exception they call CloseConnection and record a generalEMException entry in a MethodResult,
 * returning a fallback value instead of throwing. Server pushes for property changes and feedback
 * are re-raised as .NET events. Model synchronisation pushes are handed to a model updater, which
 * the caller creates first through InitializeModelCallback or InitializeSynchronousModelCallback.
 * The CallbackBehavior settings let callbacks run at the same time on WCF threads, without being
 * marshalled to any synchronization context, so event handlers must cope with that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Property;
using BELROBEX.UserFeedback;

namespace BELROBEX
{
    /// <summary>
    /// Client for communicating with the element manager. Makes it possible to work with multiple instances of the same management server.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFElementManagerClient : WCFLongRunningClient<IWCFElementManager>, IWCFElementManagerCallback, IWCFModelSynchronisationCallback, IWCFPingCallback, IWCFElementManager, IWCFModelChanges, IWCFTracer, IWCFPingable, IWCFServer, ILongRunningWcf
    {
        /// <summary>
        /// Creates the client for endpointName. No model updater exists yet, so synchronisation
        /// pushes are dropped until one of the Initialize methods runs.
        /// </summary>
        public WCFElementManagerClient(string endpointName)
            : base(endpointName, true)
        {
        }

        /// <summary>
        /// Builds a client from another one through the base copy constructor. The modelUpdater
        /// field and the event subscriptions of the source are not copied, so both must be set up
        /// again on the new instance.
        /// </summary>
        public WCFElementManagerClient(WCFElementManagerClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Finalizer path: passes false so that managed members such as modelUpdater are not
        /// touched, because during finalization they may already have been finalized themselves.
        /// </summary>
        ~WCFElementManagerClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Standard dispose pattern: the IsDisposed check turns any second call into a no-op. Only
        /// an explicit Dispose (disposing true) disposes the model updater, and base.Dispose runs
        /// after it in both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // modelUpdater stays null when neither Initialize method was ever called, and
                    // the check keeps Dispose from throwing a NullReferenceException in that case.
                    if (modelUpdater != null)
                    {
                        modelUpdater.Dispose();
                    }
                }
                base.Dispose(disposing);
                // The flag is set only after base.Dispose returns, so if the base throws, the
                // object is still marked as not disposed and a later Dispose call runs the whole
                // sequence again.
                IsDisposed = true;
            }
        }

        public delegate void ConfiguredPropertyChangeDelegate(Address address, PropertyData data);

        /// <summary>
        /// Raised from ConfiguredPropertyChange when the server pushes a configured value. Handlers
        /// run on a WCF callback thread, possibly alongside other pushes.
        /// </summary>
        public event ConfiguredPropertyChangeDelegate ConfiguredPropertyChangeEvent;

        public delegate void MeasuredPropertyChangeDelegate(Address address, PropertyData data);

        /// <summary>
        /// Raised from MeasuredPropertyChange for measured values, on the same kind of concurrent
        /// WCF callback thread as the configured-value event.
        /// </summary>
        public event MeasuredPropertyChangeDelegate MeasuredPropertyChangeEvent;

        public delegate void FeedbackReceivedDelegate(FeedbackData feedback);

        /// <summary>
        /// Raised from SendFeedback. A handler that throws is logged and does not stop the callback
        /// method from returning normally.
        /// </summary>
        public event FeedbackReceivedDelegate FeedbackReceived;

        public delegate void ScenarioFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);

        /// <summary>
        /// Raised from SendScenarioFeedback with the node address and the subscenario count exactly
        /// as the server sent them.
        /// </summary>
        public event ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;

        public delegate void ScenarioStepFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int stepsCompleted);

        /// <summary>
        /// Raised from SendScenarioStepFeedback. That method passes its numberOfStepsCompleted
        /// argument into the stepsCompleted parameter of this delegate.
        /// </summary>
        public event ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;

        /// <summary>
        /// Receives the model synchronisation pushes. It is null until an Initialize method assigns
        /// it, and while null those pushes are silently ignored; only Dispose(true) disposes it.
        /// </summary>
        private IWCFModelUpdater modelUpdater;

        /// <summary>
        /// Change the endpoint of this connection.
        /// </summary>
        /// <param name="ipAddress">Ip address. If empty, the current address will be used.</param>
        /// <param name="port">Port. If less than zero, the current port will be used.</param>
        /// <param name="result">Result.</param>
        public void ChangeEndpointAddress(string ipAddress, int port, ref MethodResult result)
        {
            // The channel is closed before the address changes, so CreateChannel below only ever
            // builds a channel from the new MyEndpointAddress.
            CloseChannel();
            try
            {
                Uri currentAddress = EndpointAddressUri;
                if (string.IsNullOrEmpty(ipAddress)) { ipAddress = currentAddress.Host; }
                if (port < 0) { port = currentAddress.Port; }
                // Only the scheme, host, port and AbsolutePath are joined, so any query string or
                // fragment of the old URI is not carried into the new address.
                MyEndpointAddress = new EndpointAddress(currentAddress.Scheme + "://" + ipAddress + ":" + port + currentAddress.AbsolutePath);
                CreateChannel();
            }
            catch (Exception exc)
            {
                // On any failure, including a UriFormatException from an unusable host string, the
                // channel is closed again and the exception text is recorded rather than thrown.
                CloseChannel();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "ChangeEndpointAddress", exc.ToString()));
            }
        }
        #region IWCFModelSynchronisationCallback

        /// <summary>
        /// Initialize the model updater callback.
        /// </summary>
        /// <param name="root">Root passed to the model updater.</param>
        /// <param name="factory">Factory passed to the model updater.</param>
        public void InitializeModelCallback(INetworkElement root, NetworkElementFactory factory)
        {
            // Installs a WCFModelUpdater bound to root and factory, from which point ElementsAdded
            // and the other synchronisation callbacks enqueue into it. A second call replaces the
            // reference without disposing the earlier updater.
            modelUpdater = new WCFModelUpdater(root, factory);
        }

        /// <summary>
        /// Initialize the model updater callback.
        /// </summary>
        /// <param name="root">Root passed to the model updater.</param>
        /// <param name="factory">Factory passed to the model updater.</param>
        public void InitializeSynchronousModelCallback(INetworkElement root, NetworkElementFactory factory)
        {
            // Same as InitializeModelCallback but installs WCFModelUpdaterSynchronous. Whichever
            // Initialize method ran last receives all later pushes.
            modelUpdater = new WCFModelUpdaterSynchronous(root, factory);
        }

        #endregion

        #region IWCFElementManager implementation

        /// <summary>
        /// Pattern shared by the wrappers below: result is preset to OK, Connect runs before every
        /// remote call, and on success the proxy's own result replaces the preset. Any exception,
        /// whether from Connect or from the call itself, leads to CloseConnection, an error entry,
        /// and a fallback return (null here).
        /// </summary>
        public PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result)
        {
            // Assigned before the try so the out parameter is definitely set even if Connect
            // throws before the proxy is reached.
            result = MethodResult.OK;
            try
            {
                Connect();
                // The proxy writes its own MethodResult into result, so on success the caller sees
                // the server's outcome, not the preset OK.
                return Client.GetPropertyValue(address, property, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                // The entry pairs the operation name with exc.ToString(), which carries the
                // exception type, message and stack trace.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyValue", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Reads several properties of one element. It returns null rather than an empty list on
        /// failure, so callers must check result or test for null.
        /// </summary>
        public List<PropertyData> GetPropertyValues(Address address, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetPropertyValues(address, properties, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyValues", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Takes FullPropertyIdentifier values and returns pairs that each carry an Address next to
        /// the PropertyData. Returns null on failure.
        /// </summary>
        public List<KeyValuePair<Address, PropertyData>> GetPropertyValues(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetPropertyValues(properties, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyValues", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Takes a list of addresses plus one shared property list and returns a dictionary keyed
        /// by Address. Returns null when the connection or the call fails.
        /// </summary>
        public Dictionary<Address, List<PropertyData>> GetPropertyValues(List<Address> addresses, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetPropertyValues(addresses, properties, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyValues", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// String form of the FullPropertyIdentifier overload: each pair maps the identifier to a
        /// string value. Returns null on failure.
        /// </summary>
        public List<KeyValuePair<FullPropertyIdentifier, string>> GetPropertyValuesAsString(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetPropertyValuesAsString(properties, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyValuesAsString", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Has two out lists besides result. C# requires every out parameter to be assigned on the
        /// catch path too, so a failure hands the caller two new empty lists instead of null.
        /// </summary>
        public void GetBothPropertyValues(Address address, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GetBothPropertyValues(address, properties, out configuredValues, out measuredValues, cookie, out result);
            }
            catch (Exception exc)
            {
                configuredValues = new List<PropertyData>();
                measuredValues = new List<PropertyData>();
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetBothPropertyValues", exc.ToString()));
            }
        }

        /// <summary>
        /// Write operation with no return value, so a failure is visible only through result. setTo
        /// is passed through to the proxy unchanged.
        /// </summary>
        public void SetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetPropertyValue(address, data, setTo, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SetPropertyValue", exc.ToString()));
            }
        }

        /// <summary>
        /// Overload that sends propertyName and propertyValue as plain strings. This wrapper does
        /// no conversion of its own before forwarding them.
        /// </summary>
        public void SetPropertyValue(Address address, string propertyName, string propertyValue, SetTo setTo, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetPropertyValue(address, propertyName, propertyValue, setTo, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SetPropertyValue", exc.ToString()));
            }
        }

        /// <summary>
        /// Reports through a list of MethodResult instead of a single one, so there is no OK
        /// preset. On success the proxy fills the list. On failure the catch builds a list with
        /// exactly one error entry, which is not tied to any single property in data.
        /// </summary>
        public void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, bool saveSNMPAgent, Cookie cookie, out List<MethodResult> result)
        {
            try
            {
                Connect();
                Client.SetPropertyValues(address, data, saveSNMPAgent, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                // A fresh list is built because the out parameter has not been assigned on this
                // path; its only element holds the generalEMException entry.
                result = new List<MethodResult>();
                var methodResult = new MethodResult();
                methodResult.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SetPropertyValues", exc.ToString()));
                result.Add(methodResult);
            }
        }

        /// <summary>
        /// Takes the same PropertyData-to-SetTo dictionary as SetPropertyValues but has no
        /// saveSNMPAgent flag and reports through one MethodResult.
        /// </summary>
        public void TrySetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.TrySetPropertyValues(address, data, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "TrySetPropertyValues", exc.ToString()));
            }
        }

        /// <summary>
        /// Returns an empty string on failure, not null, so a failed read looks like an empty value
        /// unless result is inspected.
        /// </summary>
        public string GetPropertyValueAsString(Address address, PropertyIdentifier propertyIdentifier, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetPropertyValueAsString(address, propertyIdentifier, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyValueAsString", exc.ToString()));
                return "";
            }
        }

        /// <summary>
        /// Forwards tableName along with the data. On failure the error entry is tagged
        /// SetPropertyValue, so that is the operation name that appears in result for this call.
        /// </summary>
        public void SetTablePropertyValue(Address address, string tableName, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetTablePropertyValue(address, tableName, data, setTo, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SetPropertyValue", exc.ToString()));
            }
        }

        /// <summary>
        /// Returns null on failure, and the error entry for this call is tagged GetPropertyTables.
        /// </summary>
        public List<string> GetPropertyTableNames(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetPropertyTableNames(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyTables", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Lists the expert property descriptions for one Category, or returns null if the
        /// connection or the call fails.
        /// </summary>
        public List<ExpertPropertyDescription> GetExpertPropertyNames(Category category, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetExpertPropertyNames(category, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetExpertPropertyNames", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// dataTable is passed by ref straight to the proxy, so on success the caller's variable
        /// may hold a table the proxy filled or replaced. The catch leaves it untouched.
        /// </summary>
        public void GetPropertyTable(Address address, string tableName, ref DataTable dataTable, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GetPropertyTable(address, tableName, ref dataTable, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetPropertyTable", exc.ToString()));
            }
        }

        /// <summary>
        /// rowIndex is a string handed to the proxy as is. A failure shows only in result.
        /// </summary>
        public void CreatePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CreatePropertyTableRow(address, tableName, rowIndex, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CreatePropertyTableRow", exc.ToString()));
            }
        }

        /// <summary>
        /// Same forwarding as CreatePropertyTableRow for the delete case, with identical parameters
        /// and error handling.
        /// </summary>
        public void DeletePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeletePropertyTableRow(address, tableName, rowIndex, select, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "DeletePropertyTableRow", exc.ToString()));
            }
        }

        /// <summary>
        /// Returns the proxy's int on success and 0 on failure, so a 0 has to be checked against
        /// result before it is treated as a real value.
        /// </summary>
        public int CreateNode(Address parentAddress, String type, String name, string ipAddress, int number, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.CreateNode(parentAddress, type, name, ipAddress, number, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CreateNode", exc.ToString()));
                return 0;
            }
        }


        /// <summary>
        /// Removes the node at address. Failure is reported only in result.
        /// </summary>
        public void DeleteNode(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteNode(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "DeleteNode", exc.ToString()));
            }
        }

        #region GetNodeIds

        /// <summary>
        /// Returns null, not an empty list, when the connection or the call fails.
        /// </summary>
        public List<int> GetNodeIds(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetNodeIds(cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetNodeIds", exc.ToString()));
                return null;
            }
        }
        #endregion

        #region GetNodeNames

        /// <summary>
        /// Same fallback rule as GetNodeIds: null on failure, with the cause in result.
        /// </summary>
        public List<string> GetNodeNames(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetNodeNames(cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetNodeNames", exc.ToString()));
                return null;
            }
        }
        #endregion

        #region ClearNode

        /// <summary>
        /// Acts on several node addresses in one call and forwards clearDcn unchanged. A failure
        /// produces one error entry for the whole list.
        /// </summary>
        public void ClearNode(List<Address> nodeAddresses, Cookie cookie, bool clearDcn, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ClearNode(nodeAddresses, cookie, clearDcn, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "ClearNode", exc.ToString()));
            }
        }

        #endregion

        #region RebootNode

        /// <summary>
        /// Single-node reboot. Any failure is reported only through result.
        /// </summary>
        public void RebootNode(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RebootNode(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "RebootNode", exc.ToString()));
            }
        }

        /// <summary>
        /// Forwards the address list and the per-address RebootType lists without checking that
        /// their keys agree with each other.
        /// </summary>
        public void RebootNodeWithType(List<Address> address, Dictionary<Address, List<RebootType>> rebootType, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RebootNodeWithType(address, rebootType, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "RebootNodeWithType", exc.ToString()));
            }
        }
        #endregion

        #region connect/disconnect nodes
        /// <summary>
        /// Batch call over a list of addresses. A failure yields one entry covering all of them.
        /// </summary>
        public void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ConnectNodes(addresses, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "ConnectNodes", exc.ToString()));
            }
        }
        /// <summary>
        /// Counterpart of ConnectNodes, with the same parameters and the same single-entry failure
        /// reporting.
        /// </summary>
        public void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DisconnectNodes(addresses, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "DisconnectNodes", exc.ToString()));
            }
        }

        /// <summary>
        /// Single-address call. The wrapper adds nothing beyond connect, forward and error capture.
        /// </summary>
        public void RollbackNode(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RollbackNode(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "RollbackNode", exc.ToString()));
            }
        }

        #endregion

        #region SaveNode
        /// <summary>
        /// Single-address call. Failure is captured in result under the SaveSNMPAgent name.
        /// </summary>
        public void SaveSNMPAgent(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveSNMPAgent(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SaveSNMPAgent", exc.ToString()));
            }
        }
        #endregion

        #region SaveConfiguration

        /// <summary>
        /// Same shape as SaveSNMPAgent. The error entry is tagged SaveConfiguration.
        /// </summary>
        public void SaveConfiguration(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveConfiguration(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SaveConfiguration", exc.ToString()));
            }
        }
        #endregion

        #region SwitchOver

        /// <summary>
        /// Single-address call. Failure appears only in result.
        /// </summary>
        public void SwitchOver(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SwitchOver(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SwitchOver", exc.ToString()));
            }
        }

        /// <summary>
        /// Returns false on failure, the same value as a negative answer, so result must be
        /// checked. The error entry is tagged SwitchOver, not CanSwitchOver.
        /// </summary>
        public bool CanSwitchOver(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.CanSwitchOver(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SwitchOver", exc.ToString()));
                return false;
            }
        }

        #endregion

        #region SetSaveSnmpAgentRequired

        /// <summary>
        /// Single-address call with the usual connect, forward and error capture.
        /// </summary>
        public void SetSaveSnmpAgentRequired(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetSaveSnmpAgentRequired(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SetSaveSnmpAgentRequired", exc.ToString()));
            }
        }

        #endregion

        #region RunScenario
        /// <summary>
        /// Forwards the scenario, the feedback object and the fromSyncStep/toSyncStep pair
        /// unchanged.
        /// </summary>
        public void RunScenario(Scenario scenario, FeedbackData feedback, string fromSyncStep, string toSyncStep, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RunScenario(scenario, feedback, fromSyncStep, toSyncStep, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "RunScenario", exc.ToString()));
            }
        }

        /// <summary>
        /// The one wrapper here without a result parameter that lets exceptions escape. After
        /// CloseConnection, the bare throw rethrows the original exception with its stack trace.
        /// The catch has no filter, so every exception type takes this path and callers must handle
        /// it themselves.
        /// </summary>
        public void RunScenarios(List<Address> nodes, string fromSyncStep, string toSyncStep, FeedbackData feedback, Cookie cookie, Guid communicationId)
        {
            try
            {
                Connect();
                Client.RunScenarios(nodes, fromSyncStep, toSyncStep, feedback, cookie, communicationId);
            }
            catch
            {
                CloseConnection();
                throw;
            }
        }

        #endregion
        #region LoadScenario
        /// <summary>
        /// CloseConnection sits in finally, so this call ends with it after success as well as
        /// after failure, unlike most wrappers, which call it only when something throws. The
        /// stream is handed to the proxy as is; this wrapper neither rewinds nor disposes it.
        /// </summary>
        public void LoadScenario(Stream stream, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.LoadScenario(stream, out result);
            }
            catch (Exception exc)
            {
                // No CloseConnection in this catch, because the finally block below already runs
                // it on the failure path.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "LoadScenario", exc.ToString()));
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Uses the same finally-based close as LoadScenario, so the connection is closed whether
        /// or not the call succeeds.
        /// </summary>
        public void PrepareLoadScenario(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.PrepareLoadScenario(out result);
            }
            catch (Exception exc)
            {
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "PrepareLoadScenario", exc.ToString()));
            }
            finally
            {
                CloseConnection();
            }
        }

        #endregion

        #region Subscribe/Unsubscribe

        /// <summary>
        /// Forwards profile and applyToChildren unchanged. Nothing is thrown on failure, so result
        /// is the only sign that the subscription was not made.
        /// </summary>
        public void Subscribe(Address address, NotificationProfile profile, Boolean applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Subscribe(address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "Subscribe", exc.ToString()));
            }
        }

        /// <summary>
        /// Same parameters and error handling as Subscribe.
        /// </summary>
        public void Unsubscribe(Address address, NotificationProfile profile, Boolean applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Unsubscribe(address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "Unsubscribe", exc.ToString()));
            }
        }

        /// <summary>
        /// Property-level variant of Subscribe that also forwards a PropertyIdentifier list.
        /// </summary>
        public void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SubscribeProperties(properties, address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SubscribeProperties", exc.ToString()));
            }
        }

        /// <summary>
        /// Property-level variant of Unsubscribe, with the same parameters as SubscribeProperties.
        /// </summary>
        public void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UnsubscribeProperties(properties, address, profile, applyToChildren, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "UnsubscribeProperties", exc.ToString()));
            }
        }
        #endregion

        #region GetCliOutput
        /// <summary>
        /// Returns a new empty list on failure rather than null, so callers can iterate the output
        /// without a null check. openMelremex is forwarded as given.
        /// </summary>
        public List<string> GetCliOutput(Address nodeAddress, string command, bool openMelremex, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetCliOutput(nodeAddress, command, openMelremex, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetCliOutput", exc.ToString()));
                return new List<string>();
            }
        }
        #endregion

        #region PreLoadNetworkElement
        /// <summary>
        /// One of four NetworkElement wrappers with the same shape (PreLoad, Load, Commit,
        /// PostLoad). This class enforces no order among them.
        /// </summary>
        public void PreLoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.PreLoadNetworkElement(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "PreLoadNetworkElement", exc.ToString()));
            }
        }
        #endregion

        #region LoadNetworkElement
        /// <summary>
        /// Same connect, forward and error capture as PreLoadNetworkElement.
        /// </summary>
        public void LoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.LoadNetworkElement(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "LoadNetworkElement", exc.ToString()));
            }
        }
        #endregion

        #region CommitNetworkElement
        /// <summary>
        /// Same shape as the other NetworkElement wrappers. The error entry is tagged
        /// CommitNetworkElement.
        /// </summary>
        public void CommitNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CommitNetworkElement(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CommitNetworkElement", exc.ToString()));
            }
        }
        #endregion

        #region PostLoadNetworkElement
        /// <summary>
        /// Last of the four NetworkElement wrappers, with identical handling.
        /// </summary>
        public void PostLoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.PostLoadNetworkElement(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "PostLoadNetworkElement", exc.ToString()));
            }
        }
        #endregion

        /// <summary>
        /// On failure returns a new DataTable named after name, with no columns or rows, so callers
        /// always get a table object back.
        /// </summary>
        public DataTable GetMeasuredPropertyTableOfMibTable(Address address, string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetMeasuredPropertyTableOfMibTable(address, name, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetMeasuredPropertyTableOfMibTable", exc.ToString()));
                return new DataTable(name);
            }
        }

        #region connection

        /// <summary>
        /// nbrOfPropertiesToLoad is preset to 0 together with result, so both out values are
        /// defined if Connect throws. A failure then returns false with a count of 0, which only
        /// result distinguishes from having nothing to load.
        /// </summary>
        public bool NeedsToLoad(Address address, out int nbrOfPropertiesToLoad, out MethodResult result)
        {
            result = MethodResult.OK;
            nbrOfPropertiesToLoad = 0;
            try
            {
                Connect();
                return Client.NeedsToLoad(address, out nbrOfPropertiesToLoad, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "NeedsToLoad", exc.ToString()));
                return false;
            }
        }


        /// <summary>
        /// Takes no cookie. Returns false on failure, the same as a negative answer.
        /// </summary>
        public bool NeedsToSaveSnmpAgent(Address address, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.NeedsToSaveSnmpAgent(address, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "NeedsToSaveSnmpAgent", exc.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Single-address call with the usual connect, forward and error capture.
        /// </summary>
        public void SaveNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveNetworkElement(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SaveNetworkElement", exc.ToString()));
            }
        }

        #endregion

        #region LAG

        /// <summary>
        /// callbackData gets an empty list in the catch to satisfy the out rule, and null is
        /// returned in place of the NetworkElementData.
        /// </summary>
        public NetworkElementData CreateLag(Address address, int portNumber, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.CreateLag(address, portNumber, out callbackData, cookie, out result);
            }
            catch (Exception exc)
            {
                callbackData = new List<CallbackDataNC>();
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CreateLag", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Same out rule as CreateLag: on failure callbackData is an empty list, never null.
        /// </summary>
        public void DeleteLag(Address address, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteLag(address, out callbackData, cookie, out result);
            }
            catch (Exception exc)
            {
                callbackData = new List<CallbackDataNC>();
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "DeleteLag", exc.ToString()));
            }
        }

        /// <summary>
        /// Forwards the LAG address and the port addresses. On failure callbackData is an empty
        /// list.
        /// </summary>
        public void AddPortsToLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.AddPortsToLag(lagAddress, portAddresses, out callbackData, cookie, out result);
            }
            catch (Exception exc)
            {
                callbackData = new List<CallbackDataNC>();
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "AddPortsToLag", exc.ToString()));
            }
        }

        /// <summary>
        /// Mirror of AddPortsToLag with the same empty-list fallback for callbackData.
        /// </summary>
        public void RemovePortsFromLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RemovePortsFromLag(lagAddress, portAddresses, out callbackData, cookie, out result);
            }
            catch (Exception exc)
            {
                callbackData = new List<CallbackDataNC>();
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "RemovePortsFromLag", exc.ToString()));
            }
        }

        #endregion

        #region Card

        /// <summary>
        /// Returns the Address the proxy gives back, or null on failure.
        /// </summary>
        public Address CreateCard(Address nodeAddress, string slotName, String cardType, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.CreateCard(nodeAddress, slotName, cardType, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CreateCard", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Single-address call. Failure is reported only in result.
        /// </summary>
        public void DeleteCard(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteCard(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "DeleteCard", exc.ToString()));
            }
        }

        #endregion

        #region GetChildren
        /// <summary>
        /// One call for several addresses, returning a single list of NetworkElementData, or null
        /// on failure.
        /// </summary>
        public List<NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetChildren(addresses, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetChildren", exc.ToString()));
                return null;
            }
        }
        #endregion

        #region VirtualPort
        /// <summary>
        /// The optional loopbackNumber comes after result, defaults to 0 and is forwarded as is.
        /// Returns null on failure.
        /// </summary>
        public Address CreateVirtualPort(Address cardAddress, Cookie cookie, out MethodResult result, int loopbackNumber = 0)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.CreateVirtualPort(cardAddress, cookie, out result, loopbackNumber);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CreateVirtualPort", exc.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Single-address counterpart of CreateVirtualPort. Failure appears in result.
        /// </summary>
        public void DeleteVirtualPort(Address address, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteVirtualPort(address, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "DeleteVirtualPort", exc.ToString()));
            }
        }
        #endregion

        #region SetNetworkSecurityParameters

        /// <summary>
        /// Forwards useSNMPv2 together with the community, user and both password strings. The
        /// wrapper neither checks nor keeps any of them.
        /// </summary>
        public void SetNetworkSecurityParameters(Boolean useSNMPv2, string snmpCommunity, string snmpUser,
                                                 string snmpAuthPassword, string snmpPrivPassword, Cookie cookie,
                                                 out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetNetworkSecurityParameters(useSNMPv2, snmpCommunity, snmpUser,
                                                 snmpAuthPassword, snmpPrivPassword, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SetNetworkSecurityParameters", exc.ToString()));
            }
        }
        #endregion

        #region AssuranceNodeChecks
        /// <summary>
        /// Single-node call with the usual connect, forward and error capture.
        /// </summary>
        public void AssuranceNodeChecks(Address nodeAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.AssuranceNodeChecks(nodeAddress, cookie, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "AssuranceNodeChecks", exc.ToString()));
            }
        }

        #endregion

        #region IsOmsProxy

        /// <summary>
        /// Returns false on failure, which matches a negative answer unless result is inspected.
        /// </summary>
        public bool IsOmsProxy(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.IsOmsProxy(out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "IsOmsProxy", exc.ToString()));
                return false;
            }
        }

        #endregion
        #region GetUnknownDatabaseElements

        /// <summary>
        /// Each tuple is an int, a string and an AddressType as produced by the proxy. Returns null
        /// on failure.
        /// </summary>
        public List<Tuple<int, string, AddressType>> GetUnknownDatabaseElements(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetUnknownDatabaseElements(out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetUnknownDatabaseElements", exc.ToString()));
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Sends Stop over this client's channel. A failure is recorded in result, not thrown.
        /// </summary>
        public void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "Stop", exc.ToString()));
            }
        }
        #region ComponentSettings

        /// <summary>
        /// Forwards the key and value strings unchanged. A failure shows only in result.
        /// </summary>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "UpdateComponentSetting", exc.ToString()));
            }
        }

        /// <summary>
        /// Returns string.Empty on failure, which cannot be told apart from an empty stored value
        /// without result.
        /// </summary>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "GetComponentSetting", exc.ToString()));
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Unlike ChangeEndpointAddress, this leaves this client's own endpoint unchanged;
        /// componentId, ipAddress and port are only sent to the server.
        /// </summary>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "SwitchServer", exc.ToString()));
            }
        }

        /// <summary>
        /// Forwarded like every other call. Any exception from Connect or the proxy ends up in
        /// result.
        /// </summary>
        public void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CheckWCFConnections(out result);
            }
            catch (Exception exc)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalEMException, "CheckWCFConnections", exc.ToString()));
            }
        }

        /// <summary>
        /// Has no MethodResult. On any exception it calls CloseConnection and returns a fixed
        /// message as if it were trace output. That text is the same whether Connect or the Trace
        /// call itself failed.
        /// </summary>
        public string Trace(string tracer, string parameters)
        {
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

        #endregion

        #region IWCFModelChanges callback

        /// <summary>
        /// Invokes the callback on the ConfiguredPropertyChangeEvent.
        /// </summary>
        /// <param name="address">Address of the element where the property has changed.</param>
        /// <param name="data">Property data.</param>
        public void ConfiguredPropertyChange(Address address, PropertyData data)
        {
            // Raises the event synchronously on the WCF callback thread. A handler exception is
            // logged here and does not leave the method.
            try
            {
                // The event is null when nobody subscribed, and the push is then dropped.
                if (ConfiguredPropertyChangeEvent != null)
                {
                    ConfiguredPropertyChangeEvent(address, data);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        /// <summary>
        /// Invokes the callback on the MeasuredPropertyChangeEvent.
        /// </summary>
        /// <param name="address">Address of the element where the property has changed.</param>
        /// <param name="data">Property data.</param>
        public void MeasuredPropertyChange(Address address, PropertyData data)
        {

            // Same handling as ConfiguredPropertyChange, but raises the separate measured-value
            // event.
            try
            {
                if (MeasuredPropertyChangeEvent != null)
                {
                    MeasuredPropertyChangeEvent(address, data);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        #endregion

        #region IWCFModelSynchronisationCallback callback

        /// <summary>
        /// Invoked when elements are added. Enqueues the callback for a callback thread.
        /// </summary>
        /// <param name="data">Information about the added elements.</param>
        public void ElementsAdded(DataModelSynchronisationElementsAdded data)
        {
            // Only passes data to modelUpdater.EnqueueProtected. What happens next depends on
            // which updater type the last Initialize call installed.
            try
            {
                // Pushes that arrive before an Initialize method ran are dropped, not buffered.
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception exc)
            {
                // Logged and swallowed, so a failing enqueue never makes this callback method
                // throw.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        /// <summary>
        /// Invoked when elements are deleted. Enqueues the callback for a callback thread.
        /// </summary>
        /// <param name="data">Information about the deleted elements.</param>
        public void ElementsDeleted(DataModelSynchronisationElementsDeleted data)
        {
            // Same enqueue path as ElementsAdded, with the deletion data.
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        /// <summary>
        /// Invoked when an element is renamed. Enqueues the callback for a callback thread.
        /// </summary>
        /// <param name="data">Information about the changed element.</param>
        public void ElementNameChanged(DataModelSynchronisationElementNameChanged data)
        {
            // Same enqueue path. Dropped while no updater is installed.
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        /// <summary>
        /// Invoked when an element's number is changed. Enqueues the callback for a callback thread.
        /// </summary>
        /// <param name="data">Information about the changed element.</param>
        public void ElementNumberChanged(DataModelSynchronisationElementNumberChanged data)
        {
            // Same enqueue path as the other element callbacks.
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        /// <summary>
        /// Invoked when a link is added. Enqueues the callback for a callback thread.
        /// </summary>
        /// <param name="data">Information about the added link.</param>
        public void LinkAdded(DataModelSynchronisationLinksAddedAddresses data)
        {
            // Same enqueue path. Failures are logged through Logging.LogException instead of
            // Logging.Write.
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception exc)
            {
                //If we are sitting in the destructor, it will throw an objectdinsposed excpetion.
                Logging.LogException(exc, KnownTracer.WCF);
            }
        }

        /// <summary>
        /// Invoked when a link is deleted. Enqueues the callback for a callback thread.
        /// </summary>
        /// <param name="data">Information about the deleted link.</param>
        public void LinkDeleted(DataModelSynchronisationLinksDeletedAddresses data)
        {
            // Same handling as LinkAdded, for removed links.
            try
            {
                if (modelUpdater != null)
                {
                    modelUpdater.EnqueueProtected(data);
                }
            }
            catch (Exception exc)
            {
                //If we are sitting in the destructor, it will throw an objectdinsposed excpetion.
                Logging.LogException(exc, KnownTracer.WCF);
            }
        }

        #endregion

        #region IWCFFeedbackCallback implementation
        /// <summary>
        /// Raises FeedbackReceived on the callback thread. Handler exceptions are written to the
        /// WCF log and never reach the caller.
        /// </summary>
        public void SendFeedback(FeedbackData feedback)
        {
            try
            {
                if (FeedbackReceived != null)
                {
                    FeedbackReceived(feedback);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }

        /// <summary>
        /// subscenariosCompleted is handed to handlers as received. This class keeps no count of
        /// its own.
        /// </summary>
        public void SendScenarioFeedback(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted)
        {
            try
            {
                if (ScenarioFeedbackReceived != null)
                {
                    ScenarioFeedbackReceived(feedback, nodeAddress, subscenariosCompleted);
                }
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Same null check and logging as SendScenarioFeedback, for per-step progress.
        /// </summary>
        public void SendScenarioStepFeedback(FeedbackData feedback, Address nodeAddress, int numberOfStepsCompleted)
        {
           try
            {
                if (ScenarioStepFeedbackReceived != null)
                {
                    ScenarioStepFeedbackReceived(feedback, nodeAddress, numberOfStepsCompleted);
                }
            }
            catch (Exception exc)
           {
               Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", exc.ToString());
           }
        }
    }
}
