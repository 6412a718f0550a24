/*
 * Runs an LSP trace between two nodes of a connection as a NetworkMonitor measurement.
 * InitMonitoredElements resolves the connection and both end nodes from the parameters and stores
 * them as monitored elements. The LSP whose id equals Parameters.LspId then supplies the LSR
 * nodes, the destination end and the WAN ports. StartMeasuring reserves and persists two ids,
 * configures every traced node and starts the trace on the source. UpdateResults polls the source,
 * which drives IsCompleted; StopMeasuring removes the configuration and VerifyStopMeasurement
 * releases the ids. ExportResults renders the parameters and stored results as CSV bytes.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;
using BELROBEX.LspPingAndTrace.NetworkMonitor;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkMonitor;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELREMEX = BELROBEX.ElementManager.MELREMEX;
using INode = BELROBEX.NetworkMonitor.INode;
using Node = BELROBEX.NetworkMonitor.Node;
using ICSM = BELROBEX.NetworkMonitor.ICSM;

namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// As a ConnectionModifiedDomainEvent handler it forwards changes of its connection to the
    /// shared handling in Handle.
    /// </summary>
    public class LspTraceMeasurement : Measurement<LspTraceParameters, LspPingAndTracePersistentProperties>,
        IDomainEventHandler<ConnectionModifiedDomainEvent>
    {
        /// <summary>
        /// Starts at notStarted, is set to inprogress after a successful start and is then
        /// overwritten by every successful UpdateResults; IsCompleted reads only this field.
        /// </summary>
        private int testStatus = (int)MELREMEX.FsLsppStatus.Values.notStarted;

        /// <summary>
        /// Inclusive bounds used by CheckCreationParameters; MIN_TIME and MAX_TIME bound both the
        /// receive timeout and the send interval, whatever time unit each of them uses.
        /// </summary>
        public const int MIN_NBRECHOREQ = 1;
        public const int MAX_NBRECHOREQ = 500;
        public const int MIN_PACKETSIZE = 116;
        public const int MAX_PACKETSIZE = 1450;
        public const int MIN_TTL = 1;
        public const int MAX_TTL = 255;
        public const int MIN_TIME = 1;
        public const int MAX_TIME = 1000;

        /// <summary>
        /// Admin and trusted cookie, passed to AssuranceNodeChecks when the trace is stopped.
        /// </summary>
        private Cookie trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };

        /// <summary>
        /// Creates the measurement from new parameters.
        /// </summary>
        public LspTraceMeasurement(string name, MeasurementParameters param)
            : base(name, param)
        {

        }

        /// <summary>
        /// Recreates the measurement from a stored Belrobex_Measurement record.
        /// </summary>
        public LspTraceMeasurement(string name, Belrobex_Measurement dbMeasurement)
            : base(name, dbMeasurement)
        {

        }

        public IMonitoredElement UsedConnection
        {
            // Stored under the key LspTraceConnection; the private setter is only used by
            // InitMonitoredElements.
            get { return RetrieveMonitoredElement<IMonitoredElement>("LspTraceConnection"); }
            private set { AddMonitoredElement("LspTraceConnection", value); }
        }

        private Node SourceNode
        {
            // Kept as a monitored element under SourceNode, resolved from Parameters.SourceNode.
            get { return RetrieveMonitoredElement<Node>("SourceNode"); }
            set { AddMonitoredElement("SourceNode", value); }
        }

        private Node DestinationNode
        {
            // Kept as a monitored element under DestinationNode, resolved from
            // Parameters.DestinationNode.
            get { return RetrieveMonitoredElement<Node>("DestinationNode"); }
            set { AddMonitoredElement("DestinationNode", value); }
        }

        /// <summary>
        /// After the base checks pass, scans every measurement that is loaded in a node. If one
        /// uses the same connection object and has LspTraceParameters with the same LspId, it adds
        /// measurementRunning naming both measurements and stops at that first match.
        /// </summary>
        public override void CheckPreconditions(ref MethodResult result)
        {
            base.CheckPreconditions(ref result);
            if (result.Success)
            {
                IMonitoredElement connection = UsedConnection;
                foreach (IMeasurement monitorMeasurement in NetworkMonitor.Measurements.Values)
                {
                    if (monitorMeasurement.IsLoadedInNode)
                    {
                        var ping = monitorMeasurement;

                        // Compares through the IMonitoredElement interface, so this is a reference
                        // comparison with the element returned by UsedConnection.
                        if (ping != null && ping.UsedConnection == connection)
                        {
                            var pingParams = ping.GetMeasurementParameters() as LspTraceParameters;
                            if (pingParams?.LspId == Parameters.LspId)
                            {
                                result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementRunning, Name, monitorMeasurement.Name));
                                return;
                            }
                        }
                    }
                }
            }
        }

        public override List<INode> NodesUsedForMeasurementCount
        {
            // Counts only the LSR nodes of the matching LSP, not the two end nodes that
            // NodesUsedForMeasurement returns.
            get { return GetLSRNodes().Cast<INode>().ToList(); }
        }


        /// <summary>
        /// The source port of the first LSP of the connection whose id equals Parameters.LspId, as
        /// a one-element list, or an empty list if no LSP matches. UsedConnection must be a
        /// Connection, since the as cast gives null for any other type.
        /// </summary>
        private List<IPort> SourceNodeWanPort
        {
            get
            {
                var result = MethodResult.OK;
                List<IPort> ports = new List<IPort>();
                foreach (var l in (UsedConnection as Connection).Lsps)
                {
                    if (l.LspId == base.Parameters.LspId)
                        return new List<IPort>() { l.SourcePort };
                }

                return ports;
            }
        }

        /// <summary>
        /// Same lookup as SourceNodeWanPort, but it returns the matching LSP's destination port.
        /// </summary>
        private List<IPort> DestinationNodeWanPort
        {
            get
            {
                var result = MethodResult.OK;
                List<IPort> ports = new List<IPort>();
                foreach (var l in (UsedConnection as Connection).Lsps)
                {
                    if (l.LspId == base.Parameters.LspId)
                        return new List<IPort>() { l.DestinationPort };
                }

                return ports;
            }
        }


        public override List<INode> NodesUsedForMeasurement
        {
            // Both end nodes as resolved from the parameters.
            get { return new List<INode> { SourceNode, DestinationNode }; }

        }

        /// <summary>
        /// The first LSP with the parameter's id decides; with no match the list is empty, and
        /// TracedNodes then holds only the two end entries.
        /// </summary>
        private List<Node> GetLSRNodes()
        {
            foreach (var l in (UsedConnection as Connection).Lsps)
            {
                if (l.LspId == base.Parameters.LspId)
                {
                    return l.GetLSRNodes();
                }
            }
            return new List<Node>();
        }

        /// <summary>
        /// The destination node as the LSP records it, not the DestinationNode from the parameters;
        /// null when no LSP matches or when that node is not a Node.
        /// </summary>
        private Node GetLspInvolvedDestNode()
        {
            foreach (var l in (UsedConnection as Connection).Lsps)
            {
                if (l.LspId == base.Parameters.LspId)
                {
                    return l.DestinationNode as Node;
                }
            }
            return null;
        }

        /// <summary>
        /// The matching LSP's ports on the given LSR node, or an empty list if no LSP has the
        /// parameter's id.
        /// </summary>
        private List<IPort> GetPortsforLSRNode(Node lsrNode)
        {
            foreach (var l in (UsedConnection as Connection).Lsps)
            {
                if (l.LspId == base.Parameters.LspId)
                {
                    return l.GetPortsForLSRNode(lsrNode);
                }
            }
            return new List<IPort>();
        }


        /// <summary>
        /// Reserves the ids and stores them, enables L2CP for the trace on the WAN ports of every
        /// node of the LSP (its two ends and its LSR nodes), creates the test MEPs on them unless the
        /// source already holds a shared one, then starts the trace on the source towards the
        /// destination node. Each step stops at the first failure.
        /// </summary>
        public override void StartMeasuring(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            // The source controller card is fetched once and reused for the shared MEP check and
            // for starting the trace.
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            if (!result.Success) return;

            // Both setters write into the same result and persist at once, so a failure of the
            // first is only checked after the second has run. The ids stay reserved until
            // VerifyStopMeasurement releases them.
            SetMaintenanceDomainIdOffset(L2CpHelpers.GetFreeMaintenanceDomainIdOffset(), ref result);
            SetL2CpRowId(L2CpHelpers.GetFreeL2cPId(), ref result);
            if (!result.Success) return;

            // Built only after the ids are set, so it carries the newly reserved offset and row
            // id.
            LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
            // Computed once and reused by both node loops below.
            List<KeyValuePair<Node, List<IPort>>> tracedNodes = TracedNodes();
            foreach (var tracedNode in tracedNodes)
            {
                ICSM csm = tracedNode.Key.GetActiveControllerCard(ref result);
                if (!result.Success) return;
                // Each node gets L2CP enabled only on its own WAN ports of this LSP.
                tracedNode.Key.RunScenario(csm.EnableLspTraceL2Cp(PersistentProps.L2CpRowId, tracedNode.Value), ref result);
                if (!result.Success) return;
            }

            // Checked after L2CP is enabled on every node; when the source already holds MEPs for
            // this LSP, those are reused and no MEPs are created.
            bool sharedMepExists = SharedMepExists(sourceNode, sourceCSM, lspPingAndTraceData, ref result);
            if (!result.Success) return;

            if (!sharedMepExists)
            {
                List<Node> lsrNodes = GetLSRNodes();
                foreach (var tracedNode in tracedNodes)
                {
                    ICSM csm = tracedNode.Key.GetActiveControllerCard(ref result);
                    if (!result.Success) return;
                    // The second argument is true only for nodes in the LSP's LSR list, and false
                    // for the two ends.
                    tracedNode.Key.RunScenario(csm.CreateLspPingAndTraceMeps(lspPingAndTraceData, lsrNodes.Contains(tracedNode.Key)), ref result);
                    if (!result.Success) return;
                }
            }

            // The destination is given by the element address Id of the parameter's destination
            // node, and the shared flag is passed on as well.
            sourceNode.RunScenario(sourceCSM.StartLspTrace(lspPingAndTraceData, sharedMepExists, DestinationNode.ElementAddress.Id), ref result);
            if (result.Success)
            {
                // Only a successful start moves testStatus off notStarted; IsCompleted stays false
                // until UpdateResults reads a status other than notStarted or inprogress.
                testStatus = (int)MELREMEX.FsLsppStatus.Values.inprogress;
            }
        }

        /// <summary>
        /// Deletes the trace, the test MEPs (unless shared) and L2CP on the LSP's nodes. As with the
        /// other L2 measurements, an unreachable source or destination ends the stop at once, and
        /// failures while removing are not passed on.
        /// </summary>
        public override void StopMeasuring(ref MethodResult result)
        {
            // A result that has already failed makes the whole stop a no-op.
            if (result.Success)
            {
                foreach (Node node in new[] { SourceNode, DestinationNode })
                {
                    // The out argument replaces the caller's result for each node; only the two
                    // unreachable-node codes abort, and that result is returned as it is.
                    node.ElementManager.AssuranceNodeChecks(node.GetElementAddress(), trustedCookie, out result);
                    if (result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.ALM_UnsuccessfulRequestToNetworkNode) ||
                        result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.invalidElement))
                    {
                        return;
                    }
                }
                // Any other check errors are discarded here, so the removal goes ahead.
                result.Clear();

                Node sourceNode = SourceNode;
                ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
                if (result.Success)
                {
                    LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
                    // All removal steps write into removeResult, which is never copied back, so
                    // the caller's result only reflects the source card lookup.
                    MethodResult removeResult = new MethodResult();
                    bool sharedMepExists = SharedMepExists(sourceNode, sourceCSM, lspPingAndTraceData, ref removeResult);

                    sourceNode.RunScenario(sourceCSM.DeleteLspTrace(lspPingAndTraceData), ref removeResult);
                    foreach (var tracedNode in TracedNodes())
                    {
                        ICSM csm = tracedNode.Key.GetActiveControllerCard(ref removeResult);
                        // A node with no card is skipped and the remaining nodes are still cleaned
                        // up.
                        if (csm == null) continue;
                        if (!sharedMepExists)
                        {
                            // Shared MEPs are kept, while L2CP is disabled on every node either
                            // way.
                            tracedNode.Key.RunScenario(csm.DeleteLspPingAndTraceMeps(lspPingAndTraceData), ref removeResult);
                        }
                        tracedNode.Key.RunScenario(csm.DisableLspTraceL2Cp(PersistentProps.L2CpRowId), ref removeResult);
                    }
                }
            }
        }

        /// <summary>
        /// Checks that the LSP's nodes no longer hold the test MEPs (only the trace entry when the
        /// MEPs are shared); only then are the ids released and reset to -1.
        /// </summary>
        public override void VerifyStopMeasurement(ref MethodResult result)
        {
            if (result.Success)
            {
                Node sourceNode = SourceNode;
                ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
                if (!result.Success) return;

                LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
                // When MEPs are shared, verifyMeps is false, so each node is checked without
                // expecting the MEPs to be gone.
                bool verifyMeps = !SharedMepExists(sourceNode, sourceCSM, lspPingAndTraceData, ref result);
                foreach (var tracedNode in TracedNodes())
                {
                    ICSM csm = tracedNode.Key.GetActiveControllerCard(ref result);
                    // A failed card lookup ends verification early, and the ids then stay reserved
                    // and persisted.
                    if (!result.Success) return;
                    csm.VerifyLspPingAndTraceMeps(lspPingAndTraceData, verifyMeps, ref result);
                }

                if (result.Success)
                {
                    // The release must come before the persisted value is overwritten, because it
                    // reads PersistentProps; in the reverse order -1 would be released instead.
                    L2CpHelpers.ReleaseMaintenanceDomainIdOffset(PersistentProps.MaintenanceDomainIdOffset);
                    SetMaintenanceDomainIdOffset(-1, ref result);

                    L2CpHelpers.ReleaseL2CpId(PersistentProps.L2CpRowId);
                    SetL2CpRowId(-1, ref result);
                }
            }
        }

        /// <summary>
        /// Reads the trace's figures, hops and status from the source node into the latest result.
        /// </summary>
        public override void UpdateResults(ref MethodResult result)
        {
            Node sourceNode = SourceNode;
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            if (result.Success)
            {
                LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
                // The read fills lspPingAndTraceData, whose LsppStatus starts at notStarted.
                sourceCSM.GetLspTraceResults(sourceNode, ((IAddressedElement)sourceCSM).GetElementAddress(), lspPingAndTraceData, ref result);
                if (result.Success)
                {
                    // testStatus follows the node's status, so once the node reports a status
                    // other than notStarted or inprogress, IsCompleted returns true.
                    testStatus = lspPingAndTraceData.LsppStatus;
                    // Only reached on success; a failed read leaves both testStatus and the stored
                    // details unchanged.
                    UpdateResultDetails(lspPingAndTraceData);
                }
            }
        }

        /// <summary>
        /// The nodes the trace configures, each with its WAN ports on the LSP: the source, the
        /// LSP's destination end and its LSR nodes.
        /// </summary>
        private List<KeyValuePair<Node, List<IPort>>> TracedNodes()
        {
            // If no LSP has the parameter's id, only the two end entries remain, both with empty
            // port lists, and the destination entry's node is null.
            var tracedNodes = new List<KeyValuePair<Node, List<IPort>>>
            {
                new KeyValuePair<Node, List<IPort>>(SourceNode, SourceNodeWanPort),
                new KeyValuePair<Node, List<IPort>>(GetLspInvolvedDestNode(), DestinationNodeWanPort)
            };
            foreach (Node lsrNode in GetLSRNodes())
            {
                tracedNodes.Add(new KeyValuePair<Node, List<IPort>>(lsrNode, GetPortsforLSRNode(lsrNode)));
            }
            return tracedNodes;
        }

        /// <summary>
        /// Whether the source node already holds test MEPs for this LSP (of another ping or trace).
        /// </summary>
        private bool SharedMepExists(Node node, ICSM csm, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result)
        {
            // Passes the card's own element address together with the node.
            return csm.SharedLspPingAndTraceMepExists(node, ((IAddressedElement)csm).GetElementAddress(), lspPingAndTraceData, ref result);
        }

        public override string ResultDetailsTypeName
        {
            get { return typeof(LspTraceResultDetails).Name; }
        }

        public override int UpdateInterval
        {
            // Polled at the interval that LspTraceIntervalKvp labels as 100 msec.
            get { return (int)InternalMeasurementInterval.Dot100Second; }
        }

        /// <summary>
        /// Any status other than notStarted or inprogress counts as completed; the result argument
        /// is neither read nor set.
        /// </summary>
        public override bool IsCompleted(ref MethodResult result)
        {
            if ((testStatus != (int)MELREMEX.FsLsppStatus.Values.notStarted) &&
                 (testStatus != (int)MELREMEX.FsLsppStatus.Values.inprogress))
            {
                return true;
            }
            return false;
        }

        public override void InitMonitoredElements()
        {
            // The three lookups share one local result, which is not passed back to any caller.
            MethodResult result = MethodResult.OK;
            UsedConnection = NetworkMonitor.GetElement<Connection>(Parameters.ConnectionAddress, ref result);
            SourceNode = NetworkMonitor.GetElement<Node>(Parameters.SourceNode, ref result);
            DestinationNode = NetworkMonitor.GetElement<Node>(Parameters.DestinationNode, ref result);
        }

        /// <summary>
        /// Fills in, from the resolved elements, only those parameter addresses that are still
        /// null; existing addresses are kept.
        /// </summary>
        public override void AddAddressesToParameters()
        {
            if (Parameters.DestinationNode == null && DestinationNode != null)
                Parameters.DestinationNode = DestinationNode.ElementAddress;
            if (Parameters.SourceNode == null && SourceNode != null)
                Parameters.SourceNode = SourceNode.ElementAddress;
            if (Parameters.ConnectionAddress == null && UsedConnection != null)
                Parameters.ConnectionAddress = UsedConnection.ElementAddress;

        }

        /// <summary>
        /// Produces the parameter header, the parameter row and an empty line, then a result header
        /// and one row per result. With an empty address list every stored result is exported;
        /// otherwise only the addresses that GetResult resolves, and failed lookups are skipped.
        /// The result argument is not changed.
        /// </summary>
        public override byte[] ExportResults(List<Address> measurementResultAddresses, ref MethodResult result)
        {
            var csvLines = ComposeMeasurementCSVLines();
            string resultHeading = CsvHandling.BuildCsvLine(new List<string>
            {
                GuiTranslation.Translate("ASStartedColumnHeader", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("ASStoppedColumnHeader", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppStatus", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppMaxRtt", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppMinRtt", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppAverageRtt", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppPktsRx", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppPktsTx", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppPktsUnSent", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspPingLsppActualHopCount", ModuleType.NetworkMonitor),
                GuiTranslation.Translate("LspTraceHopRtt", ModuleType.NetworkMonitor)
            });
            csvLines.Add(resultHeading);

            List<IResult> results = new List<IResult>();
            if (measurementResultAddresses.Count != 0)
            {
                foreach (var address in measurementResultAddresses)
                {
                    MethodResult res = new MethodResult();
                    IResult exportItem = GetResult(address, ref res);
                    if (res.Success)
                        results.Add(exportItem);
                }
            }
            else
            {
                results = Results.Values.ToList();
            }

            foreach (var resultItem in results)
            {
                List<string> resultData = new List<string>();
                resultData.Add(resultItem.Details.Summary.Started.ToString());
                resultData.Add(resultItem.Details.Summary.Stopped.ToString());
                // The status int is cast to FsLsppStatus.Values and its name is translated; an int
                // with no matching enum member yields its digits as the name.
                var lsppStatus = GuiTranslation.Translate(((MELREMEX.FsLsppStatus.Values)(resultItem.Details as LspTraceResultDetails).LsppStatus).ToString(), ModuleType.Wizard);
                resultData.Add(lsppStatus);
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppMaxRtt.ToString());
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppMinRtt.ToString());
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppAverageRtt.ToString());
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppPktsRx.ToString());
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppPktsTx.ToString());
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppPktsUnSent.ToString());
                resultData.Add((resultItem.Details as LspTraceResultDetails).LsppActualHopCount.ToString());
                string hopTrace = string.Empty;
                // Writes one entry per hop as position/node id/RTT followed by " -> ". For
                // example, ids [7, 9] with RTTs [3, 5] give 1/7/3 -> 2/9/5 -> before trimming.
                // HopNodeRtts needs at least as many entries as HopNodeIds.
                for (int i = 0; i < (resultItem.Details as LspTraceResultDetails).HopNodeIds.Count; i++)
                {
                    hopTrace += (i + 1) + "/" + (resultItem.Details as LspTraceResultDetails).HopNodeIds[i] + "/" + (resultItem.Details as LspTraceResultDetails).HopNodeRtts[i] + " -> ";
                }
                // Removes the trailing four-character separator; an empty trace stays an empty
                // string.
                if (hopTrace.Length > 4)
                {
                    hopTrace = hopTrace.Substring(0, hopTrace.Length - 4);
                }
                resultData.Add(hopTrace);

                string csvLine = CsvHandling.BuildCsvLine(resultData);
                csvLines.Add(csvLine);
            }

            try
            {
                var memStream = new MemoryStream();
                // Disposing the writer flushes it, and MemoryStream.ToArray still works after the
                // stream is closed; the bytes are UTF-8 without a byte order mark.
                using (var writer = new StreamWriter(memStream))
                {
                    foreach (string line in csvLines)
                        writer.WriteLine(line);
                }
                return memStream.ToArray();
            }
            catch (System.Exception e)
            {
                // After logging, the method falls through and returns null.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "ExportResult - Exception: " + e.ToString());
            }
            return null;
        }

        public override void CheckCreationParameters(ref MethodResult result)
        {
            // Each check adds its own error, so every out-of-range value is reported together. For
            // example, a packet size of 100 adds minMaxCheck with the translated label, 116 and
            // 1450.
            MinMaxCheck(Parameters.NumberOfEchoRequests, GuiTranslation.Translate("LspPingAndTraceWizardLabelNbrOfEchoRequests", ModuleType.Wizard), MIN_NBRECHOREQ, MAX_NBRECHOREQ, ref result);
            MinMaxCheck(Parameters.PacketSize, GuiTranslation.Translate("LspPingAndTraceWizardLabelPacketSize", ModuleType.Wizard), MIN_PACKETSIZE, MAX_PACKETSIZE, ref result);
            MinMaxCheck(Parameters.ReceiveTimeout, GuiTranslation.Translate("LspPingAndTraceWizardLabelReceiveTimeOut", ModuleType.Wizard), MIN_TIME, MAX_TIME, ref result);
            MinMaxCheck(Parameters.SendInterval, GuiTranslation.Translate("LspPingAndTraceWizardLabelSendInterval", ModuleType.Wizard), MIN_TIME, MAX_TIME, ref result);
            // The traffic class range is the smallest and largest of ExpSelectionValues.
            MinMaxCheck(Parameters.TrafficClassField, GuiTranslation.Translate("LspPingTraceTrafficClassField", ModuleType.Wizard), LspPingAndTraceUnits.ExpSelectionValues.Min(), LspPingAndTraceUnits.ExpSelectionValues.Max(), ref result);
        }

        public override bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType)
        {
            // Every modification type of any service is allowed while this measurement exists.
            return true;
        }

        /// <summary>
        /// Both bounds are inclusive: with 1 and 500, the value 500 passes and 501 adds an error.
        /// </summary>
        private void MinMaxCheck(int value, string stringValue, int minimum, int maximum, ref MethodResult result)
        {
            if (minimum > value || value > maximum)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.minMaxCheck, stringValue, minimum, maximum));
            }
        }

        /// <summary>
        /// Unit labels come from a reverse lookup by value in
        /// LspPingAndTraceUnits.LspPingAndTraceTimeUnit, where the first matching key wins. With no
        /// match the unit is empty and the cell reads e.g. "5 " with a trailing space. The headings
        /// are fixed English text, and the three parameter addresses must not be null, since
        /// ToString is called on them.
        /// </summary>
        private List<string> ComposeMeasurementCSVLines()
        {
            string receiveTimeOutTimeUnit = string.Empty;
            string sendIntervalTimeUnit = string.Empty;
            foreach (var keyValuePair in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
            {
                if (keyValuePair.Value == Parameters.LspTraceReceiveTimeOutTimeUnit)
                {
                    receiveTimeOutTimeUnit = keyValuePair.Key;
                    break;
                }
            }
            foreach (var keyValuePair in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
            {
                if (keyValuePair.Value == Parameters.LspTraceSendIntervalTimeUnit)
                {
                    sendIntervalTimeUnit = keyValuePair.Key;
                    break;
                }
            }
            List<string> csvLines = new List<string>();
            List<string> columnHeadings = new List<string>();
            List<string> measurementParameters = null;
            string csvHeading = null;
            string csvMeasurementParameters = null;
            string csvMeasurementSettingsSpace = null;

            columnHeadings.Add("Measurement Name");
            columnHeadings.Add("Measurement Type");
            columnHeadings.Add("Tunnel");
            columnHeadings.Add("Source Node");
            columnHeadings.Add("Destination Node");
            columnHeadings.Add("Nbr Echo Requests");
            columnHeadings.Add("Packet Size");
            columnHeadings.Add("Receive Time Out");
            columnHeadings.Add("Send Interval");
            columnHeadings.Add("Traffic Class");

            measurementParameters = new List<string>();

            csvHeading = CsvHandling.BuildCsvLine(columnHeadings);
            csvLines.Add(csvHeading);

            measurementParameters.Add(Name);
            measurementParameters.Add("LSP Trace Route");
            measurementParameters.Add(Parameters.ConnectionAddress.ToString());
            measurementParameters.Add(Parameters.SourceNode.ToString());
            measurementParameters.Add(Parameters.DestinationNode.ToString());
            measurementParameters.Add(Parameters.NumberOfEchoRequests.ToString());
            measurementParameters.Add(Parameters.PacketSize.ToString());
            measurementParameters.Add(Parameters.ReceiveTimeout.ToString() + " " + receiveTimeOutTimeUnit);
            measurementParameters.Add(Parameters.SendInterval.ToString() + " " + sendIntervalTimeUnit);
            measurementParameters.Add(Parameters.TrafficClassField.ToString());

            csvMeasurementParameters = CsvHandling.BuildCsvLine(measurementParameters);
            csvLines.Add(csvMeasurementParameters);
            // An empty CSV line separates the settings block from the result rows.
            csvMeasurementSettingsSpace = CsvHandling.BuildCsvLine(new List<string>());
            csvLines.Add(csvMeasurementSettingsSpace);

            return csvLines;
        }


        /// <summary>
        /// Persists all persistent properties straight after the change.
        /// </summary>
        private void SetMaintenanceDomainIdOffset(int value, ref MethodResult result)
        {
            PersistentProps.MaintenanceDomainIdOffset = value;
            SerializePersistentProperties(ref result);
        }

        /// <summary>
        /// Persists all persistent properties straight after the change.
        /// </summary>
        private void SetL2CpRowId(int value, ref MethodResult result)
        {
            PersistentProps.L2CpRowId = value;
            SerializePersistentProperties(ref result);
        }

        /// <summary>
        /// A new object on each call that combines the current parameters with the persisted ids;
        /// LsppStatus starts at notStarted until a result read sets it.
        /// </summary>
        public LspPingAndTraceData GetLspPingAndTraceData()
        {
            return new LspPingAndTraceData
            {
                LspId = Parameters.LspId,
                TunnelIdentifier = Parameters.TunnelIdentifier,
                TunnelIndex = Parameters.TunnelIndex,
                NumberOfEchoRequests = Parameters.NumberOfEchoRequests,
                PacketSize = Parameters.PacketSize,
                ReceiveTimeout = Parameters.ReceiveTimeout,
                ReceiveTimeoutTimeUnit = Parameters.LspTraceReceiveTimeOutTimeUnit,
                SendInterval = Parameters.SendInterval,
                TrafficClassField = Parameters.TrafficClassField,
                SendIntervalTimeUnit = Parameters.LspTraceSendIntervalTimeUnit,
                MaintenanceDomainIdOffset = PersistentProps.MaintenanceDomainIdOffset,
                L2CpRowId = PersistentProps.L2CpRowId,
                LsppStatus = (int)MELREMEX.FsLsppStatus.Values.notStarted
            };
        }

        /// <summary>
        /// Writes into the details of Results[LatestResultIndex]; details of another type are left
        /// untouched. Keys and Values of the same dictionary enumerate in matching order, so index
        /// i of the two lists pairs one hop id with its RTT.
        /// </summary>
        private void UpdateResultDetails(LspPingAndTraceData lspPingAndTraceData)
        {
            var latestResultIndex = Results[LatestResultIndex].Details as LspTraceResultDetails;
            if (latestResultIndex != null)
            {
                latestResultIndex.LsppStatus = lspPingAndTraceData.LsppStatus;
                latestResultIndex.LsppMaxRtt = lspPingAndTraceData.LsppMaxRtt;
                latestResultIndex.LsppMinRtt = lspPingAndTraceData.LsppMinRtt;
                latestResultIndex.LsppAverageRtt = lspPingAndTraceData.LsppAverageRtt;
                latestResultIndex.LsppPktsRx = lspPingAndTraceData.LsppPktsRx;
                latestResultIndex.LsppPktsTx = lspPingAndTraceData.LsppPktsTx;
                latestResultIndex.LsppPktsUnSent = lspPingAndTraceData.LsppPktsUnSent;
                latestResultIndex.LsppActualHopCount = lspPingAndTraceData.LsppActualHopCount;
                if (lspPingAndTraceData.TraceHopNodeDict != null)
                {
                    latestResultIndex.HopNodeIds = lspPingAndTraceData.TraceHopNodeDict.Keys.ToList();
                    latestResultIndex.HopNodeRtts = lspPingAndTraceData.TraceHopNodeDict.Values.ToList();
                }
                else
                {
                    // A missing hop table clears both lists, so the exported hop column is empty.
                    latestResultIndex.HopNodeIds = new List<int>();
                    latestResultIndex.HopNodeRtts = new List<int>();
                }
            }
        }

        public bool Handle(ConnectionModifiedDomainEvent domainEvent)
        {
            // Delegates to the shared HandleConnectionModifiedDomainEvent and returns its result.
            return this.HandleConnectionModifiedDomainEvent(domainEvent);
        }
    }
}
