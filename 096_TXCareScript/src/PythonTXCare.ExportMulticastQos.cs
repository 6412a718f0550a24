/*
 * Builds lists of script lines, each a call such as CreatePIM(...) or Finish(), that either
 * recreate or remove multicast (PIM, IGMP, IGMP snooping), QoS (user and CPU), MSTP, MRP and RGERP
 * configurations and network measurements. Most exports follow one path: set the retrieve step,
 * and sometimes CreatedProtocol, on a wizard data handler, then pass the shared Context.WizardData
 * and Context.Cookie to NetworkConfigurator.TakeWizardStep and store the returned data back in
 * Context.WizardData. If the step succeeds, the handler's fields are read. A failed retrieval
 * gives no command lines, only any blank spacer entries. The measurement methods query
 * NetworkMonitor instead and pick an exporter from the type of the parameter object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.LmDm;
using BELROBEX.LspPingAndTrace;
using BELROBEX.MSTP;
using BELROBEX.NetworkConfigurator.CpuQos;
using BELROBEX.NetworkConfigurator.DHCPRelay;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.UserQos;
using BELROBEX.NetworkConfigurator.VLANRouting;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRRP;
using BELROBEX.NetworkConfigurator.Wizard;
using OSPF = BELROBEX.NetworkConfigurator.OSPF.OSPF;
using PIM = BELROBEX.NetworkConfigurator.PIM.PIM;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        /// <summary>
        /// Returns script lines that either delete the PIM protocol at address or recreate it from
        /// its current configuration. The list always starts with a newline entry as a spacer, so
        /// even a failed retrieval returns one line.
        /// </summary>
        public static List<string> ExportPIM(Address address, bool delete)
        {
            List<string> script = new List<string>
            {
                Environment.NewLine
            };

            // Delete needs no retrieval: only the escaped address is written, after the leading
            // spacer.
            if (delete)
            {
                script.Add($"DeletePIM(\"{GetEscapeStringForScripting(address)}\")");
                return script;
            }

            // The handler is set to the retrieve step and pointed at the protocol to read.
            // TakeWizardStep then runs against the shared Context.WizardData, and its returned
            // value replaces it, so later wizard calls continue from this state.
            PIMDataHandler dataHandler = GetPIMDataHandler() as PIMDataHandler;
            dataHandler.WizardStep = PIMWizardStep.RetrievePIM;
            dataHandler.CreatedProtocol = address;

            MethodResult taskResult;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out taskResult);
            // Handler fields are read only after a successful step. On failure, nothing but the
            // spacer is returned.
            if (taskResult.Success)
            {
                script.Add($"CreatePIM(\"{GetEscapeStringForScripting(dataHandler.Name)}\", \"{dataHandler.ComponentNumber}\")");
                script.Add($"SetPIMHoldTime(\"{dataHandler.HoldTime}\")");

                // Each interface is added before its three settings are written, and all four
                // lines are keyed by the same VRF and interface address pair.
                foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, PIMInterface> i in dataHandler.SelectedInterfaces)
                {
                    script.Add($"AddInterface(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\")");
                    script.Add($"SetPIMInterfaceMessageInterval(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\", \"{i.Value.MessageInterval}\")");
                    script.Add($"SetPIMInterfaceQueryInterval(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\", \"{i.Value.QueryInterval}\")");
                    script.Add($"SetPIMInterfaceDrPriority(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\", \"{i.Value.DrPriority}\")");
                }

                foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, PIMBootstrap> i in dataHandler.SelectedBootstraps)
                {
                    // The candidate flag is the literal true, which interpolates as "True". Only
                    // entries present in SelectedBootstraps are exported, so interfaces without an
                    // entry produce no line.
                    script.Add($"SetInterfaceAsBootstrapCandidate(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\", " +
                               $"\"{true}\", \"{i.Value.Priority}\")");
                }

                foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, PIMRvPoint> i in dataHandler.SelectedRvPoints)
                {
                    // Each RV point candidate line is followed by one AddRvPointRange per range
                    // string. An empty Ranges collection yields only the candidate line.
                    script.Add($"SetInterfaceAsRvPointCandidate(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\", " +
                               $"\"{true}\", \"{i.Value.Priority}\")");
                    foreach (string range in i.Value.Ranges)
                    {
                        script.Add($"AddRvPointRange(\"{i.Key.VRFAddress}\", \"{i.Key.InterfaceAddress}\", \"{range}\")");
                    }
                }

                // Finish() closes the create sequence and is emitted only when the step succeeded.
                script.Add("Finish()");
            }

            return script;
        }

        /// <summary>
        /// Same delete-or-recreate shape as ExportPIM, but the output is wrapped with a newline
        /// entry at both ends. Delete returns only the leading one, and a failed retrieval returns
        /// the two spacer lines.
        /// </summary>
        public static List<string> ExportIGMPSnoopingInstance(Address address, bool delete)
        {
            List<string> script = new List<string>
            {
                Environment.NewLine
            };

            if (delete)
            {
                script.Add($"DeleteIGMPSnooping(\"{GetEscapeStringForScripting(address)}\")");
                return script;
            }

            MethodResult getIgmpSnoopingResult = new MethodResult();
            // Retrieval is delegated to RetrieveIGMPSnooping, which reports its status through the
            // ref MethodResult created just above.
            IgmpSnoopingWizardDataHandler igmp = RetrieveIGMPSnooping(address, ref getIgmpSnoopingResult);

            if (getIgmpSnoopingResult.Success)
            {
                script.Add($"CreateIGMPSnooping(\"{igmp.SelectedVLAN}\")");

                // Card-level settings are written before port-level settings. Each card
                // contributes three lines and each port four, keyed by the card or port address.
                foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> i in igmp.IGMPSnoopingCards)
                {
                    script.Add($"SetIGMPSnoopingMode(\"{i.Key}\", \"{i.Value.IGMPSnoopingMode}\")");
                    script.Add($"SetIGMPSnoopingReportProcessConfigLevel(\"{i.Key}\", \"{i.Value.IGMPSnoopingReportProcessConfigLevel}\")");
                    script.Add($"SetIGMPSnoopingReportForward(\"{i.Key}\", \"{i.Value.IGMPSnoopingReportFwdOnAllPorts}\")");
                }

                foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> i in igmp.IGMPSnoopingPorts)
                {
                    script.Add($"SetPortLeaveMode(\"{i.Key}\", \"{i.Value.IGMPLeaveMode}\")");
                    script.Add($"SetPortBlockMulticast(\"{i.Key}\", \"{i.Value.BlockMulticast}\")");
                    script.Add($"SetPortStaticRouter(\"{i.Key}\", \"{i.Value.StaticRouterPort}\")");
                    script.Add($"SetPortRouterPortLearningDisabled(\"{i.Key}\", \"{i.Value.RouterPortLearningDisabled}\")");
                }

                script.Add("Finish()");
            }

            script.Add(Environment.NewLine);
            return script;
        }

        /// <summary>
        /// Exports only the two named properties of the protocol at address, through
        /// ExportNcProperties, which appends its lines to script.
        /// </summary>
        public static List<string> ExportIGMPSnoopingProtocolTypeProperties(Address address)
        {
            List<string> script = new List<string>();

            List<string> guiNames = new List<string>
            {
                "GuidProperty",
                "IGMPMulticastForwardModeProperty"
            };

            ExportNcProperties(address, script, guiNames);

            // The header is added only when something was exported. Inserting at index 0 twice
            // puts the header first and the blank line second, so [p1] becomes [header, "", p1,
            // ""].
            if (script.Any())
            {
                script.Insert(0, "");
                script.Insert(0, "# Set IGMP Snooping protocol properties");
                script.Add("");
            }

            return script;
        }

        /// <summary>
        /// Same retrieve-and-emit pattern as ExportPIM but with no spacer lines. Delete gives one
        /// line, and a failed retrieval gives an empty list.
        /// </summary>
        public static List<string> ExportIGMP(Address address, bool delete)
        {
            List<string> script = new List<string>();
            if (delete)
            {
                script.Add($"DeleteIGMP(\"{GetEscapeStringForScripting(address)}\")");
                return script;
            }

            IgmpDataHandler dataHandler = GetIGMPDataHandler();
            dataHandler.WizardStep = IgmpWizardStep.RetreiveIgmp;
            dataHandler.CreatedProtocol = address;

            MethodResult taskResult;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out taskResult);
            if (taskResult.Success)
            {
                // After CreateIGMP, every selected VRF is attached with AddVirtualRouter. Six
                // timer and flag settings then follow in a fixed order before Finish().
                script.Add($"CreateIGMP(\"{GetEscapeStringForScripting(dataHandler.SelectedVLAN)}\")");

                foreach (var vrfProperty in dataHandler.SelectedVRFs)
                {
                    script.Add($"AddVirtualRouter(\"{GetEscapeStringForScripting(vrfProperty)}\")");
                }

                script.Add($"SetImmediateLeave(\"{dataHandler.ImmediateLeave}\")");
                script.Add($"SetGroupSpecificQueryInterval(\"{dataHandler.LastMemberQueryInterval}\")");
                script.Add($"SetQueryInterval(\"{dataHandler.QueryInterval}\")");
                script.Add($"SetMaxResponseTime(\"{dataHandler.QueryMaxResponseTime}\")");
                script.Add($"SetRobustness(\"{dataHandler.Robustness}\")");
                script.Add($"SetVersion(\"{dataHandler.Version}\")");

                script.Add("Finish()");
            }

            return script;
        }
        /// <summary>
        /// Reads the user QoS settings through the wizard and emits either per-port clear commands
        /// or the full per-port settings, both inside a ModifyUserQosSettings()/Finish() pair. The
        /// address parameter plays no part. Retrieval happens before the delete check, so delete
        /// also returns an empty list when retrieval fails.
        /// </summary>
        private static List<string> ExportUserQos(Address address, bool delete)
        {
            List<string> script = new List<string>();
            UserQosWizardDataHandler dataHandler = GetUserQosDataHandler();
            dataHandler.UserQosWizardStep = UserQosWizardStep.RetreiveUserQos;
            MethodResult taskResult;
            Context.WizardData =
                NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out taskResult);
            // Unlike the PIM and IGMP exports, the handler is reloaded from the updated
            // Context.WizardData before its ports are read.
            dataHandler.LoadWizardData(Context.WizardData);

            if (taskResult.Success)
            {
                // Delete clears each port found in the current settings rather than removing a
                // protocol instance.
                if (delete)
                {
                    script.Add($"ModifyUserQosSettings()");
                    foreach (KeyValuePair<Address, UserQosPortProperty> i in dataHandler.UserQosPorts)
                    {
                        script.Add($"ClearPortSettings(\"{i.Key}\")");
                    }
                    script.Add("Finish()");
                    return script;
                }

                script.Add($"ModifyUserQosSettings()");
                // Each port's lines follow a fixed order: default CoS; the CoS, DSCP and VLAN ID
                // to internal priority tables; the internal priority to queue table; the preferred
                // mapping; the scheduler algorithm; then the queue weights. Each table entry
                // becomes one line with its key and value.
                foreach (KeyValuePair<Address, UserQosPortProperty> i in dataHandler.UserQosPorts)
                {
                    script.Add($"SetDefaultCoS(\"{i.Key}\", \"{i.Value.DefaultCoS}\")");
                    foreach (KeyValuePair<byte, byte> j in i.Value.Cos2IntPrioMapping)
                    {
                        script.Add($"SetCos2IntPrioMapping(\"{i.Key}\", \"{j.Key}\", \"{j.Value}\")");
                    }
                    foreach (KeyValuePair<byte, byte> j in i.Value.Dscp2IntPrioMapping)
                    {
                        script.Add($"SetDscp2IntPrioMapping(\"{i.Key}\", \"{j.Key}\", \"{j.Value}\")");
                    }
                    foreach (KeyValuePair<short, byte> j in i.Value.VlanId2IntPrioMapping)
                    {
                        script.Add($"SetVlanId2IntPrioMapping(\"{i.Key}\", \"{j.Key}\", \"{j.Value}\")");
                    }
                    foreach (KeyValuePair<byte, byte> j in i.Value.IntPrio2QueueMapping)
                    {
                        script.Add($"SetIntPrio2QueueMapping(\"{i.Key}\", \"{j.Key}\", \"{j.Value}\")");
                    }
                    script.Add($"SetPreferredPriorityMapping(\"{i.Key}\", \"{i.Value.PreferedPriorityMapping}\")");
                    script.Add($"SetQueueSchedulerAlgorithm(\"{i.Key}\", \"{i.Value.QueueSchedulerAlgorithm}\")");
                    foreach (KeyValuePair<byte, byte> j in i.Value.QueueWeight)
                    {
                        script.Add($"SetQueueWeight(\"{i.Key}\", \"{j.Key}\", \"{j.Value}\")");
                    }
                }

                script.Add("Finish()");
            }
            return script;
        }

        /// <summary>
        /// Mirrors ExportUserQos for CPU QoS, keyed by card address instead of port. Here too
        /// address is not used, and delete also depends on a successful retrieval.
        /// </summary>
        private static List<string> ExportCpuQos(Address address, bool delete)
        {
            List<string> script = new List<string>();
            CpuQosWizardDataHandler dataHandler = GetCpuQosDataHandler();
            dataHandler.CpuQosWizardStep = CpuQosWizardStep.RetreiveCpuQos;
            MethodResult taskResult;
            Context.WizardData =
                NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out taskResult);

            if (taskResult.Success)
            {
                if (delete)
                {
                    script.Add($"ModifyCpuQosSettings()");
                    foreach (KeyValuePair<Address, CpuQosCardProperty> i in dataHandler.CpuQosCards)
                    {
                        script.Add($"ClearCardSettings(\"{i.Key}\")");
                    }
                    script.Add("Finish()");
                    return script;
                }

                script.Add($"ModifyCpuQosSettings()");
                foreach (KeyValuePair<Address, CpuQosCardProperty> i in dataHandler.CpuQosCards)
                {
                    // The total rate limit line is written only when MaxRate has a value, and
                    // MaxBurst is printed alongside it as it stands.
                    if (i.Value.MaxRate != null)
                    {
                        script.Add($"SetTotalRateLimit(\"{i.Key}\", \"{i.Value.MaxRate}\", \"{i.Value.MaxBurst}\")");
                    }
                    // Each queue rate limit is a pair of ints, written as two separate arguments
                    // after the queue number.
                    foreach (KeyValuePair<byte, Tuple<int,int>> j in i.Value.RateLimit2QueueMapping)
                    {
                        script.Add($"SetQueueRateLimit(\"{i.Key}\", \"{j.Key}\", \"{j.Value.Item1}\", \"{j.Value.Item2}\")");
                    }
                    foreach (KeyValuePair<CpuQos.Protocols, int> j in i.Value.ProtocolIngressQueueMapping)
                    {
                        script.Add($"SetProtocolIngressQueueMapping(\"{i.Key}\", \"{j.Key.ToString()}\", \"{j.Value}\")");
                    }
                    // Egress mappings are keyed by protocol and priority type. Both are written
                    // via ToString, so the script receives enum member names.
                    foreach (KeyValuePair<Tuple<CpuQos.Protocols, CpuQos.PriorityType>,Tuple<int, int>> j in i.Value.ProtocolEgressQueueMapping)
                    {
                        script.Add($"SetProtocolEgressQueueMapping(\"{i.Key}\", \"{j.Key.Item1.ToString()}\", \"{j.Key.Item2.ToString()}\", \"{j.Value.Item1}\", \"{j.Value.Item2}\")");
                    }
                    // The MAC move queue is optional. The MAC move rate limit line needs both rate
                    // and burst set, so a rate without a burst is dropped.
                    if (i.Value.MacMoveQueue != null)
                    {
                        script.Add($"SetQueueMacMove(\"{i.Key}\", \"{i.Value.MacMoveQueue}\")");
                    }
                    if (i.Value.MacMoveMaxRate != null && i.Value.MacMoveMaxBurst != null)
                    {
                        script.Add($"SetMacMoveRateLimit(\"{i.Key}\", \"{i.Value.MacMoveMaxRate}\", \"{i.Value.MacMoveMaxBurst}\")");
                    }
                }

                script.Add("Finish()");
            }
            return script;
        }

        /// <summary>
        /// Exports several MSTP instances in a set order. Each address is retrieved on its own, and
        /// addresses whose retrieval fails are skipped without affecting the others.
        /// </summary>
        private static List<string> ExportMstpInstances(List<Address> protocolAddresses, bool delete)
        {
            List<string> script = new List<string>();

            List<MstpDataHandler> dataHandlers = new List<MstpDataHandler>();
            foreach (var protocolAddr in protocolAddresses)
            {
                var result = MethodResult.OK;
                var dataHandler = RetrieveMstpInstance(protocolAddr, ref result);
                if (result.Success)
                    dataHandlers.AddIfNotInList(dataHandler);
            }

            // Order by Name, and therefore Region. Order by Delete also by instance ID.
            List<MstpDataHandler> dataHandlersToProcess = new List<MstpDataHandler>();
            // Regions are visited in ascending name order. Within a region, instances go by
            // ascending InstanceId for create and descending for delete. Example: region A with
            // instances 1 and 3 plus region B with instance 2 yields A1, A3, B2 on create and A3,
            // A1, B2 on delete.
            foreach (var region in dataHandlers.Select(p => p.RegionName).Distinct().OrderBy(r => r).ToList())
            {
                var dh = dataHandlers.Where(p => p.RegionName.Equals(region));
                dh = delete ? dh.OrderByDescending(p => p.InstanceId) : dh.OrderBy(p => p.InstanceId);
                dataHandlersToProcess.AddRangeIfNotInList(dh.ToList());
            }

            foreach (var item in dataHandlersToProcess)
            {
                // Delete writes only a DeleteMstpInstance call with the handler's CreatedProtocol.
                // Create appends the full block from the overload below.
                if (delete)
                {
                    script.AddExportCall(nameof(PythonTXCare.DeleteMstpInstance), item.CreatedProtocol);
                }
                else
                {
                    script.AddRange(PythonTXCare.ExportMstpInstance(item));
                }
            }

            return script;
        }

        /// <summary>
        /// Builds the create block for one retrieved MSTP instance. The block runs: create,
        /// optional instance ID, region and revision, the selected members, per-port and per-VLAN
        /// settings, then Finish and a blank line.
        /// </summary>
        private static List<string> ExportMstpInstance(MstpDataHandler dataHandler)
        {
            List<string> script = new List<string>();
         
            script.AddExportCall(nameof(PythonTXCare.CreateMstpInstance), dataHandler.Name);
            // The instance ID line is written only for positive IDs; zero or less leaves it out.
            if (dataHandler.InstanceId > 0)
            {
                script.AddExportCall(nameof(PythonTXCare.SetMstpInstanceId), dataHandler.InstanceId);
            }
            script.AddExportCall(nameof(PythonTXCare.SetMstpRegion), dataHandler.RegionName, dataHandler.RegionRevision);
            foreach(var service in dataHandler.SelectedServices)
            {
                script.AddExportCall(nameof(PythonTXCare.AddService), service);
            }
            foreach (var ip in dataHandler.SelectedInterfaceModules)
            {
                script.AddExportCall(nameof(PythonTXCare.AddMstpInterfaceModule), ip);
            }
            foreach (var l2cp in dataHandler.SelectedL2CPPorts)
            {
                script.AddExportCall(nameof(PythonTXCare.AddL2CPPort), l2cp);
            }
            foreach (var vlanservice in dataHandler.SelectedVlanServices)
            {
                script.AddExportCall(nameof(PythonTXCare.AddVlanService), vlanservice);
            }

            // Add port properties
            foreach (var port in dataHandler.PortPropertiesDictionary)
            {
                // Each port yields nine setter lines, all keyed by the port, in this fixed order.
                script.AddExportCall(nameof(PythonTXCare.SetPathCost), port.Key, port.Value.PathCost);
                script.AddExportCall(nameof(PythonTXCare.SetPortPriority), port.Key, port.Value.PortPriority);
                script.AddExportCall(nameof(PythonTXCare.SetLinkType), port.Key, port.Value.LinkType);
                script.AddExportCall(nameof(PythonTXCare.SetPortFast), port.Key, port.Value.PortFast);
                script.AddExportCall(nameof(PythonTXCare.SetRootGuard), port.Key, port.Value.RootGuard);
                script.AddExportCall(nameof(PythonTXCare.SetBpduGuard), port.Key, port.Value.BpduGuard);
                script.AddExportCall(nameof(PythonTXCare.SetBpduTransmit), port.Key, port.Value.BpduTransmit);
                script.AddExportCall(nameof(PythonTXCare.SetBpduReceive), port.Key, port.Value.BpduReceive);
                script.AddExportCall(nameof(PythonTXCare.SetPortHelloTime), port.Key, port.Value.HelloTime);
            }
            foreach (var vlans in dataHandler.BridgePrioritiesDictionary)
            {
                // Each bridge priority entry is written as its key and its value.
                script.AddExportCall(nameof(PythonTXCare.SetBridgePriority), vlans.Key, vlans.Value);
            }
            
            script.AddExportCall(nameof(PythonTXCare.Finish));

            // Add empty line at the end for a cleaner export.
            script.Add(string.Empty);

            return script;
        }
        /// <summary>
        /// Delete writes a single DeleteMRP line without reading the instance. Otherwise the
        /// instance is retrieved and handed to the overload, and an empty list is returned when
        /// retrieval fails.
        /// </summary>
        private static List<string> ExportMRPInstance(Address protocolAddr, bool delete)
        {
            if (delete)
            {
                List<string> script = new List<string>();
                script.AddExportCall(nameof(PythonTXCare.DeleteMRP), protocolAddr);
                return script;
            }
            var result = MethodResult.OK;

            MRPDataHandler dataHandler = RetrieveMRPInstance(protocolAddr, ref result);
            return result.Success ? ExportMRPInstance(dataHandler) : new List<string>();
        }

        private static List<string> ExportMRPInstance(MRPDataHandler dataHandler)
        {
            List<string> script = new List<string>();

            script.AddExportCall(nameof(PythonTXCare.CreateMRP), dataHandler.Name);
            // InsertedPorts must hold at least two entries. Only the first two are written, as the
            // port pair, and indexing past its end throws.
            script.AddExportCall(nameof(PythonTXCare.InsertPortCombinationMRP), dataHandler.InsertedPorts[0], dataHandler.InsertedPorts[1]);
            script.AddExportCall(nameof(PythonTXCare.SetServiceMRP), dataHandler.SelectedServiceAddress);
            
            // The VLAN ID is written only for port-based instances.
            if (dataHandler.IsPortBased)
            {
                script.AddExportCall(nameof(PythonTXCare.SetVlanIdMRP), dataHandler.VlanId);
            }
            
            script.AddExportCall(nameof(PythonTXCare.Finish));
            // Add empty line at the end for a cleaner export.
            script.Add(string.Empty);

            return script;
        }

        /// <summary>
        /// Same delete-or-retrieve shape as the MRP export, applied to an RGERP instance.
        /// </summary>
        private static List<string> ExportRGERPInstance(Address protocolAddr, bool delete)
        {
            if (delete)
            {
                List<string> script = new List<string>();
                script.AddExportCall(nameof(PythonTXCare.DeleteRGERP), protocolAddr);
                return script;
            }
            var result = MethodResult.OK;

            RGERPDataHandler dataHandler = RetrieveRGERPInstance(protocolAddr, ref result);
            return result.Success ? ExportRGERPInstance(dataHandler) : new List<string>();
        }

        private static List<string> ExportRGERPInstance(RGERPDataHandler dataHandler)
        {
            List<string> script = new List<string>();

            script.AddExportCall(nameof(PythonTXCare.CreateRGERP), dataHandler.Name);
            // Same two-port precondition as the MRP block. Unlike the MRP VLAN ID, the ring ID is
            // always written.
            script.AddExportCall(nameof(PythonTXCare.InsertPortCombinationRGERP), dataHandler.InsertedPorts[0], dataHandler.InsertedPorts[1]);
            script.AddExportCall(nameof(PythonTXCare.SetServiceRGERP), dataHandler.SelectedServiceAddress);

            script.AddExportCall(nameof(PythonTXCare.SetRingIdRGERP), dataHandler.RingId);
            
            script.AddExportCall(nameof(PythonTXCare.Finish));
            // Add empty line at the end for a cleaner export.
            script.Add(string.Empty);

            return script;
        }

        /// <summary>
        /// Passes the measurement address and session cookie to the network monitor client and
        /// returns its result dictionary. The MethodResult from the call is not returned, so
        /// callers see only the dictionary.
        /// </summary>
        public static Dictionary<Address, ResultSummary> GetMeasurementResults(Address measurementAddress)
        {
            MethodResult result;
            var results = Context.WcfNetworkMonitorClient.GetMeasurementResults(measurementAddress, Context.Cookie, out result);

            return results;
        }

        /// <summary>
        /// Same pass-through, for the details of a single result address.
        /// </summary>
        public static ResultDetails GetMeasurementResultDetail(Address resultAddress)
        {
            MethodResult result;
            var resultDetail = Context.WcfNetworkMonitorClient.GetResultDetails(resultAddress, Context.Cookie, out result);
            return resultDetail;
        }

        /// <summary>
        /// Unlike the two methods above, the status of the call is handed back through result.
        /// </summary>
        internal static Dictionary<Address, MeasurementSummary> GetConfiguredMeasurements(out MethodResult result)
        {
            return NetworkMonitor.GetAllMeasurements(Context.Cookie, out result);
        }

        /// <summary>
        /// Exports every configured measurement by passing each key to ExportNetworkMeasurement
        /// with the same delete flag. The blocks are concatenated in the dictionary's enumeration
        /// order.
        /// </summary>
        public static List<string> ExportMeasurements(bool delete = false)
        {
            MethodResult result;
            var measurementSummaries = NetworkMonitor.GetAllMeasurements(Context.Cookie, out result);
            List<string> script = new List<string>();
            foreach (var measurementSummary in measurementSummaries)
            {
                script.AddRange(PythonTXCare.ExportNetworkMeasurement(measurementSummary.Key, delete));
            }

            return script;
        }

        public static List<string> ExportNetworkMeasurement(Address address, bool delete = false)
        {
            MethodResult result;
            var script = new List<string>();
            var measurementParameters = NetworkMonitor.GetMeasurementParameters(address, Context.Cookie, out result);
            // The measurement type is the last non-empty segment of the address text split on '/'.
            // For example, "x/y/Lm" gives "Lm", and "x/y/" gives "y" because empty entries are
            // removed. An address with no non-empty segment makes Last throw.
            var measurementType = address.ToString().Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Last();
            var lmParams = measurementParameters as LmParameters;
            var dmParams = measurementParameters as DmParameters;
            var lspPingParams = measurementParameters as LspPingParameters;
            var lspTraceParams = measurementParameters as LspTraceParameters;
            // The parameter object is tested against the four types in turn, and the first match
            // picks the exporter. A null or any other type yields an empty list, and the status in
            // result is not checked.
            if (lmParams != null)
                script.AddRange(PythonTXCare.ExportNetworkLmMeasurement(measurementType, lmParams, delete));
            else if (dmParams != null)
                script.AddRange(PythonTXCare.ExportNetworkDmMeasurement(measurementType, dmParams, delete));
            else if (lspPingParams != null)
                script.AddRange(PythonTXCare.ExportNetworkLspPingMeasurement(measurementType, lspPingParams, delete));
            else if (lspTraceParams != null)
                script.AddRange(PythonTXCare.ExportNetworkLspTraceMeasurement(measurementType, lspTraceParams, delete));
            return script;
        }
    }
}
