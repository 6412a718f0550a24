/*
 * Prints a service's configuration to the console and sets priority, packet size, frame size and
 * bandwidth values on the current wizard data handler, as calls a script can make. PrintService
 * loads a service through GetServiceData, which picks a data handler from the parent address name,
 * binds it to the address and takes a wizard step. It then branches on the service type to print
 * type-specific fields, followed by the shared label and QoS sections. Each setter comes as a
 * pair: a public wrapper takes strings, converts them, calls the typed overload, reports any
 * exception message through Context instead of throwing, and returns an empty string. Each typed
 * overload starts the script context and changes the handler only when that succeeds and the
 * session is authenticated, then reports the call with its arguments.
 */
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TXCare_Script
{
    /// <summary>
    /// Contains methods that are intended to recreate an interactive client user's workflow
    /// </summary>
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Errors from loading the service go into a local result, while errors from reading the
        /// state go straight into result. Both end up in result, and the call is reported whether
        /// or not loading worked.
        /// </summary>
        internal static void PrintService(string address, ref MethodResult result)
        {
            // A separate result means the check below depends only on this load, not on errors the
            // caller's result already holds.
            var callResult = MethodResult.OK;
			var serviceData = GetServiceData(GetAddress(address), ref callResult);
            if (callResult.Success)
            {
                // Service types are matched against CLR type names. A type that matches no branch
                // still prints its state line below.
                if (serviceData.ServiceType == typeof(Ethernet).Name)
                {
                    var data = new DatahandlerServiceWizardEthernet(serviceData.WizardData);
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.ServiceName, "Name");
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.ServiceType, "Type");
                    // First() throws if no connection is selected. That exception leaves
                    // PrintService instead of being recorded in result.
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.SelectedConnections.First().ToString(), "Tunnel");
                    WriteToConsoleExtensions.WriteLineToConsole(data.DefaultVlan.ToString(), "Default Vid");
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.SelectedPorts.GetSummary(0, "Ports", true));

                    // The mixed VLAN section is printed only when the handler reports mixed VLAN
                    // services. The tag/untag section below is always printed.
                    if (data.ContainsMixedVlanServices)
                    {
                        PrintMixedVlanConfiguration(data);
                    }
                    PrintVlanTagUntag(data);
                    // The header is printed only when at least one node has a translated VID, so a
                    // service without translations prints nothing here.
                    if (data.VlanPerNode.Any())
                    {
                        Console.WriteLine("Translated Vids:");
                        foreach (var item in data.VlanPerNode)
                        {
                            Console.WriteLine("    Node {0} Vid {1}", item.Key, item.Value);
                        }
                    }
                    PrintServiceLabels(serviceData);
                    PrintQos(serviceData);
                    PrintETree(data);
                }
                else if (serviceData.ServiceType == typeof(CircuitEmulation).Name)
                {
                    TdmWizardDataHandler data = new TdmWizardDataHandler(serviceData.WizardData);
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.ServiceName, "Name");
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.ServiceType, "Type");
                    WriteToConsoleExtensions.WriteLineToConsole(data.TdmProtocol.ToString(), "Protocol");
                    WriteToConsoleExtensions.WriteLineToConsole(data.TdmType.ToString(), "Usage");
                    WriteToConsoleExtensions.WriteLineToConsole(serviceData.SelectedConnections.First().ToString(), "Tunnel");
                    WriteToConsoleExtensions.WriteLineToConsole(data.UsedVlanId.ToString(), "Vid");
                    // The secondary tunnel and VID lines appear only with hitless switching on.
                    // The tunnel is read through the ServiceWizardDataHandler base type.
                    if (data.HitlessSwitching)
                    {
                        WriteToConsoleExtensions.WriteLineToConsole(((ServiceWizardDataHandler)data).UsedConnectionForHitlessSwitching.ToString(), "Secondary Tunnel");
                        WriteToConsoleExtensions.WriteLineToConsole(data.UsedVlanIdForHitlessSwitching.ToString(), "Secondary Vid");
                    }
                    WriteToConsoleExtensions.WriteLineToConsole(data.BundleNumber.ToString(), "Bundle ID");
                    WriteToConsoleExtensions.WriteLineToConsole(data.NumberOfFramesPerPacket.ToString(), "Frames per packet");
                    WriteToConsoleExtensions.WriteLineToConsole(data.NetworkJitter.ToString(), "Network jitter");

                    List<string> ports = new List<string>();
                    foreach (Address port in ((ServiceWizardDataHandler)data).SelectedPorts)
                    {
                        string timeslots = string.Empty;
                        // For a CESoP port, each entry reads "<port> (timeslots=<list>, shorthaul:
                        // True)". For any other TDM usage the timeslot part stays empty, giving
                        // "<port> (shorthaul: False)".
                        if (data.TdmType == TdmDefines.TdmType.Cesop)
                        {
                            timeslots = string.Format("timeslots={0}, ", data.SelectedTimeslotsPerPort[port].ToCommaSeparatedString());
                        }
                        ports.Add(string.Format("{0} ({1}shorthaul: {2})", port, timeslots, data.IsShortHaulLink(port)));
                    }
                    WriteToConsoleExtensions.WriteLineToConsole(ports.GetSummary(0, "Ports", true));

                    PrintServiceLabels(serviceData);
                    PrintQos(serviceData);
                }
                else if (serviceData.ServiceType == typeof(OpticalLowSpeedSerial).Name)
                {
                    // This branch reads name and type from the wrapped handler, and it prints no
                    // labels or QoS, unlike the Ethernet and TDM branches.
                    OpticalLowSpeedSerialWizardDataHandler data = new OpticalLowSpeedSerialWizardDataHandler(serviceData.WizardData);
                    WriteToConsoleExtensions.WriteLineToConsole(data.ServiceName, "Name");
                    WriteToConsoleExtensions.WriteLineToConsole(data.ServiceType, "Type");
                    WriteToConsoleExtensions.WriteLineToConsole(data.Synchronisation.ToString(), "Synchronisation");
                    // The FM0 coding applies only to asynchronous synchronisation, so it is hidden
                    // for any other mode.
                    if (data.Synchronisation == OpticalLowSpeedSerialDefines.OLSSynchronisation.Asynchronous)
                    {
                        WriteToConsoleExtensions.WriteLineToConsole(data.Fm0Mode.ToString(), "Fm0Coding");
                    }
                    WriteToConsoleExtensions.WriteLineToConsole(data.Baudrate.ToString(), "Bitrate");
                    List<string> ports = new List<string>();
                    foreach (Address port in ((ServiceWizardDataHandler)data).SelectedPorts)
                    {
                        ports.Add(string.Format("{0} (shorthaul: {1})", port, data.IsShortHaulLink(port)));
                    }
                    WriteToConsoleExtensions.WriteLineToConsole(ports.GetSummary(0, "Ports", true));
                }
        	    else if (serviceData.ServiceType == typeof(VoiceService).Name)
                {
                    // The as cast gives null instead of throwing when the loaded handler does not
                    // implement the voice interface.
                    PrintVoiceService(serviceData as IVoiceServiceWizardDataHandler);
                }

                // This line is skipped entirely when loading failed, so no state is queried for an
                // address that could not be read.
                WriteToConsoleExtensions.WriteLineToConsole(GetMonitoredElementState(GetAddress(address), ref result).ToString(), "State: ");            
            }
            // Load errors are merged after printing, so a caller that got no output still sees
            // why.
            result.AddErrorCodes(callResult);
            Report("PrintService", new string[] { address }, result);
        }

        /// <summary>
        /// Prints one block per pseudowire entry. The trailing blank line closes the section even
        /// when there are no entries.
        /// </summary>
        private static void PrintServiceLabels(IServiceWizardDataHandler serviceData)
        {
            foreach (var label in serviceData.PseudowireInfo)
            {
                Console.WriteLine("Labels for LSP in tunnel(s) {0}", string.Join(", ", label.TunnelAddressList));
                WriteToConsoleExtensions.WriteLineToConsole(label.LocalLabel.ToString(), "    Local");
                WriteToConsoleExtensions.WriteLineToConsole(label.RemoteLabel.ToString(), "    Remote");
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Prints the priority, then one block per LSP and one per port QoS entry, followed by a
        /// blank line.
        /// </summary>
        private static void PrintQos(IServiceWizardDataHandler serviceData)
        {
            WriteToConsoleExtensions.WriteLineToConsole(serviceData.ServicePriority.ToString(), "Priority");
            foreach (var qos in serviceData.LspQosSettings)
            {
                Console.WriteLine("Qos Settings for LSP from {0} to {1}", qos.FromNodeAddress, qos.ToNodeAddress);
                WriteToConsoleExtensions.WriteLineToConsole(qos.PolicerGrossBandwidth.ToString(), "    Policer Bandwidth");
                WriteToConsoleExtensions.WriteLineToConsole(qos.PolicerGrossBurstSize.ToString(), "    Policer Burst Size");
                WriteToConsoleExtensions.WriteLineToConsole(qos.ShaperGrossBandwidth.ToString(), "    Shaper Bandwidth");
                WriteToConsoleExtensions.WriteLineToConsole(qos.ShaperGrossBurstSize.ToString(), "    Shaper Burst Size");
            }
            foreach (PortQosSettings qos in serviceData.PortQosSettings)
            {
                WriteToConsoleExtensions.WriteLineToConsole(qos.PortAddress.ToString(), "Qos settings for port");
                // When the port has a bandwidth profile with overhead, both values are shown: an
                // AC bandwidth of 1000 with an overhead CIR of 1100 prints "1000 (1100)". Without
                // such a profile only 1000 is printed.
                WriteToConsoleExtensions.WriteLineToConsole(serviceData.PortBandWidthProfilesWithOverhead.ContainsKey(qos.PortAddress) ?
                    string.Format("{0} ({1})", qos.AcBandwidth, serviceData.PortBandWidthProfilesWithOverhead[qos.PortAddress].Cir) :
                    qos.AcBandwidth.ToString(), "    Bandwidth");
                // The burst size follows the same rule, using the overhead profile's CBS in place
                // of its CIR.
                WriteToConsoleExtensions.WriteLineToConsole(serviceData.PortBandWidthProfilesWithOverhead.ContainsKey(qos.PortAddress) ?
                    string.Format("{0} ({1})", qos.AcBurstSize, serviceData.PortBandWidthProfilesWithOverhead[qos.PortAddress].Cbs) :
                    qos.AcBurstSize.ToString(), "    Burst Size");
            }
            Console.WriteLine();
        }

        /// <summary>
        /// For each selected VID and name pair, lists the ports whose VLAN list contains that VID.
        /// With port A carrying {10, 20} and port B carrying {20}, VID 20 lists A and B, and VID 10
        /// lists only A.
        /// </summary>
        private static void PrintMixedVlanConfiguration(DatahandlerServiceWizardEthernet serviceData)
        {
            if (serviceData == null)
                return;

            Console.WriteLine("Vlan Configuration");
            string spaces = WriteToConsoleExtensions.GetLeadingSpaces(1);
            foreach (var kvp in serviceData.SelectedMixedVlanIDsAndNames)
            {
                Console.WriteLine("{0} Name: {1}", spaces, kvp.Value);
                Console.WriteLine("{0} Vid: {1}", spaces, kvp.Key);
                // The port-to-VLAN list is fetched again for every selected VLAN, and a port
                // appears under each VID it carries.
                WriteToConsoleExtensions.WriteLineToConsole(serviceData.GetPortVlanIdList()
                    .Where(p => p.Value.Contains(kvp.Key))
                    .Select(p => p.Key)
                    .ToList()
                    .GetSummary(2, "Ports", true));
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Prints the tag and untag settings per port. The ingress modes are shown only as Tag or
        /// Drop.
        /// </summary>
        private static void PrintVlanTagUntag(IDatahandlerServiceWizardEthernet serviceData)
        {
            if (serviceData == null)
                return;

            Console.WriteLine("Vlan Tag/Untag Configuration");
            // Ports that also have per-switch-port settings for a mixed service are left out here,
            // so their entries are printed only by the second loop.
            foreach (var pair in serviceData.VlanTagUntagConfigPerPort.Where(pair => !serviceData.VlanTagUntagConfigPerSwitchPortForMixedService.ContainsKey(pair.Key)))
            {
                // Any ingress mode other than Tag is printed as Drop. For example, a port whose
                // untagged ingress mode is not Tag shows "IUntag: Drop".
                Console.WriteLine("    Port: {0}  IUntag: {1} IPriotag: {2} EMode: {3} EVlanId {4}",
                                                        pair.Key.ToString(), (pair.Value.IngressConvertUntagged == EthernetDefines.IngressConvertMode.Tag) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                                        (pair.Value.IngressConvertPriotagged == EthernetDefines.IngressConvertMode.Tag) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                                        pair.Value.EgressConvertMode, pair.Value.EgressConvertVlan);
            }
            foreach (var pair in serviceData.VlanTagUntagConfigPerSwitchPortForMixedService)
            {
                // One line is printed per inner entry, so a port repeats once for each entry. The
                // inner key itself is not printed.
                foreach (var subpair in pair.Value)
                {
                    Console.WriteLine("Port: {0}  IUntag: {1} IPriotag: {2} EMode: {3} EVlanId {4}",
                                                pair.Key.ToString(), (subpair.Value.IngressConvertUntagged == EthernetDefines.IngressConvertMode.Tag) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                                (subpair.Value.IngressConvertPriotagged == EthernetDefines.IngressConvertMode.Tag) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                                subpair.Value.EgressConvertMode, subpair.Value.EgressConvertVlan);
                }
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Prints whether E-Tree is on and, when it is, each port's mode.
        /// </summary>
        private static void PrintETree(DatahandlerServiceWizardEthernet serviceData)
        {
            if (serviceData == null)
                return;

            Console.WriteLine("E-Tree Configuration");
            if (serviceData.ETreeEnabled)
            {
                Console.WriteLine("E-Tree enabled");
                // Ports are sorted by key, so the listing order does not depend on the
                // dictionary's order.
                foreach (var pair in serviceData.PortsETreeModes.OrderBy(p => p.Key))
                {
                    Console.WriteLine("Port: {0}  E-Tree mode: {1}", pair.Key, pair.Value);
                }
            }
            else
            {
                Console.WriteLine("E-Tree disabled");
            }
            Console.WriteLine();
        }

        /// <summary>
        /// The name of the address's parent selects the handler. Any name not matched here,
        /// including Ethernet and unknown types, falls through to the Ethernet handler.
        /// </summary>
        private static IServiceWizardDataHandler GetServiceDatahandler(Address address)
        {
            string serviceType = address.ParentAddress.Name;
            if (serviceType == typeof(SerialEthernet).Name)
            {
                return CreateDataHandlerOfType<SerialEthernetWizardDataHandler>(ServiceWizardSerialEthernet.WizardType);
            }
            if (serviceType == typeof(OpticalLowSpeedSerial).Name)
            {
                return CreateDataHandlerOfType<OpticalLowSpeedSerialWizardDataHandler>(ServiceWizardOpticalLowSpeedSerial.WizardType);
            }
            if (serviceType == typeof(CircuitEmulation).Name)
            {
                return CreateDataHandlerOfType<TdmWizardDataHandler>(TdmServiceWizard.WizardType);
            }
            if (serviceType == typeof(VoiceService).Name)
            {
                return CreateDataHandlerOfType<VoiceServiceWizardDataHandler>(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard.WizardType);
            }
            return CreateDataHandlerOfType<DatahandlerServiceWizardEthernet>(ServiceWizardEthernetBase<INCPortServiceEthernet, IDatahandlerServiceWizardEthernet, Ethernet>.WizardType);
        }

        /// <summary>
        /// The method used to read all the data about the service
        /// </summary>
        /// <param name="address">The address to read from.</param>
        public static IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result)
        {
            // A fresh handler is created on each call, so nothing carries over from an earlier
            // service.
            var datahandler = GetServiceDatahandler(address);
            // The service address is set before the wizard step, so the step works on this
            // service.
            datahandler.CreatedService = address;
            // If the step fails, the error is only added to result and the handler is still
            // returned, so callers must check result before using it. The as cast passes null if
            // the handler does not derive from WizardDataHandler.
            TakeWizardStep(4, datahandler as WizardDataHandler, ref result);
            return datahandler;
        }

        /// <summary>
        /// A non-numeric string such as "high" makes Convert.ToInt32 throw. The message is reported
        /// through Context and nothing is set, and the typed overload's result is discarded.
        /// </summary>
        public static string SetServicePriority(string prio)
        {
            try
            {
                MethodResult result;
                SetServicePriority(Convert.ToInt32(prio), out result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
            return string.Empty;
        }

        public static void SetServicePriority(int priority, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // This works on the handler returned by GetDataHandlerOfType, not on one loaded by
                // GetServiceData.
                var datahandler = GetDataHandlerOfType<ServiceWizardDataHandler>();

                datahandler.ServicePriority = priority;
                // The priority is stored and reported before the range check, so a value above the
                // maximum is still kept. Only a console warning follows.
                Report("SetServicePriority", new string[] { priority.ToString() }, result);

                // The maximum comes from a new QosPriorityProperty instance, read through its
                // IPropertyImplementationCommon<int> interface.
                var maximum = ((IPropertyImplementationCommon<int>)new ServiceNC.QosPriorityProperty()).GetMaximum();
                if (priority > maximum)
                {
                    Console.WriteLine("WARNING: Priority can not be higher than " + maximum + ". If you don't fix this, the Finish() will fail.");
                }
            }
        }

        /// <summary>
        /// The strings are passed through unconverted, because the private overload converts the
        /// four numbers only for the custom preset. For any other preset, their contents do not
        /// matter.
        /// </summary>
        public static string SetPacketSize(string packetSize, string pecentageSmallPackets, string pecentageMediumPackets, string pecentageLargePackets, string sizeMediumPackets)
        {
            try
            {
                MethodResult result;
                SetPacketSize(packetSize, pecentageSmallPackets, pecentageMediumPackets, pecentageLargePackets, sizeMediumPackets, out result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// A non-numeric size throws in the private overload, and the exception is reported here.
        /// </summary>
        public static string SetMaximumFrameSize(string maximumFrameSize)
        {
            try
            {
                MethodResult result;
                SetMaximumFrameSize(maximumFrameSize, out result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
            return string.Empty;
        }

        private static void SetPacketSize(string packetSize, string pecentageSmallPackets, string pecentageMediumPackets, string pecentageLargePackets, string sizeMediumPackets, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var datahandler = GetDataHandlerOfType<ServiceWizardDataHandler>();

                var preset = ParsePacketSizePreset(packetSize);
                // The preset is stored before the numbers are converted. A bad number after
                // "Custom" leaves PacketSize set to custom, but none of the four values changed.
                datahandler.PacketSize = preset;
                if (preset == PacketSizePreset.CustomPackets)
                {
                    // All four conversions run before any assignment, so a conversion failure
                    // stores none of the four values.
                    int smallPackets = Convert.ToInt32(pecentageSmallPackets);
                    int mediumPackets = Convert.ToInt32(pecentageMediumPackets);
                    int largePackets = Convert.ToInt32(pecentageLargePackets);
                    int mediumPacketsSize = Convert.ToInt32(sizeMediumPackets);
                    datahandler.CustomPacketSizeSmallPacketsPercentage = smallPackets;
                    datahandler.CustomPacketSizeMediumPacketsPercentage = mediumPackets;
                    datahandler.CustomPacketSizeLargePacketsPercentage = largePackets;
                    datahandler.CustomPacketSizeMediumPacketsSize = mediumPacketsSize;
                    Report("SetPacketSize", new string[] { preset.ToString(), smallPackets.ToString(), mediumPackets.ToString(), largePackets.ToString(), mediumPacketsSize.ToString() }, result);
                }
                else
                {
                    Report("SetPacketSize", new string[] { preset.ToString() }, result);
                }
            }
        }

        private static void SetMaximumFrameSize(string maxFrameSize, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var datahandler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                // The value is stored as given. No range check is made here.
                var value = Convert.ToInt32(maxFrameSize);
                datahandler.ServiceMaximumFrameSize = value;
                Report("SetMaximumFrameSize", new string[] { value.ToString() }, result);
            }
        }

        /// <summary>
        /// Appends "Packets" when the suffix is missing, so " Custom " trims to "Custom" and parses
        /// as CustomPackets. The match is case-sensitive, so "custom" fails with "customPackets".
        /// </summary>
        private static PacketSizePreset ParsePacketSizePreset(string input)
        {
            PacketSizePreset result = PacketSizePreset.CustomPackets;
            input = input.Trim();
            if(!input.EndsWith("Packets"))
            {
                input += "Packets";
            }
            // An unknown name throws, and the public wrapper catches the exception and reports its
            // message, so no preset is stored.
            if (!Enum.TryParse(input, false, out result))
            {
                throw new ArgumentException("Unknown packet size: " + input);
            }
            return result;
        }

        public static string SetEndPointBandwidth(string address, string cir, string cbs, string pir, string pbs, string mfs = "")
        {
            try
            {
                // An empty or missing frame size becomes -1, which the typed overload treats as
                // leaving the port's frame size unchanged.
                int maximumFrameSize = string.IsNullOrEmpty(mfs) ? -1 : Convert.ToInt32(mfs);
                MethodResult result;
                // The address and every number are converted before the call, so one bad argument
                // reports an error and changes nothing.
                SetEndPointBandwidth(GetAddress(address), Convert.ToInt32(cir), Convert.ToInt32(cbs), Convert.ToInt32(pir), Convert.ToInt32(pbs), out result, maximumFrameSize);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// An mfs of -1 means no frame size is set. Voice services get only a warning, but the call
        /// is still reported.
        /// </summary>
        public static void SetEndPointBandwidth(Address portAddress, int cir, int cbs, int pir, int pbs, out MethodResult result, int mfs = -1)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var datahandler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                if (datahandler is IVoiceServiceWizardDataHandler)
                {
                    Console.WriteLine("Warning: SetEndPointBandwidth() is not available for Voice services.");
                }
                else
                {
                    // The profile holds the committed and peak rates and burst sizes in the order
                    // CIR, CBS, PIR, PBS.
                    var profile = new BandwidthProfile(cir, cbs, pir, pbs);
                    datahandler.SetPortAcBandwidth(portAddress, profile);

                    if (mfs != -1)
                    {
                        datahandler.SetPortMaximumFrameSize(portAddress, mfs);
                    }
                }

                // The report lists five arguments when no frame size was given and six otherwise.
                // This choice depends only on mfs, even for voice services where nothing was set.
                if (mfs == -1)
                {
                    Report("SetEndPointBandwidth", new string[] { portAddress.ToString(), cir.ToString(), cbs.ToString(), pir.ToString(), pbs.ToString() }, result);
                }
                else
                {
                    Report("SetEndPointBandwidth", new string[] { portAddress.ToString(), cir.ToString(), cbs.ToString(), pir.ToString(), pbs.ToString(), mfs.ToString() }, result);
                }
            }

        }

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any case. A value such as "yes" throws,
        /// and the error is reported.
        /// </summary>
        public static string SetLspPolicerBandwidth(string node1Address, string node2Address, string protection, string cir, string cbs, string pir, string pbs)
        {
            try
            {
                MethodResult result;
                SetLspPolicerBandwidth(GetAddress(node1Address), GetAddress(node2Address), Convert.ToBoolean(protection), Convert.ToInt32(cir), Convert.ToInt32(cbs), Convert.ToInt32(pir), Convert.ToInt32(pbs), out result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// The policer profile is set for the LSP between the two nodes, together with the
        /// protection flag. For voice services only a warning is printed, yet the call is still
        /// reported.
        /// </summary>
        public static void SetLspPolicerBandwidth(Address node1Address, Address node2Address, bool protection, int cir, int cbs, int pir, int pbs, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var datahandler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                if (datahandler is IVoiceServiceWizardDataHandler)
                {
                    Console.WriteLine("Warning: SetLspPolicerBandwidth() is not available for Voice services.");
                }
                else
                {
                    // The policer gets a full four-value profile, unlike the shaper below.
                    datahandler.SetLspPolicerBandwidthProfile(node1Address, node2Address, protection, new BandwidthProfile(cir, cbs, pir, pbs));
                }
                Report("SetLspPolicerBandwidth", new string[] { node1Address.ToString(), node2Address.ToString(), protection.ToString(), cir.ToString(), cbs.ToString(), pir.ToString(), pbs.ToString() }, result);
            }
        }

        /// <summary>
        /// Same conversion rules as the policer wrapper, but it takes only CIR and CBS.
        /// </summary>
        public static string SetLspShaperBandwidth(string node1Address, string node2Address, string protection, string cir, string cbs)
        {
            try
            {
                MethodResult result;
                SetLspShaperBandwidth(GetAddress(node1Address), GetAddress(node2Address), Convert.ToBoolean(protection), Convert.ToInt32(cir), Convert.ToInt32(cbs), out result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// The shaper takes only a committed rate and burst size. As with the policer, voice
        /// services get only a warning, but the call is still reported.
        /// </summary>
        public static void SetLspShaperBandwidth(Address node1Address, Address node2Address, bool protection, int cir, int cbs, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var datahandler = GetDataHandlerOfType<ServiceWizardDataHandler>();
                if (datahandler is IVoiceServiceWizardDataHandler)
                {
                    Console.WriteLine("Warning: SetLspShaperBandwidth() is not available for Voice services.");
                }
                else
                {
                    datahandler.SetLspShaperBandwidthProfile(node1Address, node2Address, protection, new BandwidthProfile(cir, cbs));
                }
                Report("SetLspShaperBandwidth", new string[] { node1Address.ToString(), node2Address.ToString(), protection.ToString(), cir.ToString(), cbs.ToString() }, result);
            }
        }
	}
}
