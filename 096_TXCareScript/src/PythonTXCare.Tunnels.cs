/*
 * Script commands that build, change, inspect and protect connections through the network
 * configurator's connection wizard. The string-taking public wrappers turn script arguments into
 * typed values and call overloads that take a ref MethodResult, which Try supplies. CreateTunnel
 * or ModifyTunnel creates a ConnectionWizardDataHandler, and later commands fetch it with
 * GetDataHandlerOfType. Those commands act only while the connection wizard is the active wizard
 * type, and most of them refuse changes while the handler is in modifying mode. Some commands send
 * the handler to the server with TakeWizardStep and store the returned data in Context.WizardData.
 * GetConnectionData and its siblings build a separate handler for a summary query and leave
 * Context.WizardData unassigned.
 */
using System;
using System.Collections.Generic;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.WizardConnection;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Script entry point that hands Try's MethodResult to the overload of the same name taking
        /// ref result.
        /// </summary>
        public static void SetTunnelName(String name)
        {
            Try(false, (result) =>
            {
                SetTunnelName(name, ref result);
            });
        }

        public static void SetLinkLspLabels(String linkAddress, String forwardLabel, String reverseLabel)
        {
            Try(false, (result) =>
            {
                // Both label strings go through int.Parse, so text such as "16a" throws
                // FormatException before the overload runs. The address is cast with as, so an
                // address that is not a LinkAddress arrives as null.
                SetLinkLspLabels(GetAddress(linkAddress) as LinkAddress, int.Parse(forwardLabel), int.Parse(reverseLabel), ref result);
            });
        }

        public static void SetBfdInterval(String interval)
        {
            Try(false, (result) =>
            {
                // The interval stays a string here; the overload converts it.
                SetBfdInterval(interval, ref result);
            });
        }

        
        /// <summary>
        /// Unlike the three wrappers above, this one calls Try without the leading false argument.
        /// </summary>
        public static void PrintTunnel(String address)
        {
            Try((result) =>
            {
                PrintTunnel(address, ref result);
            });
        }
        #region Methods for Wizard connection

        /// <summary>
        /// We create the Tunnel data handler with the given name and topology
        /// and select the next wizard step
        /// </summary>
        /// <param name="name"></param>
        /// <param name="topologyType"></param>
        /// <param name="result"></param>
        internal static void CreateTunnel(String name, String topologyType, ref MethodResult result)
        {
            // Creates the handler that AddNode, AddLink and the setters below later fetch with
            // GetDataHandlerOfType.
            ConnectionWizardDataHandler dataHandler = CreateDataHandlerOfType<ConnectionWizardDataHandler>(ConnectionWizard.WizardType);
            dataHandler.ConnectionName = name;
            // A null topology defaults to point-to-point, and this defaulted string is also what
            // Report receives.
            topologyType = topologyType ?? "PointToPoint";
            // The text is lowercased and spaces and hyphens are removed before matching. For
            // example, "Point-To-Point" becomes "pointtopoint" and "Logical Ring" becomes
            // "logicalring", so these spelling variants reach the same case.
            switch (topologyType.ToLower().Replace(" ", string.Empty).Replace("-", string.Empty))
            {
                case "point2point":
                case "pointtopoint":
                    dataHandler.SelectedTopology = (int)NCDefinitions.TopologyTypes.Point2Point;
                    break;
                case "ring":
                case "logicalring":
                    dataHandler.SelectedTopology = (int)NCDefinitions.TopologyTypes.Ring;
                    break;
                case "subring":
                    dataHandler.SelectedTopology = (int)NCDefinitions.TopologyTypes.SubRing;
                    break;
                case "mesh":
                case "multipoint":
                    dataHandler.SelectedTopology = (int)NCDefinitions.TopologyTypes.Mesh;
                    break;
                default:
                    // Any other text is treated as a numeric topology code. ToInt runs on the
                    // original, unnormalized string.
                    dataHandler.SelectedTopology = topologyType.ToInt();
                    break;
            }

            //Select the next wizard step
            dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.SelectingNNIs;

            Report("CreateTunnel", new[] { name, topologyType }, result);
        }
        /// <summary>
        /// We call the { TakeWizardStep(...) } to send 
        /// the requisitional of modification to levels
        /// </summary>
        /// <param name="url"></param>
        /// <param name="result"></param>
        internal static void ModifyTunnel(Address url, ref MethodResult result)
        {
            // A new handler flagged IsModifying, which makes every guarded setter below reject its
            // change with IllegalTunnelModification.
            ConnectionWizardDataHandler dataHandler = CreateDataHandlerOfType<ConnectionWizardDataHandler>(ConnectionWizard.WizardType);
            dataHandler.IsModifying = true;
            dataHandler.XTRANConnection = url;
            // The Summary step for the connection at url is taken first. Finish is selected only
            // afterwards, so it is the step a later TakeWizardStep acts on.
            TakeWizardStep((int)ConnectionWizardDataHandler.ConnectionWizardStep.Summary, dataHandler, ref result);
            dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.Finish;

            Report("ModifyTunnel", new[] { url.ToString() }, result);
        }
        /// <summary>
        ///     Adds a new node on tunnel.
        /// </summary>
        /// <param name="nodeAddress"></param>
        /// <param name="result"></param>
        public static void AddNode(Address nodeAddress, ref MethodResult result)
        {
            /* This command only has pratical use when we are creating a new Connection,
             * i.e., the Connection wizard is running in the {Creating mode} on the TXCare engine.
             *      - When running in the Modifying mode we reject this command
             * */

            if (WizardType == ConnectionWizard.WizardType && CheckIfElementExists(nodeAddress, "AddNode"))
            {
                // Reached only when the connection wizard is active and the node exists. If either
                // check fails, the method returns without adding to result or calling Report.
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept AddNode
                if (dataHandler.IsModifying)
                {
                    // In modifying mode the node is not added, the error is recorded, and Report
                    // below still runs.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "AddNode"));
                }
                else
                {
                    dataHandler.AddSelectedNodes(nodeAddress);
                }
                Report("AddNode", new[] { nodeAddress.ToString() }, result);
            }
        }
        /// <summary>
        /// set the master ring for the provided ring name
        /// </summary>
        /// <param name="ringAddress"></param>
        /// <param name="result"></param>
        public static void SetMasterRing(Address ringAddress, ref MethodResult result)
        {
            // Unlike AddNode, there is no existence check on ringAddress; only the wizard type
            // gates this command.
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetMasterRing
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetMasterRing"));
                }
                else
                {
                    dataHandler.MasterRing = ringAddress;
                }
                // Report runs for both outcomes, with or without the modification error.
                Report("SetMasterRing", new[] { ringAddress.ToString() }, result);
            }
        }

        /// <summary>
        /// Adds a new link on tunnel.
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <param name="result"></param>
        public static void AddLink(Address linkAddress, ref MethodResult result)
        {
            // CheckIfLinkExists receives the command name, as CheckIfElementExists does in
            // AddNode.
            if (WizardType == ConnectionWizard.WizardType && CheckIfLinkExists(linkAddress, "AddLink"))
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept AddLink
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "AddLink"));
                }
                else
                {
                    // as yields null for an address that is not a LinkAddress, and that null is
                    // what AddSelectedLinks receives.
                    dataHandler.AddSelectedLinks(linkAddress as LinkAddress);
                }
                Report("AddLink", new[] { linkAddress.ToString() }, result);
            }
        }

        /// <summary>
        /// Adds a link protection
        /// 
        /// </summary>
        /// <param name="fromAddress"></param>
        /// <param name="toAddress"></param>
        /// <param name="protectionMode"></param>
        /// <param name="result"></param>
        public static void AddProtection(Address fromAddress, Address toAddress, String protectionMode, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;

                //If we are modifing we do not accept AddProtection
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "AddProtection"));
                }
                else
                {
                    // When no connection info is loaded yet, the wizard is first advanced through
                    // the topology step on the server.
                    if (dataHandler.XTRANConnectionInfo == null)
                    {
                        dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.SelectingTopology;
                        // The out argument replaces result entirely, so errors recorded earlier
                        // are dropped. result.Success below reflects only this step, or the
                        // caller's result when the branch is skipped.
                        Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                        // Fetches the handler again from the wizard data this call just stored,
                        // then sets the step back to NNI selection before the LSP is chosen.
                        dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                        dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.SelectingNNIs;
                    }
                    if (result.Success)
                    {
                        // Both nodes are stored before ScriptingCurrentSelectedLSP is read. When
                        // it returns null, no protection mode is set and no error is added.
                        dataHandler.CurrentScriptingLSPFromNode = fromAddress;
                        dataHandler.CurrentScriptingLSPToNode = toAddress;

                        LSPInfo currentSelectedLsp = dataHandler.ScriptingCurrentSelectedLSP;

                        if (currentSelectedLsp != null)
                        {

                            NCDefinitions.PathProtectionType protectionType;
                            // Enum.TryParse here is case-sensitive and also accepts numeric
                            // strings. A null mode or an unmatched name such as "oneplusone" falls
                            // back to OnePlusOne.
                            if (!Enum.TryParse(protectionMode, out protectionType))
                            {
                                protectionType = NCDefinitions.PathProtectionType.OnePlusOne;
                            }
                            dataHandler.SetProtectionMode(currentSelectedLsp, protectionType);
                        }
                    }
                }
                Report("AddProtection", new[] { fromAddress.ToString(), toAddress.ToString(), protectionMode }, result);
            }
        }

        /// <summary>
        /// Adds a link to the protection path
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <param name="result"></param>
        public static void AddProtectionLink(Address linkAddress, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType && CheckIfLinkExists(linkAddress, "AddProtectionLink"))
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept AddProtectionLink
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "AddProtectionLink"));
                }
                else
                {
                    // Works on the LSP picked from the from/to nodes that AddProtection stored.
                    // With no current LSP, the link is skipped without an error.
                    LSPInfo currentSelectedLsp = dataHandler.ScriptingCurrentSelectedLSP;
                    if (currentSelectedLsp != null)
                    {
                        dataHandler.AddSelectedProtectionLink(linkAddress, currentSelectedLsp);
                    }
                }
                Report("AddProtectionLink", new[] { linkAddress.ToString() }, result);
            }
        }


        /// <summary>
        /// The user must create the tunnel, then call the { TakeWizardStep(...) } to
        /// check available protection nodes, then
        /// pass the new protection commands
        /// </summary>
        /// <param name="tunnelAddres"></param>
        /// <param name="sourceNode"></param>
        /// <param name="destinationNode"></param>
        /// <param name="command"></param>
        /// <param name="result"></param>
        internal static void SendTunnelProtectionCommand(String tunnelAddres, String sourceNode, String destinationNode, String command, ref MethodResult result)
        {
            // Uses a newly created handler rather than the one CreateTunnel built, and points it
            // at the existing tunnel named by tunnelAddres.
            ConnectionWizardDataHandler dataHandler = CreateDataHandlerOfType<ConnectionWizardDataHandler>(ConnectionWizard.WizardType);

            dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.TunnelProtection;
            dataHandler.XTRANConnection = GetAddress(tunnelAddres);

            // Enum.Parse is case-sensitive. It throws for null or for a name that is not a
            // ProtectionCommand member, so nothing is sent in either case.
            ProtectionCommand protectionCmd = (ProtectionCommand)Enum.Parse(typeof(ProtectionCommand), command);

            dataHandler.ProtectionCommand = protectionCmd;
            dataHandler.ProtectionCommandSourceNode = GetAddress(sourceNode);
            dataHandler.ProtectionCommandDestinationNode = GetAddress(destinationNode);

            // The command is sent immediately. The out argument replaces result, so whatever it
            // held before is lost.
            Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            Report("SendTunnelProtectionCommand", new[] { tunnelAddres, sourceNode, destinationNode, command }, result);
        }

        /// <summary>
        /// The user must create the tunnel, the call the { TakeWizardStep(...) }to
        /// check available ring nodes, then
        /// pass the new clear and block commands
        /// </summary>
        /// <param name="tunnelAddres"></param>
        /// <param name="address"></param>
        /// <param name="command"></param>
        /// <param name="result"></param>
        internal static void SendTunnelProtectionCommand(string tunnelAddres, string address, string command, ref MethodResult result)
        {
            ConnectionWizardDataHandler dataHandler = CreateDataHandlerOfType<ConnectionWizardDataHandler>(ConnectionWizard.WizardType);

            // Ring variant: the same pattern, but with the ring protection step and a single
            // address.
            dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.TunnelProtectionRing;
            dataHandler.XTRANConnection = GetAddress(tunnelAddres);

            // Parsed with the same case-sensitive Enum.Parse rules as the two-node overload.
            RingProtectionCommand protectionCmd = (RingProtectionCommand)Enum.Parse(typeof(RingProtectionCommand), command);
            dataHandler.RingProtectionCommand = protectionCmd;

            // Clear targets a node and every other ring command targets a port, so the same
            // address string fills a different field depending on the command.
            if (protectionCmd == RingProtectionCommand.Clear)
            {
                dataHandler.RingProtectionClearNode = GetAddress(address);
            }
            else
            {
                dataHandler.RingProtectionBlockPort = GetAddress(address);
            }

            // As in the other overload, the step is sent here and result is replaced by the out
            // argument.
            Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            Report("SendTunnelProtectionCommand", new[] { tunnelAddres, address, command }, result);
        }

        internal static void SetOwnerNode(String nodeAddress, ref MethodResult result)
        {
            // nodeAddress is resolved with GetAddress twice: once for the existence check and
            // again for ProtectNode below.
            if (WizardType == ConnectionWizard.WizardType && CheckIfElementExists(GetAddress(nodeAddress), "SetOwnerNode"))
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetOwnerNode
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetOwnerNode"));
                }
                else
                {
                    // The owner node is stored only in creation mode.
                    dataHandler.ProtectNode = GetAddress(nodeAddress);
                }
                Report("SetOwnerNode", new[] { nodeAddress }, result);
            }
        }

        internal static void SetNeighborNode(String nodeAddress, ref MethodResult result)
        {
            // Same gating and double resolution as SetOwnerNode, but for the neighbor node.
            if (WizardType == ConnectionWizard.WizardType && CheckIfElementExists(GetAddress(nodeAddress), "SetNeighborNode"))
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetNeighborNode
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetNeighborNode"));
                }
                else
                {
                    dataHandler.NeighborNode = GetAddress(nodeAddress);
                }
                Report("SetNeighborNode", new[] { nodeAddress }, result);
            }
        }

        internal static void SetBfdInterval(string interval, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetBfdInterval
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetBfdInterval"));
                }
                else
                {
                    // Convert.ToInt32 returns 0 for a null string and throws FormatException for
                    // text such as "10ms". The value is stored without any range check.
                    dataHandler.BfdSessionInterval = Convert.ToInt32(interval);
                }
                Report("SetBfdInterval", new[] { interval }, result);
            }
        }

        internal static void SetWaitToRestoreTime(string wtr, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetWaitToRestoreTime
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetWaitToRestoreTime"));
                }
                else
                {
                    // Same conversion rules as SetBfdInterval: null becomes 0 and non-numeric text
                    // throws.
                    dataHandler.WtrTime = Convert.ToInt32(wtr);
                }
                Report("SetWaitToRestoreTime", new[] { wtr }, result);
            }
        }

        internal static void SetRevertive(string revertive, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetRevertive
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetRevertive"));
                }
                else
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case and returns false
                    // for null. Other text such as "yes" throws FormatException.
                    dataHandler.IsProtectionRevertive = Convert.ToBoolean(revertive);
                }
                Report("SetRevertive", new[] { revertive }, result);
            }
        }
        public static void SetUseSharedLsps(bool trueFalse, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetUseSharedLsps
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetUseSharedLsps"));
                }
                else
                {
                    dataHandler.UseSharedLsps = trueFalse;
                    // After the flag changes, RetrieveDefaultLspLabels steps the wizard through
                    // QoS and LSP and back to NNI selection.
                    RetrieveDefaultLspLabels(ref result);
                }
                Report("SetUseSharedLsps", new[] { trueFalse.ToString() }, result);
            }
        }
        public static void SetUseHQos(bool trueFalse, int appPrio, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                // This setter has no modifying-mode guard, and neither do SetTunnelName and
                // SetRingPriority, so they also apply while modifying. appPrio is stored even when
                // HQoS is off.
                dataHandler.UseHQos = trueFalse;
                dataHandler.HQosApplicationPriority = appPrio;
                Report("SetUseHQos", new[] { trueFalse.ToString(), appPrio.ToString() }, result);
            }
        }

        public static void SetTunnelName(String name, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                // Overwrites the name given to CreateTunnel.
                dataHandler.ConnectionName = name;
                Report("SetTunnelName", new[] { name }, result);
            }
        }

        public static void SetRingPriority(int prio, ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                // The priority is stored as given, whatever the topology.
                dataHandler.RingPriority = prio;
                Report("SetRingPriority", new[] { prio.ToString() }, result);
            }
        }
        /// <summary>
        /// Walks the wizard through the QoS and LSP steps using the one handler reference fetched
        /// here. Both steps share the ref result, and the second step runs whatever the first
        /// produced.
        /// </summary>
        private static void RetrieveDefaultLspLabels(ref MethodResult result)
        {
            ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;

            dataHandler.ConnectionWizardStepSelection =
                ConnectionWizardDataHandler.ConnectionWizardStep.SelectingQos;
            TakeWizardStep(ref result);

            dataHandler.ConnectionWizardStepSelection =
                ConnectionWizardDataHandler.ConnectionWizardStep.SelectingLsp;
            TakeWizardStep(ref result);

            // Only the selection is set back to NNI selection so that node and link commands
            // continue from there; no third step is taken.
            dataHandler.ConnectionWizardStepSelection =
                ConnectionWizardDataHandler.ConnectionWizardStep.SelectingNNIs;
        }

        public static void SetLinkLspLabels(LinkAddress linkAddress, int forwardLabel, int reverseLabel,
            ref MethodResult result)
        {
            if (WizardType == ConnectionWizard.WizardType)
            {
                ConnectionWizardDataHandler dataHandler = GetDataHandlerOfType<ConnectionWizardDataHandler>() as ConnectionWizardDataHandler;
                //If we are modifing we do not accept SetLinkLspLabels
                if (dataHandler.IsModifying)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelModification, "SetLinkLspLabels"));
                }
                else if (dataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.Mesh ||
                    dataHandler.SelectedTopology == (int)NCDefinitions.TopologyTypes.Point2Point)
                {
                    // Mesh and point-to-point topologies reject per-link labels with
                    // IllegalTunnelAction. Ring, subring and numeric topology codes reach the else
                    // branch.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.IllegalTunnelAction, "SetLinkLspLabels"));
                }
                else
                {
                    // Labels are fetched lazily: only an empty LabelInformation triggers
                    // RetrieveDefaultLspLabels before the labels are set.
                    if (dataHandler.LabelInformation.Count == 0)
                    {
                        RetrieveDefaultLspLabels(ref result);
                    }

                    // Both labels are set in order with the same result, and the reverse label is
                    // set even if the forward call recorded an error.
                    dataHandler.SetForwardLabel(linkAddress, forwardLabel, ref result);
                    dataHandler.SetReverseLabel(linkAddress, reverseLabel, ref result);
                }
                Report("SetLinkLspLabels", new[] { linkAddress.ToString(), forwardLabel.ToString(), reverseLabel.ToString() }, result);
            }
        }

        internal static void PrintTunnel(String address, ref MethodResult result)
        {
            // Queries the Summary step of the tunnel at address on its own handler, so printing
            // neither uses nor changes the wizard data in Context.
            ConnectionWizardDataHandler dataHandler = GetConnectionData(GetAddress(address), ref result);
            if (result.Success)
            {
                // The stored int is cast back to the enum only to pick display text.
                string topologyName = GetTopologyName((NCDefinitions.TopologyTypes)dataHandler.SelectedTopology);

                dataHandler.ConnectionName.WriteLineToConsole("Name");
                topologyName.WriteLineToConsole("Topology");
                // The application priority is shown only when HQoS is on; otherwise "N/A" is
                // printed.
                Console.WriteLine($"HQoS: {dataHandler.UseHQos}, Application Priority: {(dataHandler.UseHQos ? dataHandler.HQosApplicationPriority.ToString() : "N/A")}");
                dataHandler.SelectedNodes.GetSummary(0, "Nodes", true).WriteLineToConsole();
                dataHandler.SelectedLinks.GetSummary(0, "Links", true).WriteLineToConsole();
                // Prints one block per link, with the forward and reverse labels indented beneath
                // the link.
                foreach (LinkLabels labels in dataHandler.LabelInformation)
                {
                    labels.LspLinkInfo.Link.ToString().WriteLineToConsole("Labels for Link");
                    labels.ForwardLabel.ToString().WriteLineToConsole("    Forward");
                    labels.ReverseLabel.ToString().WriteLineToConsole("    Reverse");
                }
                // address is resolved again here. Through the ref parameter, result is replaced
                // with the monitor call's outcome before Report runs.
                GetMonitoredElementState(GetAddress(address), ref result).ToString().WriteLineToConsole("State: ");
            }
            Report("PrintTunnel", new[] { address }, result);
        }
        /// <summary>
        /// Maps three topologies to display names. SubRing and any other value use the enum's own
        /// ToString, which for an undefined code is just its number.
        /// </summary>
        private static string GetTopologyName(NCDefinitions.TopologyTypes type)
        {
            switch (type)
            {
                case NCDefinitions.TopologyTypes.Ring:
                    return "Logical Ring";
                case NCDefinitions.TopologyTypes.Point2Point:
                    return "Point-to-Point";
                case NCDefinitions.TopologyTypes.Mesh:
                    return "MultiPoint";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// The user must create the tunnel, then call the { TakeWizardStep(...) } for the ConnectionWizardStep.Summary step, and pass the address
        /// to retrieve the data of the tunnel
        /// </summary>
        /// <param name="address"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static ConnectionWizardDataHandler GetConnectionData(Address address, ref MethodResult result)
        {
            // A standalone handler aimed at the Summary step of the connection at address. It
            // never comes from, or goes to, Context.WizardData.
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(typeof(ConnectionWizard).Name)
            {
                ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.Summary,
                XTRANConnection = address
            };

            MethodResult facadeResult;
            // Sends this handler's own WizardData, so the wizard running in Context is neither
            // sent nor overwritten.
            WCFWizardData data = NetworkConfigurator.TakeWizardStep(dataHandler.WizardData, Context.Cookie, out facadeResult);

            // The returned data is loaded whether or not the call succeeded.
            dataHandler.LoadWizardData(data);

            // Facade errors are added to result rather than replacing it, so earlier errors
            // survive. The handler is returned either way, so callers check result.Success, as
            // PrintTunnel does.
            result.AddErrorCodes(facadeResult);

            return dataHandler;
        }
        /// <summary>
        /// Retrieves the monitored element state from the state monitoring services.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static AlarmSeverity GetMonitoredElementState(Address address, ref MethodResult result)
        {
            // The monitor's out result overwrites the caller's result variable through the ref
            // parameter.
            return NetworkMonitor.GetState(address, Context.Cookie, out result);
        }
        #endregion Methods for Wizard connection

        #region Methods for Wizard Elan retrieve

        /// <summary>
        /// The user must call the { TakeWizardStep(...) } for the ConnectionWizardStep.Summary step, and pass the address of the elan
        /// </summary>
        /// <param name="address"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static ConnectionWizardDataHandler RetrieveElan(Address address, ref MethodResult result)
        {
            // Same query pattern as GetConnectionData, but the SummaryElan step reads the address
            // from ELANConnection instead of XTRANConnection.
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(typeof(ConnectionWizard).Name)
            {
                ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.SummaryElan,
                ELANConnection = address
            };

            MethodResult facadeResult;
            WCFWizardData data = NetworkConfigurator.TakeWizardStep(dataHandler.WizardData, Context.Cookie, out facadeResult);

            dataHandler.LoadWizardData(data);

            result.AddErrorCodes(facadeResult);

            return dataHandler;
        }

        #endregion Methods for Wizard Elan retrieve
        /// <summary>
        /// The user must call the { TakeWizardStep(...) } for the ConnectionWizardStep.SummaryTransportEnhancedLsp step, and pass the address of the connection
        /// </summary>
        /// <param name="address"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        internal static ConnectionWizardDataHandler GetConnectionDataExtended(Address address, ref MethodResult result)
        {
            // Same query pattern again, this time with the SummaryTransportEnhancedLsp step on the
            // connection address.
            ConnectionWizardDataHandler dataHandler = new ConnectionWizardDataHandler(typeof(ConnectionWizard).Name)
            {
                ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.SummaryTransportEnhancedLsp,
                XTRANConnection = address
            };

            MethodResult facadeResult;
            WCFWizardData data = NetworkConfigurator.TakeWizardStep(dataHandler.WizardData, Context.Cookie, out facadeResult);

            dataHandler.LoadWizardData(data);

            result.AddErrorCodes(facadeResult);

            return dataHandler;
        }

        /// <summary>
        /// Print the labels used.
        /// </summary>
        public static void PrintUsedLabels()
        {
            MethodResult result;
            // Not wrapped in Try: result comes straight from the GetUsedLabels out argument.
            List<String> labels = NetworkConfigurator.GetUsedLabels(Context.Cookie, out result);

            Console.WriteLine("Used MPLS labels:");
            foreach (string mplsLabel in labels)
            {
                // One label per tab-indented line, under the heading printed above.
                Console.WriteLine("\t{0}", mplsLabel);
            }

            // Report receives an empty argument list because the command takes none.
            Report("PrintUsedLabels", new String[0], result);
        }

        public static void CreateVoiceApplication(String serviceAddr)
        {
            Try((result) =>
            {
                // Creation resolves a service address, while modify, delete and print resolve an
                // application address with GetApplicationAddress.
                CreateVoiceApplication(GetServiceAddress(serviceAddr), ref result);
            });
        }

        public static void ModifyVoiceApplication(String protocolAddr)
        {
            Try((result) =>
            {
                ModifyVoiceApplication(GetApplicationAddress(protocolAddr), ref result);
            });
        }

        public static void DeleteVoiceApplication(String protocolAddr)
        {
            Try((result) =>
            {
                DeleteVoiceApplication(GetApplicationAddress(protocolAddr), ref result);
            });
        }

        public static void PrintVoiceApplication(String protocolAddr)
        {
            Try((result) =>
            {
                PrintVoiceApplication(GetApplicationAddress(protocolAddr), ref result);
            });
        }

        public static void SetVoiceDtmfTransmitMode(String mode)
        {
            Try((result) =>
            {
                // GetEnum receives DtmfTransmitModes.Rtp along with the mode text, just as the
                // codec commands below pass AudioCodecType.G711a.
                SetVoiceDtmfTransmitMode(GetEnum(mode, DtmfTransmitModes.Rtp), ref result);
            });
        }

        public static void SetVoiceValidInputPattern(String pattern)
        {
            Try((result) =>
            {
                SetVoiceValidInputPattern(pattern, ref result);
            });
        }

        public static void SetVoicePortProperties(String portAddr, String display, String user, String codec, String property1, String property2, String property3, String property4, String property5, String property6, String property7, String property8, String property9, String property10)
        {
            Try((result) =>
            {
                // The ten property strings are forwarded unchanged and in order; only the port
                // address and the codec are converted here.
                SetVoicePortProperties(GetMyFxsPortAddress(portAddr), display, user, GetEnum(codec, AudioCodecType.G711a),
                    property1, property2, property3, property4, property5, property6, property7, property8, property9, property10, ref result);
            });
        }

        public static void SetVoicePortDisplayName(String portAddr, String display)
        {
            Try((result) =>
            {
                SetVoicePortDisplayName(GetMyFxsPortAddress(portAddr), display, ref result);
            });
        }

        public static void SetVoicePortUserName(String portAddr, String user)
        {
            Try((result) =>
            {
                SetVoicePortUserName(GetMyFxsPortAddress(portAddr), user, ref result);
            });
        }

        public static void SetVoicePortAudioCodec(String portAddr, String codec, String applyToAll)
        {
            // applyToAll is converted before Try runs, outside the lambda that Try executes.
            bool? all = GetBoolOptional(applyToAll, null);
            Try((result) =>
            {
                // Only an explicit true skips the port lookup and passes a null port. False and
                // null both resolve portAddr, because a nullable comparison with true is false for
                // null.
                SetVoicePortAudioCodec(all == true ? null : GetMyFxsPortAddress(portAddr), GetEnum(codec, AudioCodecType.G711a), all, ref result);
            });
        }

        public static void SetVoicePortUseHotLineDialing(String portAddr, String hotline)
        {
            Try((result) =>
            {
                // The hotline text is converted with GetBool, which receives false as its second
                // argument, before the flag is forwarded.
                SetVoicePortUseHotLineDialing(GetMyFxsPortAddress(portAddr), GetBool(hotline, false), ref result);
            });
        }

        public static void SetVoicePortHotLineDialingString(String portAddr, String hotlineString)
        {
            Try((result) =>
            {
                // The dialing string is forwarded as given, once GetMyFxsPortAddress has resolved
                // the port.
                SetVoicePortHotLineDialingString(GetMyFxsPortAddress(portAddr), hotlineString, ref result);
            });
        }

        public static void SetVoicePortAuthUserName(String portAddr, String user)
        {
            Try((result) =>
            {
                // Same shape as SetVoicePortUserName, but it sets the port's authentication user
                // name.
                SetVoicePortAuthUserName(GetMyFxsPortAddress(portAddr), user, ref result);
            });
        }

    }
}
