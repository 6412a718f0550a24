/*
 * Builds Scenario step lists that configure MAC access-control lists and VRFs on the node at
 * Address. Each step targets a table row or property of that device. GenerateScenario marks the
 * member ports of each enabled port in the shared ACL port set, then merges one grant or deny
 * scenario per rule. The VRF methods create or delete the VRF context row, move router ports,
 * virtual front ports and VLAN interfaces into or out of a VRF, and write per-VRF ICMP and ARP
 * settings. The default VRF index is never created or deleted here, though its ports and VLANs can
 * still be moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    public abstract partial class Nx0xx : Node
    {
        #region MAC ACL

        /// <summary>
        /// Builds the MAC ACL for one VLAN from scratch. The ACL port set is reset and filled with
        /// the aggregated member ports of every enabled port, and then each rule adds its own
        /// steps. Rule numbers are passed as strings, and the VlanID and the flag true are the same
        /// for every rule.
        /// </summary>
        public Scenario GenerateScenario(MACACLCreateHelper macAclHelper)
        {
            Scenario scenario = new Scenario(Address, true);

            // The reset comes first, so ports marked by an earlier call do not stay in the set.
            // All the SetAclPort calls below run before any rule is handled.
            InitializeAllAclPorts();
            
            //accessing the value of aggregated ports and for each of them set ACL Ports
            foreach (INCPort port in macAclHelper.EnabledPorts)
            {
                // Only the numbers in each enabled port's AggregatedPorts are marked, not the
                // enabled port's own number. An enabled port whose AggregatedPorts is empty marks
                // nothing.
                foreach (INCPort enabledPort in port.AggregatedPorts)
                {
                    SetAclPort(enabledPort.PortNumber, true);
                }
            }

            // MACACL
            //GRANT
            foreach (KeyValuePair<string, MACACLRule> myRule in macAclHelper.AllRules)
            {
                // Allow true produces a grant through AddAclPortsForMacAddress, and false produces
                // a deny through AddDenyMacAddress. Each result is merged into the one scenario in
                // the enumeration order of AllRules.
                if (myRule.Value.Allow == true)
                {
                    scenario.Combine(AddAclPortsForMacAddress(myRule.Value.MacAddress, myRule.Value.RuleNumber.ToString(), macAclHelper.VlanID, true));
                }
                else
                {
                    scenario.Combine(AddDenyMacAddress(myRule.Value.MacAddress,  myRule.Value.RuleNumber.ToString(), macAclHelper.VlanID, true));
                }
            }

            return scenario;
        }
        
        /// <summary>
        /// Compares two port lists in three stages: count, membership of each expected port in the
        /// measured list (through Contains), and, for LAGs, their member ports. Membership is
        /// checked only from expected to measured, so with equal counts a list [A, A] against [A,
        /// B] passes both checks.
        /// </summary>
        private bool IsPortListDifferent(List<INCPort> expectedEnabledPorts, List<INCPort> measuredEnabledPorts)
        {
            bool result = false;

            //Does the number of ports differ?
            if (expectedEnabledPorts.Count != measuredEnabledPorts.Count)
            {
                // Different counts end the check at once. For example, 3 expected against 2
                // measured returns true without looking at any port.
                return true;
            }

            //Does any port differ?
            foreach (INCPort expectedEnabledPort in expectedEnabledPorts)
            {
                //Does the port occur in the measured ports?
                if (!measuredEnabledPorts.Contains(expectedEnabledPort))
                {
                    return true;
                }

                //Does a LAG has the same ports?
                if (expectedEnabledPort.IsLag)
                {
                    LinkAggregation.LinkAggregation thisPort = expectedEnabledPort as LinkAggregation.LinkAggregation;
                    // Single throws InvalidOperationException when no measured port, or more than
                    // one, has the same Address as the expected LAG, so such lists raise an
                    // exception here instead of returning.
                    LinkAggregation.LinkAggregation aggregatedPorts = measuredEnabledPorts.Single(p => p.Address.Equals(expectedEnabledPort.Address)) as LinkAggregation.LinkAggregation;
                    // Both values come from as casts and are null if a port is not a
                    // LinkAggregation. A LAG that already matched by Contains is still reported as
                    // different when its aggregated ports differ.
                    if (!thisPort.HasSameAggregatedPortsAs(aggregatedPorts))
                    {
                        return true;
                    }
                }
            }

            // Reached only when the counts match, every expected port is contained and every LAG
            // has the same members. In that case result is still false.
            return result;
        }

        /// <summary>
        /// it will return the value of MAC ACL Ports
        /// </summary>
        private string GetAclPortsOctetString()
        {
            // Text form of the macAclPorts set that GenerateScenario fills through SetAclPort. The
            // format is whatever that type's ToString produces.
            return macAclPorts.ToString();
        }

        #endregion

        #region VLAN

        /// <summary>
        /// Gets the offset for vlan ifIndexs.
        /// This is the ifIndex of vlan0. This ifIndex is the first vlan ifIndex
        /// </summary>
        public int Vlan0Offset
        {
            get { return 37; }
        }

        /// <summary>
        /// Returns next vlanId to create.
        /// Actually this doesn't work because the vlan ports of the 50 start with the same value the ports have.
        /// e.g. port vlan1 has id 33. 
        /// </summary>
        public int GetNextFreeVlanInterfaceIdAndReserve(ref MethodResult result)
        {
            return 0;
        }

        public void ReserveVlanInterfaceId(int id, ref MethodResult result)
        {
        }

        public void UnReserveVlanInterfaceId(int id, ref MethodResult result)
        {
        }

        #endregion

        #region VRF

        public int MaximumVrfNameLength
        {
            get { return 31; }
        }

        /// <summary>
        /// Lists 30 ids, 2 through 31, followed by N50_DEFAULTVRRPINDEX. A new list is built on
        /// each call, so changes made by a caller do not carry over to the next call.
        /// </summary>
        public List<int> GetAvailableVrfIds()
        {
            List<int> ids = new List<int>();
            for (int i = 2; i < 32; i++) ids.Add(i);
            ids.Add(N50_DEFAULTVRRPINDEX);
            return ids;
        }

        public int GetNextFreeVRFIdAndReserve(ref MethodResult result)
        {
            return 1;
        }

        public void ReserveVRFId(int id, ref MethodResult result)
        {
        }

        public void UnReserveVRFId(int id, ref MethodResult result)
        {
        }

        /// <summary>
        /// Calculates the needed scenario to set the value of the property in the specified row of the table.
        /// </summary>
        /// <returns>the scenario</returns>
        public Scenario LoadVrfScenario(int vrfId, string vrfName)
        {
            // For the default index the returned scenario is empty. That context is not created
            // here, just as UnloadVrfScenario never deletes it.
            Scenario scenario = new Scenario(Address, true);

            if (vrfId != N50_DEFAULTVRRPINDEX)
            {
                // The VLAN routing steps are merged first, so they come before the context row is
                // created.
                scenario.Combine(SetVLANRoutingEnabled(true));

                // The row index is the VRF id itself; for example, vrfId 5 creates row "5". The
                // alias, type and status steps below address that same row.
                scenario.AddStep(new CreateRowStep(Address, typeof(FsVcmConfigTable).Name, vrfId.ToString(), Selection.Measured));

                var aliasData = new GenericPropertyData<string>()
                {
                    PropertyName = typeof(FsVcAlias).Name,
                    RowIndex = vrfId.ToString(),
                    Value = vrfName
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmConfigTable).Name, aliasData, SetTo.SuppliedValueAndWrite));

                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsVcCxtType).Name,
                    RowIndex = vrfId.ToString(),
                    Value = (int)FsVcCxtType.Values.L3VRF
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmConfigTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));

                var isActiveData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsVCStatus).Name,
                    RowIndex = vrfId.ToString(),
                    Value = (int)FsVCStatus.Values.active
                };
                // Status active is written last, after the alias and the L3VRF type are set on the
                // new row.
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmConfigTable).Name, isActiveData, SetTo.SuppliedValueAndWrite));
            }

            return scenario;
        }

        /// <summary>
        /// Removes a VRF in order: ports are detached first, then VLAN interfaces, and the context
        /// row is deleted last. The MSTP protocol list is read once and passed to every
        /// UnloadRouterPort call.
        /// </summary>
        public Scenario UnloadVrfScenario(int vrfId, ICollection<IVrfEnabledInterface> vlans, ICollection<IVrfPort> ports, Dictionary<IVrfEnabledInterface, int> vlanIfIndexes)
        {
            Scenario scenario = new Scenario(Address, true);

            List<MstpProtocol> enabledProtocols = GetEnabledProtocols<MstpProtocol>(MstpProtocol.ProtocolTypeName);

            foreach (IVrfPort port in ports)
            {
                if (port is IVirtualFrontPort)
                {
                    string _index = port.Number.ToString();
                    // For a virtual front port, its VRF mapping is removed, indexed by its full
                    // port number, before the virtual port itself is removed.
                    UnloadVrfVirtualPort(_index, vrfId, scenario);

                    // The virtual port position is the port number minus N50_VIRTUALPORT0INDEX.
                    // For example, a Number of N50_VIRTUALPORT0INDEX + 3 gives 3.
                    int _pindex = port.Number - N50_VIRTUALPORT0INDEX;
                    scenario.Combine(UnloadVirtualPort(_pindex, port.Number));
                }
                else
                    UnloadRouterPort(port, vrfId, scenario, enabledProtocols);
            }

            foreach (IVrfEnabledInterface vlan in vlans)
            {
                // The stored table index is offset by Vlan0Index, so a stored index of 4 becomes
                // Vlan0Index + 4. A VLAN missing from vlanIfIndexes makes the Dictionary indexer
                // throw KeyNotFoundException.
                string _index = (Vlan0Index + vlanIfIndexes[vlan]).ToString();
                UnloadVrfVlan(_index, vrfId, scenario);
            }

            // The default VRF keeps its context row; only its ports and VLANs are detached.
            if (vrfId != N50_DEFAULTVRRPINDEX)
                scenario.AddStep(new DeleteRowStep(Address, typeof(FsVcmConfigTable).Name, vrfId.ToString(), Selection.Measured));

            return scenario;
        }

        /// <summary>
        /// Applies a set of changes to one VRF. Steps run in this order: ports to unload, ports to
        /// modify (unloaded), the same ports reloaded, new ports, then VLANs to unload, modify and
        /// load. A modified port therefore goes through a full unload and reload, while a modified
        /// VLAN only has its IP address rewritten.
        /// </summary>
        public Scenario LoadVrfConfigurationScenario(BELROBEX.NetworkConfigurator.VRF.VRFLoadInformation loadInfo)
        {
            Scenario scenario = new Scenario(Address, true);

            List<MstpProtocol> enabledProtocols = GetEnabledProtocols<MstpProtocol>(MstpProtocol.ProtocolTypeName);

            foreach (IVrfPort port in loadInfo.PortsToUnload)
            {
                if (port is IVirtualFrontPort)
                {
                    string _index = port.Number.ToString();
                    UnloadVrfVirtualPort(_index, loadInfo.VrfId, scenario);

                    int _pindex = port.Number - N50_VIRTUALPORT0INDEX;
                    scenario.Combine(UnloadVirtualPort(_pindex, port.Number));
                }
                else
                    UnloadRouterPort(port, loadInfo.VrfId, scenario, enabledProtocols);
            }
            foreach (IVrfPort port in loadInfo.PortsToModify)
            {
                if (port is IVirtualFrontPort)
                {
                    string _index = port.Number.ToString();
                    UnloadVrfVirtualPort(_index, loadInfo.VrfId, scenario);

                    int _pindex = port.Number - N50_VIRTUALPORT0INDEX;
                    scenario.Combine(UnloadVirtualPort(_pindex, port.Number));
                }
                else
                    UnloadRouterPort(port, loadInfo.VrfId, scenario, enabledProtocols);
            }
            // Virtual ports are recreated before their VRF mapping and IP address are written.
            // PortSettings supplies the IP address string and needs an entry for every port in
            // PortsToModify and PortsToLoad.
            foreach (IVrfPort port in loadInfo.PortsToModify)
            {
                if (port is IVirtualFrontPort)
                {
                    int _pindex = port.Number - N50_VIRTUALPORT0INDEX;
                    scenario.Combine(CreateVirtualPort(_pindex, port.Number));

                    LoadVirtualRouterPort(port, loadInfo.VrfId, loadInfo.PortSettings[port], scenario);
                }
                else
                    LoadRouterPort(port, loadInfo.VrfId, loadInfo.PortSettings[port], scenario);
            }
            foreach (IVrfPort port in loadInfo.PortsToLoad)
            {
                if (port is IVirtualFrontPort)
                {
                    int _pindex = port.Number - N50_VIRTUALPORT0INDEX;
                    scenario.Combine(CreateVirtualPort(_pindex, port.Number));

                    LoadVirtualRouterPort(port, loadInfo.VrfId, loadInfo.PortSettings[port], scenario);
                }
                else
                    LoadRouterPort(port, loadInfo.VrfId, loadInfo.PortSettings[port], scenario);
            }

            foreach (IVrfEnabledInterface vlan in loadInfo.VlansToUnload)
            {
                // Unloading adds Vlan0Index to the stored table index, as UnloadVrfScenario does.
                int ifIndex = Vlan0Index + loadInfo.VlanIFTableIndexes[vlan];
                string _index = (ifIndex).ToString();
                UnloadVrfVlan(_index, loadInfo.VrfId, scenario);
            }
            foreach (IVrfEnabledInterface vlan in loadInfo.VlansToModify)
            {
                // For modify and load, the stored VlanIFTableIndexes value is passed unchanged as
                // the row index, together with that VLAN's VlanSettings entry.
                int ifIndex = loadInfo.VlanIFTableIndexes[vlan];
                string _index = (ifIndex).ToString();
                SetVlanIPAddress(_index, loadInfo.VlanSettings[vlan], scenario);
            }
            foreach (IVrfEnabledInterface vlan in loadInfo.VlansToLoad)
            {
                int ifIndex = loadInfo.VlanIFTableIndexes[vlan];
                string _index = (ifIndex).ToString();
                LoadVrfVlan(_index, loadInfo.VrfId, loadInfo.VlanSettings[vlan], scenario);
            }

            return scenario;
        }

        /// <summary>
        /// Writes only the properties that are set: each null field adds no step, so if all are
        /// null the scenario is empty. ICMP settings go to FsMIFsIcmpGlobalTable and ARP settings
        /// to FsMIArpTable, all in the row named by vrfId. For example, SendIPRedirects false and
        /// DefaultTTL 64 give two steps: redirects Disable, then time-to-live 64.
        /// </summary>
        public Scenario LoadVrfProperties(int vrfId, VrfPropertiesInformation properties)
        {
            Scenario scenario = new Scenario(Address, true);
            if (properties.SendIPRedirects != null)
            {
                // Booleans map true to Enable and false to Disable, and the enum is cast to int
                // for the property value.
                var value = properties.SendIPRedirects.Value ? FsMIFsIcmpSendRedirectEnable.Values.Enable : FsMIFsIcmpSendRedirectEnable.Values.Disable;
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIFsIcmpSendRedirectEnable).Name,
                    RowIndex = vrfId.ToString(),
                    Value = (int)value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIFsIcmpGlobalTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            if (properties.SendIPUnreachables != null)
            {
                var value = properties.SendIPUnreachables.Value ? FsMIFsIcmpSendUnreachableEnable.Values.Enable : FsMIFsIcmpSendUnreachableEnable.Values.Disable;
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIFsIcmpSendUnreachableEnable).Name,
                    RowIndex = vrfId.ToString(),
                    Value = (int)value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIFsIcmpGlobalTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            if (properties.SendIPMaskReplies != null)
            {
                var value = properties.SendIPMaskReplies.Value ? FsMIFsIcmpNetMaskReplyEnable.Values.Enable : FsMIFsIcmpNetMaskReplyEnable.Values.Disable;
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIFsIcmpNetMaskReplyEnable).Name,
                    RowIndex = vrfId.ToString(),
                    Value = (int)value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIFsIcmpGlobalTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            if (properties.SendIPEchoReplies != null)
            {
                var value = properties.SendIPEchoReplies.Value ? FsMIFsIcmpSendEchoReplyEnable.Values.Enable : FsMIFsIcmpSendEchoReplyEnable.Values.Disable;
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIFsIcmpSendEchoReplyEnable).Name,
                    RowIndex = vrfId.ToString(),
                    Value = (int)value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIFsIcmpGlobalTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            if (properties.DefaultTTL != null)
            {
                // The TTL and both ARP values are written as supplied, with no range check in this
                // method.
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIFsIcmpTimeToLive).Name,
                    RowIndex = vrfId.ToString(),
                    Value = properties.DefaultTTL.Value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIFsIcmpGlobalTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            if (properties.ARPRetries != null)
            {
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIArpMaxRetries).Name,
                    RowIndex = vrfId.ToString(),
                    Value = properties.ARPRetries.Value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIArpTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            if (properties.ARPTimeout != null)
            {
                var isTypeData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsMIArpCacheTimeout).Name,
                    RowIndex = vrfId.ToString(),
                    Value = properties.ARPTimeout.Value
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsMIArpTable).Name, isTypeData, SetTo.SuppliedValueAndWrite));
            }
            return scenario;
        }

        /// <summary>
        /// Moves a physical port into a VRF while it is administratively down. The port is set to
        /// routing mode, its VRF mapping is rewritten, three MSTP port properties are written, the
        /// IP address is assigned, and then the port is brought up. Table rows are indexed by
        /// HardwarePortNumber, while the admin state and MSTP steps go through the port itself.
        /// </summary>
        private void LoadRouterPort(IVrfPort port, int vrfId, string ipAddress, Scenario scenario)
        {
            SetPortAdminState(scenario, port, IfMainAdminStatus.Values.down, SetTo.SuppliedValueAndWrite, false);

            var isIvrData = new GenericPropertyData<int>()
            {
                PropertyName = typeof(IfIvrBridgedIface).Name,
                RowIndex = port.HardwarePortNumber.ToString(),
                Value = (int)IfIvrBridgedIface.Values.Routing
            };
            scenario.AddStep(new SetTablePropertyStep(Address, typeof(IfIvrTable).Name, isIvrData, SetTo.SuppliedValueAndWrite));
            // The mapping row is set notInService before FsVcId changes and set back to active
            // afterwards, so the VRF id is written while the row is not active.
            var rsbData = new GenericPropertyData<int>()
            {
                PropertyName = typeof(FsVcIfRowStatus).Name,
                RowIndex = port.HardwarePortNumber.ToString(),
                Value = (int)FsVcIfRowStatus.Values.notInService
            };
            scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmIfMappingTable).Name, rsbData, SetTo.SuppliedValueAndWrite));
            var istData = new GenericPropertyData<int>()
            {
                PropertyName = typeof(FsVcId).Name,
                RowIndex = port.HardwarePortNumber.ToString(),
                Value = vrfId
            };
            scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmIfMappingTable).Name, istData, SetTo.SuppliedValueAndWrite));
            var isaData = new GenericPropertyData<int>()
            {
                PropertyName = typeof(FsVcIfRowStatus).Name,
                RowIndex = port.HardwarePortNumber.ToString(),
                Value = (int)FsVcIfRowStatus.Values.active
            };
            scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmIfMappingTable).Name, isaData, SetTo.SuppliedValueAndWrite));

            // Value is left unset, so the int default 0 is written; the same holds for the two
            // BPDU properties below. These three steps target port.Address, not the node Address.
            var disableRestrictedRole = new GenericPropertyData<Int32>()
            {
                PropertyName = typeof(FsMstCistPortRestrictedRole).Name
            };
            scenario.AddStep(new SetPropertyStep(port.Address, disableRestrictedRole, SetTo.SuppliedValueAndWrite));

            var disableBPDURx = new GenericPropertyData<Int32>()
            {
                PropertyName = typeof(FsMstCistPortEnableBPDURx).Name
            };
            scenario.AddStep(new SetPropertyStep(port.Address, disableBPDURx, SetTo.SuppliedValueAndWrite));

            var disableBPDUTx = new GenericPropertyData<Int32>()
            {
                PropertyName = typeof(FsMstCistPortEnableBPDUTx).Name
            };
            scenario.AddStep(new SetPropertyStep(port.Address, disableBPDUTx, SetTo.SuppliedValueAndWrite));

            SetRouterPortIPAddress(port, ipAddress, scenario);
            // Bringing the port up is the last step, after the IP address step.
            SetPortAdminState(scenario, port, IfMainAdminStatus.Values.up, SetTo.SuppliedValueAndWrite, false);
        }

        /// <summary>
        /// Uses the same notInService, FsVcId, active mapping sequence as LoadRouterPort, but rows
        /// are indexed by PortNumber. There are no admin state, routing mode or MSTP steps. A port
        /// that is not an IVirtualFrontPort adds no step.
        /// </summary>
        private void LoadVirtualRouterPort(IVrfPort port, int vrfId, string ipAddress, Scenario scenario)
        {
            if (port is IVirtualFrontPort)
            {
                var rsbData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsVcIfRowStatus).Name,
                    RowIndex = port.PortNumber.ToString(),
                    Value = (int)FsVcIfRowStatus.Values.notInService
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmIfMappingTable).Name, rsbData, SetTo.SuppliedValueAndWrite));
                var istData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsVcId).Name,
                    RowIndex = port.PortNumber.ToString(),
                    Value = vrfId
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmIfMappingTable).Name, istData, SetTo.SuppliedValueAndWrite));
                var isaData = new GenericPropertyData<int>()
                {
                    PropertyName = typeof(FsVcIfRowStatus).Name,
                    RowIndex = port.PortNumber.ToString(),
                    Value = (int)FsVcIfRowStatus.Values.active
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(FsVcmIfMappingTable).Name, isaData, SetTo.SuppliedValueAndWrite));

                MethodResult result = new MethodResult();
                // The address string is parsed through IPAddressHelper, and only its IP component
                // is written to IfIpTable in the row for this port number.
                IPAddressHelper _address = IPAddressHelper.FromString(ipAddress, ref result);
                var isaIp = new GenericPropertyData<string>()
                {
                    PropertyName = typeof(IfIpAddrTableProp).Name,
                    RowIndex = port.PortNumber.ToString(),
                    Value = _address.IP.ToString()
                };
                scenario.AddStep(new SetTablePropertyStep(Address, typeof(IfIpTable).Name, isaIp, SetTo.SuppliedValueAndWrite));
            }
        }
        #endregion
    }
}
