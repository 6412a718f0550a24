/*
 * Turns a network service's stored configuration, read through a wizard data handler, into lines
 * of a Python script that rebuild it: a CreateService call, setter calls for its type, QoS
 * settings, then Finish() and a blank line. ExportService picks branches by comparing the service
 * type name string, and hands VLAN tag/untag lines to ExportVlanTaggingUntagging and voice
 * settings to ExportVoiceService. A separate path, ExportServicesAddonMacLimits, walks the nodes
 * under the network root and asks ExportServicesAddonMacLimitsForNode for a MAC table limit block
 * per node. Most collections are sorted by their string form, so their lines come out in a
 * repeatable order.
 */
using System.Collections.Generic; 
using System.Linq;
using System;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;


namespace TXCare_Script
{
    public static partial class PythonTXCare
    {  
        /// <summary>
        /// Export a service as lines of a python script.
        /// </summary>
        public static List<string> ExportService(Address address, bool delete = false)
        {
            // Starts as OK and is passed by ref to GetServiceData, which can replace it; the
            // Success check further down depends on that.
            var result = MethodResult.OK;

            IServiceWizardDataHandler dataHandler = GetServiceData(address, ref result);
            var ethWizData = dataHandler as DatahandlerServiceWizardEthernet;
            // Child Ethernet services yield an empty list, with no Finish(). This runs before the
            // lookup result is checked.
            if (ethWizData != null && ethWizData.IsChildService)
            {
                return new List<string>();
            }

            // If the lookup failed, this list is returned empty, so a caller sees no lines rather
            // than an error.
            var lines = new List<string>();
            if (result.Success)
            {
                // Set to true only for OpticalLowSpeedSerial. It skips the tunnel lines and, near
                // the end, the priority and QoS block.
                var isMirroringService = false;

                // Raps services produce no script lines at all.
                if (dataHandler.ServiceType == typeof(BELROBEX.NetworkConfigurator.Service.ServiceRaps).Name)
                {
                    return lines;
                }

                // Delete mode emits a single DeleteService line keyed by the address and returns
                // without Finish(), so none of the configuration is exported.
                if (delete)
                {
                    lines.Add(string.Format("DeleteService(\"{0}\")", GetEscapeStringForScripting(address)));
                    return lines;
                }
                
                // Holds either nothing or a third CreateService argument with its leading comma.
                // For example, DefaultVlan 100 gives `, "100"`, so the call reads
                // CreateService("name", "Ethernet", "100"). A value of 0 or less adds no argument.
                string defaultVlan = string.Empty;
                if (dataHandler is DatahandlerServiceWizardEthernet)
                {
                    // Builds an Ethernet-specific view over the same WizardData to reach
                    // DefaultVlan, which the generic handler interface does not expose.
                    var data = new DatahandlerServiceWizardEthernet(((IWizardDataHandler)dataHandler).WizardData);
                    if (data.DefaultVlan > 0)
                        defaultVlan = string.Format(", \"{0}\"", data.DefaultVlan);
                }

                lines.Add(string.Format("CreateService(\"{0}\", \"{1}\"{2})",
                    GetEscapeStringForScripting(dataHandler.ServiceName),
                    dataHandler.ServiceType,
                    defaultVlan));

                // OpticalLowSpeedSerial services get no AddTunnel lines. Every other type gets one
                // line per selected connection, in string order.
                if (dataHandler.ServiceType == typeof(OpticalLowSpeedSerial).Name)
                {
                    isMirroringService = true;
                }
                else
                {
                    foreach (var tunnel in dataHandler.SelectedConnections.OrderBy(n => n.ToString()))
                    {
                        lines.Add(string.Format("AddTunnel(\"{0}\")", GetEscapeStringForScripting(tunnel)));
                    }
                }

                // First Ethernet block: ports, VLANs and E-Tree. Packet size and frame size for
                // Ethernet are written in a second block further down, after the other type
                // branches.
                if (dataHandler.ServiceType == typeof(Ethernet).Name)
                {
                    // Only emitted when true, so the argument written is always "True". A
                    // non-local service writes nothing here.
                    if (dataHandler.IsLocalService)
                    {
                        lines.Add(string.Format("SetIsLocalService(\"{0}\")", dataHandler.IsLocalService.ToString()));
                    }

                    foreach (Address port in dataHandler.SelectedPorts.OrderBy(n => n.ToString()))
                    {
                        lines.Add(string.Format("AddPort(\"{0}\")", GetEscapeStringForScripting(port)));
                    }

                    {
                        // A fresh Ethernet view over WizardData gives access to the VLAN tables
                        // that the generic handler interface does not expose.
                        var data = new DatahandlerServiceWizardEthernet(((IWizardDataHandler)dataHandler).WizardData);
                        // One AddVlanTranslation line per node that has a VLAN value, sorted by
                        // node address string.
                        foreach (KeyValuePair<Address, int> vlanPerNode in data.VlanPerNode.OrderBy(n => n.Key.ToString()))
                        {
                            lines.Add(string.Format("AddVlanTranslation(\"{0}\", \"{1}\")", GetEscapeStringForScripting(vlanPerNode.Key), vlanPerNode.Value));
                        }
                        // Not sorted, so the order follows the dictionary's enumeration. Each VLAN
                        // emits AddVlan before SetVlanName, so the name is set on a VLAN the
                        // script has already added.
                        foreach (KeyValuePair<int, string> vlanIdAndName in data.SelectedMixedVlanIDsAndNames)
                        {
                            lines.Add(string.Format("AddVlan(\"{0}\")", vlanIdAndName.Key));
                            lines.Add(string.Format("SetVlanName(\"{0}\", \"{1}\")", vlanIdAndName.Key, GetEscapeStringForScripting(vlanIdAndName.Value)));
                        }

                        // Port-to-VLAN membership is written only for parent services. Each port
                        // emits one AddPortToVlan line per VLAN id in its list, so a port with ids
                        // [10, 20] gives two lines.
                        if (data.IsParentService)
                        {
                            foreach (KeyValuePair<Address, List<int>> e in data.GetPortVlanIdList().OrderBy(n =>
                                n.Key.ToString()))
                            {
                                foreach (int m in e.Value)
                                {
                                    lines.Add(string.Format("AddPortToVlan(\"{0}\", \"{1}\")"
                                        , GetEscapeStringForScripting(e.Key)
                                        , m));
                                }
                            }
                        }

                        // Appends the tag/untag lines after the VLANs and port memberships above,
                        // so the script adds VLANs before configuring them.
                        lines.AddRange(ExportVlanTaggingUntagging(data));

                        // When E-Tree is off, nothing is written, including the per-port modes.
                        if (data.ETreeEnabled)
                        {
                            lines.Add("SetETreeEnabled(\"True\")");
                            foreach (KeyValuePair<Address, PortETreeMode> portAndMode
                                in data.PortsETreeModes.OrderBy(n => n.Key.ToString()))
                            {
                                lines.Add(string.Format("SetEthernetPortETreeMode(\"{0}\", \"{1}\")"
                                    , GetEscapeStringForScripting(portAndMode.Key)
                                    , portAndMode.Value));
                            }
                        }
                    }
                }

                // Circuit emulation settings come through a TDM view over the same WizardData.
                if (dataHandler.ServiceType == typeof(CircuitEmulation).Name)
                {
                    var data = new TdmWizardDataHandler(((IWizardDataHandler)dataHandler).WizardData);
                    lines.Add(string.Format("SetTdmProtocol(\"{0}\")", GetEscapeStringForScripting(data.TdmProtocol.ToString())));
                    if (data.TdmType == TdmDefines.TdmType.Satop)
                    {
                        lines.Add(string.Format("EnableCESoP()"));
                    }

                    // The arguments are the connection used for hitless switching and the
                    // SinglePath and InterruptAllowed flags, written as their string forms.
                    if (data.HitlessSwitching)
                    {
                        lines.Add(string.Format("EnableHitlessSwitching(\"{0}\", \"{1}\", \"{2}\")"
                            , GetEscapeStringForScripting(data.UsedConnectionForHitlessSwitching)
                            , data.SinglePath
                            , data.InterruptAllowed));
                    }

                    // Serial protocol: sync type first, then the port mode matching that sync
                    // type, so exactly one of the async and sync port-mode lines appears.
                    if (data.TdmProtocol == TdmDefines.TdmProtocol.Serial)
                    {
                        lines.Add(string.Format("SetSynchronizationType(\"{0}\")", data.SerialSyncType));
                        if (data.SerialSyncType == TdmDefines.SerialSyncType.Async)
                        {
                            lines.Add(string.Format("SetAsynchronousPortMode(\"{0}\")", data.SerialAsyncInterface));
                        }
                        else
                        {
                            lines.Add(string.Format("SetSynchronousPortMode(\"{0}\")", data.SerialSyncInterface));
                        }

                        lines.Add(string.Format("SetBaudrate(\"{0}\")", data.Baudrate));
                        // Pin layout applies only to synchronous RS232 or RS422 interfaces.
                        // FullMode true writes "full", otherwise "optimised".
                        if (data.SerialSyncType == TdmDefines.SerialSyncType.Sync
                            && (data.SerialSyncInterface == TdmDefines.SerialSyncInterface.RS232
                                || data.SerialSyncInterface == TdmDefines.SerialSyncInterface.RS422))
                        {
                            string pinLayout = data.FullMode ? "full" : "optimised";
                            lines.Add(string.Format("SetPinLayout(\"{0}\")", pinLayout));
                        }
                    }
                    else if (data.TdmProtocol == TdmDefines.TdmProtocol.OpticalLowSpeedSerial)
                    {
                        // The optical low-speed serial protocol writes sync type, baudrate and FM0
                        // coding as "True"/"False", but no port mode or pin layout.
                        lines.Add(string.Format("SetSynchronizationType(\"{0}\")", data.SerialSyncType));
                        lines.Add(string.Format("SetBaudrate(\"{0}\")", data.Baudrate));
                        lines.Add(string.Format("SetOLSFm0Coding(\"{0}\")", data.OpticalLowSpeedFm0Mode == OpticalLowSpeedSerialDefines.OLSFm0Mode.Enabled ? "True" : "False"));                        
                    }

                    // Port list from the generic handler. The loop after it walks the TDM view's
                    // ports to add per-port settings.
                    foreach (Address port in dataHandler.SelectedPorts.OrderBy(n => n.ToString()))
                    {
                        lines.Add(string.Format("AddPort(\"{0}\")", GetEscapeStringForScripting(port)));
                    }

                    foreach (
                        Address address2 in data.SelectedPorts.OrderBy(n => n.ToString()))
                    {
                        {
                            // Timeslots are written only for Satop when the protocol is neither
                            // Serial nor OpticalLowSpeedSerial. SelectedTimeslotsPerPort must hold
                            // an entry for every selected port, or the indexer throws. The slots
                            // are joined with ", ".
                            if (data.TdmType == TdmDefines.TdmType.Satop && data.TdmProtocol != TdmDefines.TdmProtocol.Serial && data.TdmProtocol != TdmDefines.TdmProtocol.OpticalLowSpeedSerial)
                            {
                                lines.Add(
                                    string.Format(
                                        "SetUsedTimeslots(\"{0}\", \"{1}\")"
                                        , GetEscapeStringForScripting(address2), data
                                            .SelectedTimeslotsPerPort[address2].ToSeparatedString(", ")));
                            }
                        }

                        {
                            // IsShortHaulLink returns a nullable bool. Only true emits a line;
                            // null and false write nothing.
                            if (data.IsShortHaulLink(address2).HasValue)
                            {
                                if (data.IsShortHaulLink(address2).Value)
                                {
                                    lines.Add(string.Format(
                                        "SetShortHaulLink(\"{0}\", \"true\")", GetEscapeStringForScripting(address2)));
                                }
                            }
                        }
                    }

                    // Frames per packet and jitter buffer are written for every circuit emulation
                    // service, after the per-port lines.
                    lines.Add(string.Format("SetNumberOfFramesPerPacket(\"{0}\")", data.NumberOfFramesPerPacket));
                    lines.Add(string.Format("SetJitterBufferSize(\"{0}\")", data.NetworkJitter));
                    // The path delay difference is written only when hitless switching is on,
                    // matching the earlier EnableHitlessSwitching line.
                    if (data.HitlessSwitching)
                    {
                        lines.Add(string.Format("SetHitlessSwitchingPathDelayDifference(\"{0}\")", data.HitlessSwitchingPathDelayDifference));
                    }

                    if (data.DifferentialClocking)
                    {
                        lines.Add(string.Format("EnableDifferentialClocking()"));
                    }
                }

                if (dataHandler.ServiceType == typeof(SerialEthernet).Name)
                {
                    // An `as` cast: the handler must implement ISerialEthernetWizardDataHandler
                    // for the property reads below to work.
                    var data = dataHandler as ISerialEthernetWizardDataHandler;
                    lines.Add(string.Format("SetAsynchronousPortMode(\"{0}\")",
                        data.SerialAsyncInterface.ToString()));
                    lines.Add(string.Format("SetBaudrate(\"{0}\")", data.Baudrate));
                    lines.Add(string.Format("SetNumberOfStopBits(\"{0}\")", data.StopBits));
                    lines.Add(string.Format("SetNumberOfDataBits(\"{0}\")", data.DataBits));
                    // Enum and value names are upper-cased here and in the lines below, so a
                    // parity value named Even is written "EVEN".
                    lines.Add(string.Format("SetParity(\"{0}\")", data.Parity.ToString().ToUpper()));
                    lines.Add(string.Format("SetAdvancedMode(\"{0}\")", data.AdvancedMode.ToString().ToUpper()));
                    lines.Add(string.Format("SetTimerTimeout(\"{0}\")",
                        data.AdvancedModeTimerTimeout.ToString().ToUpper()));
                    lines.Add(string.Format("SetNumberOfBytes(\"{0}\")",
                        data.AdvancedModeNumberOfBytes.ToString().ToUpper()));
                    lines.Add(string.Format("SetLineTerminationCharacter(\"{0}\")",
                        data.AdvancedModeLineTerminationCharacter.ToString().ToUpper()));
                    lines.Add(string.Format("SetDceDteMode(\"{0}\")", data.DceDte.ToString().ToUpper()));
                    lines.Add(string.Format("SetAsyncSpeedOffset(\"{0}\")", data.AsyncSpeedOffset));
                    // Polling picks between the two calls, so exactly one multidrop line is always
                    // written.
                    lines.Add(data.Polling ? "EnableMultidropConsistency()" : "DisableMultidropConsistency()");

                    foreach (Address port in dataHandler.SelectedPorts.OrderBy(n => n.ToString()))
                    {
                        lines.Add(string.Format("AddPort(\"{0}\")", GetEscapeStringForScripting(port)));
                    }

                    // SelectedModePerPort must hold an entry for every port. True writes MASTER,
                    // false writes SLAVE.
                    foreach (Address port in data.SelectedPorts.OrderBy(n => n.ToString()))
                    {
                        if (data.SelectedModePerPort[port])
                            lines.Add(string.Format("SetSerialEthernetPortMode(\"{0}\", \"MASTER\")",
                                GetEscapeStringForScripting(port)));
                        else
                            lines.Add(string.Format("SetSerialEthernetPortMode(\"{0}\", \"SLAVE\")",
                                GetEscapeStringForScripting(port)));
                    }
                }

                // Mirroring service: only optical settings and ports are exported, because
                // isMirroringService later suppresses the priority and QoS block.
                if (dataHandler.ServiceType == typeof(OpticalLowSpeedSerial).Name)
                {
                    var data =
                        new OpticalLowSpeedSerialWizardDataHandler(((IWizardDataHandler)dataHandler).WizardData);

                    lines.Add(string.Format("SetOLSSynchronisationMode(\"{0}\")", data.Synchronisation));
                    // FM0 coding is written only in synchronous mode.
                    if (data.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous)
                        lines.Add(string.Format("SetOLSFm0Coding(\"{0}\")",
                        (data.Fm0Mode == OpticalLowSpeedSerialDefines.OLSFm0Mode.Enabled) ? "True" : "False"
                        ));
                    lines.Add(string.Format("SetOLSBaudrate(\"{0}\")", data.Baudrate));

                    // Not sorted, so ports follow the handler's order. Each port's AddPort comes
                    // right before its short-haul line, which writes the raw IsShortHaulLink
                    // value.
                    foreach (var port in data.SelectedPorts)
                    {
                        lines.Add(string.Format("AddPort(\"{0}\")", GetEscapeStringForScripting(port)));
                        lines.Add(string.Format("SetOLSShortHaulLink(\"{0}\",\"{1}\")",
                            GetEscapeStringForScripting(port),
                            data.IsShortHaulLink(port)));
                    }
                }

                // Second Ethernet block. It is placed after the type branches, so packet size and
                // frame size come after ports, VLANs and E-Tree in the script.
                if (dataHandler.ServiceType == typeof(Ethernet).Name)
                {
                    BELROBEX.NetworkConfigurator.Service.PacketSizePreset serviceCosPattern = dataHandler.PacketSize;
                    // CustomPackets writes five arguments: small, medium and large percentages
                    // plus the medium packet size. Any other preset writes only its name.
                    if (serviceCosPattern == BELROBEX.NetworkConfigurator.Service.PacketSizePreset.CustomPackets)
                    {
                        lines.Add(string.Format("SetPacketSize(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\")"
                            , serviceCosPattern, dataHandler.CustomPacketSizeSmallPacketsPercentage, 
                            dataHandler.CustomPacketSizeMediumPacketsPercentage, dataHandler.CustomPacketSizeLargePacketsPercentage,
                            dataHandler.CustomPacketSizeMediumPacketsSize));
                    }
                    else
                    {
                        lines.Add(string.Format("SetPacketSize(\"{0}\")", serviceCosPattern));
                    }
                    lines.Add(string.Format("SetMaximumFrameSize(\"{0}\")", dataHandler.ServiceMaximumFrameSize));
                }
                // Voice services get their own lines in place of the priority and QoS lines.
                // Mirroring services get neither.
                if (dataHandler.ServiceType == typeof(VoiceService).Name)
                {
                    lines.AddRange(ExportVoiceService(dataHandler as IVoiceServiceWizardDataHandler));
                }
                else if (!isMirroringService)
                {
                    lines.Add(string.Format("SetServicePriority(\"{0}\")", dataHandler.ServicePriority));

                    foreach (PortQosSettings p in dataHandler.PortQosSettings.OrderBy(n => n.PortAddress.ToString()))
                    {
                        lines.Add(string.Format("SetEndPointBandwidth(\"{0}\", \"{1}\", \"{2}\", \"{3}\")"
                            , GetEscapeStringForScripting(p.PortAddress), p.AcBandwidth, p.AcBurstSize, p.AcMaximumFrameSize));
                        // When a profile with overhead exists for the port, its CIR and CBS are
                        // written as a line starting with "#", so Python reads it as a comment and
                        // does not run it.
                        if (dataHandler.PortBandWidthProfilesWithOverhead.ContainsKey(p.PortAddress))
                        {
                            var bandwidthProfile = dataHandler.PortBandWidthProfilesWithOverhead[p.PortAddress];
                            lines.Add(string.Format("# Configured AC BandWidth(\"{0}\", \"{1}\", \"{2}\")"
                                , GetEscapeStringForScripting(p.PortAddress), bandwidthProfile.Cir, bandwidthProfile.Cbs));
                        }

                    }

                    // LSPs are sorted by from-node then to-node address. A null address sorts as
                    // an empty string, so such entries come first.
                    foreach (LspQosSettings l in dataHandler.LspQosSettings.OrderBy(n =>
                            n.FromNodeAddress != null ? n.FromNodeAddress.ToString() : "")
                        .ThenBy(n => n.ToNodeAddress != null ? n.ToNodeAddress.ToString() : ""))
                    {
                        // Each LSP writes a policer line and then a shaper line with the same
                        // from/to/protected-path key.
                        lines.Add(string.Format("SetLspPolicerBandwidth(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\")"
                            , GetEscapeStringForScripting(l.FromNodeAddress)
                            , GetEscapeStringForScripting(l.ToNodeAddress)
                            , l.ProtectedPath
                            , l.PolicerGrossBandwidth
                            , l.PolicerGrossBurstSize));

                        lines.Add(string.Format("SetLspShaperBandwidth(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\")"
                            , GetEscapeStringForScripting(l.FromNodeAddress)
                            , GetEscapeStringForScripting(l.ToNodeAddress)
                            , l.ProtectedPath
                            , l.ShaperGrossBandwidth
                            , l.ShaperGrossBurstSize));
                    }
                }

                // Finish() closes this service's block, and the empty string adds a blank line
                // between blocks when several exports are joined.
                lines.Add("Finish()");
                lines.Add(string.Empty);
            }

            return lines;
        }

        /// <summary>
        /// Writes SetVlanTagUntag lines in two passes: first per-port settings, then per-port,
        /// per-VLAN settings for mixed services. Backend switch ports and addresses ending in
        /// "VRF/" are left out of both passes.
        /// </summary>
        private static List<string> ExportVlanTaggingUntagging(IDatahandlerServiceWizardEthernet ethernetData)
        {
            List<string> lines = new List<string>();
            // Ports that also appear in the mixed-service map are skipped here so the second pass
            // handles them, and each port is written by only one pass.
            foreach (var pair in ethernetData.VlanTagUntagConfigPerPort.Where((pair =>
                    !ethernetData.VlanTagUntagConfigPerSwitchPortForMixedService.ContainsKey(pair.Key) &&
                    !ethernetData.AllBackendSwitchPortsInTheNetwork.Contains(pair.Key) &&
                    !pair.Key.ToString().EndsWith("VRF/"))).OrderBy(n => n.Key.ToString()))
            {
                lines.Add(string.Format("SetVlanTagUntag(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\" )"
                    , GetEscapeStringForScripting(pair.Key)
                    , pair.Value.IngressConvertUntagged,
                    pair.Value.IngressConvertPriotagged,
                    pair.Value.EgressConvertMode,
                    pair.Value.EgressConvertVlan));
            }

            // Each outer entry holds a map of VLAN-level configs for one port. Every inner entry
            // yields a line for the same port, in the inner map's enumeration order.
            foreach(var pair in ethernetData.VlanTagUntagConfigPerSwitchPortForMixedService.Where(
                        (pair => !ethernetData.AllBackendSwitchPortsInTheNetwork.Contains(pair.Key) &&
                        !pair.Key.ToString().EndsWith("VRF/"))).OrderBy(n=>n.Key.ToString()))
            {
                foreach (var pairVlan in pair.Value)
                {
                    lines.Add(string.Format("SetVlanTagUntag(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\" )"
                        , GetEscapeStringForScripting(pair.Key)
                        , pairVlan.Value.IngressConvertUntagged,
                        pairVlan.Value.IngressConvertPriotagged,
                        pairVlan.Value.EgressConvertMode,
                        pairVlan.Value.EgressConvertVlan));
                }
            }

            return lines;
        }

        /// <summary>
        /// Export the MAC Limits per Service on nodes where MAC Limits are enabled.
        /// </summary>
        public static List<string> ExportServicesAddonMacLimits()
        {
            List<string> lines = new List<string>();

            var result = MethodResult.OK;
            // Asks for the children of the network root address. Each returned item's Children are
            // flattened below, so the lines come from the second level down.
            var nodes =
                Context.FirstElementManager.GetChildren(
                    new List<Address> { Address.CreateAddress(AddressType.NetworkAddress) }, Context.Cookie,
                    out result);

            // Sorting by Name gives a stable node order. Nodes without enabled limits contribute
            // no lines.
            foreach (var node in nodes.SelectMany(item => item.Children).OrderBy((n) => n.Name))
            {
                lines.AddRange(ExportServicesAddonMacLimitsForNode(node.ElementAddress));
            }
            return lines;
        }

        /// <summary>
        /// Loads the node's MAC table limit configuration into a wizard handler. It writes a block
        /// only when the lookup succeeded and limits are enabled for the node; otherwise it returns
        /// an empty list.
        /// </summary>
        private static List<string> ExportServicesAddonMacLimitsForNode(Address node)
        {
            List<string> lines = new List<string>();

            var result = MethodResult.OK;

            var config = RetrieveMacTableLimitsForNode(node, out result);

            if (result.Success)
            {
                // A new handler per node, so no limit data carries over between nodes.
                XtranMacTableWizardDataHandler xtranMacTableWizardDataHandler = new XtranMacTableWizardDataHandler();
                xtranMacTableWizardDataHandler.LoadWizardData(config);

                if (xtranMacTableWizardDataHandler.MacLimitsEnabledForThisNode)
                {
                    // The node address goes into the script through its string form, without the
                    // escaping helper used elsewhere.
                    lines.Add($"ConfigureMacTableLimitsForNode(\"{node}\")");
                    // One line per service limit, in the handler's enumeration order, with the
                    // service key and limit value as strings.
                    foreach (var pair in xtranMacTableWizardDataHandler.ServiceMacAddressLimits)
                    {
                        lines.Add($"SetLimitForService(\"{pair.Key}\", \"{pair.Value}\")");
                    }
                    // As with services, each node block ends with Finish() and a blank line.
                    lines.Add("Finish()");
                    lines.Add(string.Empty);
                }
            }
            return lines;
        }
    }
}
