/*
 * Creates and manages network measurements from script calls. It covers loss and delay
 * measurements over a service, ping and traceroute measurements over a tunnel, and deleting,
 * starting, stopping, printing and exporting measurements by name. It also lists candidate routes
 * or tunnels, starts and stops redundancy, and has a helper that places a port into a SyncE row.
 * Most public entry points pass a lambda to Try, which supplies a MethodResult. The private
 * overload then does the work, merges the errors of each remote call through AddErrorCodes and
 * usually ends with Report. Creation first runs a wizard step through
 * NetworkConfigurator.TakeWizardStep with a new Cookie, rebuilds the data handler from the
 * returned wizard data to read routes or tunnel details, and then sends the parameters to
 * NetworkMonitor.CreateMeasurement with Context.Cookie.
 */
#region Using Directives
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using BELROBEX.LspPingAndTrace;
using BELROBEX.LspPingAndTraceWizard;
using BELROBEX.LmDm;
using BELROBEX.LmDmWizard;
#endregion

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Finds the SyncE row for a port on the CSM entry of the port's node, or claims a free row
        /// for it. Returns true if the row already holds this port or was just written, and false
        /// after reporting an error. The outputs are meaningful only on true, because csmAddress
        /// can already be set when the method fails. The two handler tables are keyed by CSM
        /// address and then by row index, and they share the same row indexes.
        /// </summary>
        private static bool GetSyncEKeysForPort(BELROBEX.NetworkConfigurator.SyncE.SyncEWizardDataHandler dataHandler, Address portAddress, out Address csmAddress, out int rowIndex)
        {
            Address nodeAddress = portAddress.NodeAddress;
            // The slot number comes from the parent address name with "IFM-" removed, so "IFM-3"
            // gives 3. -1 is passed to ToInt as the fallback for a name that does not convert.
            int portSlotNumber = portAddress.ParentAddress.Name.Replace("IFM-", "").ToInt(-1);
            // The port number is the port name with "P" removed, so "P2" gives 2.
            int portPortNumber = portAddress.Name.Replace("P", "").ToInt(-1);
            rowIndex = -1;
            csmAddress = null;
            Dictionary<Address, Dictionary<int, int>> syncESlotNumbers = dataHandler.SyncESlotNumbers;
            Dictionary<Address, Dictionary<int, int>> syncEPortNumbers = dataHandler.SyncEPortNumbers;
            // If more than one CSM entry sits on the same node, the last one enumerated becomes
            // csmAddress and its rows are the ones searched.
            foreach (var pair in syncESlotNumbers)
            {
                if (pair.Key.NodeAddress.Equals(nodeAddress))
                {
                    csmAddress = pair.Key;
                    foreach (var pair2 in pair.Value)
                    {
                        // There is no break here, so if several rows hold the same slot number,
                        // the last one enumerated sets rowIndex.
                        if (pair2.Value == portSlotNumber)
                        {
                            rowIndex = pair2.Key;
                        }
                    }
                }
            }
            if (csmAddress == null)
            {
                Context.ReportError("Can't insert port " + portAddress + ", its owner was not found");
                return false;
            }

            // The port table is expected to have an entry for every CSM in the slot table, because
            // the Dictionary indexer throws when the key is missing.
            Dictionary<int, int> csmPorts = syncEPortNumbers[csmAddress];
            // The port's slot already occupies a row. The call succeeds without writing anything
            // only when that row also holds the same port number; a different port of the same
            // slot is refused.
            if (rowIndex >= 0)
            {
                if (csmPorts[rowIndex] == portPortNumber)
                {
                    return true;
                }
                Context.ReportError("Can't insert port " + portAddress + ", another port of this IFM is already inserted.");
                // rowIndex is reset so that a caller which ignores the false return does not get
                // the row of the other port.
                rowIndex = -1;
                return false;
            }
            foreach (var pair in syncESlotNumbers[csmAddress])
            {
                // A slot value of 0 marks a free row, and the first free row enumerated is taken.
                // With rows {0:3, 1:0, 2:0}, row 1 is chosen.
                if (pair.Value == 0)
                {
                    rowIndex = pair.Key;
                    break;
                }
            }
            // No free row was found on this CSM, so the port cannot be added.
            if (rowIndex < 0)
            {
                Context.ReportError("Can't insert port " + portAddress + ", this node has already configured 4 slave ports.");
                return false;
            }
            // Both the slot number and the port number are written to the same row, so the two
            // tables stay in step for the next lookup.
            SetSyncEProperty(dataHandler, csmAddress, rowIndex, "SYNCESLOTNUMBER_ROW", portSlotNumber);
            SetSyncEProperty(dataHandler, csmAddress, rowIndex, "SYNCEPORTNUMBER_ROW", portPortNumber);
            Console.WriteLine("Inserted port {0} (Slot:{1}, Port:{2}) on index {3}", portAddress, portSlotNumber, portPortNumber, rowIndex);
            return true;
        }

        #region LmDm

        /// <summary>
        /// Script entry point. All arguments stay strings and are converted inside the private
        /// overload, which runs under Try.
        /// </summary>
        public static void CreateLmMeasurement(String name, String serviceAddress, String sourceNode, String destinationNode, String priority, String interval, String maximumTime,
                                                String numberOfMessages, String sourceNodePseudowireId, String destinationNodePseudowireId)
        {
            Try(result => CreateLmMeasurement(name, serviceAddress, sourceNode, destinationNode, priority, interval, maximumTime, numberOfMessages,
                sourceNodePseudowireId, destinationNodePseudowireId, ref result));
        }
        /// <summary>
        /// Loss measurement creation in two phases: ask the wizard for all routes between the nodes
        /// within the service, pick one route's pseudowire IDs, then fill LmParameters and create
        /// the measurement. Each early return prints a message and skips Report, so errors gathered
        /// so far are not reported by this method.
        /// </summary>
        private static void CreateLmMeasurement(String name, String serviceAddress, String sourceNode, String destinationNode, String priority, String interval, String maximumTime,
                                                String numberOfMessages, String sourceNodePseudowireId, String destinationNodePseudowireId, ref MethodResult result)
        {
            MethodResult innerResult;
            LmParameters lmParameters = new LmParameters();
            // The handler starts at the GetAllPathsBetweenNodes step with the node and service
            // addresses. Its WizardData is sent to the configurator, and a new handler is built
            // from the reply so that PossibleRoutes holds the server's answer.
            LmDmDataHandler dataHandler = new LmDmDataHandler(LmDmWizard.WizardType);
            dataHandler.WizardStep = LmDmDataHandler.LmDmWizardStep.GetAllPathsBetweenNodes;
            dataHandler.SourceNode = GetAddress(sourceNode);
            dataHandler.DestinationNode = GetAddress(destinationNode);
            dataHandler.Service = GetAddress(serviceAddress);
            WCFWizardData wizardData = dataHandler.WizardData;
            dataHandler = new LmDmDataHandler(NetworkConfigurator.TakeWizardStep(wizardData, new Cookie(), out innerResult));
            result.AddErrorCodes(innerResult);
            // An empty source pseudowire ID means automatic choice, which is allowed only when the
            // wizard returned exactly one route.
            if (sourceNodePseudowireId == "")
            {
                if (result.Success && (dataHandler.PossibleRoutes.Count == 1))
                {
                    lmParameters.PseudowireIds = dataHandler.PossibleRoutes[0].PseudowireIds;
                }
                else
                {
                    // With no route at all, neither node pair has a usable path in the service,
                    // and creation stops.
                    if (dataHandler.PossibleRoutes.Count == 0)
                    {
                        Console.WriteLine("CreateLmMeasurement failed.");
                        Console.WriteLine("No route available between {0} and {1} for service {2}. Verify if both nodes contain an endpoint in the service", sourceNode, destinationNode, serviceAddress);
                        return;
                    }
                    Console.WriteLine("CreateLmMeasurement failed.");
                    Console.WriteLine("More than one route available between {0} and {1} for service {2}. Please specify source and destination pseudowire id.", sourceNode, destinationNode, serviceAddress);
                    Console.WriteLine("The available routes can be shown via LmDmShowAvailableRoutes.");
                    return;
                }
            }

            else
            {
                // Pseudowire IDs must be given as a pair; a source ID without a destination ID
                // stops creation.
                if (destinationNodePseudowireId == "")
                {
                    Console.WriteLine("CreateLmMeasurement failed.");
                    Console.WriteLine("Please specify no pseudowire id's or both source and destination pseudowire id's.");
                    return;
                }
                if (result.Success)
                {
                    // The IDs are parsed with Convert.ToInt32, which throws FormatException on
                    // text that is not a number.
                    int sourcePseudowireId = Convert.ToInt32(sourceNodePseudowireId);
                    int destinationPseudowireId = Convert.ToInt32(destinationNodePseudowireId);
                    // The route must match both IDs. List.Find returns null when none matches, and
                    // that leads to the error branch below.
                    var route = dataHandler.PossibleRoutes.Find(r => ((r.SourceNodePseudowireId == sourcePseudowireId) && (r.DestinationNodePseudowireId == destinationPseudowireId)));
                    if (route != null)
                    {
                        lmParameters.PseudowireIds = route.PseudowireIds;
                    }
                    else
                    {
                        Console.WriteLine("CreateLmMeasurement failed.");
                        Console.WriteLine("The selected route between {0} and {1} for service {2} was not found. Please specify a correct combination of source and destination pseudowire id.", sourceNode, destinationNode, serviceAddress);
                        Console.WriteLine("The available routes can be shown via LmDmShowAvailableRoutes.");
                        return;
                    }
                }
            }

            // The addresses are resolved again from the original strings for the measurement
            // itself.
            lmParameters.ServiceAddress = GetAddress(serviceAddress);
            lmParameters.SourceNode = GetAddress(sourceNode);
            lmParameters.DestinationNode = GetAddress(destinationNode);
            // The numeric fields are parsed the same way as the IDs. Convert.ToInt32 returns 0 for
            // a null string but throws for an empty one.
            lmParameters.VlanPriority = Convert.ToInt32(priority);
            lmParameters.Interval = Convert.ToInt32(interval);
            lmParameters.MaximumTime = Convert.ToInt32(maximumTime);
            lmParameters.NumberOfMessages = Convert.ToInt32(numberOfMessages);
            // Summary.Type records the measurement kind by the name of the LmMeasurement type.
            lmParameters.Summary.Type = typeof(LmMeasurement).Name;
            // The measurement is created under Context.Cookie, while the wizard step above used a
            // new Cookie.
            NetworkMonitor.CreateMeasurement(name, lmParameters, Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("CreateLmMeasurement", new[] { name }, result);
        }

        /// <summary>
        /// Script entry point for a delay measurement, with the same string arguments as the loss
        /// variant.
        /// </summary>
        public static void CreateDmMeasurement(String name, String serviceAddress, String sourceNode, String destinationNode, String priority, String interval, String maximumTime,
                                                String numberOfMessages, String sourceNodePseudowireId, String destinationNodePseudowireId)
        {
            Try(result => CreateDmMeasurement(name, serviceAddress, sourceNode, destinationNode, priority, interval, maximumTime, numberOfMessages,
                sourceNodePseudowireId, destinationNodePseudowireId, ref result));
        }
        /// <summary>
        /// Follows the same route lookup and selection rules as CreateLmMeasurement and differs
        /// only in filling DmParameters and recording DmMeasurement as the type. A change to the
        /// route handling in one has to be repeated in the other for both to keep behaving alike.
        /// </summary>
        private static void CreateDmMeasurement(String name, String serviceAddress, String sourceNode, String destinationNode, String priority, String interval, String maximumTime,
                                                String numberOfMessages, String sourceNodePseudowireId, String destinationNodePseudowireId, ref MethodResult result)
        {
            MethodResult innerResult;
            DmParameters dmParameters = new DmParameters();
            // Runs the same GetAllPathsBetweenNodes wizard step and rebuilds the handler from the
            // reply to read PossibleRoutes.
            LmDmDataHandler dataHandler = new LmDmDataHandler(LmDmWizard.WizardType);
            dataHandler.WizardStep = LmDmDataHandler.LmDmWizardStep.GetAllPathsBetweenNodes;
            dataHandler.SourceNode = GetAddress(sourceNode);
            dataHandler.DestinationNode = GetAddress(destinationNode);
            dataHandler.Service = GetAddress(serviceAddress);
            WCFWizardData wizardData = dataHandler.WizardData;
            dataHandler = new LmDmDataHandler(NetworkConfigurator.TakeWizardStep(wizardData, new Cookie(), out innerResult));
            result.AddErrorCodes(innerResult);
            // Automatic choice applies only to a single route; zero routes and several routes
            // print different messages.
            if (sourceNodePseudowireId == "")
            {
                if (result.Success && (dataHandler.PossibleRoutes.Count == 1))
                {
                    dmParameters.PseudowireIds = dataHandler.PossibleRoutes[0].PseudowireIds;
                }
                else
                {
                    if (dataHandler.PossibleRoutes.Count == 0)
                    {
                        Console.WriteLine("CreateDmMeasurement failed.");
                        Console.WriteLine("No route available between {0} and {1} for service {2}. Verify if both nodes contain an endpoint in the service", sourceNode, destinationNode, serviceAddress);
                        return;
                    }
                    Console.WriteLine("CreateDmMeasurement failed.");
                    Console.WriteLine("More than one route available between {0} and {1} for service {2}. Please specify source and destination pseudowire id.", sourceNode, destinationNode, serviceAddress);
                    Console.WriteLine("The available routes can be shown via LmDmShowAvailableRoutes.");
                    return;
                }
            }

            else
            {
                // The destination ID is required whenever a source ID is given.
                if (destinationNodePseudowireId == "")
                {
                    Console.WriteLine("CreateDmMeasurement failed.");
                    Console.WriteLine("Please specify no pseudowire id's or both source and destination pseudowire id's.");
                    return;
                }
                if (result.Success)
                {
                    int sourcePseudowireId = Convert.ToInt32(sourceNodePseudowireId);
                    int destinationPseudowireId = Convert.ToInt32(destinationNodePseudowireId);
                    // Selects the route whose source and destination pseudowire IDs both match the
                    // parsed values.
                    var route = dataHandler.PossibleRoutes.Find(r => ((r.SourceNodePseudowireId == sourcePseudowireId) && (r.DestinationNodePseudowireId == destinationPseudowireId)));
                    if (route != null)
                    {
                        dmParameters.PseudowireIds = route.PseudowireIds;
                    }
                    else
                    {
                        Console.WriteLine("CreateDmMeasurement failed.");
                        Console.WriteLine("The selected route between {0} and {1} for service {2} was not found. Please specify a correct combination of source and destination pseudowire id.", sourceNode, destinationNode, serviceAddress);
                        Console.WriteLine("The available routes can be shown via LmDmShowAvailableRoutes.");
                        return;
                    }
                }
            }

            dmParameters.ServiceAddress = GetAddress(serviceAddress);
            dmParameters.SourceNode = GetAddress(sourceNode);
            dmParameters.DestinationNode = GetAddress(destinationNode);
            dmParameters.VlanPriority = Convert.ToInt32(priority);
            dmParameters.Interval = Convert.ToInt32(interval);
            dmParameters.MaximumTime = Convert.ToInt32(maximumTime);
            dmParameters.NumberOfMessages = Convert.ToInt32(numberOfMessages);
            // DmMeasurement is recorded as the type, which is what tells this measurement apart
            // from the loss one built from the same fields.
            dmParameters.Summary.Type = typeof(DmMeasurement).Name;
            NetworkMonitor.CreateMeasurement(name, dmParameters, Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("CreateDmMeasurement", new[] { name }, result);
        }
        #endregion

        #region LSP_Ping_Traceroute
        /// <summary>
        /// The traffic class defaults to 4 when the argument is null or empty. This conversion runs
        /// before Try, while the other conversions and address lookups run inside the lambda and so
        /// only when Try invokes it.
        /// </summary>
        public static void CreateTunnelPingMeasurement(string name, string connectionAddress, string lspId, string sourceNode, string destinationNode, string numberOfEchoRequests,
                                   string ttlValue, string packetSize, string receivetimeout, string receiveTimeOutTimeUnit, string sendinterval, string sendIntervalTimeUnit, string trafficClassField)
        {
            int trafficClassFieldInt = 4;
            if (!string.IsNullOrEmpty(trafficClassField))
            {
                trafficClassFieldInt = Convert.ToInt32(trafficClassField);
            }
            Try(result => CreateTunnelPingMeasurement(name, GetAddress(connectionAddress), Convert.ToInt32(lspId), GetAddress(sourceNode), GetAddress(destinationNode),
                                                      Convert.ToInt32(numberOfEchoRequests), Convert.ToInt32(ttlValue), Convert.ToInt32(packetSize), Convert.ToInt32(receivetimeout),
                                                      receiveTimeOutTimeUnit, Convert.ToInt32(sendinterval), sendIntervalTimeUnit, trafficClassFieldInt, ref result));
        }

        /// <summary>
        /// Checks the node and tunnel selection with the wizard, then builds LspPingParameters and
        /// creates the measurement. Time unit names are mapped through LspPingAndTraceTimeUnit, and
        /// a name not in that table keeps the value 2.
        /// </summary>
        public static void CreateTunnelPingMeasurement(string name, Address connectionAddress, int lspId, Address sourceNode, Address destinationNode, int numberOfEchoRequests,
            int ttlValue, int packetSize, int receivetimeout, string receiveTimeOutTimeUnit, int sendinterval, string sendIntervalTimeUnit, int trafficClassField, ref MethodResult result)
        {
            MethodResult innerResult;

            int receiveTimeoutTimeUnit = 2;
            int sendIntervalTimeUnitValue = 2;

            if(LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(receiveTimeOutTimeUnit))
            {
                receiveTimeoutTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[receiveTimeOutTimeUnit];
            }

            if(LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(sendIntervalTimeUnit))
            {
                sendIntervalTimeUnitValue = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[sendIntervalTimeUnit];
            }

            LspPingAndTraceDataHandler dataHandler = new LspPingAndTraceDataHandler(LspPingAndTraceWizard.WizardType);
            // CheckNodeSelection validates the chosen nodes, connection and LSP ID on the
            // configurator side before anything is created.
            dataHandler.WizardStep = LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.CheckNodeSelection;
            dataHandler.SourceNode = sourceNode;
            dataHandler.DestinationNode = destinationNode;
            dataHandler.LspId = lspId;
            dataHandler.Connection = connectionAddress;

            WCFWizardData wizardData = dataHandler.WizardData;
            wizardData = NetworkConfigurator.TakeWizardStep(wizardData, new Cookie(), out innerResult);

            // On failure, the first error text is printed and the errors are added to result, but
            // Report is not called. This branch reads Errors[0], so a failed result is expected to
            // carry at least one error.
            if (!innerResult.Success)
            {
                Console.WriteLine("CreateLspPingMeasurement failed.");
                Console.WriteLine("Error: {0}", innerResult.Errors[0].ErrorText);
                result.AddErrorCodes(innerResult);
                return;
            }

            // The handler is rebuilt from the validated wizard data. The LSP ID, full tunnel
            // identifier and tunnel index below are therefore read from the wizard's reply rather
            // than from the arguments.
            dataHandler = new LspPingAndTraceDataHandler(wizardData);

            LspPingParameters lspPingParameters = new LspPingParameters();
            lspPingParameters.ConnectionAddress = connectionAddress;
            lspPingParameters.SourceNode = sourceNode;
            lspPingParameters.DestinationNode = destinationNode;
            lspPingParameters.NumberOfEchoRequests = numberOfEchoRequests;
            // The mapped unit codes are stored, not the unit names given by the caller.
            lspPingParameters.LspPingReceiveTimeOutTimeUnit = receiveTimeoutTimeUnit;
            lspPingParameters.LspPingSendIntervalTimeUnit = sendIntervalTimeUnitValue;
            lspPingParameters.TtlValue = ttlValue;
            lspPingParameters.PacketSize = packetSize;
            lspPingParameters.ReceiveTimeout = receivetimeout;
            lspPingParameters.SendInterval = sendinterval;
            lspPingParameters.TrafficClassField = trafficClassField;
            lspPingParameters.Summary.Type = typeof(LspPingMeasurement).Name;
            lspPingParameters.LspId = dataHandler.LspId;
            lspPingParameters.TunnelIdentifier = dataHandler.FullTunnelIdentifier;
            lspPingParameters.TunnelIndex = dataHandler.TunnelIndex;
            NetworkMonitor.CreateMeasurement(name, lspPingParameters, Context.Cookie, out innerResult);

            result.AddErrorCodes(innerResult);
            Report("CreateTunnelPingMeasurement", new[] { name }, result);
        }

        /// <summary>
        /// Script entry point for a traceroute. Unlike ping, it takes no TTL argument, and the
        /// traffic class also defaults to 4 when it is empty.
        /// </summary>
        public static void CreateTunnelTracerouteMeasurement(string name, string connectionAddress, string lspId, string sourceNode, string destinationNode, string numberOfEchoRequests,
                                           string packetSize, string receivetimeout, string receiveTimeOutTimeUnit, string sendinterval, string sendIntervalTimeUnit, string trafficClassField)
        {
            int trafficClassFieldInt = 4;
            if (!string.IsNullOrEmpty(trafficClassField))
            {
                trafficClassFieldInt = Convert.ToInt32(trafficClassField);
            }
            Try(result => CreateTunnelTracerouteMeasurement(name, GetAddress(connectionAddress), Convert.ToInt32(lspId), GetAddress(sourceNode), GetAddress(destinationNode),
                                                            Convert.ToInt32(numberOfEchoRequests), Convert.ToInt32(packetSize), Convert.ToInt32(receivetimeout),
                                                            receiveTimeOutTimeUnit, Convert.ToInt32(sendinterval), sendIntervalTimeUnit, trafficClassFieldInt, ref result));
        }

        /// <summary>
        /// Same validation and rebuilding of the handler as the ping path, but it fills
        /// LspTraceParameters. Unknown time unit names again fall back to 2.
        /// </summary>
        public static void CreateTunnelTracerouteMeasurement(string name, Address connectionAddress, int lspId, Address sourceNode, Address destinationNode, int numberOfEchoRequests,
            int packetSize, int receivetimeout, string receiveTimeOutTimeUnit, int sendinterval, string sendIntervalTimeUnit, int trafficClassField, ref MethodResult result)
        {
            MethodResult innerResult;

            int receiveTimeoutTimeUnit = 2;
            int sendIntervalTimeUnitValue = 2;

            if(LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(receiveTimeOutTimeUnit))
            {
                receiveTimeoutTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[receiveTimeOutTimeUnit];
            }

            if(LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(sendIntervalTimeUnit))
            {
                sendIntervalTimeUnitValue = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[sendIntervalTimeUnit];
            }

            LspPingAndTraceDataHandler dataHandler = new LspPingAndTraceDataHandler(LspPingAndTraceWizard.WizardType);
            dataHandler.WizardStep = LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.CheckNodeSelection;
            dataHandler.SourceNode = sourceNode;
            dataHandler.DestinationNode = destinationNode;
            dataHandler.Connection = connectionAddress;
            dataHandler.LspId = lspId;

            WCFWizardData wizardData = dataHandler.WizardData;
            wizardData = NetworkConfigurator.TakeWizardStep(wizardData, new Cookie(), out innerResult);

            // A failed node check prints the first error and returns without Report, the same as
            // the ping path.
            if (!innerResult.Success)
            {
                Console.WriteLine("CreateTunnelTracerouteMeasurement failed.");
                Console.WriteLine("Error: {0}", innerResult.Errors[0].ErrorText);
                result.AddErrorCodes(innerResult);
                return;
            }

            dataHandler = new LspPingAndTraceDataHandler(wizardData);

            LspTraceParameters lspTraceParameters = new LspTraceParameters();
            // The tunnel identity is taken from the handler rebuilt from the reply, as in the ping
            // path.
            lspTraceParameters.LspId = dataHandler.LspId;
            lspTraceParameters.TunnelIndex = dataHandler.TunnelIndex;
            lspTraceParameters.TunnelIdentifier = dataHandler.FullTunnelIdentifier;
            lspTraceParameters.ConnectionAddress = connectionAddress;
            lspTraceParameters.SourceNode = sourceNode;
            lspTraceParameters.DestinationNode = destinationNode;
            // The interval is fixed at 1 for every traceroute, since no argument sets it.
            lspTraceParameters.Interval = 1;
            lspTraceParameters.LspTraceReceiveTimeOutTimeUnit = receiveTimeoutTimeUnit;
            lspTraceParameters.LspTraceSendIntervalTimeUnit = sendIntervalTimeUnitValue;
            lspTraceParameters.NumberOfEchoRequests = numberOfEchoRequests;
            lspTraceParameters.PacketSize = packetSize;
            lspTraceParameters.ReceiveTimeout = receivetimeout;
            lspTraceParameters.SendInterval = sendinterval;
            lspTraceParameters.TrafficClassField = trafficClassField;
            lspTraceParameters.Summary.Type = typeof(LspTraceMeasurement).Name;
            NetworkMonitor.CreateMeasurement(name, lspTraceParameters, Context.Cookie, out innerResult);

            result.AddErrorCodes(innerResult);
            Report("CreateTunnelTracerouteMeasurement", new[] { name }, result);
        }
        #endregion

        #region Measurements
        /// <summary>
        /// Deletes the measurement whose address is built from its name.
        /// </summary>
        public static void DeleteMeasurement(String name)
        {
            Try(result => DeleteMeasurement(name, ref result));
        }
        /// <summary>
        /// Address.CreateMeasurementAddress turns the name into the address that NetworkMonitor
        /// expects; the same conversion is used by start, stop, retrieve and export.
        /// </summary>
        private static void DeleteMeasurement(String name, ref MethodResult result)
        {
            MethodResult innerResult;
            NetworkMonitor.DeleteMeasurement(Address.CreateMeasurementAddress(name), Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("DeleteMeasurement", new[] { name }, result);
        }

        public static void StartMeasurement(String name)
        {
            Try(result => StartMeasurement(name, ref result));
        }
        /// <summary>
        /// Starts the named measurement under Context.Cookie and reports the outcome with the name.
        /// </summary>
        private static void StartMeasurement(String name, ref MethodResult result)
        {
            MethodResult innerResult;
            NetworkMonitor.StartMeasurement(Address.CreateMeasurementAddress(name), Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("StartMeasurement", new[] { name }, result);
        }

        public static void StopMeasurement(String name)
        {
            Try(result => StopMeasurement(name, ref result));
        }
        /// <summary>
        /// Stops the named measurement under Context.Cookie and reports the outcome with the name.
        /// </summary>
        private static void StopMeasurement(String name, ref MethodResult result)
        {
            MethodResult innerResult;
            NetworkMonitor.StopMeasurement(Address.CreateMeasurementAddress(name), Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("StopMeasurement", new[] { name }, result);
        }
        #endregion

        #region Result handling

        /// <summary>
        /// Script entry point that prints a measurement's parameters under Try.
        /// </summary>
        public static void PrintMeasurement(String name)
        {
            Try(result => PrintMeasurement(name, ref result));
        }
        /// <summary>
        /// Prints the type, the status and every public property except the summary. The errors are
        /// added to result before printing, and nothing is printed when retrieval fails.
        /// </summary>
        private static void PrintMeasurement(String name, ref MethodResult result)
        {
            MethodResult innerResult = MethodResult.OK;
            MeasurementParameters measurementParameter = RetrieveMeasurement(name, ref innerResult);

            // If retrieval failed, measurementParameter may be null or partial, so only the
            // errors are reported.
            result.AddErrorCodes(innerResult);
            if (!innerResult.Success || measurementParameter == null)
            {
                Report("PrintMeasurement", new[] { name }, result);
                return;
            }

            (string.Format("Type   : {0}", GuiTranslation.Translate(measurementParameter.Summary.Type))).WriteLineToConsole();
            (string.Format("Status : {0}", measurementParameter.Summary.Status)).WriteLineToConsole();

            (string.Empty).WriteLineToConsole();
            (string.Format("Parameters : ")).WriteLineToConsole();

            // Properties are read by reflection from the runtime type, so every subclass of
            // MeasurementParameters prints its own fields. The summary is skipped by comparing
            // type names, because its type and status were already printed above.
            foreach (var property in measurementParameter.GetType().GetProperties())
            {
                if (property.PropertyType.Name != typeof(MeasurementSummary).Name)
                {
                    var value = property.GetValue(measurementParameter, null);

                    // Collections are printed through ToSeparatedString with "," as the separator.
                    // A string value also implements IEnumerable and so takes this branch.
                    if (value is IEnumerable)
                    {
                        String enumerable = ((IEnumerable)value).ToSeparatedString(",");
                        (string.Format("  {0} : {1}", GuiTranslation.Translate(property.Name), enumerable)).WriteLineToConsole();
                    }
                    else
                    {
                        (string.Format("  {0} : {1}", GuiTranslation.Translate(property.Name), value.ToString())).WriteLineToConsole();
                    }
                }
            }
            (string.Empty).WriteLineToConsole();

            Report("PrintMeasurement", new[] { name }, result);
        }

        /// <summary>
        /// Public lookup by measurement name. It returns what NetworkMonitor returns, and result
        /// describes the outcome.
        /// </summary>
        public static MeasurementParameters RetrieveMeasurement(string name, ref MethodResult result)
        {
            return RetrieveMeasurement(Address.CreateMeasurementAddress(name), ref result);
        }

        /// <summary>
        /// result is passed as an out argument to the monitor call, so whatever the caller placed
        /// in it beforehand is replaced, not merged.
        /// </summary>
        internal static MeasurementParameters RetrieveMeasurement(Address address, ref MethodResult result)
        {
            return NetworkMonitor.GetMeasurementParameters(address, Context.Cookie, out result);
        }

        public static void ExportMeasurement(String name, string fileName)
        {
            Try(result => ExportMeasurement(name, fileName, ref result));
        }
        /// <summary>
        /// Fetches the exported results as bytes and writes them to fileName. The empty address
        /// list is passed as the second argument.
        /// </summary>
        private static void ExportMeasurement(String name, string fileName, ref MethodResult result)
        {
            MethodResult innerResult;
            byte[] data = NetworkMonitor.ExportMeasurementResults(Address.CreateMeasurementAddress(name), new List<Address>(), Context.Cookie, out innerResult);

            // The file is written only when the export call succeeded, so a failed export leaves
            // any existing file untouched.
            if (innerResult.Success)
            {
                try
                {
                    // FileMode.Create truncates an existing file, and the using block closes the
                    // stream even if Write throws.
                    using (var writer = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                    {
                        writer.Write(data);
                    }
                }
                catch (Exception e)
                {
                    // A file error becomes an unknownException error code carrying the exception,
                    // and the method goes on to report instead of rethrowing.
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownException, e));
                }
            }
            // The export errors are added after any file error, whether the export succeeded or
            // not.
            result.AddErrorCodes(innerResult);
            Report("ExportMeasurement", new[] { name, fileName }, result);
        }
        #endregion

        #region manager methods
        /// <summary>
        /// Script entry point that prints the candidate routes for a loss or delay measurement.
        /// </summary>
        public static void LmDmShowAvailableRoutes(string serviceAddress, String sourceNode, String destinationNode)
        {
            Try(result => LmDmShowAvailableRoutes(serviceAddress, sourceNode, destinationNode, ref result));
        }
        /// <summary>
        /// Runs the same GetAllPathsBetweenNodes wizard step as measurement creation and prints one
        /// line per route: its source and destination pseudowire IDs, then the nodes it passes.
        /// Nothing is printed on failure or when there are no routes, and Report is called in every
        /// case.
        /// </summary>
        private static void LmDmShowAvailableRoutes(string serviceAddress, String sourceNode, String destinationNode, ref MethodResult result)
        {
            MethodResult innerResult;
            LmDmDataHandler dataHandler = new LmDmDataHandler(LmDmWizard.WizardType);
            dataHandler.WizardStep = LmDmDataHandler.LmDmWizardStep.GetAllPathsBetweenNodes;
            dataHandler.SourceNode = GetAddress(sourceNode);
            dataHandler.DestinationNode = GetAddress(destinationNode);
            dataHandler.Service = GetAddress(serviceAddress);
            WCFWizardData wizardData = dataHandler.WizardData;
            dataHandler = new LmDmDataHandler(NetworkConfigurator.TakeWizardStep(wizardData, new Cookie(), out innerResult));
            result.AddErrorCodes(innerResult);
            if (result.Success && (dataHandler.PossibleRoutes.Count != 0))
            {
                foreach (var route in dataHandler.PossibleRoutes)
                {
                    Console.Write("Source-pw-id={0}\tDestination-pw-id={1} :\t", route.SourceNodePseudowireId, route.DestinationNodePseudowireId);
                    // Nodes are collected from each link's two endpoints in order of first
                    // appearance, with duplicates dropped. For links A–B and B–C, the list is A,
                    // B, C and prints as "A ==> B ==> C".
                    var listNode = new List<Address>();
                    foreach (LinkAddress link in route.LinkAddresses)
                    {
                        if (!listNode.Contains(link.FirstEndPoint.NodeAddress)) listNode.Add(link.FirstEndPoint.NodeAddress);
                        if (!listNode.Contains(link.SecondEndPoint.NodeAddress)) listNode.Add(link.SecondEndPoint.NodeAddress);
                    }
                    for (int i = 0; i < listNode.Count; i++)
                    {
                        if (i != 0) Console.Write(" ==> ");
                        Console.Write(listNode[i]);
                    }
                    Console.WriteLine();
                }
            }
            Report("LmDmShowAvailableRoutes ", null, result);
        }

        /// <summary>
        /// Not wrapped in Try: result is local and dropped, so errors are neither reported nor
        /// returned. On failure, the caller only sees an empty array.
        /// </summary>
        public static int[] TunnelPingAndTracerouteShowAvailableTunnels(string connectionAddress, String sourceNode, String destinationNode)
        {
            MethodResult result = MethodResult.OK;
            return TunnelPingAndTracerouteShowAvailableTunnels(GetAddress(connectionAddress), GetAddress(sourceNode), GetAddress(destinationNode), ref result);
        }

        /// <summary>
        /// Runs the GetPossibleLsps wizard step and returns the LSP ID of each tunnel found,
        /// printing a line and a blank line for each one. The array is empty when the step fails or
        /// finds nothing.
        /// </summary>
        internal static int[] TunnelPingAndTracerouteShowAvailableTunnels(Address connectionAddress, Address sourceNode, Address destinationNode, ref MethodResult result)
        {
            MethodResult innerResult;
            List<int> idList = new List<int>();
            var dataHandler = new LspPingAndTraceDataHandler(LspPingAndTraceWizard.WizardType);
            dataHandler.WizardStep = LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.GetPossibleLsps;
            dataHandler.SourceNode = sourceNode;
            dataHandler.DestinationNode = destinationNode;
            dataHandler.Connection = connectionAddress;
            WCFWizardData wizardData = dataHandler.WizardData;
            dataHandler = new LspPingAndTraceDataHandler(NetworkConfigurator.TakeWizardStep(wizardData, new Cookie(), out innerResult));
            result.AddErrorCodes(innerResult);
            if (result.Success && (dataHandler.PossibleLsps.Count != 0))
            {
                foreach (var tunnel in dataHandler.PossibleLsps)
                {
                    // The returned IDs are the values that the tunnel ping and traceroute creators
                    // take as lspId.
                    idList.Add(tunnel.LspId);
                    Console.Write("Tunnel Id={0}\tTunnel between Node={1} and node {2}:\r\n", tunnel.LspId, tunnel.SourceNode, tunnel.DestinationNode);
                    Console.WriteLine();
                }
            }
            return idList.ToArray();
        }
        #endregion 

        #region Redundancy
        public static void StartRedundancy()
        {
            Try(result => StartRedundancy(ref result));
        }
        /// <summary>
        /// Asks MasterBootDaemon to start redundancy under Context.Cookie and reports the result
        /// with no arguments.
        /// </summary>
        private static void StartRedundancy(ref MethodResult result)
        {
            MethodResult innerResult;
            MasterBootDaemon.StartRedundancy(Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("StartRedundancy", null, result);
        }

        public static void StopRedundancy()
        {
            Try(result => StopRedundancy(ref result));
        }
        /// <summary>
        /// Asks MasterBootDaemon to stop redundancy under Context.Cookie and reports the result
        /// with no arguments.
        /// </summary>
        private static void StopRedundancy(ref MethodResult result)
        {
            MethodResult innerResult;
            MasterBootDaemon.StopRedundancy(Context.Cookie, out innerResult);
            result.AddErrorCodes(innerResult);
            Report("StopRedundancy", null, result);
        }
        #endregion
    }
}
