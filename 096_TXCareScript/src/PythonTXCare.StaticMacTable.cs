/*
 * Provides script commands that print or export a voice service's settings and that read, edit,
 * import and print static MAC tables through the network configurator wizard. Each public string
 * overload runs inside Try, which supplies the MethodResult. It then parses addresses and passes
 * them to typed overloads that fill in a wizard data handler. Where a wizard step is taken, the
 * handler goes through NetworkConfigurator.TakeWizardStep with Context.Cookie, and the returned
 * data is stored back in Context.WizardData. Add, Remove, Clear and Set use GetDataHandlerOfType
 * instead of creating a handler, so they change whatever static MAC handler earlier calls left in
 * the context.
 */
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using BELROBEX.IWCF;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.Common.Model;
using System;
using System.Linq;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region Voice Service Wizard


        /// <summary>
        /// Writes a voice service to the console as labelled lines. The first selected connection
        /// is printed as the tunnel, so at least one connection is required, because First throws
        /// on an empty sequence.
        /// </summary>
        private static void PrintVoiceService(IVoiceServiceWizardDataHandler dataHandler)
        {
            dataHandler.ServiceName.WriteLineToConsole("Name");
            dataHandler.ServiceType.WriteLineToConsole("Type");
            dataHandler.SelectedConnections.First().ToString().WriteLineToConsole("Tunnel");
            dataHandler.DefaultVlan.ToString().WriteLineToConsole("VLAN");
            dataHandler.SelectedMode.ToString().WriteLineToConsole("Mode");
            // In ServerLess mode the DHCP, gateway, VLAN tagging and QoS sections are skipped. The
            // network mask block below depends only on the DHCP flag, so it can still print in
            // that mode.
            if (dataHandler.SelectedMode != Mode.ServerLess)
            {
                dataHandler.UseDhcpIpConfiguration.ToString().WriteLineToConsole("Use DHCP");
                dataHandler.IsRoutableService.ToString().WriteLineToConsole("Use default gateway");
                // A missing gateway address is printed as "-" through DefaultTo.
                dataHandler.GatewayIpAddress.DefaultTo("-").WriteLineToConsole("Gateway ip address");
            }
            Console.WriteLine("Ports:");
            foreach (Address port in dataHandler.SelectedPorts)
            {
                Console.WriteLine("    {0}", port);
            }
            Console.WriteLine();
            if (dataHandler.SelectedMode != Mode.ServerLess)
            {
                PrintVlanTagUntag(dataHandler);
            }
            // Static card addressing is shown only when DHCP is off, one indented line per card
            // key with its assigned address.
            if (!dataHandler.UseDhcpIpConfiguration)
            {
                dataHandler.IpAssignmentRangeNetworkMask.DefaultTo("-").WriteLineToConsole("Network mask");
                Console.WriteLine("Card IP address assignments:");
                foreach (var item in dataHandler.CardIpAddressAssignments)
                {
                    item.Value.ToString().WriteLineToConsole("    " + item.Key);
                }
                Console.WriteLine();
            }
            if (dataHandler.SelectedMode != Mode.ServerLess)
            {
                dataHandler.ServicePriority.ToString().WriteLineToConsole("Service priority");
                dataHandler.AdditionalUserBandwidthAverageFrameSize.ToString().WriteLineToConsole("Average framesize");
                Console.WriteLine("Ethernet port QoS settings:");
                foreach (var item in dataHandler.EthernetPortQoSSettingsDictionary)
                {
                    // A port with zero additional user bandwidth prints only its voice channel
                    // count. Any other value also prints the bandwidth and burst size.
                    if (item.Value.AdditionalUserBandwidth == 0)
                    {
                        Console.WriteLine("    Port: {0}  Voice channels: {1}", item.Key, item.Value.VoiceChannels);
                    }
                    else
                    {
                        Console.WriteLine("    Port: {0}  Voice channels: {1} Bandwidth: {2} Burst size: {3}",
                                          item.Key, item.Value.VoiceChannels, item.Value.AdditionalUserBandwidth, item.Value.AdditionalUserBurstSizeBandwidth);
                    }
                }
            }
        }

        /// <summary>
        /// Builds script call lines for a voice service, following the same mode and DHCP branches
        /// and the same order as PrintVoiceService. Mode comes first, then addressing, ports, VLAN
        /// tagging, card IP assignments and QoS.
        /// </summary>
        private static List<string> ExportVoiceService(IVoiceServiceWizardDataHandler dataHandler)
        {
            var result = new List<string>();
            // The mode is formatted directly as a quoted string. Every other line is built by
            // AddExportCall from a call name and its arguments.
            result.Add(string.Format("SetServiceMode(\"{0}\")", dataHandler.SelectedMode));
            if (dataHandler.SelectedMode != Mode.ServerLess)
            {
                result.AddExportCall("SetDhcpIpConfiguration", dataHandler.UseDhcpIpConfiguration);
                result.AddExportCall("SetRoutableConfiguration", dataHandler.IsRoutableService, dataHandler.GatewayIpAddress.DefaultToNull());
            }
            foreach (Address port in dataHandler.SelectedPorts)
            {
                result.AddExportCall("AddPort", port);
            }
            if (dataHandler.SelectedMode != Mode.ServerLess)
            {
                // VLAN tagging lines come from a separate helper and are spliced in after the port
                // list, as in the printout.
                result.AddRange(ExportVlanTaggingUntagging(dataHandler));
            }
            if (!dataHandler.UseDhcpIpConfiguration)
            {
                result.AddExportCall("SetModulesNetworkMask", dataHandler.IpAssignmentRangeNetworkMask);
                foreach (var item in dataHandler.CardIpAddressAssignments)
                {
                    result.AddExportCall("SetModuleIpAddress", item.Key, item.Value);
                }
            }
            if (dataHandler.SelectedMode != Mode.ServerLess)
            {
                result.AddExportCall("SetServicePriority", dataHandler.ServicePriority);
                result.AddExportCall("SetEthernetAverageFrameSize", dataHandler.AdditionalUserBandwidthAverageFrameSize);
                // Each port gives one SetEthernetPortQos line. Ports with zero additional
                // bandwidth get the two-argument form, and the rest get four arguments with
                // bandwidth and burst size.
                foreach (var item in dataHandler.EthernetPortQoSSettingsDictionary)
                {
                    if (item.Value.AdditionalUserBandwidth == 0)
                    {
                        result.AddExportCall("SetEthernetPortQos", item.Key, item.Value.VoiceChannels);
                    }
                    else
                    {
                        result.AddExportCall("SetEthernetPortQos", item.Key,
                                             item.Value.VoiceChannels, item.Value.AdditionalUserBandwidth, item.Value.AdditionalUserBurstSizeBandwidth);
                    }
                }
            }
            return result;
        }

        #endregion

        #region StaticMacTableWizard

        /// <summary>
        /// Script entry point. GetAddress parses both strings before the typed overload runs.
        /// </summary>
        public static void ConfigureStaticMacTable(string serviceAddress, string portAddress)
        {
            Try(result =>
            {
                ConfigureStaticMacTable(GetAddress(serviceAddress), GetAddress(portAddress), ref result);
            });
        }

        /// <summary>
        /// Loads the table for one service and port pair and leaves the returned handler at
        /// ApplyStaticMacTableConfig, so later Add, Remove, Clear or Set calls edit that handler.
        /// </summary>
        public static void ConfigureStaticMacTable(Address serviceAddress, Address portAddress, ref MethodResult result)
        {
            RetrieveStaticMacTable(serviceAddress, portAddress, out result).WizardStep = StaticMacTableWizardStep.ApplyStaticMacTableConfig;
            Report("ConfigureStaticMACTable", new[] { serviceAddress.ToString(), portAddress.ToString() }, result);
        }

        /// <summary>
        /// Script entry point for adding one MAC address to the current handler's table.
        /// </summary>
        public static void AddStaticMacAddress(string macAddress)
        {
            Try(false, result =>
            {
                AddStaticMacAddress(macAddress, ref result);
            });
        }
        public static void AddStaticMacAddress(string macAddress, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<StaticMacTableWizardDataHandler>();
            // The entry is appended with source Manual. No duplicate check is made here, so adding
            // the same address twice gives two entries.
            dataHandler.StaticMacTable.Add(new StaticMacAddress(macAddress, StaticMacSourcetype.Manual));
            Report("AddStaticMACAddress", new[] { macAddress }, result);
        }

        public static void RemoveStaticMacAddress(string macAddress)
        {
            Try(false, result =>
            {
                RemoveStaticMacAddress(macAddress, ref result);
            });
        }
        public static void RemoveStaticMacAddress(string macAddress, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<StaticMacTableWizardDataHandler>();
            // Removes every entry whose MacData equals the given string. If nothing matches, the
            // table is unchanged and the call is still reported.
            dataHandler.StaticMacTable.RemoveAll(m => m.MacData.Equals(macAddress));
            Report("RemoveStaticMACAddress", new[] { macAddress }, result);
        }

        public static void ClearStaticMacTable()
        {
            Try(false, result =>
            {
                ClearStaticMacTable(ref result);
            });
        }
        public static void ClearStaticMacTable(ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<StaticMacTableWizardDataHandler>();
            // Empties the whole list, including entries that MergeWithExistingTable marked for
            // deletion.
            dataHandler.StaticMacTable.Clear();
            Report("ClearStaticMACTable", new string[] { }, result);
        }

        /// <summary>
        /// Treats the given addresses as the wanted manual table and merges them into the current
        /// one. The Select is lazy and is only evaluated once the merge calls ToList.
        /// </summary>
        public static void SetStaticMacTable(IEnumerable<string> staticMacTable, ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<StaticMacTableWizardDataHandler>();
            var newStaticMacs = staticMacTable.Select(m => new StaticMacAddress(m, StaticMacSourcetype.Manual));
            dataHandler.StaticMacTable.MergeWithExistingTable(newStaticMacs);
            Report("SetStaticMacTable", new string[] { }, result);
        }

        /// <summary>
        /// Reconciles the table with a new set of MAC addresses, comparing them with
        /// IStaticMacAddressEqualityComparer. New addresses are added, and existing non-deleted
        /// ones that are missing from the input are replaced by copies with source MarkForDeletion.
        /// Example: table A, B and input B, C give oldMacs = [A marked] and tmp = [C, A marked]. B
        /// is left in place, and tmp is appended. Returns tmp, the added and marked entries only.
        /// </summary>
        static List<StaticMacAddress> MergeWithExistingTable(this List<StaticMacAddress> macTable, IEnumerable<StaticMacAddress> newStaticMacs)
        {
            var cmp = new IStaticMacAddressEqualityComparer();
            var deleted = macTable.GetDeleted();
            var nonDeleted = macTable.GetNonDeleted();
            var newMacs = newStaticMacs.ToList();
            // Non-deleted entries absent from the input are rebuilt as new objects with source
            // MarkForDeletion. Their original source type is dropped.
            var oldMacs = nonDeleted.Except(newMacs, cmp).Select(m => new StaticMacAddress(m.MacData, StaticMacSourcetype.MarkForDeletion)).ToList();
            var tmp = newMacs.Except(nonDeleted, cmp).Concat(oldMacs).ToStaticMacAddressList();
            // tmp2 holds tmp, then the already-deleted entries that match nothing in tmp under
            // cmp, then oldMacs again. List.Remove takes out one matching occurrence per call and
            // uses the element type's own Equals, not cmp.
            var tmp2 = tmp.Union(deleted, cmp).ToStaticMacAddressList().Concat(oldMacs).ToList();
            tmp2.ForEach(m => macTable.Remove(m));
            macTable.AddRange(tmp);
            return tmp;
        }

        /// <summary>
        /// Imports static MAC tables. If the static MAC wizard is the current wizard, the current
        /// handler is refreshed and the arguments are ignored. Otherwise the two strings choose the
        /// scope: both blank means all nodes, one address alone means that node, port or service,
        /// and a service with a port or card in either order means that pair. Any other input
        /// records StaticMacTableImportInvalidInputAddress.
        /// </summary>
        public static void ImportStaticMacTable(string address1, string address2)
        {
            Try(false, result =>
            {
                if (WizardType == StaticMacTableWizard.WizardType)
                {
                    ImportStaticMacTableForDataHandler(ref result);
                    // This path returns before the Report call below, because
                    // ImportStaticMacTableForDataHandler reports on its own.
                    return;
                }
                else
                {
                    var addr1 = Address.FromString(address1);
                    var addr2 = Address.FromString(address2);
                    if (addr1 == null && addr2 == null)
                    {
                        // Both parses failed. This is valid only when both strings are blank.
                        // Non-blank text that is not an address is an error.
                        if (string.IsNullOrWhiteSpace(address1) && string.IsNullOrWhiteSpace(address2))
                        {
                            ImportStaticMacTableForAllNodes(ref result);
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableImportInvalidInputAddress));
                        }
                    }
                    else if (addr1 == null || addr2 == null)
                    {
                        // Exactly one string parsed. The other must be blank, not unparsable text.
                        if (string.IsNullOrWhiteSpace(address1) || string.IsNullOrWhiteSpace(address2))
                        {
                            var addr = addr1 ?? addr2;
                            switch (addr.AddressType)
                            {
                                case AddressType.CardAddress:
                                case AddressType.PortAddress:
                                    // A card or port address with no service passes null as the
                                    // service, so the import is not limited to one service.
                                    ImportStaticMacTableForServiceAndNode(null, addr, out result);
                                    break;
                                case AddressType.ServiceAddress:
                                    // The out argument replaces the result provided by Try, so
                                    // only the codes from this import are reported.
                                    ImportStaticMacTableForService(addr, out result);
                                    break;
                                default:
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableImportInvalidInputAddress));
                                    break;
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableImportInvalidInputAddress));
                        }
                    }
                    else if (addr1.AddressType == AddressType.ServiceAddress &&
                             (addr2.AddressType == AddressType.PortAddress || addr2.AddressType == AddressType.CardAddress))
                    {
                        ImportStaticMacTableForServiceAndNode(addr1, addr2, out result);
                    }
                    else if (addr2.AddressType == AddressType.ServiceAddress &&
                             (addr1.AddressType == AddressType.PortAddress || addr1.AddressType == AddressType.CardAddress))
                    {
                        ImportStaticMacTableForServiceAndNode(addr2, addr1, out result);
                    }
                    else
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableImportInvalidInputAddress));
                    }
                }
                // Reports the raw argument strings, not the parsed addresses.
                Report("ImportStaticMACTable", new[] { address1, address2 }, result);
            });
        }

        /// <summary>
        /// Imports per node for one service. The service's inserted ports are grouped by
        /// NodeAddress, so ports on nodes N1, N1 and N2 give two imports. Each import's error codes
        /// are added to the result. The service data must be an IPortDependentWizardDataHandler,
        /// otherwise the cast throws.
        /// </summary>
        private static void ImportStaticMacTableForService(Address serviceAddr, out MethodResult result)
        {
            result = MethodResult.OK;
            var serviceData = (IPortDependentWizardDataHandler)GetServiceData(serviceAddr, ref result);
            var groups = serviceData.InsertedPorts.GroupBy(p => p.NodeAddress);
            foreach (var g in groups)
            {
                MethodResult nodeResult;
                ImportStaticMacTableForServiceAndNode(serviceAddr, g.Key, out nodeResult);
                result.AddErrorCodes(nodeResult);
            }
        }

        /// <summary>
        /// Runs one import per node from GetAllNodes with no service filter and collects each
        /// node's error codes.
        /// </summary>
        private static void ImportStaticMacTableForAllNodes(ref MethodResult result)
        {
            foreach (var nodeData in GetAllNodes())
            {
                MethodResult nodeResult;
                ImportStaticMacTableForServiceAndNode(null, nodeData.ElementAddress, out nodeResult);
                result.AddErrorCodes(nodeResult);
            }
        }

        
        /// <summary>
        /// Creates a new static MAC handler, sets the import step with the service, which may be
        /// null, and the node or port, then takes the wizard step. The result comes only from that
        /// step.
        /// </summary>
        public static void ImportStaticMacTableForServiceAndNode(Address service, Address nodeOrPort, out MethodResult result)
        {
            var handler = CreateDataHandlerOfType<StaticMacTableWizardDataHandler>(StaticMacTableWizard.WizardType);
            handler.WizardStep = StaticMacTableWizardStep.ImportStickyMacTableForServicePortCombination;
            handler.SelectedServiceAddress = service;
            handler.SelectedPortAddress = nodeOrPort;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
        }

        /// <summary>
        /// Reuses the current handler. It takes the retrieve step, adds that step's errors to the
        /// result, and then sets the same handler object back to ApplyStaticMacTableConfig for
        /// later edits.
        /// </summary>
        public static void ImportStaticMacTableForDataHandler(ref MethodResult result)
        {
            var dataHandler = GetDataHandlerOfType<StaticMacTableWizardDataHandler>();
            dataHandler.WizardStep = StaticMacTableWizardStep.RetrieveStaticMacTableConfig;
            MethodResult stepResult;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out stepResult);
            result.AddErrorCodes(stepResult);
            dataHandler.WizardStep = StaticMacTableWizardStep.ApplyStaticMacTableConfig;
            Report("ImportStaticMACTable", new string[] { }, result);
        }

        /// <summary>
        /// Retrieves the static MAC data with a new handler and prints one count per node. Nodes
        /// missing from StaticMacsPerNode print 0. The maximum in the header is the literal 2000.
        /// </summary>
        public static void PrintStaticMacSummary()
        {
            Try(result =>
            {
                var dataHandler = CreateDataHandlerOfType<StaticMacTableWizardDataHandler>(StaticMacTableWizard.WizardType);
                dataHandler.WizardStep = StaticMacTableWizardStep.RetrieveStaticMacTableConfig;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                if (result.Success)
                {
                    Console.WriteLine("Number of Static MAC table entries for each Node: (Max per node={0}):", 2000);
                    foreach (var addr in GetAllNodes().Select(n => n.ElementAddress))
                    {
                        Console.WriteLine("\t{0}: {1}", addr, dataHandler.StaticMacsPerNode.GetOrDefault(addr, 0));
                    }
                }
                Report("PrintStaticMACSummary", new string[] { }, result);
            });
        }

        /// <summary>
        /// Prints static MAC tables in a scope chosen by the two strings. Both unparsable means all
        /// services and ports. One address means a card or port filter across all services, or one
        /// whole service. A service with a port or card in either order narrows the output further.
        /// Other combinations print nothing but are still reported. CleanUpWizardData runs after
        /// Try, whatever the outcome.
        /// </summary>
        public static void PrintStaticMacTable(string address1, string address2)
        {
            Try(result =>
            {
                if (result.Success && Context.IsAuthenticated)
                {
                    var addr1 = Address.FromString(address1);
                    var addr2 = Address.FromString(address2);
                    if (addr1 == null && addr2 == null)
                    {
                        PrintStaticMacTable(null, out result);
                    }
                    else if (addr1 == null || addr2 == null)
                    {
                        var addr = addr1 ?? addr2;
                        // A single address of any other type matches no case, so nothing is
                        // printed.
                        switch (addr.AddressType)
                        {
                            case AddressType.CardAddress:
                            case AddressType.PortAddress:
                                PrintStaticMacTable(addr, out result);
                                break;
                            case AddressType.ServiceAddress:
                                PrintStaticMacTableForService(null, addr, out result);
                                break;
                        }
                    }
                    else if (addr1.AddressType == AddressType.ServiceAddress && addr2.AddressType == AddressType.PortAddress)
                    {
                        PrintStaticMacTable(addr1, addr2, out result);
                    }
                    else if (addr2.AddressType == AddressType.ServiceAddress && addr1.AddressType == AddressType.PortAddress)
                    {
                        PrintStaticMacTable(addr2, addr1, out result);
                    }
                    else if (addr1.AddressType == AddressType.ServiceAddress && addr2.AddressType == AddressType.CardAddress)
                    {
                        // A service paired with a card prints every inserted port of that service
                        // on that card. The card is passed first as the filter.
                        PrintStaticMacTableForService(addr2, addr1, out result);
                    }
                    else if (addr2.AddressType == AddressType.ServiceAddress && addr1.AddressType == AddressType.CardAddress)
                    {
                        PrintStaticMacTableForService(addr1, addr2, out result);
                    }
                    Report("PrintStaticMACTable", new[] { address1, address2 }, result);
                }
            });
            CleanUpWizardData();
        }

        /// <summary>
        /// GetAllServices returns groups of service addresses. They are flattened, and each service
        /// is printed with the same filter while its error codes are collected.
        /// </summary>
        private static void PrintStaticMacTable(Address filterOnPortOrNode, out MethodResult result)
        {
            var connectedServices = NetworkConfigurator.GetAllServices(Context.Cookie, out result);
            foreach (var serviceAddr in connectedServices.SelectMany(a => a.Value))
            {
                MethodResult serviceResult;
                PrintStaticMacTableForService(filterOnPortOrNode, serviceAddr, out serviceResult);
                result.AddErrorCodes(serviceResult);
            }
        }

        /// <summary>
        /// Prints each inserted port of one service, optionally filtered. A port filter keeps the
        /// matching port only, and a card filter keeps the ports whose NodeAddress equals it. Any
        /// other filter type empties the port list, so nothing is printed.
        /// </summary>
        private static void PrintStaticMacTableForService(Address filterOnPortOrNode, Address serviceAddr, out MethodResult result)
        {
            result = MethodResult.OK;
            var serviceData = (IPortDependentWizardDataHandler)GetServiceData(serviceAddr, ref result);
            var ports = serviceData.InsertedPorts;
            if (filterOnPortOrNode != null)
            {
                if (filterOnPortOrNode.AddressType == AddressType.PortAddress)
                {
                    ports = ports.Where(p => p.Equals(filterOnPortOrNode)).ToList();
                }
                else if (filterOnPortOrNode.AddressType == AddressType.CardAddress)
                {
                    ports = ports.Where(p => p.NodeAddress.Equals(filterOnPortOrNode)).ToList();
                }
                else
                {
                    ports.Clear();
                }
            }
            foreach (var portAddr in ports)
            {
                MethodResult portResult;
                PrintStaticMacTable(serviceAddr, portAddr, out portResult);
                result.AddErrorCodes(portResult);
            }
        }

        /// <summary>
        /// Only non-deleted entries are printed. An empty table prints no header at all, so ports
        /// without static MACs are silent.
        /// </summary>
        private static void PrintStaticMacTable(Address serviceAddress, Address portAddress, out MethodResult result)
        {
            var staticMacAddresses= RetrieveStaticMacTable(serviceAddress, portAddress, out result).StaticMacTable.GetNonDeleted();
            if (!staticMacAddresses.Any())
                return;
            Console.WriteLine("Static MAC table for Service {0}, Port {1} (#MACs={2} / Max={3}):", serviceAddress, portAddress,
                              staticMacAddresses.Count, 2000);
            foreach (var mac in staticMacAddresses)
            {
                // The source type is shown through the translation key "StaticMacTableSourceType_"
                // plus the type name.
                Console.WriteLine("\t{0} ({1})", mac.MacData, GuiTranslation.Translate("StaticMacTableSourceType_" + mac.SourceType, ModuleType.Wizard));
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Collects export lines for every inserted port of every service. The delete flag is
        /// passed to the per-port overload. Results of the lookups are discarded, and the wizard
        /// data is cleaned up before the lines are returned.
        /// </summary>
        private static List<string> ExportStaticMacTable(bool delete = false)
        {
            var result = new List<string>();
            MethodResult discardResult;
            var connectedServices = NetworkConfigurator.GetAllServices(Context.Cookie, out discardResult);
            foreach (var serviceAddr in connectedServices.SelectMany(a => a.Value))
            {
                var serviceData = (IPortDependentWizardDataHandler)GetServiceData(serviceAddr, ref discardResult);
                foreach (var portAddr in serviceData.InsertedPorts)
                {
                    result.AddRange(ExportStaticMacTable(serviceAddr, portAddr, delete));
                }
            }
            CleanUpWizardData();
            return result;
        }
        
        #endregion
    }
}
