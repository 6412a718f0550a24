/*
 * Runs a delay measurement between two nodes of a pseudowire service. InitMonitoredElements
 * resolves the service and both nodes from the parameters and stores them as monitored elements,
 * which the properties read back. StartMeasuring allocates a maintenance domain offset and an L2CP
 * row id and persists them, enables L2CP and creates MEPs on both nodes, then starts DM on the
 * source. StopMeasuring removes the MEPs and L2CP, and VerifyStopMeasurement confirms the removal
 * before releasing the ids. UpdateResults and IsCompleted poll only the source node, ExportResults
 * turns stored results into CSV bytes, and GetLmDmData builds the data object that every device
 * call uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkMonitor;
using LSP = BELROBEX.NetworkMonitor.LSP;
using BELROBEX.Common.Util;
using BELROBEX.LmDm.NetworkMonitor;

namespace BELROBEX.LmDm
{
    // Leave clean up work to NetworkMonitor and don't bother implementing IDisposable
    public class DmMeasurement: Measurement<DmParameters, LmDmPersistentProperties>,
                                IMeasurement, IDomainEventHandler<ServiceModifiedDomainEvent>
    {
        /// <summary>
        /// These are inclusive bounds checked by CheckCreationParameters through MinMaxCheck; for
        /// example, Interval 10 passes and 11 adds a min/max error.
        /// </summary>
        public const int MIN_INTERVAL = 1;
        public const int MAX_INTERVAL = 10;
        public const int MIN_MAXIMUM_TIME = 4;
        public const int MAX_MAXIMUM_TIME = 172800;
        public const int MIN_NUMBER_OF_MESSAGES = 3;
        public const int MAX_NUMBER_OF_MESSAGES = 8192;

        /// <summary>
        /// These are ElementManager error codes that make StopMeasuring return early because a node
        /// could not be reached or found.
        /// </summary>
        private const int ELEMENT_UNREACHABLE = 23;
        private const int UNABLE_TO_FIND_ELEMENT = 17;

        /// <summary>
        /// Cookie with the admin and trust flags set, passed to the node checks in StopMeasuring.
        /// </summary>
        Cookie trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };

        /// <summary>
        /// All setup from the parameters is left to the base constructor.
        /// </summary>
        public DmMeasurement(string name, MeasurementParameters param)
            : base(name, param)
        {

        }

        // Used in crash scenario
        public DmMeasurement(string name, Belrobex_Measurement dbMeasurement)
            : base(name, dbMeasurement)
        { }

        /// <summary>
        /// Runs the base checks first and looks for another running measurement on the same
        /// pseudowire only if they pass, so a base error is reported without the pseudowire check.
        /// </summary>
        public override void CheckPreconditions(ref MethodResult result)
        {
            base.CheckPreconditions(ref result);
            if (result.Success)
            {
                L2CpHelpers.CheckForRunningMeasurementsOnSamePseudowire(NetworkMonitor, this, ref result);
            }
        }

        #region Properties

        /// <summary>
        /// The service resolved by InitMonitoredElements is kept in the monitored element store
        /// under the key LmService; the private setter means only this class replaces it.
        /// </summary>
        public IMonitoredElement UsedService
        {
            get { return RetrieveMonitoredElement<IMonitoredElement>("LmService"); }
            private set { AddMonitoredElement("LmService", value); }
        }

        /// <summary>
        /// The source and destination nodes live in the same monitored element store, and each read
        /// calls RetrieveMonitoredElement again instead of caching a field.
        /// </summary>
        private Node SourceNode
        {
            get { return RetrieveMonitoredElement<Node>("SourceNode"); }
            set 
            { 
                AddMonitoredElement("SourceNode", value);
            }
        }
        private Node DestinationNode
        {
            get { return RetrieveMonitoredElement<Node>("DestinationNode"); }
            set 
            {
                AddMonitoredElement("DestinationNode", value); 
            }
        }

        /// <summary>
        /// Read from Parameters on each access.
        /// </summary>
        public List<int> PseudowireIds { get { return Parameters.PseudowireIds; } }

        /// <summary>
        /// Builds the source node's WAN ports that L2CP is enabled on. It takes the pseudowire end
        /// that belongs to the source node, plus that node's end of the protection LSP when the
        /// pseudowire has an LSP with one. The result is one or two ports, or an empty list when
        /// UsedService is not a Service.
        /// </summary>
        List<IPort> SourceNodeWanPort
        {
            get {
                Node sourceNode = SourceNode;
                Service serv = UsedService as Service;
                List<IPort> ports = new List<IPort>();
                if (serv != null)
                {
                    // The pseudowire is found by the source-side id as seen from the source node.
                    Pseudowire pw = serv.FindPseudowire(Parameters.SourceNodePseudowireId, sourceNode);
                    // Is source port present on sourceNode or destinationNode?
                    ports.Add(pw.SourcePort.GetParent<INode>() == sourceNode ? pw.SourcePort : pw.DestinationPort);
                    // Check if pseudowire uses LSP and if there is a Proxy LSP.
                    if (pw.Lsp != null)
                    {
                        LSP proxyLsp = pw.Lsp.ProtectionLsp;
                        if (proxyLsp != null)
                        {
                            ports.Add(proxyLsp.SourceNode == sourceNode ? proxyLsp.SourcePort : proxyLsp.DestinationPort);
                        }
                    }
                }
                return ports;
            }
        }
        /// <summary>
        /// Mirrors SourceNodeWanPort for the destination node, using the destination-side
        /// pseudowire id.
        /// </summary>
        List<IPort> DestinationNodeWanPort
        {
            get
            {
                Node destinationNode = DestinationNode;
                Service serv = UsedService as Service;
                List<IPort> ports = new List<IPort>();
                if (serv != null)
                {
                    Pseudowire pw = serv.FindPseudowire(Parameters.DestinationNodePseudowireId, destinationNode);
                    // Is source port present on destinationNode or endNode
                    ports.Add(pw.SourcePort.GetParent<INode>() == destinationNode ? pw.SourcePort : pw.DestinationPort);
                    // Check if pseudowire uses LSP and if there is a Proxy LSP.
                    if (pw.Lsp != null)
                    {
                        LSP proxyLsp = pw.Lsp.ProtectionLsp;
                        if (proxyLsp != null)
                        {
                            ports.Add(proxyLsp.SourceNode == destinationNode ? proxyLsp.SourcePort : proxyLsp.DestinationPort);
                        }
                    }
                }
                return ports;
            }
        }

        /// <summary>
        /// Always has two entries, with the source first.
        /// </summary>
        public override List<INode> NodesUsedForMeasurement
        {
            get { return new List<INode>() { SourceNode, DestinationNode }; }
        }

        #endregion properties

        # region methods

        /// <summary>
        /// Works in a fixed order: both controller cards, then the resource ids, L2CP on both
        /// nodes, MEPs on both nodes, and finally the DM start on the source only. Each step
        /// returns on failure, which leaves earlier device changes and the persisted ids in place;
        /// these are the ids StopMeasuring uses for its cleanup.
        /// </summary>
        public override void StartMeasuring(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;

            // Both lookups write into result, and nothing is done unless it still reports success
            // after both.
            ICSM scmSource = sourceNode.GetActiveControllerCard(ref result);
            ICSM scmDest = destinationNode.GetActiveControllerCard(ref result);
            if (result.Success)
            {
                // Assign Every Resource and store them
                SetMaintenanceDomainIdOffset(L2CpHelpers.GetFreeMaintenanceDomainIdOffset(), ref result);
                // Both ids are stored and serialized before any device call, so a later stop or a
                // reload from the database can find them; result is checked only after both
                // setters have run.
                SetL2CpRowId(L2CpHelpers.GetFreeL2cPId(), ref result);
                if(!result.Success) return;
                
                // Create Lmdm object
                LmDmData data = GetLmDmData();

                // L2CP is enabled with the same row id on both nodes, each with its own WAN port
                // list.
                Scenario scenario = scmSource.EnableDmL2Cp(PersistentProps.L2CpRowId, SourceNodeWanPort);
                sourceNode.RunScenario(scenario, ref result);
                if (!result.Success) return;
                
                scenario = scmDest.EnableDmL2Cp(PersistentProps.L2CpRowId, DestinationNodeWanPort);
                destinationNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                // The same data object serves both ends; MepId1IsSource is true for the source
                // node's scenario and false for the destination's.
                data.MepId1IsSource = true;
                scenario = scmSource.CreateLmDmMeps(data);
                sourceNode.RunScenario( scenario, ref result);
                if (!result.Success) return;

                data.MepId1IsSource = false;
                scenario = scmDest.CreateLmDmMeps(data);
                destinationNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                //start the DM measurement           
                data.MepId1IsSource = true;
                // DM is started only on the source node, and UpdateResults and IsCompleted later
                // read from that node.
                scenario = scmSource.StartDm( data );
                sourceNode.RunScenario(scenario, ref result);
            }
        }

        /// <summary>
        /// Acts only when the incoming result is successful. An unreachable or missing node ends
        /// the stop early with that error left in result. Otherwise result is cleared and the four
        /// cleanup scenarios run with their own result, so a failed cleanup step does not stop the
        /// later ones and is not returned.
        /// </summary>
        public override void StopMeasuring(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;
            if (result.Success)
            {
                // Check if the elementmanager node is connected through the CCM extension, and get an error if the node is unreachable. If so return
                // the result from this method is ignored and cant be used by the caller except to do a check for success, and since we will not report on
                // a mep or l2cp cleanup if the node is already unreachable we must abort here. The ping will get an unreachable error code in the result.
                sourceNode.ElementManager.AssuranceNodeChecks(sourceNode.GetElementAddress(), trustedCookie, out result);
                if (result.Contains(ErrorCode.ErrorDomain.ElementManager, ELEMENT_UNREACHABLE) || result.Contains(ErrorCode.ErrorDomain.ElementManager, UNABLE_TO_FIND_ELEMENT))
                {
                    return;
                }
                destinationNode.ElementManager.AssuranceNodeChecks(destinationNode.GetElementAddress(), trustedCookie, out result);
                if (result.Contains(ErrorCode.ErrorDomain.ElementManager, ELEMENT_UNREACHABLE) || result.Contains(ErrorCode.ErrorDomain.ElementManager, UNABLE_TO_FIND_ELEMENT))
                {
                    return;
                }

                // Clears the node check outcome so that only the controller card lookups decide
                // whether cleanup runs.
                result.Clear();
                ICSM scmSource = sourceNode.GetActiveControllerCard(ref result);
                ICSM scmDest = destinationNode.GetActiveControllerCard(ref result);
                if (result.Success)
                {
                    // Get the object with all values needed for ezDM
                    LmDmData data = GetLmDmData();

                    // Delete DM
                    data.MepId1IsSource = true;
                    // ErpsPresent is set for each node from its ring connection state before that
                    // node's delete scenario is built.
                    data.ErpsPresent = sourceNode.HasConfiguredRingConnection();
                    Scenario scenario = scmSource.DeleteLmDmMeps(data);
                    // This separate result is cleared before each run, so each scenario starts
                    // from an empty result and earlier failures are dropped.
                    MethodResult deleteLMDMResult = new MethodResult();
                    sourceNode.RunScenario(scenario, ref deleteLMDMResult);

                    data.MepId1IsSource = false;
                    data.ErpsPresent = destinationNode.HasConfiguredRingConnection();
                    scenario = scmDest.DeleteLmDmMeps(data);
                    deleteLMDMResult.Clear();
                    destinationNode.RunScenario(scenario, ref deleteLMDMResult);

                    //Remove L2CP
                    scenario = scmSource.DisableDmL2Cp(PersistentProps.L2CpRowId);
                    deleteLMDMResult.Clear();
                    sourceNode.RunScenario(scenario, ref deleteLMDMResult);

                    scenario = scmDest.DisableDmL2Cp(PersistentProps.L2CpRowId);
                    deleteLMDMResult.Clear();
                    destinationNode.RunScenario(scenario, ref deleteLMDMResult);
                }
            }
        }

        /// <summary>
        /// Verifies on both nodes that the MEPs are gone, using the same per-node MepId1IsSource
        /// and ErpsPresent values as StopMeasuring. The offset and row id are returned to
        /// L2CpHelpers and reset to -1 only when result still succeeds; otherwise they stay
        /// recorded.
        /// </summary>
        public override void VerifyStopMeasurement(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;
            if (result.Success)
            {
                ICSM scmSource = sourceNode.GetActiveControllerCard(ref result);
                ICSM scmDest = destinationNode.GetActiveControllerCard(ref result);
                if (result.Success)
                {
                    // Get the object with all values needed for ezDM
                    LmDmData data = GetLmDmData();

                    // Verify DM removal
                    data.MepId1IsSource = true;
                    data.ErpsPresent = sourceNode.HasConfiguredRingConnection();
                    // The destination check is called whatever the outcome of the source check,
                    // and both write into result.
                    scmSource.VerifyLmDmMeps(data, ref result);
                    data.MepId1IsSource = false;
                    data.ErpsPresent = destinationNode.HasConfiguredRingConnection();
                    scmDest.VerifyLmDmMeps(data, ref result);

                    // Release Resources
                    if (result.Success)
                    {
                        // Each release reads the stored value before it is overwritten with -1;
                        // reversing a pair would release -1.
                        L2CpHelpers.ReleaseMaintenanceDomainIdOffset(PersistentProps.MaintenanceDomainIdOffset);
                        SetMaintenanceDomainIdOffset(-1, ref result);
                        L2CpHelpers.ReleaseL2CpId(PersistentProps.L2CpRowId);
                        SetL2CpRowId(-1, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the DM results from the source node, which sends the messages, into the latest
        /// result.
        /// </summary>
        public override void UpdateResults(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            if (result.Success)
            {
                LmDmData lmdmData = GetLmDmData();
                lmdmData.MepId1IsSource = true;
                // GetDmResults fills the counters and delays into lmdmData, and these are copied
                // into the latest result only on success.
                sourceCSM.GetDmResults(sourceNode, ((IAddressedElement)sourceCSM).GetElementAddress(), lmdmData, ref result);
                if (result.Success)
                {
                    UpdateResultDetails(lmdmData);
                }
            }
        }

        /// <summary>
        /// Asks the source node whether its DM measurement has finished.
        /// </summary>
        public override bool IsCompleted(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            // A failed controller lookup reports not completed and leaves the error in result.
            if (!result.Success)
            {
                return false;
            }
            LmDmData lmdmData = GetLmDmData();
            lmdmData.MepId1IsSource = true;
            return sourceCSM.DMCompleted(sourceNode, ((IAddressedElement)sourceCSM).GetElementAddress(), lmdmData, ref result);
        }

        /// <summary>
        /// Names DmResultDetails, the type that UpdateResultDetails and ExportResults cast result
        /// details to.
        /// </summary>
        public override string ResultDetailsTypeName { get { return typeof(DmResultDetails).Name; } }

        /// <summary>
        /// An interval of zero is mapped to 1, so Interval 0 gives 1 and Interval 5 gives 5.
        /// </summary>
        public override int UpdateInterval { get { return Parameters.Interval == 0 ? 1: Parameters.Interval; } }
        #endregion methods

        #region IMeasurement memebers

        /// <summary>
        /// Resolves the service and both nodes from the addresses in Parameters and stores them
        /// under the keys the properties read. Lookup errors go into a local result that is not
        /// returned.
        /// </summary>
        public override void InitMonitoredElements()
        {
            var result = MethodResult.OK;

            UsedService = NetworkMonitor.GetElement<Service>(Parameters.ServiceAddress, ref result);
            SourceNode = NetworkMonitor.GetElement<Node>(Parameters.SourceNode, ref result);
            DestinationNode = NetworkMonitor.GetElement<Node>(Parameters.DestinationNode, ref result);
        }

        /// <summary>
        /// Works in the reverse direction of InitMonitoredElements: it fills only the addresses
        /// still null in Parameters, taking them from elements already held, so existing addresses
        /// are never overwritten.
        /// </summary>
        public override void AddAddressesToParameters()
        {
            // Add all Addresses to the Params
            if (Parameters.DestinationNode == null && DestinationNode != null)
                Parameters.DestinationNode = DestinationNode.ElementAddress;
            if (Parameters.SourceNode == null && SourceNode != null)
                Parameters.SourceNode = SourceNode.ElementAddress;
            if (Parameters.ServiceAddress == null && UsedService != null)
                Parameters.ServiceAddress = UsedService.ElementAddress;
        }

        // Create and add CSV lines (n, where n >= 0)
        public override byte[] ExportResults(List<Address> measurementResultAddresses, ref MethodResult result)
        {
            // Compose the Measurement info for export
            List<string> measurementinfo = ComposeMeasurementCSVLines();
            // Create headers
            string line = CsvHandling.BuildCsvLine(new List<string> { "Started", "Stopped", "Number of messages in", "Number of messages out", "Minimum delay (msec)",
                "Maximum delay (msec)", "Average delay (msec)",
                "Average frame delay variation (msec)", "Average inter frame delay variation (msec)"});
            // The output starts with the three lines from ComposeMeasurementCSVLines, then this
            // result header; each result below adds one line in the same column order.
            measurementinfo.Add(line);

            // Create results, only chosen Ids if any are chosen
            List<IResult> results = new List<IResult>();
            // A non-empty address list selects results, and addresses whose lookup fails are
            // skipped without error. An empty list exports every stored result.
            if (measurementResultAddresses.Count != 0)
            {
                // If any is specified create CSV results for those
                foreach (Address rAddr in measurementResultAddresses)
                {
                    MethodResult methodResult = new MethodResult();
                    IResult res = GetResult(rAddr, ref methodResult);
                    if (methodResult.Success)
                        results.Add(res);
                }
            }
            else
            {
                // Else just export all
                results = Results.Values.ToList();
            }

            // We must have the headers to produce a correct file
            foreach (var measurementResult in results)
            {
                // Started and Stopped use their default ToString; the delay fields are already
                // strings in DmResultDetails.
                string localResult = CsvHandling.BuildCsvLine(new List<string> { measurementResult.Details.Summary.Started.ToString(),
                    measurementResult.Details.Summary.Stopped.ToString(),
                    (measurementResult.Details as DmResultDetails).DmMessagesIn.ToString(),
                    (measurementResult.Details as DmResultDetails).DmMessagesOut.ToString(),
                    (measurementResult.Details as DmResultDetails).DmDelayMinimum,
                    (measurementResult.Details as DmResultDetails).DmDelayMaximum,
                    (measurementResult.Details as DmResultDetails).DmDelayAverage,
                    (measurementResult.Details as DmResultDetails).DmFrameDelayVariationAverage,
                    (measurementResult.Details as DmResultDetails).DmInterFrameDelayVariationAverage});
                measurementinfo.Add(localResult);
            }
            try
            {
                // Disposing the writer flushes it and closes the stream, and MemoryStream.ToArray
                // still works after the close, so the bytes are read after the using block.
                MemoryStream stream = new MemoryStream();
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    foreach (string lineWritten in measurementinfo)
                    {
                        writer.WriteLine(lineWritten);
                    }
                }
                return stream.ToArray();
            }
            catch (Exception e)
            {
                // On any exception while writing, the error is logged and null is returned instead
                // of bytes.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "ExportResult - Exception: " + e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Each check adds its own error and none stops the others, so Interval 0 together with
        /// 20000 messages gives two errors in one result.
        /// </summary>
        public override void CheckCreationParameters(ref MethodResult result)
        {
            MinMaxCheck(Parameters.Interval, "Interval", MIN_INTERVAL, MAX_INTERVAL, ref result);
            MinMaxCheck(Parameters.MaximumTime, "Maximum time", MIN_MAXIMUM_TIME, MAX_MAXIMUM_TIME, ref result);
            MinMaxCheck(Parameters.NumberOfMessages, "Number of messages", MIN_NUMBER_OF_MESSAGES, MAX_NUMBER_OF_MESSAGES, ref result);
        }

        /// <summary>
        /// Returns true when the change is neither ModifyTunnels nor ModifyPriority, when it
        /// targets another service, or when this measurement is not running. For example,
        /// ModifyPriority on this measurement's service while State is StateRunning gives false,
        /// and the same change on another address gives true.
        /// </summary>
        public override bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType)
        {
            // If the service does not belong to this measurement, modification always allowed
            // If the service is part of the measurement and the measurement is running, then never allow modification of the service
            return (!modificationType.Equals(ServiceModificationType.ModifyTunnels)
                    && !modificationType.Equals(ServiceModificationType.ModifyPriority))
                   || (!UsedService.ElementAddress.Equals(address) || (State != StateRunning));
        }

        /// <summary>
        /// The range is inclusive, so a value equal to the minimum or maximum passes. A failure
        /// adds an NMErrorCode.minMaxCheck entry carrying the field name and both bounds.
        /// </summary>
        private void MinMaxCheck(int value, string stringValue, int minimum, int maximum, ref MethodResult result)
        {
            if (minimum > value || value > maximum)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.minMaxCheck, new object[] { stringValue, minimum, maximum }));
            }
        }

        #endregion IMeasurement members

        #region helper functions

        /**
        * This function must always return the same set of lines depending on any and all measurement parameters.
        * When called the function shall produce output on the form:
        *  line 1 : ["Meas_Name",..]
        *  line 2 : ["Meas name string"..]
        *  line n : ["Meas_name_column_headers_(ref PM)"..]
        * where the first list contains the names for the respective values in line 2.
        */
        List<string> ComposeMeasurementCSVLines()
        {
            // Produces exactly three lines: the parameter names, their values in the same order,
            // and an empty CSV line that separates them from the results header.
            List<string> csvLines = new List<string>();

            List<string> paramsColNames = new List<string>();
            paramsColNames.Add("Measurement Name");
            paramsColNames.Add("Measurement Type");
            paramsColNames.Add("Service");
            paramsColNames.Add("Source Node");
            paramsColNames.Add("Destination Node");
            paramsColNames.Add("Priority");
            paramsColNames.Add("Interval (sec)");
            paramsColNames.Add("Max Time (sec)");
            paramsColNames.Add("Nbr of messages");
            List<string> paramsColValues = new List<string>();
            string parameters = CsvHandling.BuildCsvLine(paramsColNames);
            csvLines.Add(parameters);

            paramsColValues.Add(Name);
            paramsColValues.Add("Delay Measurement");
            // ToString on these addresses requires them to be set, which InitMonitoredElements and
            // AddAddressesToParameters work from.
            paramsColValues.Add(Parameters.ServiceAddress.ToString());
            paramsColValues.Add(Parameters.SourceNode.ToString());
            paramsColValues.Add(Parameters.DestinationNode.ToString());
            paramsColValues.Add(Parameters.VlanPriority.ToString());           
            paramsColValues.Add(Parameters.Interval.ToString());
            paramsColValues.Add(Parameters.MaximumTime.ToString());
            paramsColValues.Add(Parameters.NumberOfMessages.ToString());
            string line = CsvHandling.BuildCsvLine(paramsColValues);
            csvLines.Add(line);

            string localLine = CsvHandling.BuildCsvLine(new List<string>() { });
            csvLines.Add(localLine);

            return csvLines;
        }

        /// <summary>
        /// Each setter writes one persistent property and then serializes all of them, with any
        /// serialization error added to result.
        /// </summary>
        private void SetMaintenanceDomainIdOffset(int value, ref MethodResult result)
        {
            PersistentProps.MaintenanceDomainIdOffset = value;
            SerializePersistentProperties(ref result);
        }

        private void SetL2CpRowId(int value, ref MethodResult result)
        {
            PersistentProps.L2CpRowId = value;
            SerializePersistentProperties(ref result);
        }

        /*
         * Create a CachedDM object with the fields needed for ezDM and return it
         */
        public LmDmData GetLmDmData()
        {
            LmDmData data = new LmDmData();
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;
            // The MEP ids are fixed values, so every call builds the same pair, and callers choose
            // the side with MepId1IsSource.
            data.MepId1 = 11;
            data.MepId2 = 21;

            data.SourceNodePseudowireId = Parameters.SourceNodePseudowireId;
            data.DestinationNodePseudowireId = Parameters.DestinationNodePseudowireId;

            data.Priority = Parameters.VlanPriority;

            data.Interval = Parameters.Interval;
            // MaximumTime is validated to the range 4 to 172800, so the cast to uint keeps its
            // value.
            data.MaximumTime = (uint)Parameters.MaximumTime;
            data.NumberOfMessages = Parameters.NumberOfMessages;

            // These ids come from the persisted properties, so they read -1 after a successful
            // VerifyStopMeasurement.
            data.MaintenanceDomainIdOffset = PersistentProps.MaintenanceDomainIdOffset;
            data.L2CpRowId = PersistentProps.L2CpRowId;
            return data;
        }


        private void UpdateResultDetails(LmDmData lmdmData)
        {
            // Writes into the result at LatestResultIndex; if its details are not DmResultDetails,
            // nothing is updated.
            DmResultDetails dmResultDetails = Results[LatestResultIndex].Details as DmResultDetails;

            if (dmResultDetails != null)
            {
                dmResultDetails.DmMessagesOut = lmdmData.DmMessagesOut;
                dmResultDetails.DmMessagesIn = lmdmData.DmMessagesIn;
                dmResultDetails.DmDelayAverage = lmdmData.DmDelayAverage;
                dmResultDetails.DmDelayMinimum = lmdmData.DmDelayMinimum;
                dmResultDetails.DmDelayMaximum = lmdmData.DmDelayMaximum;
                dmResultDetails.DmFrameDelayVariationAverage = lmdmData.DmFrameDelayVariationAverage;
                dmResultDetails.DmInterFrameDelayVariationAverage = lmdmData.DmInterFrameDelayVariationAverage;
            }
        }

        #endregion helper functions

        /// <summary>
        /// Passes service modification events to the LmDm extension method and returns its answer.
        /// </summary>
        public bool Handle(ServiceModifiedDomainEvent domainEvent)
        {
            return this.HandleServiceModifiedDomainEvent(domainEvent); // using the LmDm extension of NetworkMonitor
        }
    }
}
