/*
 * Runs an LSP ping between two nodes of a connection as a network-monitor measurement.
 * CheckCreationParameters and CheckPreconditions validate the settings, and InitMonitoredElements
 * resolves the connection and both nodes from the parameter addresses and stores them as monitored
 * elements that the other methods read back. StartMeasuring reserves a maintenance-domain offset
 * and an L2CP row id in the persistent properties, configures both nodes and starts the ping.
 * UpdateResults then polls the source node, feeding testStatus, which IsCompleted checks, and the
 * latest result details. StopMeasuring removes the configuration, VerifyStopMeasurement releases
 * the ids once the nodes are clean, and ExportResults writes the settings and chosen results as
 * CSV bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using System.Security;
using BELROBEX.ElementManager.MELREMEX.FsLsppStatus;
using BELROBEX.NetworkMonitor;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using BELROBEX.LspPingAndTrace.NetworkMonitor;
using INode = BELROBEX.NetworkMonitor.INode;
using ICSM = BELROBEX.NetworkMonitor.ICSM;
using LSP = BELROBEX.NetworkMonitor.LSP;

namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// Carries a fixed Guid, takes LspPingParameters as its settings and
    /// LspPingAndTracePersistentProperties for the ids reserved while running, and handles
    /// ConnectionModifiedDomainEvent so that inserting or dropping a node on its connection
    /// invalidates it.
    /// </summary>
    [Guid("C703A3A2-4F20-470D-AD5E-E872E6DF5BC8")]
    public class LspPingMeasurement :
        Measurement<LspPingParameters, LspPingAndTracePersistentProperties>,
        IDomainEventHandler<ConnectionModifiedDomainEvent>

    {
        /// <summary>
        /// Inclusive bounds checked by CheckCreationParameters through MinMaxCheck; MIN_TIME_MSEC
        /// replaces MIN_TIME as the send-interval floor when LspPingSendIntervalTimeUnit is 1, and
        /// MAX_TIME caps both the receive timeout and the send interval.
        /// </summary>
        public const int MIN_NBRECHOREQ = 1;
        public const int MAX_NBRECHOREQ = 500;
        public const int MIN_PACKETSIZE = 100;
        public const int MAX_PACKETSIZE = 1450;
        public const int MIN_TTL = 1;
        public const int MAX_TTL = 255;
        public const int MIN_TIME = 1;
        public const int MIN_TIME_MSEC = 10;
        public const int MAX_TIME = 1000;
        /// <summary>
        /// Cookie with IsAdmin and IsTrusted set, passed to AssuranceNodeChecks when StopMeasuring
        /// checks each node.
        /// </summary>
        private Cookie trustedCookie = new Cookie() { IsAdmin = true, IsTrusted = true };
        /// <summary>
        /// Last known ping status: it starts at 1, is set by StartMeasuring on success and is
        /// overwritten by each successful UpdateResults; IsCompleted stays false while it is 0 or
        /// 1.
        /// </summary>
        private int testStatus = 1;

        public LspPingMeasurement(string name, BELROBEX.MeasurementParameters param)
            : base(name, param)
        {
        }

        public LspPingMeasurement(string name, Belrobex_Measurement dbMeasurement)
            : base(name, dbMeasurement)
        {
        }

        /// <summary>
        /// Refuses to start while another measurement loaded in a node pings the same LSP on the
        /// same connection; measurements with other parameter types are skipped. E.g. a loaded ping
        /// on this connection with LspId 7, checked against this one with LspId 7, adds
        /// measurementRunning naming both measurements, and the scan ends at that first match.
        /// </summary>
        public override void CheckPreconditions(ref MethodResult result)
        {
            base.CheckPreconditions(ref result);

            if (result.Success)
            {
                IMonitoredElement element = this.UsedConnection;

                var measurements = NetworkMonitor.Measurements.Values;
                foreach (BELROBEX.NetworkMonitor.IMeasurement compareTo in measurements)
                {
                    // Only measurements loaded in a node are compared; others on the same LSP do
                    // not block.
                    if (compareTo.IsLoadedInNode)
                    {
                        if (compareTo is BELROBEX.NetworkMonitor.IMeasurement)
                        {
                            // == on these interface types compares references, so a match needs
                            // the very same connection object the network monitor holds.
                            if (compareTo.UsedConnection == element)
                            {
                                if (compareTo.GetMeasurementParameters() is LspPingParameters)
                                {
                                    LspPingParameters compareLspParameters = (LspPingParameters)compareTo.GetMeasurementParameters();

                                    if (compareLspParameters.LspId == base.Parameters.LspId)
                                    {
                                        result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementRunning, new object[] { base.Name, compareTo.Name }));
                                        return;
                                    }
                                }
                                else
                                    continue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects this LSP's ports on the source node: for each LSP of the connection with the
        /// parameter's LspId, the source port if SourceNode is that LSP's source, else the
        /// destination port if it is its destination; LSPs where SourceNode is neither end add
        /// nothing. E.g. an LSP from A (port p1) to B (port p2) with SourceNode A gives [p1].
        /// Throws InvalidCastException if UsedConnection is not a NetworkMonitor.Connection.
        /// </summary>
        List<IPort> SourceNodeWanPort
        {
            get
            {
                MethodResult result = MethodResult.OK;
                List<IPort> ports = new List<IPort>();

                foreach (LSP lsp in ((BELROBEX.NetworkMonitor.Connection)UsedConnection).Lsps)
                {
                    if (lsp.LspId == Parameters.LspId)
                    {
                        if (lsp.SourceNode.Equals(SourceNode))
                        {
                            ports.Add(lsp.SourcePort);
                        }
                        else if (lsp.DestinationNode.Equals(SourceNode))
                        {
                            ports.Add(lsp.DestinationPort);
                        }
                    }
                }

                return ports;
            }
        }

        /// <summary>
        /// Same selection as SourceNodeWanPort but for DestinationNode; with the LSP above and
        /// DestinationNode B it gives [p2]. If DestinationNode is neither end of any matching LSP,
        /// as when it only switches the LSP, the list is empty.
        /// </summary>
        List<IPort> DestinationNodeWanPort
        {
            get
            {
                MethodResult result = MethodResult.OK;
                List<IPort> ports = new List<IPort>();

                foreach (LSP lsp in ((BELROBEX.NetworkMonitor.Connection)UsedConnection).Lsps)
                {
                    if (lsp.LspId == Parameters.LspId)
                    {
                        if (lsp.SourceNode.Equals(DestinationNode))
                        {
                            ports.Add(lsp.SourcePort);
                        }
                        else if (lsp.DestinationNode.Equals(DestinationNode))
                        {
                            ports.Add(lsp.DestinationPort);
                        }
                    }
                }

                return ports;
            }
        }

        /// <summary>
        /// Source first, then destination; both come from the monitored elements stored by
        /// InitMonitoredElements.
        /// </summary>
        public override List<INode> NodesUsedForMeasurement
        {
            get
            {
                return new List<INode> { SourceNode, DestinationNode };
            }
        }

        /// <summary>
        /// Reserves the ids and stores them, enables L2CP for the ping on the WAN ports of both
        /// nodes, creates the test MEPs on both unless the source already holds a shared one, then
        /// starts the ping on the source. Each step stops at the first failure.
        /// </summary>
        public override void StartMeasuring(ref MethodResult result)
        {
            BELROBEX.NetworkMonitor.Node sourceNode = SourceNode;
            BELROBEX.NetworkMonitor.Node destinationNode = DestinationNode;
            // Both controller cards are fetched before result is checked, so a failure on either
            // node stops StartMeasuring before any id is reserved.
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            ICSM destinationCSM = destinationNode.GetActiveControllerCard(ref result);

            if (result.Success)
            {
                // The ids are written to PersistentProps, and serialized, before
                // GetLspPingAndTraceData runs, because that method copies
                // MaintenanceDomainIdOffset and L2CpRowId from PersistentProps; these same stored
                // values are what VerifyStopMeasurement releases later.
                SetMaintenanceDomainIdOffset(L2CpHelpers.GetFreeMaintenanceDomainIdOffset(), ref result);
                SetL2CpRowId(L2CpHelpers.GetFreeL2cPId(), ref result);
                if (!result.Success) return;

                LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();

                // L2CP is enabled under the stored row id on this LSP's WAN ports of the source;
                // StopMeasuring disables the same row id on both nodes.
                Scenario scenario = sourceCSM.EnableLspPingL2Cp(PersistentProps.L2CpRowId, SourceNodeWanPort);
                sourceNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                scenario = destinationCSM.EnableLspPingL2Cp(PersistentProps.L2CpRowId, DestinationNodeWanPort);
                destinationNode.RunScenario(scenario, ref result);
                if (!result.Success) return;

                // Checked on the source only; the one answer decides whether MEPs are created on
                // either node and is also passed to StartLspPing.
                bool sharedMepExists = SharedMepExists(sourceNode, sourceCSM, lspPingAndTraceData, ref result);
                if (!result.Success) return;

                if (!sharedMepExists)
                {
                    // The destination may be a switch node (LSR) of the LSP rather than its other end.
                    lspPingAndTraceData.DestinationNodeIsLSR = ((BELROBEX.NetworkMonitor.Connection)UsedConnection).Lsps
                        .Any(lsp => lsp.LspId == Parameters.LspId && lsp.SwitchNodes.Contains(destinationNode.ElementAddress));
                    // The flag is set just above, before both calls, since the source reads it
                    // from the shared data object while the destination also receives it as an
                    // argument.
                    scenario = sourceCSM.CreateLspPingAndTraceMeps(lspPingAndTraceData);
                    sourceNode.RunScenario(scenario, ref result);
                    if (!result.Success) return;

                    scenario = destinationCSM.CreateLspPingAndTraceMeps(lspPingAndTraceData, lspPingAndTraceData.DestinationNodeIsLSR);
                    destinationNode.RunScenario(scenario, ref result);
                    if (!result.Success) return;
                }

                // The ping starts only after both nodes are configured; testStatus changes only if
                // this last scenario succeeds and otherwise keeps its previous value.
                scenario = sourceCSM.StartLspPing(lspPingAndTraceData, sharedMepExists);
                sourceNode.RunScenario(scenario, ref result);
                if (result.Success)
                {
                    testStatus = (int)Values.inprogress;
                }
            }
        }

        /// <summary>
        /// Deletes the ping, the test MEPs (unless shared) and L2CP on both nodes. As with the other
        /// L2 measurements, an unreachable node ends the stop at once, and failures while removing
        /// are not passed on.
        /// </summary>
        public override void StopMeasuring(ref MethodResult result)
        {
            BELROBEX.NetworkMonitor.Node sourceNode = SourceNode;
            BELROBEX.NetworkMonitor.Node destinationNode = DestinationNode;

            // Does nothing when called with a failed result.
            if (result.Success)
            {
                foreach (BELROBEX.NetworkMonitor.Node node in new[] { sourceNode, destinationNode })
                {
                    // The out parameter replaces result for each node, so the second node's check
                    // overwrites the first's errors unless the first returned; only the two
                    // reachability errors end the stop, returning with that result.
                    node.ElementManager.AssuranceNodeChecks(node.GetElementAddress(), trustedCookie, out result);
                    if (result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.ALM_UnsuccessfulRequestToNetworkNode) ||
                        result.Contains(ErrorCode.ErrorDomain.NodeManager, (int)NMErrorCode.invalidElement))
                    {
                        return;
                    }
                }
                // Any other error from the node checks is dropped here, so it does not stop the
                // removal.
                result.Clear();

                ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
                ICSM destinationCSM = destinationNode.GetActiveControllerCard(ref result);
                if (result.Success)
                {
                    LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
                    // Removal runs in the reverse order of StartMeasuring: the ping first, then
                    // the MEPs, then L2CP.
                    MethodResult removeResult = new MethodResult();
                    // Checked on the source only, as in StartMeasuring; when shared, neither
                    // node's MEPs are deleted.
                    bool sharedMepExists = SharedMepExists(sourceNode, sourceCSM, lspPingAndTraceData, ref removeResult);

                    sourceNode.RunScenario(sourceCSM.DeleteLspPing(lspPingAndTraceData), ref removeResult);
                    if (!sharedMepExists)
                    {
                        sourceNode.RunScenario(sourceCSM.DeleteLspPingAndTraceMeps(lspPingAndTraceData), ref removeResult);
                        destinationNode.RunScenario(destinationCSM.DeleteLspPingAndTraceMeps(lspPingAndTraceData), ref removeResult);
                    }
                    sourceNode.RunScenario(sourceCSM.DisableLspPingL2Cp(PersistentProps.L2CpRowId), ref removeResult);
                    destinationNode.RunScenario(destinationCSM.DisableLspPingL2Cp(PersistentProps.L2CpRowId), ref removeResult);
                }
            }
        }

        /// <summary>
        /// Checks that both nodes no longer hold the test MEPs (only their ping entries when the
        /// MEPs are shared); only then are the ids released and reset to -1.
        /// </summary>
        public override void VerifyStopMeasurement(ref MethodResult result)
        {
            BELROBEX.NetworkMonitor.Node sourceNode = SourceNode;
            BELROBEX.NetworkMonitor.Node destinationNode = DestinationNode;

            if (result.Success)
            {
                ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
                ICSM destinationCSM = destinationNode.GetActiveControllerCard(ref result);
                if (result.Success)
                {
                    LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
                    // verifyMeps is false when the source holds shared MEPs, and both nodes are
                    // checked with that same flag.
                    bool verifyMeps = !SharedMepExists(sourceNode, sourceCSM, lspPingAndTraceData, ref result);
                    sourceCSM.VerifyLspPingAndTraceMeps(lspPingAndTraceData, verifyMeps, ref result);
                    destinationCSM.VerifyLspPingAndTraceMeps(lspPingAndTraceData, verifyMeps, ref result);

                    // The ids are released only after both nodes verify; on failure they stay in
                    // PersistentProps for a later call.
                    if (result.Success)
                    {
                        // Release reads PersistentProps before the setter overwrites it with -1;
                        // swapping the two lines would release -1 instead of the reserved id.
                        L2CpHelpers.ReleaseMaintenanceDomainIdOffset(PersistentProps.MaintenanceDomainIdOffset);
                        SetMaintenanceDomainIdOffset(-1, ref result);

                        L2CpHelpers.ReleaseL2CpId(PersistentProps.L2CpRowId);
                        SetL2CpRowId(-1, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ping's figures and status from the source node into the latest result.
        /// </summary>
        public override void UpdateResults(ref MethodResult result)
        {
            // Only the source node is polled; the destination is not queried.
            BELROBEX.NetworkMonitor.Node sourceNode = SourceNode;
            ICSM sourceCSM = sourceNode.GetActiveControllerCard(ref result);
            if (result.Success)
            {
                LspPingAndTraceData lspPingAndTraceData = GetLspPingAndTraceData();
                // The figures are read back from the data object after this call; it is built
                // fresh each time, so its initial LsppStatus of 1 stands if the call leaves it
                // unchanged.
                sourceCSM.GetLspPingResults(sourceNode, ((IAddressedElement)sourceCSM).GetElementAddress(), lspPingAndTraceData, ref result);
                if (result.Success)
                {
                    // Feeds IsCompleted, and the latest result's details get the same figures.
                    testStatus = lspPingAndTraceData.LsppStatus;
                    UpdateResultDetails(lspPingAndTraceData);
                }
            }
        }

        /// <summary>
        /// Whether the source node already holds test MEPs for this LSP (of another ping or trace).
        /// </summary>
        private bool SharedMepExists(BELROBEX.NetworkMonitor.Node node, ICSM csm, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result)
        {
            return csm.SharedLspPingAndTraceMepExists(node, ((IAddressedElement)csm).GetElementAddress(), lspPingAndTraceData, ref result);
        }

        /// <summary>
        /// Name of LspPingResultDetails, the details type that UpdateResultDetails and
        /// ExportResults cast to.
        /// </summary>
        public override string ResultDetailsTypeName
        {
            get
            {
                return typeof(LspPingResultDetails).Name;
            }
        }

        public override int UpdateInterval
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// True for any status other than 0 and 1: e.g. 1 or 0 gives false, 2 or -1 gives true.
        /// result is not touched.
        /// </summary>
        public override bool IsCompleted(ref MethodResult result)
        {
            if (testStatus != 1 && testStatus != 0)
                return true;

            return false;
        }

        /// <summary>
        /// Looks up the connection and both nodes from their parameter addresses and stores them
        /// under the keys used by the properties below; lookup errors go into a local result and
        /// are not reported.
        /// </summary>
        public override void InitMonitoredElements()
        {
            MethodResult result = MethodResult.OK;
            UsedConnection =
                NetworkMonitor.GetElement<BELROBEX.NetworkMonitor.Connection>(base.Parameters.ConnectionAddress, ref result);
            this.SourceNode =
                NetworkMonitor.GetElement<BELROBEX.NetworkMonitor.Node>(base.Parameters.SourceNode, ref result);
            this.DestinationNode =
                NetworkMonitor.GetElement<BELROBEX.NetworkMonitor.Node>(base.Parameters.DestinationNode, ref result);
        }

        /// <summary>
        /// Inverse of InitMonitoredElements: fills only the address parameters still null from the
        /// stored elements and never overwrites an address already set.
        /// </summary>
        public override void AddAddressesToParameters()
        {
            if (base.Parameters.DestinationNode == null && this.DestinationNode != null)
                base.Parameters.DestinationNode = this.DestinationNode.ElementAddress;

            if (base.Parameters.SourceNode == null && this.SourceNode != null)
                base.Parameters.SourceNode = this.SourceNode.ElementAddress;

            if (base.Parameters.ConnectionAddress == null && this.UsedConnection != null)
                base.Parameters.ConnectionAddress = this.UsedConnection.ElementAddress;
        }

        /// <summary>
        /// With no addresses given, exports every result; otherwise only those GetResult finds,
        /// skipping failed lookups without notice. The output is the settings block from
        /// ComposeMeasurementCSVLines, a column header, then one row per result. Returns null if an
        /// exception is thrown while writing the stream.
        /// </summary>
        public override byte[] ExportResults(List<Address> measurementResultAddresses, ref MethodResult result)
        {
            List<string> measurementCSVLines = ComposeMeasurementCSVLines();

            // The nine header columns must stay in the same order as the cells each row adds
            // below.
            string header = CsvHandling.BuildCsvLine(new List<string>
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
            });

            measurementCSVLines.Add(header);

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
                results = Results.Values.ToList();
            }

            foreach (IResult currResult in results)
            {
                List<string> resultRow = new List<string>
                {
                    currResult.Details.Summary.Started.ToString(),
                    currResult.Details.Summary.Stopped.ToString(),
                };


                // The stored int status is cast to the Values enum and its name used as a Wizard
                // translation key; a value with no enum member yields its digits as the key.
                string lsppStatus = GuiTranslation.Translate(((Values)((LspPingResultDetails)currResult.Details).LsppStatus).ToString(), ModuleType.Wizard);
                resultRow.Add(lsppStatus);

                resultRow.Add(((LspPingResultDetails)currResult.Details).LsppMaxRtt.ToString());
                resultRow.Add(((LspPingResultDetails)currResult.Details).LsppMinRtt.ToString());
                resultRow.Add(((LspPingResultDetails)currResult.Details).LsppAverageRtt.ToString());
                resultRow.Add(((LspPingResultDetails)currResult.Details).LsppPktsRx.ToString());
                resultRow.Add(((LspPingResultDetails)currResult.Details).LsppPktsTx.ToString());
                resultRow.Add(((LspPingResultDetails)currResult.Details).LsppPktsUnSent.ToString());
                string resultLine = CsvHandling.BuildCsvLine(resultRow);

                measurementCSVLines.Add(resultLine);
            }
            try
            {
                MemoryStream mstream = new MemoryStream();
                // Disposing the writer flushes it and closes mstream; MemoryStream.ToArray still
                // works on a closed stream, so the bytes are taken after the using block.
                using (StreamWriter writer = new StreamWriter(mstream))
                {
                    foreach (string csvLine in measurementCSVLines)
                    {
                        writer.WriteLine(csvLine);
                    }
                }
                return mstream.ToArray();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "ExportResult - Exception: " + ex.ToString());
            }

            return null;
        }

        #region Preconditions

        /// <summary>
        /// Every check runs, so errors accumulate in result instead of stopping at the first. The
        /// send-interval floor is 10 when LspPingSendIntervalTimeUnit is 1, else 1: e.g.
        /// SendInterval 5 passes with unit 0 but fails with unit 1. The receive timeout uses 1 to
        /// 1000 whatever its unit.
        /// </summary>
        public override void CheckCreationParameters(ref MethodResult result)
        {
            this.MinMaxCheck(base.Parameters.NumberOfEchoRequests, GuiTranslation.Translate("LspPingAndTraceWizardLabelNbrOfEchoRequests", ModuleType.Wizard), MIN_NBRECHOREQ, MAX_NBRECHOREQ, ref result);
            this.MinMaxCheck(base.Parameters.PacketSize, GuiTranslation.Translate("LspPingAndTraceWizardLabelPacketSize", ModuleType.Wizard), MIN_PACKETSIZE, MAX_PACKETSIZE, ref result);
            this.MinMaxCheck(base.Parameters.TtlValue, GuiTranslation.Translate("LspPingAndTraceWizardLabelTtl", ModuleType.Wizard), MIN_TTL, MAX_TTL, ref result);
            this.MinMaxCheck(base.Parameters.ReceiveTimeout, GuiTranslation.Translate("LspPingAndTraceWizardLabelReceiveTimeOut", ModuleType.Wizard), MIN_TIME, MAX_TIME, ref result);
            if (base.Parameters.LspPingSendIntervalTimeUnit == 1)
            {
                this.MinMaxCheck(base.Parameters.SendInterval, GuiTranslation.Translate("LspPingAndTraceWizardLabelSendInterval", ModuleType.Wizard), MIN_TIME_MSEC, MAX_TIME, ref result);
            }
            else
            {
                this.MinMaxCheck(base.Parameters.SendInterval, GuiTranslation.Translate("LspPingAndTraceWizardLabelSendInterval", ModuleType.Wizard), MIN_TIME, MAX_TIME, ref result);
            }

            // Traffic class must be 0 to 5 inclusive.
            this.MinMaxCheck(base.Parameters.TrafficClassField, GuiTranslation.Translate("LspPingTraceTrafficClassField", ModuleType.Wizard), 0, 5, ref result);

        }

        /// <summary>
        /// Allows any modification of any address.
        /// </summary>
        public override bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType)
        {
            return true;
        }

        /// <summary>
        /// Bounds are inclusive: with 1 to 500, both 1 and 500 pass, while 0 and 501 add a
        /// minMaxCheck error carrying the label and both bounds.
        /// </summary>
        private void MinMaxCheck(int value, string stringValue, int minimum, int maximum, ref MethodResult result)
        {
            if (minimum > value || value > maximum)
                result.AddErrorCode(new NMMethodResult(NMErrorCode.minMaxCheck, new object[] { stringValue, minimum, maximum }));
        }

        #endregion

        #region MonitoredElements

        /// <summary>
        /// Stored under the key LspPingConnection, which getter and setter must share;
        /// CheckPreconditions compares this value by reference across measurements.
        /// </summary>
        public IMonitoredElement UsedConnection
        {
            get
            {
                return RetrieveMonitoredElement<IMonitoredElement>("LspPingConnection");
            }
            private set
            {
                AddMonitoredElement("LspPingConnection", value);
            }
        }

        /// <summary>
        /// Stored and read under the key SourceNode; DestinationNode below works the same way with
        /// its own key.
        /// </summary>
        private BELROBEX.NetworkMonitor.Node SourceNode
        {
            get
            {
                return RetrieveMonitoredElement<BELROBEX.NetworkMonitor.Node>("SourceNode");
            }
            set
            {
                AddMonitoredElement("SourceNode", value as IMonitoredElement);
            }
        }

        private BELROBEX.NetworkMonitor.Node DestinationNode
        {
            get
            {
                return RetrieveMonitoredElement<BELROBEX.NetworkMonitor.Node>("DestinationNode");
            }
            set
            {
                AddMonitoredElement("DestinationNode", value as IMonitoredElement);
            }
        }
        #endregion

        /// <summary>
        /// Builds the settings block: a header line, one line with this measurement's values, then
        /// the line BuildCsvLine makes from no fields. Each time unit is shown as the key of the
        /// first LspPingAndTraceTimeUnit entry whose value equals the stored code; with no match
        /// the unit stays empty, leaving only a trailing space after the number.
        /// </summary>
        private List<string> ComposeMeasurementCSVLines()
        {
            string timeoutUnitSelected = string.Empty;
            string intervalUnitSelected = string.Empty;

            foreach (var item in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
            {
                if (item.Value == base.Parameters.LspPingReceiveTimeOutTimeUnit)
                {
                    timeoutUnitSelected = item.Key;
                    break;
                }
            }

            foreach (var item in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
            {
                if (item.Value == base.Parameters.LspPingSendIntervalTimeUnit)
                {
                    intervalUnitSelected = item.Key;
                    break;
                }
            }

            List<string> csvLinesTemp = new List<string>();
            List<string> headerTemp = new List<string>();
            headerTemp.Add("Measurement Name");
            headerTemp.Add("Measurement Type");
            headerTemp.Add("Tunnel");
            headerTemp.Add("Source Node");
            headerTemp.Add("Destination Node");
            headerTemp.Add("Nbr Echo Requests");
            headerTemp.Add("Packet Size");
            headerTemp.Add("TTL");
            headerTemp.Add("Receive Time Out");
            headerTemp.Add("Send Interval");
            headerTemp.Add("Traffic Class");
            List<string> measurementTemp = new List<string>();

            var header = CsvHandling.BuildCsvLine(headerTemp);
            csvLinesTemp.Add(header);

            measurementTemp.Add(Name);
            measurementTemp.Add("LSP Ping");
            // ToString is called on all three addresses, so they must be set;
            // AddAddressesToParameters fills any that are null from the monitored elements.
            measurementTemp.Add(Parameters.ConnectionAddress.ToString());
            measurementTemp.Add(Parameters.SourceNode.ToString());
            measurementTemp.Add(Parameters.DestinationNode.ToString());
            measurementTemp.Add(Parameters.NumberOfEchoRequests.ToString());
            measurementTemp.Add(Parameters.PacketSize.ToString());
            measurementTemp.Add(Parameters.TtlValue.ToString());
            measurementTemp.Add(Parameters.ReceiveTimeout.ToString() + " " + timeoutUnitSelected);
            measurementTemp.Add(Parameters.SendInterval.ToString() + " " + intervalUnitSelected);
            measurementTemp.Add(Parameters.TrafficClassField.ToString());

            var measurement = CsvHandling.BuildCsvLine(measurementTemp);
            csvLinesTemp.Add(measurement);

            var resultsHeader = CsvHandling.BuildCsvLine(new List<string>() { });
            csvLinesTemp.Add(resultsHeader);

            return csvLinesTemp;

        }

        /// <summary>
        /// Each setter sets the value in memory first and then serializes the whole PersistentProps
        /// at once, reporting failure in result.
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

        /// <summary>
        /// Builds a new data object on each call from the parameters and the ids in
        /// PersistentProps, so ids changed by the setters are seen only by later calls; LsppStatus
        /// starts at 1, as in LspPingResultDetails.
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
                TtlValue = Parameters.TtlValue,
                ReceiveTimeout = Parameters.ReceiveTimeout,
                ReceiveTimeoutTimeUnit = Parameters.LspPingReceiveTimeOutTimeUnit,
                SendInterval = Parameters.SendInterval,
                SendIntervalTimeUnit = Parameters.LspPingSendIntervalTimeUnit,
                TrafficClassField = Parameters.TrafficClassField,
                MaintenanceDomainIdOffset = PersistentProps.MaintenanceDomainIdOffset,
                L2CpRowId = PersistentProps.L2CpRowId,
                LsppStatus = 1
            };
        }

        /// <summary>
        /// Writes only into the latest result; if its details are not LspPingResultDetails, nothing
        /// is written.
        /// </summary>
        private void UpdateResultDetails(LspPingAndTraceData lspPingAndTraceData)
        {
            LspPingResultDetails resultDetails =
                this.Results[this.LatestResultIndex].Details as LspPingResultDetails;

            if (resultDetails != null)
            {
                resultDetails.LsppStatus = lspPingAndTraceData.LsppStatus;
                resultDetails.LsppMaxRtt = lspPingAndTraceData.LsppMaxRtt;
                resultDetails.LsppMinRtt = lspPingAndTraceData.LsppMinRtt;
                resultDetails.LsppPktsRx = lspPingAndTraceData.LsppPktsRx;
                resultDetails.LsppPktsTx = lspPingAndTraceData.LsppPktsTx;
                resultDetails.LsppAverageRtt = lspPingAndTraceData.LsppAverageRtt;
                resultDetails.LsppPktsUnSent = lspPingAndTraceData.LsppPktsUnSent;
            }
        }

        /// <summary>
        /// Delegates to the shared extension, which returns true when the event concerns this
        /// measurement's connection.
        /// </summary>
        public bool Handle(ConnectionModifiedDomainEvent domainEvent)
        {
            return this.HandleConnectionModifiedDomainEvent(domainEvent);
        }
    }
}
