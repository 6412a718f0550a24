using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    /// <summary>
    /// The members of the protocol interfaces the Nx0 switch takes part in (spanning tree, link
    /// aggregation, IGMP snooping, MAC ACL, VRF, static routing, VRRP, IGMP, PIM, OSPF) that the
    /// pieces Nx0xx.cs, Nx0xx.LagAndMirroring.cs, Nx0xx.VrrpAndIgmpSnooping.cs, Nx0xx.MacAclAndVrf.cs
    /// and Nx0xx.MulticastAndOspf.cs do not hold: the steps on the switch's tables, the limits of
    /// the switch and the monitoring properties.
    /// </summary>
    public abstract partial class Nx0xx
    {
        private readonly SortedSet<int> reservedMacAclRuleIds = new SortedSet<int>();
        private readonly SortedSet<int> reservedVrrpIds = new SortedSet<int>();

        #region Spanning tree

        private Scenario SetNodeProperty<T>(string propertyName, T value)
        {
            Scenario scenario = new Scenario(Address, true);
            GenericPropertyData<T> data = new GenericPropertyData<T>();
            data.PropertyName = propertyName;
            data.Value = value;
            scenario.AddStep(new SetPropertyStep(Address, data, SetTo.SuppliedValueAndWrite));
            return scenario;
        }

        private Scenario SetPortProperty(INCPort port, string propertyName, int value)
        {
            Scenario scenario = new Scenario(Address, true);
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.PropertyName = propertyName;
            data.Value = value;
            scenario.AddStep(new SetPropertyStep(port.Address, data, SetTo.SuppliedValueAndWrite));
            return scenario;
        }

        /// <summary>
        /// A port's setting in an MST instance: the CIST's on the port (instance 0), else the
        /// switch's MSTI port table (row "hardware port.instance").
        /// </summary>
        private Scenario SetPortInstanceProperty(INCPort port, int instanceId, string cistPropertyName, string mstiPropertyName, int value)
        {
            if (instanceId == 0)
            {
                return SetPortProperty(port, cistPropertyName, value);
            }
            string rowIndex = port.HardwarePortNumber + "." + instanceId;
            return SetProperty<int>(typeof(FsMstMstiPortTable).Name, mstiPropertyName, rowIndex, value);
        }

        public Scenario UnloadMstInstance(int instanceId, List<int> portsToIgnore)
        {
            Scenario scenario = new Scenario(Address, true);
            if (instanceId != 0)
            {
                scenario.AddStep(new DeleteRowStep(Address, typeof(FsMstMstiBridgeTable).Name, instanceId.ToString(), Selection.Measured));
            }
            return scenario;
        }

        public Scenario SetBridgeId(int bridgeId, int instanceId)
        {
            if (instanceId == 0)
            {
                return SetNodeProperty(typeof(FsMstCistBridgePriority).Name, bridgeId);
            }
            return SetProperty<int>(typeof(FsMstMstiBridgeTable).Name, typeof(FsMstMstiBridgePriorityTableProp).Name, instanceId.ToString(), bridgeId, true, true, typeof(FsMstMstiBridgePriorityTableProp).Name);
        }

        public Scenario SetRegion(string name)
        {
            return SetNodeProperty(typeof(FsMstMstiRegionName).Name, name);
        }

        public Scenario SetCompatibility(MstpProtocolType.Values compatibility)
        {
            return SetNodeProperty(typeof(FsMstForceProtocolVersion).Name, (int)compatibility);
        }

        public Scenario SetForwardTime(int forwardTime)
        {
            return SetNodeProperty(typeof(FsMstCistBridgeForwardDelay).Name, forwardTime);
        }

        public Scenario SetHelloTime(int helloTime)
        {
            return SetNodeProperty(typeof(FsMstCistHelloTime).Name, helloTime);
        }

        public Scenario SetHelloTime(IRstpPort port, int helloTime)
        {
            return SetPortProperty(port, typeof(FsMstCistPortHelloTime).Name, helloTime);
        }

        public Scenario SetMaxAging(int maxAging)
        {
            return SetNodeProperty(typeof(FsMstCistBridgeMaxAge).Name, maxAging);
        }

        public Scenario SetRevision(int revision)
        {
            return SetNodeProperty(typeof(FsMstMstiRegionVersion).Name, revision);
        }

        /// <summary>
        /// 1 takes the port in, 2 leaves it out of the instance.
        /// </summary>
        public Scenario SetForcePortState(IRstpPort port, int mstInstanceId, bool enabled)
        {
            return SetPortInstanceProperty(port, mstInstanceId, typeof(FsMstCistForcePortState).Name, typeof(FsMstMstiForcePortStateTableProp).Name, enabled ? 1 : 2);
        }

        public Scenario AddVLANToInstance(int vlanId, int instanceId)
        {
            return SetProperty<int>(typeof(FsMstVlanInstanceMappingTable).Name, typeof(FsMstMapVlanIndexTableProp).Name, instanceId.ToString(), vlanId);
        }

        public Scenario RemoveVLANFromInstance(int vlanId, int instanceId)
        {
            return SetProperty<int>(typeof(FsMstVlanInstanceMappingTable).Name, typeof(FsMstUnMapVlanIndexTableProp).Name, instanceId.ToString(), vlanId);
        }

        /// <summary>
        /// A port fast port is an edge port (1), else not (2).
        /// </summary>
        public Scenario SetPortFast(IRstpPort port, bool configuration)
        {
            return SetPortProperty(port, typeof(FsMstCistPortAdminEdgeStatus).Name, configuration ? 1 : 2);
        }

        public Scenario SetLinkType(IRstpPort port, MStpLinkType linkType)
        {
            return SetPortProperty(port, typeof(FsMstCistPortAdminP2P).Name, (int)linkType);
        }

        public Scenario SetPriority(IRstpPort port, int priority, int instanceId)
        {
            return SetPortInstanceProperty(port, instanceId, typeof(FsMstCistPortPriority).Name, typeof(FsMstMstiPortPriorityTableProp).Name, priority);
        }

        public Scenario SetCost(IRstpPort port, int cost, int instanceId)
        {
            return SetPortInstanceProperty(port, instanceId, typeof(FsMstCistPortPathCost).Name, typeof(FsMstMstiPortPathCostTableProp).Name, cost);
        }

        #endregion

        #region Link aggregation

        public List<int> GetLagNumbers()
        {
            return Enumerable.Range(Lag0Index, this is N70xx ? N70_MAX_LAG : N50_MAX_LAG).ToList();
        }

        public string GetPortNameForLag(int lagNumber)
        {
            return PortNameForLag(lagNumber);
        }

        /// <summary>
        /// The LAG's ports join it; with bringUp the LAG is then switched on.
        /// </summary>
        public Scenario LoadAggregation(ILinkAggregation linkAggregation, bool bringUp)
        {
            Scenario scenario = new Scenario(Address, true);
            foreach (INCPort port in linkAggregation.AggregatedPorts)
            {
                InsertPortIntoLinkAggregation(linkAggregation, port, scenario);
            }
            if (bringUp)
            {
                scenario.Combine(SetLagPortUp(linkAggregation.Address, linkAggregation.PortNumber));
            }
            return scenario;
        }

        /// <summary>
        /// The LAG is switched off and its ports leave it.
        /// </summary>
        public Scenario UnloadAggregation(ILinkAggregation linkAggregation)
        {
            Scenario scenario = SetLagPortDown(linkAggregation.Address, linkAggregation.PortNumber);
            foreach (INCPort port in linkAggregation.AggregatedPorts)
            {
                scenario.Combine(RemovePortFromLAG(port));
            }
            return scenario;
        }

        #endregion

        #region IGMP snooping

        /// <summary>
        /// Snooping on a VLAN: the switch's snooping settings with the first instance, then the
        /// VLAN's row (created active), its version, query interval, maximum response time and
        /// querier, its static router ports and the ports' leave mode.
        /// </summary>
        public Scenario GetIgmpSnoopingLoadScenario(IgmpSnoopingLoadHelper loadHelper)
        {
            Scenario scenario = new Scenario(Address, true);
            if (loadHelper.IsFirstIgmpSnoopingInstance)
            {
                scenario.Combine(AddEnableIGMPSnooping(1, Address));
                scenario.Combine(AddReportProcessConfigLevel((int)loadHelper.ReportProcessConfigLevel, Address, false));
                scenario.Combine(AddReportForwardOnAllPorts((int)loadHelper.ReportForwardOnAllPorts, Address, false));
                scenario.Combine(AddQueryForwardOnAllPorts((int)loadHelper.QueryForwardOnAllPorts, Address, false));
            }
            string rowIndex = GetRowIndexForVlanFilterTable(loadHelper.VlanId);
            scenario.AddStep(new CreateRowStep(Address, typeof(fsSnoopVlanFilterTable).Name, rowIndex, Selection.Measured, true, typeof(fsSnoopVlanRowStatusTableProp).Name, true, (int)fsSnoopVlanRowStatusValues.active));
            scenario.Combine(UpdateEnableIgmpSnoopingOnVlan((int)fsSnoopVlanSnoopStatusValues.enable, loadHelper.VlanId));
            scenario.Combine(SetSnoopingVlanSettings(loadHelper));
            foreach (INCPort port in loadHelper.PortsToCreate ?? new List<INCPort>())
            {
                scenario.Combine(AddSnoopingPort(port));
            }
            foreach (var port in loadHelper.AddedPorts ?? new Dictionary<INCPort, IGMPSnoopingPortProperty>())
            {
                scenario.Combine(SetSnoopingPortLeaveMode(port.Key, port.Value));
            }
            return scenario;
        }

        public Scenario GetIgmpSnoopingModifyScenario(IgmpSnoopingLoadHelper loadHelper)
        {
            Scenario scenario = SetSnoopingVlanSettings(loadHelper);
            foreach (INCPort port in loadHelper.PortsToCreate ?? new List<INCPort>())
            {
                scenario.Combine(AddSnoopingPort(port));
            }
            foreach (var port in (loadHelper.AddedPorts ?? new Dictionary<INCPort, IGMPSnoopingPortProperty>()).Concat(loadHelper.ModifiedPorts ?? new Dictionary<INCPort, IGMPSnoopingPortProperty>()))
            {
                scenario.Combine(SetSnoopingPortLeaveMode(port.Key, port.Value));
            }
            foreach (INCPort port in loadHelper.DeletedPorts ?? new List<INCPort>())
            {
                scenario.Combine(RemoveSnoopingPort(port));
            }
            return scenario;
        }

        public Scenario GetIgmpSnoopingUnloadScenario(IgmpSnoopingLoadHelper loadHelper)
        {
            return RemoveEnableIgmpSnoopingOnVlan(loadHelper.VlanId, true);
        }

        private Scenario SetSnoopingVlanSettings(IgmpSnoopingLoadHelper loadHelper)
        {
            Scenario scenario = UpdateOperationalVersion(loadHelper.OperationalVersion, loadHelper.VlanId);
            scenario.Combine(UpdateQueryInterval(loadHelper.QueryInterval, loadHelper.VlanId));
            scenario.Combine(AddMaxResposeTime(loadHelper.MaximumResponseTime, loadHelper.VlanId));
            scenario.Combine(AddQuerierStatus(loadHelper.SnoopingMode == IGMPSnoopingMode.ProxyReportingWithQuerier ? 1 : 2, loadHelper.VlanId, false));
            if (loadHelper.StaticRouterPorts != null)
            {
                scenario.Combine(SetProperty<string>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanCfgStaticRtrPortListTableProp).Name, GetRowIndexForVlanFilterTable(loadHelper.VlanId), loadHelper.StaticRouterPorts.ToString()));
            }
            return scenario;
        }

        private Scenario SetSnoopingPortLeaveMode(INCPort port, IGMPSnoopingPortProperty property)
        {
            return AddLeaveMode((int)property.IGMPLeaveMode, port.HardwarePortNumber, false);
        }

        /// <summary>
        /// The port's row of the snooping port table ("hardware port.1").
        /// </summary>
        public Scenario AddSnoopingPort(INCPort port)
        {
            Scenario scenario = new Scenario(Address, true);
            scenario.AddStep(new CreateRowStep(Address, typeof(fsSnoopPortTable).Name, port.HardwarePortNumber + ".1", Selection.Measured, true, typeof(fsSnoopPortLeaveModeTableProp).Name, false, 0));
            return scenario;
        }

        public Scenario RemoveSnoopingPort(INCPort port)
        {
            return RemovePortFromSnoopingTable(port.HardwarePortNumber);
        }

        private FullPropertyIdentifier SnoopStatistic(int vlanId, string propertyName)
        {
            return new FullPropertyIdentifier(Address, typeof(fsSnoopStatsTable).Name, propertyName, GetRowIndexForVlanFilterTable(vlanId));
        }

        public FullPropertyIdentifier GetSnoopStatRxGenQueryMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxGenQueriesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxGrpQueryMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxGrpQueriesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxGrpAndSrcQueryMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxGrpAndSrcQueriesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxAsmReportsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxAsmReportsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxSsmReportMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxSsmReportTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxSsmAllowMsgsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxSsmAllowMsgsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxSsmBlockMsgsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxSsmBlockMsgsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatRxAsmLeavesMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatRxAsmLeavesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatTxGenQueryMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatTxGenQueriesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatTxGrpQueryMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatTxGrpQueriesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatTxGrpAndSrcQueryMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatTxGrpAndSrcQueriesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatTxAsmReportMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatTxAsmReportTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatTxSsmReportsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatTxSsmReportsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatTxAsmLeavesMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatTxAsmLeavesTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatUnsuccessfulJoinsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatUnsuccessfulJoinsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatActiveJoinsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatActiveJoinsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatActiveGroupsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatActiveGroupsTableProp).Name); }
        public FullPropertyIdentifier GetSnoopStatDroppedPktsMonitoringProperty(int vlanId) { return SnoopStatistic(vlanId, typeof(fsSnoopStatDroppedPktsTableProp).Name); }

        public FullPropertyIdentifier GetSnoopVlanRtrLocalPortListMonitoringProperty(int vlanId)
        {
            return new FullPropertyIdentifier(Address, typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRtrLocalPortListTableProp).Name, GetRowIndexForVlanFilterTable(vlanId));
        }

        public FullPropertyIdentifier GetSnoopVlanBlkRtrLocalPortListMonitoringProperty(int vlanId)
        {
            return new FullPropertyIdentifier(Address, typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanBlkRtrLocalPortListTableProp).Name, GetRowIndexForVlanFilterTable(vlanId));
        }

        /// <summary>
        /// The switch's multicast forwarding entries of the VLAN (rows "0.vlan.1.source.group"):
        /// one entry per port of the entry's port list (a bit per hardware port).
        /// </summary>
        public List<IgmpSnoopingMonitoringMulticastData> GetAllIgmpSnoopingVlanMCastIpFwdEntries(int vlanId, IGMPMulticastForwardModeProperty.Values forwardMode, ref MethodResult result)
        {
            var entries = new List<IgmpSnoopingMonitoringMulticastData>();
            string prefix = string.Format("0.{0}.1.", vlanId);
            foreach (DataRow row in ReadSwitchTable(typeof(fsSnoopVlanIpFwdTable).Name, ref result).Rows)
            {
                string rowIndex = row[BELROBEX.ElementManager.PropertyTable.ROWINDEX].ToString();
                if (!rowIndex.StartsWith(prefix))
                {
                    continue;
                }
                string source = RowIndexPart(rowIndex, 3, 6);
                string group = RowIndexPart(rowIndex, 7, 10);
                string ports = row[typeof(fsSnoopVlanIpFwdPortListTableProp).Name].ToString();
                foreach (INCPort port in PortList)
                {
                    if (port.HardwarePortNumber >= 1 && port.HardwarePortNumber <= ports.Length && ports[port.HardwarePortNumber - 1] == '1')
                    {
                        entries.Add(new IgmpSnoopingMonitoringMulticastData(port.Address, vlanId, source, group));
                    }
                }
            }
            return entries;
        }

        #endregion

        #region MAC ACL

        /// <summary>
        /// Filter rule numbers 1 to 768 (one filter group of the switch); a deny-all filter of a
        /// rule sits 768 further.
        /// </summary>
        public int MinMacAclRuleId
        {
            get { return 1; }
        }

        public int MaxMacAclRuleId
        {
            get { return MaxACLRules; }
        }

        public bool SupportPortBitmap
        {
            get { return true; }
        }

        public int GetDenyAllOffset()
        {
            return MaxACLRules;
        }

        public List<int> AvailableMacAclRuleIds
        {
            get { return Enumerable.Range(MinMacAclRuleId, MaxMacAclRuleId).Except(reservedMacAclRuleIds).ToList(); }
        }

        public void ReserveMacAclRuleId(int id, ref MethodResult result)
        {
            reservedMacAclRuleIds.Add(id);
        }

        public int ReserveLowestMacAclRuleId(ref MethodResult result)
        {
            int id = AvailableMacAclRuleIds.FirstOrDefault();
            if (id == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.macAclTooManyRulesDefinedForCard, Address));
                return -1;
            }
            reservedMacAclRuleIds.Add(id);
            return id;
        }

        public void UnReserveMacAclRuleId(int id, ref MethodResult result)
        {
            reservedMacAclRuleIds.Remove(id);
        }

        /// <summary>
        /// The MAC addresses the switch can still filter: its rules less those of the other
        /// services, each rule counting once per port it applies to.
        /// </summary>
        public int GetMaxNumberOfMACAddresses(Address vlanAddressToIgnore, int nbrOfPortsToApplyRule)
        {
            int used = reservedMacAclRuleIds.Count;
            return nbrOfPortsToApplyRule > 0 ? Math.Max(0, (MaxACLRules - used) / nbrOfPortsToApplyRule) : MaxACLRules - used;
        }

        /// <summary>
        /// The rules of the service leave the switch (their filter rows).
        /// </summary>
        public Scenario RemoveAclRules(IService service, List<INCPort> enabledPorts, Dictionary<string, MACACLRule> rules)
        {
            Scenario scenario = new Scenario(Address, true);
            foreach (MACACLRule rule in rules.Values)
            {
                scenario.AddStep(new DeleteRowStep(Address, typeof(melremexAclL2FilterTable).Name, rule.RuleNumber.ToString(), Selection.Measured));
            }
            return scenario;
        }

        /// <summary>
        /// Removed rules leave the switch and added ones join it; when the enabled ports changed,
        /// every rule is written again with the new port list.
        /// </summary>
        public Scenario GenerateScenario(MACACLModifyHelper macAclHelper)
        {
            Scenario scenario = new Scenario(Address, true);
            InitializeAllAclPorts();
            foreach (INCPort port in macAclHelper.ExpectedEnabledPorts)
            {
                foreach (INCPort enabledPort in port.AggregatedPorts)
                {
                    SetAclPort(enabledPort.PortNumber, true);
                }
            }
            foreach (MACACLRule rule in macAclHelper.RulesToDelete)
            {
                scenario.AddStep(new DeleteRowStep(Address, typeof(melremexAclL2FilterTable).Name, rule.RuleNumber.ToString(), Selection.Measured));
            }
            bool portsChanged = IsPortListDifferent(macAclHelper.ExpectedEnabledPorts, macAclHelper.MeasuredEnabledPorts);
            IEnumerable<MACACLRule> rulesToWrite = portsChanged
                ? macAclHelper.ExpectedAllowRules.Values.Concat(macAclHelper.ExpectedDenyRules.Values)
                : macAclHelper.RulesToAdd.Concat(macAclHelper.RulesToUpdate);
            foreach (MACACLRule rule in rulesToWrite)
            {
                bool addRow = macAclHelper.RulesToAdd.Contains(rule);
                scenario.Combine(rule.Allow
                    ? AddAclPortsForMacAddress(rule.MacAddress, rule.RuleNumber.ToString(), macAclHelper.VlanID, addRow)
                    : AddDenyMacAddress(rule.MacAddress, rule.RuleNumber.ToString(), macAclHelper.VlanID, addRow));
            }
            return scenario;
        }

        #endregion

        #region VRF and static routing

        /// <summary>
        /// The limits of the switch's routing: 32 contexts, 100 static routes each, an interface
        /// per VLAN interface and port.
        /// </summary>
        public int MaxNumberVRFsPerL3Card
        {
            get { return 32; }
        }

        public int MaxNumberStaticRoutingRulesPerVRF
        {
            get { return 100; }
        }

        public int MaxNumberVRFInterfacesPerL3Card
        {
            get { return HighestPossibleVlanIfIndex - Vlan0Index; }
        }

        /// <summary>
        /// The routes of the VRF as the switch has them (rows "vrf.1.4.dest.len.policy.1.4.next
        /// hop"): connected ones as local, the others as static routing rules.
        /// </summary>
        public List<RoutingRule> RetrieveRoutingTable(int vrfId, ref MethodResult result)
        {
            var rules = new List<RoutingRule>();
            string prefix = vrfId + ".1.4.";
            foreach (DataRow row in ReadSwitchTable(typeof(FsMIStdInetCidrRouteTable).Name, ref result).Rows)
            {
                string rowIndex = row[BELROBEX.ElementManager.PropertyTable.ROWINDEX].ToString();
                string[] parts = rowIndex.Split('.');
                if (!rowIndex.StartsWith(prefix) || parts.Length < 17)
                {
                    continue;
                }
                string destination = string.Join(".", parts, 3, 4) + "/" + parts[7];
                string via = string.Join(".", parts, parts.Length - 4, 4);
                int type;
                int.TryParse(row[typeof(fsMIStdInetCidrRouteTypeTableProp).Name].ToString(), out type);
                int metric;
                int.TryParse(row[typeof(fsMIStdInetCidrRouteMetric1TableProp).Name].ToString(), out metric);
                rules.Add(new RoutingRule(vrfId, destination, via, type == (int)fsMIStdInetCidrRouteTypeTableProp.Values.local ? RuleTypes.Local : RuleTypes.StaticRouting, metric));
            }
            return rules;
        }

        /// <summary>
        /// The static routes of the VRF: the deleted ones leave the switch's route table, the added
        /// ones join it (a remote route, its distance as metric).
        /// </summary>
        public Scenario LoadStaticRouting(StaticRoutingLoadInformation loadInfo)
        {
            Scenario scenario = new Scenario(Address, true);
            foreach (StaticRoutingRule rule in loadInfo.RulesToDelete)
            {
                scenario.AddStep(new DeleteRowStep(Address, typeof(FsMIStdInetCidrRouteTable).Name, StaticRouteRowIndex(loadInfo.VrfId, rule), Selection.Measured));
            }
            foreach (StaticRoutingRule rule in loadInfo.RulesToAdd)
            {
                string rowIndex = StaticRouteRowIndex(loadInfo.VrfId, rule);
                scenario.Combine(SetProperty<int>(typeof(FsMIStdInetCidrRouteTable).Name, typeof(fsMIStdInetCidrRouteTypeTableProp).Name, rowIndex, (int)fsMIStdInetCidrRouteTypeTableProp.Values.remote, true));
                scenario.Combine(SetProperty<int>(typeof(FsMIStdInetCidrRouteTable).Name, typeof(fsMIStdInetCidrRouteMetric1TableProp).Name, rowIndex, rule.Distance));
                scenario.Combine(SetProperty<int>(typeof(FsMIStdInetCidrRouteTable).Name, typeof(fsMIStdInetCidrRouteStatusTableProp).Name, rowIndex, (int)fsMIStdInetCidrRouteStatusTableProp.Values.active));
            }
            return scenario;
        }

        /// <summary>
        /// "vrf.1.4.destination.prefix length.0.0.1.4.next hop" (IPv4, no policy).
        /// </summary>
        private static string StaticRouteRowIndex(int vrfId, StaticRoutingRule rule)
        {
            string[] destination = rule.DestinationAddress.Split('/');
            string prefixLength = destination.Length > 1 ? destination[1] : "32";
            return string.Format("{0}.1.4.{1}.{2}.0.0.1.4.{3}", vrfId, destination[0], prefixLength, rule.ViaAddress);
        }

        #endregion

        #region VRRP

        /// <summary>
        /// The virtual routers the switch runs: 255 VRIDs, 16 virtual routers, 4 in a VRF.
        /// </summary>
        public int MaxNumberVRRPInstances
        {
            get { return 16; }
        }

        public int MaxNumberVRRPInstancesPerVRF
        {
            get { return 4; }
        }

        public int MinVRRPId
        {
            get { return 1; }
        }

        public int MaxVRRPId
        {
            get { return 255; }
        }

        public List<int> AvailableVRRPIds
        {
            get { return Enumerable.Range(MinVRRPId, MaxVRRPId).Except(reservedVrrpIds).ToList(); }
        }

        public void ReserveVRRPId(int id, ref MethodResult result)
        {
            reservedVrrpIds.Add(id);
        }

        public void UnReserveVRRPId(int id, ref MethodResult result)
        {
            reservedVrrpIds.Remove(id);
        }

        /// <summary>
        /// The interface's index in the VRRP tables (a VLAN interface's after Vlan0Index).
        /// </summary>
        private int VrrpInterfaceIndex(VRRPDetail vrrp, Dictionary<string, int> tableIndexes)
        {
            int index;
            if (!tableIndexes.TryGetValue(vrrp.Address.ToString(), out index))
            {
                return -1;
            }
            return vrrp.Address.AddressType == AddressType.ServiceAddress ? Vlan0Index + index : index;
        }

        /// <summary>
        /// A virtual router on an interface: its row of vrrpOperTable with its settings, made
        /// active, and its virtual address.
        /// </summary>
        private Scenario AddVrrpDetailScenario(int vrId, int index, VRRPDetail vrrp)
        {
            string rowIndex = index + "." + vrId;
            string table = typeof(VrrpOperTable).Name;
            Scenario scenario = SetProperty<int>(table, typeof(vrrpOperRowStatusTableProp).Name, rowIndex, (int)vrrpOperRowStatusTableProp.Values.createAndWait, true, true, typeof(vrrpOperRowStatusTableProp).Name);
            scenario.Combine(SetProperty<int>(table, typeof(vrrpOperPriorityTableProp).Name, rowIndex, vrrp.Priority));
            scenario.Combine(SetProperty<int>(table, typeof(vrrpOperAdvertisementIntervalTableProp).Name, rowIndex, Math.Max(1, vrrp.Interval / 1000)));
            scenario.Combine(SetProperty<int>(table, typeof(vrrpOperPreemptModeTableProp).Name, rowIndex, vrrp.Preempt ? 1 : 2));
            if (!string.IsNullOrEmpty(vrrp.TextAuthentication))
            {
                scenario.Combine(SetProperty<int>(table, typeof(vrrpOperAuthTypeTableProp).Name, rowIndex, (int)vrrpOperAuthTypeTableProp.Values.simpleTextPassword));
                scenario.Combine(SetProperty<string>(table, typeof(vrrpOperAuthKeyTableProp).Name, rowIndex, vrrp.TextAuthentication));
            }
            if (!string.IsNullOrEmpty(vrrp.IPv4))
            {
                scenario.Combine(SetProperty<int>(typeof(vrrpAssoIpAddrTable).Name, typeof(vrrpAssoIpAddrRowStatusTableProp).Name, rowIndex + "." + vrrp.IPv4, (int)vrrpAssoIpAddrRowStatusTableProp.Values.createAndGo, true));
            }
            scenario.Combine(SetProperty<int>(table, typeof(vrrpOperRowStatusTableProp).Name, rowIndex, (int)vrrpOperRowStatusTableProp.Values.active));
            scenario.Combine(SetProperty<int>(table, typeof(vrrpOperAdminStateTableProp).Name, rowIndex, (int)vrrpOperAdminStateTableProp.Values.up));
            return scenario;
        }

        /// <summary>
        /// The virtual router leaves the interface (its virtual address, then its row).
        /// </summary>
        public Scenario RemoveVrrpDetailScenario(int vrId, int index, VRRPDetail vrrp)
        {
            string rowIndex = index + "." + vrId;
            Scenario scenario = new Scenario(Address, true);
            string address = string.IsNullOrEmpty(vrrp.OldIPv4) ? vrrp.IPv4 : vrrp.OldIPv4;
            if (!string.IsNullOrEmpty(address))
            {
                scenario.AddStep(new DeleteRowStep(Address, typeof(vrrpAssoIpAddrTable).Name, rowIndex + "." + address, Selection.Measured));
            }
            scenario.AddStep(new DeleteRowStep(Address, typeof(VrrpOperTable).Name, rowIndex, Selection.Measured));
            return scenario;
        }

        public Scenario GenerateScenario(VRRPModifyHelper vrrpHelper)
        {
            Scenario scenario = new Scenario(Address, true);
            foreach (VRRPDetail vrrp in vrrpHelper.VrrpDetailsToDelete)
            {
                scenario.Combine(RemoveVrrpDetailScenario(vrrpHelper.VrId, VrrpInterfaceIndex(vrrp, vrrpHelper.TableIndexes), vrrp));
            }
            foreach (VRRPDetail vrrp in vrrpHelper.VrrpDetailsToUpdate)
            {
                int index = VrrpInterfaceIndex(vrrp, vrrpHelper.TableIndexes);
                scenario.Combine(RemoveVrrpDetailScenario(vrrpHelper.VrId, index, vrrp));
                scenario.Combine(AddVrrpDetailScenario(vrrpHelper.VrId, index, vrrp));
            }
            foreach (VRRPDetail vrrp in vrrpHelper.VrrpDetailsToAdd)
            {
                scenario.Combine(AddVrrpDetailScenario(vrrpHelper.VrId, VrrpInterfaceIndex(vrrp, vrrpHelper.TableIndexes), vrrp));
            }
            return scenario;
        }

        /// <summary>
        /// The virtual router leaves all its interfaces; with the last one VRRP is switched off.
        /// </summary>
        public Scenario GenerateUnloadScenario(VRRPCreateHelper vrrpHelper)
        {
            Scenario scenario = new Scenario(Address, true);
            foreach (VRRPDetail vrrp in vrrpHelper.VRRPDetails)
            {
                scenario.Combine(RemoveVrrpDetailScenario(vrrpHelper.VrId, VrrpInterfaceIndex(vrrp, vrrpHelper.TableIndexes), vrrp));
            }
            if (vrrpHelper.IsLastVrrpInstance)
            {
                scenario.Combine(SetNodeProperty(typeof(FsVrrpStatus).Name, (int)FsVrrpStatus.Values.disabled));
            }
            return scenario;
        }

        /// <summary>
        /// The interface's own address (IfIpTable).
        /// </summary>
        public FullPropertyIdentifier GetInterfaceVrfIPAddressMonitoringProperty(Address interfaceAddress, int vrrpOperTableIndex, int vrID)
        {
            int ifIndex = interfaceAddress.AddressType == AddressType.ServiceAddress ? Vlan0Index + vrrpOperTableIndex : vrrpOperTableIndex;
            return new FullPropertyIdentifier(Address, typeof(IfIpTable).Name, typeof(IfIpAddrTableProp).Name, ifIndex.ToString());
        }

        #endregion

        #region IGMP

        private FullPropertyIdentifier IgmpInterfaceProperty(string tableName, string propertyName, int vlanIfTableIndex)
        {
            return new FullPropertyIdentifier(Address, tableName, propertyName, (Vlan0Index + vlanIfTableIndex).ToString());
        }

        public FullPropertyIdentifier GetIgmpInterfaceFastLeaveStatusTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceFastLeaveStatusTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceRxGenQueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceRxGenQueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceRxGrpQueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceRxGrpQueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceRxGrpAndSrcQueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceRxGrpAndSrcQueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceRxv1v2QueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceRxv1v2QueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceRxv3ReportsTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceRxv3ReportsTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceTxGenQueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceTxGenQueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceTxGrpQueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceTxGrpQueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceTxGrpAndSrcQueriesTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceTxGrpAndSrcQueriesTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceQueryIntervalTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceQueryIntervalTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceQueryMaxResponseTimeTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceQueryMaxResponseTimeTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceLastMembQueryIntvlTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceLastMembQueryIntvlTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceRobustnessIntvlTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceRobustnessTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceVersionTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceVersionTableProp).Name, vlanIfTableIndex); }
        public FullPropertyIdentifier GetIgmpInterfaceQuerierTableProp(int vlanIfTableIndex) { return IgmpInterfaceProperty(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceQuerierTableProp).Name, vlanIfTableIndex); }

        #endregion

        #region PIM

        /// <summary>
        /// PIM runs on up to 16 interfaces of the switch.
        /// </summary>
        public int MaxNbrInterfacesForPIM
        {
            get { return PIM_MAX_NUMBER_OF_INTERFACES; }
        }

        /// <summary>
        /// The interfaces of the PIM instance (rows "ifIndex.1" of fsPimStdInterfaceTable): new
        /// ones join its component, removed ones leave; then its rendezvous points.
        /// </summary>
        private Scenario GeneratePIMInterfaceScenarios(PIMModifyHelper pimHelper)
        {
            Scenario scenario = new Scenario(pimHelper.LoadableElementAddress, true);
            string table = typeof(fsPimStdInterfaceTable).Name;
            foreach (int ifIndex in pimHelper.RemovedInterfaces.Values)
            {
                scenario.AddStep(new DeleteRowStep(Address, table, ifIndex + ".1", Selection.Measured));
            }
            foreach (int ifIndex in pimHelper.NewInterfaces.Values)
            {
                string rowIndex = ifIndex + ".1";
                scenario.Combine(SetProperty<int>(table, typeof(fsPimStdInterfaceStatusTableProp).Name, rowIndex, (int)fsPimStdInterfaceStatusTableProp.Values.createAndWait, true));
                scenario.Combine(SetProperty<int>(table, typeof(fsPimStdInterfaceCompIdTableProp).Name, rowIndex, pimHelper.PIM.ComponentNumber));
                scenario.Combine(SetProperty<int>(table, typeof(fsPimStdInterfaceStatusTableProp).Name, rowIndex, (int)fsPimStdInterfaceStatusTableProp.Values.active));
            }
            foreach (PIMRvPoint rvPoint in pimHelper.PIM.SelectedRvPoints.Values)
            {
                CreateRVPoint(pimHelper.PIM.ComponentNumber, scenario, rvPoint);
            }
            return scenario;
        }

        /// <summary>
        /// The network of a range "a.b.c.d/len".
        /// </summary>
        private static string GetNetworkAddress(string range)
        {
            MethodResult result = new MethodResult();
            IPAddressHelper address = IPAddressHelper.FromString(range, ref result);
            if (!result.Success || address == null || address.SubnetMask == null)
            {
                return range.Split('/')[0];
            }
            byte[] ip = address.IP.GetAddressBytes();
            byte[] mask = address.SubnetMask.GetAddressBytes();
            for (int i = 0; i < ip.Length; i++)
            {
                ip[i] &= mask[i];
            }
            return new System.Net.IPAddress(ip).ToString();
        }

        public Scenario GenerateModifyScenario(PIMModifyHelper pimHelper)
        {
            return GenerateScenario(pimHelper);
        }

        /// <summary>
        /// The instance's interfaces leave its component; with DisablePim, PIM is switched off.
        /// </summary>
        public Scenario GenerateUnloadScenario(PIMCreateHelper pimHelper)
        {
            Scenario scenario = new Scenario(Address, true);
            foreach (DataRow row in ReadSwitchTable(typeof(fsPimStdInterfaceTable).Name).Rows)
            {
                if (row[typeof(fsPimStdInterfaceCompIdTableProp).Name].ToString() == pimHelper.ComponentNumber.ToString())
                {
                    scenario.AddStep(new DeleteRowStep(Address, typeof(fsPimStdInterfaceTable).Name, row[BELROBEX.ElementManager.PropertyTable.ROWINDEX].ToString(), Selection.Measured));
                }
            }
            if (pimHelper.ComponentNumber != 1)
            {
                scenario.AddStep(new DeleteRowStep(Address, typeof(fsPimStdComponentTable).Name, pimHelper.ComponentNumber.ToString(), Selection.Measured));
            }
            if (pimHelper.DisablePim)
            {
                scenario.Combine(SetNodeProperty(typeof(fsPimCmnlpStatusEnable).Name, (int)fsPimCmnlpStatusEnable.Values.disabled));
            }
            return scenario;
        }

        /// <summary>
        /// The RP set the switch learnt; the column names: row index, RP address.
        /// </summary>
        public DataTable GetRvPointTable(out List<string> columnNames)
        {
            columnNames = new List<string> { BELROBEX.ElementManager.PropertyTable.ROWINDEX, typeof(fsPimCmnRPSetRPAddressTableProp).Name };
            return ReadSwitchTable(typeof(fsPimCmnRPSetTable).Name);
        }

        /// <summary>
        /// The elected bootstrap routers; the column names: row index, bootstrap router address.
        /// </summary>
        public DataTable GetBootstrapTable(out List<string> columnNames)
        {
            columnNames = new List<string> { BELROBEX.ElementManager.PropertyTable.ROWINDEX, typeof(fsPimCmnElectedBsrAddressTableProp).Name };
            return ReadSwitchTable(typeof(fsPimCmnElectedBsrTable).Name);
        }

        /// <summary>
        /// The neighbour and interface tables; the column names: row index, the neighbour's
        /// interface, the interface's address, its designated router.
        /// </summary>
        public List<DataTable> GetNeighborTables(out List<string> columnNames)
        {
            columnNames = new List<string> { BELROBEX.ElementManager.PropertyTable.ROWINDEX, typeof(fsPimStdNeighborIfIndexTableProp).Name, typeof(fsPimStdInterfaceAddressTableProp).Name, typeof(fsPimStdInterfaceDRTableProp).Name };
            return new List<DataTable> { ReadSwitchTable(typeof(fsPimStdNeighborTable).Name), ReadSwitchTable(typeof(fsPimStdInterfaceTable).Name) };
        }

        /// <summary>
        /// The multicast route, incoming interface and interface tables; the column names: row
        /// index, the interface's address.
        /// </summary>
        public List<DataTable> GetMulticastTables(out List<string> columnNames)
        {
            columnNames = new List<string> { BELROBEX.ElementManager.PropertyTable.ROWINDEX, typeof(fsPimStdInterfaceAddressTableProp).Name };
            return new List<DataTable> { ReadSwitchTable(typeof(fsPimCmnIpMRouteTable).Name), ReadSwitchTable(typeof(fsPimCmnIpMRouteIifTable).Name), ReadSwitchTable(typeof(fsPimStdInterfaceTable).Name) };
        }

        #endregion

        #region OSPF

        /// <summary>
        /// OSPF runs in 4 areas of the switch, on up to 16 interfaces of a VRF.
        /// </summary>
        public int MaxNumberOSPFAreasPerL3Card
        {
            get { return 4; }
        }

        public int MaxNumberOSPFInterfacesPerVRF
        {
            get { return 16; }
        }

        /// <summary>
        /// The switch's OSPF neighbours and routes, by row index: the neighbour state and router
        /// id, or the route type and area; the names of the state and route type values.
        /// </summary>
        public Dictionary<string, List<KeyValuePair<int, string>>> GetOspfMonitoringData(out Dictionary<int, string> fsMIStdOspfNbrStateValues, out Dictionary<int, string> fsMIOspfRouteTypeValues)
        {
            fsMIStdOspfNbrStateValues = Enum.GetValues(typeof(fsMIStdOspfNbrStateTableProp.Values)).Cast<fsMIStdOspfNbrStateTableProp.Values>().ToDictionary(v => (int)v, v => v.ToString());
            fsMIOspfRouteTypeValues = Enum.GetValues(typeof(fsMIOspfRouteTypeTableProp.Values)).Cast<fsMIOspfRouteTypeTableProp.Values>().ToDictionary(v => (int)v, v => v.ToString());
            var data = new Dictionary<string, List<KeyValuePair<int, string>>>();
            AddOspfRows(data, typeof(fsMIStdOspfNbrTable).Name, typeof(fsMIStdOspfNbrStateTableProp).Name, typeof(fsMIStdOspfNbrRtrIdTableProp).Name);
            AddOspfRows(data, typeof(fsMIOspfRoutingTable).Name, typeof(fsMIOspfRouteTypeTableProp).Name, typeof(fsMIOspfRouteAreaIdTableProp).Name);
            return data;
        }

        private void AddOspfRows(Dictionary<string, List<KeyValuePair<int, string>>> data, string tableName, string valueColumn, string textColumn)
        {
            foreach (DataRow row in ReadSwitchTable(tableName).Rows)
            {
                int value;
                int.TryParse(row[valueColumn].ToString(), out value);
                string key = tableName + "." + row[BELROBEX.ElementManager.PropertyTable.ROWINDEX];
                if (!data.ContainsKey(key))
                {
                    data.Add(key, new List<KeyValuePair<int, string>>());
                }
                data[key].Add(new KeyValuePair<int, string>(value, row[textColumn].ToString()));
            }
        }

        #endregion
    }
}
