/*
 * Runs a loss measurement (LM) between the two end nodes of a service. It checks parameters and
 * preconditions, allocates a maintenance-domain offset and an L2CP row id, and sets up and tears
 * down L2CP and MEPs on both nodes' active controller cards. It polls the source node for
 * completion and results, and exports results as CSV. StartMeasuring stores the allocated ids in
 * the persistent properties, which GetLmDmData reads, and StopMeasuring leaves them set.
 * VerifyStopMeasurement releases them only after both nodes confirm the MEP check. The service and
 * both nodes are kept as monitored elements under string keys, resolved from and written back to
 * the parameter addresses.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.LmDm.NetworkMonitor;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkMonitor;
using LSP = BELROBEX.NetworkMonitor.LSP;

using KnownTracer = BELROBEX.Common.KnownTracer;

#endregion

namespace BELROBEX.LmDm
{
    /// <summary>
    /// Also handles service-modified events by passing them to the shared extension, which may
    /// invalidate this measurement.
    /// </summary>
    public class LmMeasurement : Measurement<LmParameters, LmDmPersistentProperties>, IDomainEventHandler<ServiceModifiedDomainEvent>
    {
        /// <summary>
        /// The bounds are inclusive and are enforced by CheckCreationParameters; the maximum is 48
        /// * 60 * 60 = 172800 seconds.
        /// </summary>
        public const int MIN_MAXIMUM_TIME = 4; // sec
        public const int MAX_MAXIMUM_TIME = 48 * 60 * 60; // sec
        public const int MIN_NUMBER_OF_MESSAGES = 3; // messages
        public const int MAX_NUMBER_OF_MESSAGES = 8192; // messages

        /// <summary>
        /// Cookie with the IsAdmin and IsTrusted flags set, passed to the node checks in
        /// StopMeasuring.
        /// </summary>
        private Common.Cookie trustedCookie = new Common.Cookie
        {
            IsAdmin = true,
            IsTrusted = true,
        };

        #region Constructor

        public LmMeasurement(string name, MeasurementParameters param) : base(name, param)
        {
        }

        public LmMeasurement(string name, Belrobex_Measurement dbMeasurement) : base(name, dbMeasurement)
        {
        }

        #endregion Constructor


        #region Preconditions overwrites
        /// <summary>
        /// Runs the base checks first, and runs the LM-specific checks only if those succeed; all
        /// failures are added to the same result.
        /// </summary>
        public override void CheckPreconditions(ref MethodResult result)
        {
            base.CheckPreconditions(ref result);
            if (result.Success)
            {
                // A measurement spanning more than one pseudowire is rejected; with a single id,
                // the source and destination pseudowire ids are the same.
                if (Parameters.PseudowireIds.Count > 1)
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementOnMultiplePseudowiresNotUsefull));
                }

                // Adds an error if another running measurement already uses the same pseudowire.
                L2CpHelpers.CheckForRunningMeasurementsOnSamePseudowire(NetworkMonitor, this, ref result);
            }
        }

        #endregion Preconditions overwrites

       
        /// <summary>
        /// Collects the WAN ports at the source node that carry the measured pseudowire. This is
        /// the pseudowire's own end at that node, plus the matching end of its LSP's protection LSP
        /// when one exists, so the list has one or two ports. The list is empty when the used
        /// service is not a Service.
        /// </summary>
        private System.Collections.Generic.List<IPort> SourceNodeWanPort
        {
            get
            {
                Node sourceNode = SourceNode;
                Service service = this.UsedService as Service;
                List<IPort> sourceNodeWanPorts = new List<IPort>();

                if (service != null)
                {
                    Pseudowire pw = service.FindPseudowire(Parameters.SourceNodePseudowireId, sourceNode );
                    // Picks whichever end of the pseudowire belongs to the source node, because
                    // the pseudowire may be oriented either way.
                    sourceNodeWanPorts.Add(pw.SourcePort.GetParent<INode>() == sourceNode ? pw.SourcePort : pw.DestinationPort);

                    // Add wan ports from all protection pws
                    if (pw.Lsp != null)
                    {
                        LSP protectionLsp = pw.Lsp.ProtectionLsp;
                        if (protectionLsp != null)
                        {
                            sourceNodeWanPorts.Add(protectionLsp.SourceNode == sourceNode ? protectionLsp.SourcePort : protectionLsp.DestinationPort);
                        }
                    }
                }

                return sourceNodeWanPorts;
            }
        }

        /// <summary>
        /// Same as SourceNodeWanPort, but for the destination node and the last pseudowire id in
        /// the list.
        /// </summary>
        private System.Collections.Generic.List<IPort> DestinationNodeWanPort
        {
            get
            {
                Node destinationNode = DestinationNode;
                Service service = this.UsedService as Service;
                List<IPort> destinationNodeWanPorts = new List<IPort>();
                if (service != null)
                {
                    Pseudowire pw = service.FindPseudowire(Parameters.DestinationNodePseudowireId, destinationNode);
                    destinationNodeWanPorts.Add(pw.SourcePort.GetParent<INode>() == destinationNode ? pw.SourcePort : pw.DestinationPort);

                    // Add wan ports from all protection pws 
                    if (pw.Lsp != null)
                    {
                        LSP protectionLsp = pw.Lsp.ProtectionLsp;
                        if (protectionLsp != null)
                        {
                            destinationNodeWanPorts.Add(protectionLsp.SourceNode == destinationNode ? protectionLsp.SourcePort : protectionLsp.DestinationPort);
                        }
                    }
                }
                return destinationNodeWanPorts;
            }
        }

        /// <summary>
        /// The two end nodes, source first.
        /// </summary>
        public override List<INode> NodesUsedForMeasurement
        {
            get
            {
                return new List<INode> {SourceNode, DestinationNode};
            }
        }

        /// <summary>
        /// Sets up the measurement in a fixed order, stopping at the first failed step. The steps
        /// are: allocate ids, enable L2CP on both nodes, create MEPs on both, then start LM on the
        /// source only. Steps that already succeeded are not undone here, and the allocated ids
        /// stay in the persistent properties.
        /// </summary>
        public override void StartMeasuring(ref MethodResult result)
        {

            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            ICSM destinationCSM = destinationNode.GetActiveControllerCard(ref result);

            // Both controller-card lookups write to the same result, so a failure on either node
            // skips the whole setup.
            if (result.Success)
            {
                // Each setter persists the new value, so a later stop or verify can still find the
                // allocated ids.
                SetMaintenanceDomainIdOffset(L2CpHelpers.GetFreeMaintenanceDomainIdOffset(), ref result);
                SetL2CpRowId(L2CpHelpers.GetFreeL2cPId(), ref result);
                if (!result.Success) return;

               
                // Built after the ids are allocated, because GetLmDmData copies
                // MaintenanceDomainIdOffset and L2CpRowId from the persistent properties.
                LmDmData lmdmData = GetLmDmData();

                
                // L2CP is enabled on the node's WAN ports for the measured pseudowire and its
                // protection path, using the same row id on both nodes.
                Scenario scenario = sourceCSM.EnableLmL2Cp(PersistentProps.L2CpRowId, SourceNodeWanPort);
                sourceNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                scenario = destinationCSM.EnableLmL2Cp(PersistentProps.L2CpRowId, DestinationNodeWanPort);
                destinationNode.RunScenario(scenario, ref result);
                if (!result.Success) return;


                // The same data is reused for both nodes; MepId1IsSource tells each card which
                // side it is configuring.
                lmdmData.MepId1IsSource = true;
                scenario = sourceCSM.CreateLmDmMeps(lmdmData);
                sourceNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                lmdmData.MepId1IsSource = false;
                scenario = destinationCSM.CreateLmDmMeps(lmdmData);
                destinationNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                
                // Only the source node starts LM; the destination node only has its MEP
                // configured.
                lmdmData.MepId1IsSource = true;
                scenario = sourceCSM.StartLm(lmdmData);
                sourceNode.RunScenario(scenario, ref result);
            }
        }

        /// <summary>
        /// Tears down the MEPs and L2CP on both nodes. If either node reports an unreachable
        /// request or an invalid element, it returns early and leaves the node's error in the
        /// caller's result. The teardown scenarios report into a separate result that is cleared
        /// before each run, so their failures never reach the caller. The allocated ids are not
        /// released here.
        /// </summary>
        public override void StopMeasuring(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;

            // AssuranceNodeChecks replaces the caller's result through its out parameter, so an
            // incoming error is dropped once this point is reached.
            if (result.Success)
            {
                // Get vaules of isErpsPresent
                sourceNode.ElementManager.AssuranceNodeChecks(sourceNode.GetElementAddress(), trustedCookie, out result);

                if (result.Contains(ErrorCode.ErrorDomain.NodeManager, (int) NMErrorCode.ALM_UnsuccessfulRequestToNetworkNode) || 
                    result.Contains(ErrorCode.ErrorDomain.NodeManager, (int) NMErrorCode.invalidElement))
                {
                    // If source node will not answer, don't wait dest node answere, just go out.
                    // The measurements will be removed from list in NM anyway.
                    return;
                }

                destinationNode.ElementManager.AssuranceNodeChecks(destinationNode.GetElementAddress(), trustedCookie, out result);

                if (result.Contains(ErrorCode.ErrorDomain.NodeManager, (int) NMErrorCode.ALM_UnsuccessfulRequestToNetworkNode) || 
                    result.Contains(ErrorCode.ErrorDomain.NodeManager, (int) NMErrorCode.invalidElement))
                {
                    // If source node did not see that the node is unreachable return now.
                    // The measurements will be removed from list in NM anyway.
                    return;
                }

                // Removes the codes from the node checks so they do not affect the controller-card
                // lookups below.
                result.Clear();

                ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
                ICSM destinationCSM  = destinationNode.GetActiveControllerCard(ref result);

                if (result.Success)
                {
                    LmDmData lmdmData = GetLmDmData();

                    lmdmData.MepId1IsSource = true;
                    // Each node gets its own ERPS flag, taken from whether it has a configured
                    // ring connection.
                    lmdmData.ErpsPresent = sourceNode.HasConfiguredRingConnection();
                    Scenario scenario = sourceCSM.DeleteLmDmMeps(lmdmData);

                    MethodResult sourceResult = new MethodResult();
                    sourceNode.RunScenario(scenario, ref sourceResult);

                    lmdmData.MepId1IsSource = false;
                    lmdmData.ErpsPresent = destinationNode.HasConfiguredRingConnection();
                    scenario = destinationCSM.DeleteLmDmMeps(lmdmData);

                    sourceResult.Clear();
                    destinationNode.RunScenario(scenario, ref sourceResult);


                    // L2CP is disabled only after both MEP deletions have been attempted.
                    scenario = sourceCSM.DisableLmL2Cp(PersistentProps.L2CpRowId);
                    sourceResult.Clear();
                    sourceNode.RunScenario(scenario, ref sourceResult);


                    scenario = destinationCSM.DisableLmL2Cp(PersistentProps.L2CpRowId);
                    sourceResult.Clear();
                    destinationNode.RunScenario(scenario, ref sourceResult);
                }
            }

        }

        /// <summary>
        /// Checks the MEPs on both nodes with the same side and ERPS settings used when deleting
        /// them. Only if both checks succeed does it release the maintenance-domain offset and the
        /// L2CP row id and store -1 for each. On failure the ids stay allocated for a later
        /// attempt.
        /// </summary>
        public override void VerifyStopMeasurement(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;
            
            if (result.Success)
            {
                ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
                ICSM destinationCSM = destinationNode.GetActiveControllerCard(ref result);

                if (result.Success)
                {
                    LmDmData lmdmData = GetLmDmData();
                    lmdmData.MepId1IsSource = true;
                    Boolean isErpsPresent = sourceNode.HasConfiguredRingConnection();
                    lmdmData.ErpsPresent = isErpsPresent;
                    sourceCSM.VerifyLmDmMeps(lmdmData, ref result);

                    lmdmData.MepId1IsSource = false;
                    isErpsPresent = destinationNode.HasConfiguredRingConnection();
                    lmdmData.ErpsPresent = isErpsPresent;
                    destinationCSM.VerifyLmDmMeps(lmdmData, ref result);

                    if (result.Success)
                    {
                        // The value is released before it is overwritten with -1; in the other
                        // order the allocated value would be lost.
                        L2CpHelpers.ReleaseMaintenanceDomainIdOffset(PersistentProps.MaintenanceDomainIdOffset);
                        SetMaintenanceDomainIdOffset(-1, ref result);
                        
                        L2CpHelpers.ReleaseL2CpId(PersistentProps.L2CpRowId);
                        SetL2CpRowId(-1, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the LM results from the source node, which sends the messages, into the latest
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
                // The results are read into lmdmData from the source controller card, addressed by
                // its element address.
                sourceCSM.GetLmResults(sourceNode, ((IAddressedElement)sourceCSM).GetElementAddress(), lmdmData, ref result);
                if (result.Success)
                {
                    // Copied into the latest result only when the read succeeded; on failure the
                    // earlier values stay.
                    UpdateResultDetails(lmdmData);
                }
            }
        }

        /// <summary>
        /// Asks the source node whether its LM measurement has finished.
        /// </summary>
        public override bool IsCompleted(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            if (!result.Success)
            {
                return false;
            }
            LmDmData lmdmData = GetLmDmData();
            lmdmData.MepId1IsSource = true;
            // Returns false without querying the card when the controller-card lookup fails.
            return sourceCSM.LMCompleted(sourceNode, ((IAddressedElement)sourceCSM).GetElementAddress(), lmdmData, ref result);
        }

        public override string ResultDetailsTypeName
        {
            get
            {
                return typeof(LmResultDetails).Name;
            }
        }

        /// <summary>
        /// Maps the Interval code to a poll period in seconds: 3 gives 10, 4 gives 60, and 5 gives
        /// 600. Any other code, including 1 (shown as 100 msec by UpdateIntervalString), gives 1.
        /// </summary>
        public override int UpdateInterval
        {
            get
            {
                int updateInterval;
                switch (Parameters.Interval)
                {
                    case 3: // 10 sec
                        updateInterval = 10;
                        break;
                    case 4: // 1 min
                        updateInterval = 60;
                        break;
                    case 5: // 10 min
                        updateInterval = 600;
                        break;
                    default: // Including case 2: // 1 sec
                        updateInterval = 1;
                        break;
                }
                return updateInterval;
            }
        }

        /// <summary>
        /// Text for an Interval code, used in the CSV export; unknown codes are shown as "1 sec".
        /// </summary>
        public string UpdateIntervalString(int interval)
        {
            switch (interval)
            {
                case 1: // 100 msec
                    return "100 msec";
                case 2: // 1 sec
                    return "1 sec";
                case 3: // 10 sec
                    return "10 sec";
                case 4: // 1 min
                    return "1 min";
                case 5: // 10 min
                    return "10 min";
                default:
                    return "1 sec";
            }
        }

        /// <summary>
        /// Resolves the service and both nodes from the parameter addresses and stores them as
        /// monitored elements. The lookup result is local and not reported, so a failed lookup only
        /// leaves that element unset.
        /// </summary>
        public override void InitMonitoredElements()
        {
            MethodResult result = MethodResult.OK;

            UsedService = NetworkMonitor.GetElement<Service>(Parameters.ServiceAddress, ref result);

            SourceNode = NetworkMonitor.GetElement<Node>(Parameters.SourceNode, ref result);

            DestinationNode = NetworkMonitor.GetElement<Node>(Parameters.DestinationNode, ref result);
        }

        /// <summary>
        /// The reverse of InitMonitoredElements: fills only the addresses that are still null from
        /// elements already resolved, and keeps any address already set.
        /// </summary>
        public override void AddAddressesToParameters()
        {
            if (Parameters.DestinationNode == null && DestinationNode != null)
            {
                Parameters.DestinationNode = DestinationNode.ElementAddress;
            }
            if (Parameters.SourceNode == null && SourceNode != null)
            {
                Parameters.SourceNode = SourceNode.ElementAddress;
            }
            if (Parameters.ServiceAddress == null && UsedService != null)
            {
                Parameters.ServiceAddress = UsedService.ElementAddress;
            }
        }

        /// <summary>
        /// Builds a UTF-8 CSV in memory. It starts with the measurement block from
        /// ComposeMeasurementCSVLines (header, values, empty line), then a result header, then one
        /// line per result. An empty address list exports every stored result; otherwise only the
        /// addresses that GetResult resolves are exported, and failed ones are skipped. On an
        /// exception it logs the exception and returns null.
        /// </summary>
        public override byte[] ExportResults(System.Collections.Generic.List<Address> measurementResultAddresses, ref MethodResult result)
        {
            System.Collections.Generic.List<string> exportLines = ComposeMeasurementCSVLines();

            // Compose Result CSV
            string measurementResultCSV = Common.Util.CsvHandling.BuildCsvLine(new System.Collections.Generic.List<string>
                {
                    "Started",
                    "Stopped",
                    "Number of messages in",
                    "Number of messages out",
                    "Minimum near end loss",
                    "Maximum near end loss",
                    "Average near end loss",
                    "Minimum far end loss",
                    "Maximum far end loss",
                    "Average far end loss"
                }
                );
            exportLines.Add(measurementResultCSV);

            List<IResult> results = new List<IResult>();
            if (measurementResultAddresses.Count != 0)
            {
                foreach (Address address in measurementResultAddresses)
                {
                    MethodResult methodResult = new MethodResult();
                    IResult measurementResult = GetResult(address, ref methodResult);
                    if (methodResult.Success)
                    {
                        results.Add(measurementResult);
                    }
                }
            }
            else
            {
                // With no addresses given, every stored result is exported in dictionary order.
                results = base.Results.Values.ToList();
            }

            foreach (IResult measurementResult in results)
            {
                // Each result's details are cast to LmResultDetails; the ten values follow the
                // order of the result header above.
                System.Collections.Generic.List<string> valueList = new System.Collections.Generic.List<string>
                {
                    measurementResult.Details.Summary.Started.ToString(),
                    measurementResult.Details.Summary.Stopped.ToString(),
                    (measurementResult.Details as LmResultDetails).LmMessagesIn.ToString(),
                    (measurementResult.Details as LmResultDetails).LmMessagesOut.ToString(),
                    (measurementResult.Details as LmResultDetails).LmNearEndLossMinimum.ToString(),
                    (measurementResult.Details as LmResultDetails).LmNearEndLossMaximum.ToString(),
                    (measurementResult.Details as LmResultDetails).LmNearEndLossAverage.ToString(),
                    (measurementResult.Details as LmResultDetails).LmFarEndLossMinimum.ToString(),
                    (measurementResult.Details as LmResultDetails).LmFarEndLossMaximum.ToString(),
                    (measurementResult.Details as LmResultDetails).LmFarEndLossAverage.ToString()
                };
                string measurementResultCsvLine = Common.Util.CsvHandling.BuildCsvLine(valueList);
                exportLines.Add(measurementResultCsvLine);
            }

            try
            {
                MemoryStream stream = new MemoryStream();
                // Disposing the writer flushes it and closes the stream; MemoryStream.ToArray
                // still returns the data after the stream is closed.
                using (var writer = new StreamWriter(stream))
                {
                    foreach (string str in exportLines)
                    {
                        writer.WriteLine(str);
                    }
                }
                return stream.ToArray();
            }
            catch (Exception e)
            {
                BELROBEX.Common.Logging.Write(
                    KnownTracer.NetworkMonitor,
                    TracingLevel.Error,
                    "ExportResult - Exception: " + e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Validates the maximum time (4 to 172800 s) and the message count (3 to 8192). Both
        /// checks run, so both errors can be reported together.
        /// </summary>
        public override void CheckCreationParameters(ref MethodResult result)
        {
            MinMaxCheck(Parameters.MaximumTime, "Maximum time", LmMeasurement.MIN_MAXIMUM_TIME, LmMeasurement.MAX_MAXIMUM_TIME, ref result);
            MinMaxCheck(Parameters.NumberOfMessages, "Number of messages", LmMeasurement.MIN_NUMBER_OF_MESSAGES, LmMeasurement.MAX_NUMBER_OF_MESSAGES, ref result);
        }


        public override bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType)
        {
            // Only tunnel and priority changes are restricted. They are refused only when they
            // target this measurement's service while it is running; for example, a priority
            // change to another service is allowed.
            if (!modificationType.Equals(ServiceModificationType.ModifyTunnels) &&
                !modificationType.Equals(ServiceModificationType.ModifyPriority))
            {
                return true;
            }
            else
            {
                // Only allow changes when not running an measurement on the service.
                return !UsedService.ElementAddress.Equals(address) || State != StateRunning;
            }
        }

        /// <summary>
        /// Stored and retrieved under the key "LmService"; the setter is private, so only
        /// InitMonitoredElements assigns it.
        /// </summary>
        public IMonitoredElement UsedService
        {
            get { return RetrieveMonitoredElement<IMonitoredElement>("LmService"); }
            private set { AddMonitoredElement("LmService", value); }
        }

        /// <summary>
        /// The end nodes are kept under the keys "SourceNode" and "DestinationNode" in the
        /// monitored-element store.
        /// </summary>
        private Node SourceNode
        {
            get { return RetrieveMonitoredElement<Node>("SourceNode"); }
            set { AddMonitoredElement("SourceNode", value); }
        }
        
        private Node DestinationNode
        {
            get { return RetrieveMonitoredElement<Node>("DestinationNode"); }
            set { AddMonitoredElement("DestinationNode", value); }
        }

        /// <summary>
        /// Exposes the parameter list itself, not a copy.
        /// </summary>
        public System.Collections.Generic.List<int> PseudowireIds
        {
            get
            {
                return Parameters.PseudowireIds;
            }
        }

        // Private Methods

        private void MinMaxCheck(int value, string stringValue, int minimum, int maximum, ref MethodResult result)
        {
            // Bounds are inclusive: with 4..172800, a value of 4 passes and 3 fails. A failure
            // adds one minMaxCheck error carrying the field label and both bounds.
            if (minimum > value || value > maximum)
            {
                result.AddErrorCode
                (
                    new NMMethodResult
                    (
                        NMErrorCode.minMaxCheck,
                        stringValue,
                        minimum,
                        maximum
                    )
                );
            }
        }

        /// <summary>
        /// Returns three lines: the measurement headers, the matching values, and an empty line
        /// that separates them from the result section in ExportResults.
        /// </summary>
        private System.Collections.Generic.List<string> ComposeMeasurementCSVLines()
        {
            System.Collections.Generic.List<string> exportLines = new System.Collections.Generic.List<string>();

            // Compose Measurement CSV
            System.Collections.Generic.List<string> csvHeaders = new System.Collections.Generic.List<string>();
            csvHeaders.Add("Measurement Name");
            csvHeaders.Add("Measurement Type");
            csvHeaders.Add("Service");
            csvHeaders.Add("Source Node");
            csvHeaders.Add("Destination Node");
            csvHeaders.Add("Priority");
            csvHeaders.Add("Interval ");
            csvHeaders.Add("Max Time (sec)");
            csvHeaders.Add("Nbr of messages");

            System.Collections.Generic.List<string> valueList = new System.Collections.Generic.List<string>();

            string measurementHeadersCSV = Common.Util.CsvHandling.BuildCsvLine(csvHeaders);
            exportLines.Add(measurementHeadersCSV);

            valueList.Add(Name);
            valueList.Add("Loss Measurement");
            // The addresses come from the parameters, so AddAddressesToParameters or creation
            // input must have set them before export.
            valueList.Add(Parameters.ServiceAddress.ToString());
            valueList.Add(Parameters.SourceNode.ToString());
            valueList.Add(Parameters.DestinationNode.ToString());
            valueList.Add(Parameters.VlanPriority.ToString());
            // The interval appears as text, for example code 4 becomes "1 min".
            valueList.Add(UpdateIntervalString(Parameters.Interval));
            valueList.Add(Parameters.MaximumTime.ToString());
            valueList.Add(Parameters.NumberOfMessages.ToString());

            string measurementValueCSV = Common.Util.CsvHandling.BuildCsvLine(valueList);
            exportLines.Add(measurementValueCSV);

            // Make an empty line
            string   measurementEmptyLineCSV = Common.Util.CsvHandling.BuildCsvLine(new System.Collections.Generic.List<string>());
            exportLines.Add(measurementEmptyLineCSV);

            return exportLines;
        }

        /// <summary>
        /// Sets and persists the offset; -1 marks it as not allocated.
        /// </summary>
        private void SetMaintenanceDomainIdOffset(int value, ref MethodResult result)
        {
            PersistentProps.MaintenanceDomainIdOffset = value;
            SerializePersistentProperties(ref result);
        }

        /// <summary>
        /// Sets and persists the L2CP row id; -1 marks it as not allocated.
        /// </summary>
        private void SetL2CpRowId(int value, ref MethodResult result)
        {
            PersistentProps.L2CpRowId = value;
            SerializePersistentProperties(ref result);
        }

        /// <summary>
        /// Builds the data passed to the controller cards from the parameters and the persistent
        /// ids. Callers set MepId1IsSource (and ErpsPresent where needed) before each use.
        /// </summary>
        public LmDmData GetLmDmData()
        {
            LmDmData lmdmData = new LmDmData();

            // These address can evenutally be used as id, maynot need to be unique between to 
            // nodes but maybe unique within the node. Currently not used 
            Node sourceNode = SourceNode;
            Node destinationNode = DestinationNode;
            // The two MEP ids are fixed at 10 and 20 for every measurement.
            lmdmData.MepId1 = 10;
            lmdmData.MepId2 = 20;

            lmdmData.SourceNodePseudowireId = Parameters.SourceNodePseudowireId;
            lmdmData.DestinationNodePseudowireId = Parameters.DestinationNodePseudowireId;
            lmdmData.Priority = Parameters.VlanPriority;
            lmdmData.Interval = Parameters.Interval;
            // Values accepted by CheckCreationParameters are positive, so this cast keeps them
            // unchanged.
            lmdmData.MaximumTime = (uint)Parameters.MaximumTime;
            lmdmData.NumberOfMessages = Parameters.NumberOfMessages;

            lmdmData.MaintenanceDomainIdOffset = PersistentProps.MaintenanceDomainIdOffset;
            lmdmData.L2CpRowId = PersistentProps.L2CpRowId;
            
            return lmdmData;
        }

        /// <summary>
        /// Copies the eight LM counters into the details of the latest result; nothing is written
        /// if those details are not LmResultDetails.
        /// </summary>
        private void UpdateResultDetails(LmDmData lmdmData)
        {

            LmResultDetails resultDetails = Results[LatestResultIndex].Details as LmResultDetails;
            if (resultDetails != null)
            {
                resultDetails.LmMessagesOut = lmdmData.LmMessagesOut;
                resultDetails.LmMessagesIn = lmdmData.LmMessagesIn;
                resultDetails.LmFarEndLossAverage = lmdmData.LmFarEndLossAverage;
                resultDetails.LmFarEndLossMaximum = lmdmData.LmFarEndLossMaximum;
                resultDetails.LmFarEndLossMinimum = lmdmData.LmFarEndLossMinimum;
                resultDetails.LmNearEndLossAverage = lmdmData.LmNearEndLossAverage;
                resultDetails.LmNearEndLossMaximum = lmdmData.LmNearEndLossMaximum;
                resultDetails.LmNearEndLossMinimum = lmdmData.LmNearEndLossMinimum;

            }
        }

        /// <summary>
        /// Passes the event to the shared extension; it returns true when this measurement monitors
        /// the modified service.
        /// </summary>
        public bool Handle(ServiceModifiedDomainEvent domainEvent)
        {
            return this.HandleServiceModifiedDomainEvent(domainEvent);
        }
    }
}
