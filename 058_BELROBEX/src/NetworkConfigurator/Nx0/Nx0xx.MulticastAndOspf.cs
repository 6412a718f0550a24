/*
 * Builds Scenario step lists that configure IGMP on VLAN interfaces, OSPF per VRF and per
 * interface, and PIM on this network element. Each public entry point starts an empty Scenario and
 * merges in, through Combine, the scenarios returned by private builders. The builders add
 * CreateRowStep and DeleteRowStep entries and merge SetProperty results, keyed by dotted row
 * indices built from a VRF row index, an OSPF area, IP addresses or an interface number offset by
 * Vlan0Index. Rows are created before their properties are written, and status values come after
 * the parameters they cover.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VLANRouting;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    /// <summary>
    /// Class to handle NXEs in the Network Configurator
    /// </summary>
    public abstract partial class Nx0xx : BELROBEX.NetworkConfigurator.Node, BELROBEX.NetworkConfigurator.STP.IRstpNode, BELROBEX.NetworkConfigurator.Interface.ILicensedNetworkElement, BELROBEX.NetworkConfigurator.Interface.ILoadableElementNC, BELROBEX.Common.IAddressedElement, BELROBEX.NetworkConfigurator.IElementNc, BELROBEX.NetworkConfigurator.IGMP.IIgmpEnabledElement, BELROBEX.NetworkConfigurator.IGMPSnooping.IIGMPSnoopingEnabledElement, BELROBEX.NetworkConfigurator.Layer2.IELanEnabledNode, BELROBEX.NetworkConfigurator.Layer2.IVLanEnabledNode, BELROBEX.NetworkConfigurator.LinkAggregation.IAggregatableElement, BELROBEX.NetworkConfigurator.Interface.IAggregatableElement, BELROBEX.NetworkConfigurator.MACACL.IMacAclEnabledElement, BELROBEX.NetworkConfigurator.OSPF.IOspfEnabledElement, BELROBEX.NetworkConfigurator.PIM.IPIMEnabledElement, BELROBEX.NetworkConfigurator.Routing.IStaticRoutingElement, BELROBEX.NetworkConfigurator.VRF.IVRFEnabledElement, BELROBEX.NetworkConfigurator.VRRP.IVRRPEnabledElement, BELROBEX.NetworkConfigurator.VLANRouting.IVLANRoutingNode, BELROBEX.NetworkConfigurator.ICanBeMeasuredModel, BELROBEX.NetworkConfigurator.LinkAggregation.IAvailableLagPortsElement
    {
        /// <summary>
        ///   Generates unloading scenario for disabling IGMP
        /// </summary>
        /// <param name="igmpHelper">BELROBEX.NetworkConfigurator.IGMP.IgmpCreateHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GenerateUnloadScenario(IgmpCreateHelper igmpHelper)
        {
            // The row index is the interface ID shifted by Vlan0Index, the same sum
            // GenerateAddScenario uses, so this delete targets the row that method creates; for
            // example InterfaceId 5 with a Vlan0Index of 100 gives row "105".
            Scenario scn = new Scenario(this.Address, true);
            
            ////Remove IGMP mode of a VLAN interface
            scn.AddStep(new DeleteRowStep(this.Address, typeof(igmpInterfaceTable).Name, (igmpHelper.InterfaceId + Vlan0Index).ToString(), Selection.Measured));
            return scn;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="igmpHelper">BELROBEX.NetworkConfigurator.IGMP.IgmpModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GenerateScenario(IgmpModifyHelper igmpHelper)
        {
            // Dispatches on VrfAction: Add builds the full IGMP row, Remove deletes it, and any
            // other action value yields a scenario with no steps.
            if (igmpHelper.VrfAction == IgmpModifyHelper.Action.Add)
            {
                return GenerateAddScenario(igmpHelper);
            }
            else if (igmpHelper.VrfAction == IgmpModifyHelper.Action.Remove)
            {
                return GenerateRemoveScenario(igmpHelper);
            }
            ////Other cases
            else
            {
                return new Scenario(this.Address, true);
            }
        }

        /// <summary>
        ///   Generates scenario for Removing  Vrf Config
        /// </summary>
        /// <param name="igmpHelper">IgmpModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario GenerateRemoveScenario(IgmpModifyHelper igmpHelper)
        {
            Scenario scn = new Scenario(this.Address, true);
            // Uses the same index rule as GenerateAddScenario, so Remove deletes exactly the row
            // that Add created.
            string igmpIndex = (igmpHelper.InterfaceId + this.Vlan0Index).ToString();
            ////Removing IGMP mode of a VLan interface
            scn.AddStep(new DeleteRowStep(this.Address, typeof(igmpInterfaceTable).Name, igmpIndex, Selection.Measured));
            return scn;
        }

        /// <summary>
        ///   Generates scenario for adding VrfConfig
        /// </summary>
        /// <param name="igmpHelper">IgmpModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario GenerateAddScenario(IgmpModifyHelper igmpHelper)
        {
            Scenario scn = new Scenario(this.Address, true);
            // The row is created first, then each parameter is written into it, and the status
            // property last, so every SetProperty below targets a row created earlier in the
            // scenario's order.
            string igmpIndex = (igmpHelper.InterfaceId + this.Vlan0Index).ToString();
            ////Set IGMP mode of a VLAN interface
            scn.AddStep(new CreateRowStep(this.Address, typeof(igmpInterfaceTable).Name, igmpIndex, Selection.Measured));
            scn.Combine(SetProperty<int>(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceQueryIntervalTableProp).Name, igmpIndex, igmpHelper.QueryInterval));
            scn.Combine(SetProperty<int>(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceQueryMaxResponseTimeTableProp).Name, igmpIndex, igmpHelper.QueryMaxRespTime));
            scn.Combine(SetProperty<int>(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceRobustnessTableProp).Name, igmpIndex, igmpHelper.Robustness));
            scn.Combine(SetProperty<int>(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceVersionTableProp).Name, igmpIndex, igmpHelper.Version));
            // The last-member query interval is written only when Version is not 1, since IGMP
            // version 1 has no leave messages for that interval to apply to.
            if (igmpHelper.Version != 1)
            {
                scn.Combine(SetProperty<int>(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceLastMembQueryIntvlTableProp).Name, igmpIndex, igmpHelper.LastMemberQueryInterval));
            }

            // Fast leave lives in the separate fsIgmpInterfaceTable but uses the same index;
            // ImmediateLeave maps true to 1 and false to 0.
            scn.Combine(SetProperty<int>(typeof(fsIgmpInterfaceTable).Name, typeof(fsIgmpInterfaceFastLeaveStatusTableProp).Name, igmpIndex, igmpHelper.ImmediateLeave ? 1 : 0));
            // Status 1 is written after all parameters, making it the final step for this row.
            scn.Combine(SetProperty<int>(typeof(igmpInterfaceTable).Name, typeof(igmpInterfaceStatusTableProp).Name, igmpIndex, 1));
            return scn;
        }

        /// <summary>
        /// Generates the scenario to run before an OSPF modification.
        /// </summary>
        /// <param name="ospfFHelper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GeneratePreModifyScenario(OSPFModifyHelper ospfFHelper)
        {
            // Returns a scenario bound to helper.ElementAddress with no steps, so nothing runs
            // before an OSPF modification.
            Scenario scenario = new Scenario(ospfFHelper.ElementAddress, true);

            return scenario;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="helper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GenerateLoadScenario(OSPF.OSPFModifyHelper helper)
        {
            // The outer scenario is addressed by helper.ElementAddress, while the private OSPF
            // builders address their own steps to this.Address.
            Scenario scn = new Scenario(helper.ElementAddress, true);
            scn.Combine(CreateScenariosForLoadingRouters(helper));
            return scn;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="helper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GenerateUnloadScenario(OSPFModifyHelper helper)
        {
            // CreateScenariosForUnLoadingRouters returns a scenario with no steps, so the unload
            // scenario is empty as well.
            Scenario scn = new Scenario(helper.ElementAddress, true);
            scn.Combine(CreateScenariosForUnLoadingRouters(helper));
            return scn;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="helper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GenerateModifyScenario(OSPFModifyHelper helper)
        {
            // CreateScenariosForModifyRouters adds no steps, so a modify yields an empty scenario.
            Scenario scn = new Scenario(helper.ElementAddress, true);
            scn.Combine(CreateScenariosForModifyRouters(helper));
            return scn;
        }

        /////Method to generate OSPF modification scenary
        ////<param name="helper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        ////<returns>BELROBEX.Scenario</returns>
        private Scenario CreateScenariosForModifyRouters(OSPFModifyHelper helper)
        {
            Scenario scenario = new Scenario(helper.ElementAddress, true);

            return scenario;
        }

        /// <summary>
        /// This Method unloads interface  Details
        /// </summary>
        /// <param name="theInterface">Interface</param>
        /// <param name="vrfID">Vrf Id in VrfTable</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario UnloadInterface(VrfInterfaceDetail theInterface, string vrfID)
        {
            // Deletes one OSPF interface row indexed "vrfID.ip.0", the same shape
            // CreateScenariosForLoadingRouters builds for LoadOSPFInterface.
            Scenario unloadInterface = new Scenario(this.Address, true);
            
            // Create the MIB table index 
            string rowIndex = string.Format("{0}.{1}.0", vrfID, theInterface.IpAddress);
            unloadInterface.AddStep(new DeleteRowStep(this.Address, typeof(fsMIStdOspfIfTable).Name, rowIndex, Selection.Measured));
            return unloadInterface;
        }
        
        /// <summary>
        /// Clear individual OSPF ranges
        /// </summary>
        /// <param name="vrf">OSPF Vrf</param>
        /// <param name="rowIndex">Index of the vrf table in the mib file</param>
        ///<param name="areaNo">areaNo</param>
        /// <returns>Scenarios needed to change OSPF ranges</returns>
        private Scenario ClearOSPFRanges(VRFDetail vrf, string rowIndex, string areaNo)
        {
            // Deletes one area aggregate row per configured range, using the index layout
            // LoadOSPFVRF uses to activate them, so the rows removed are the ones a load added.
            Scenario scenario = new Scenario(this.Address, true);
            foreach (var range in vrf.Range)
            {
                // Empty entries in vrf.Range are skipped, so an empty list, or one holding only
                // empty strings, adds no steps.
                if (range == string.Empty)
                {
                    continue;
                }

                MethodResult methodResult = MethodResult.OK;
                var rangeIpAddressHelper = IPAddressHelper.FromString(range, ref methodResult);

                // The index is rowIndex, then the area, then the literal 3, then the range address
                // and mask as rendered by IPAddressHelper; the area precedes the address here,
                // unlike the summary-address index.
                var rowIndexRange = string.Format("{0}.{1}.3.{2}.{3}", rowIndex, areaNo, rangeIpAddressHelper.IP, rangeIpAddressHelper.SubnetMask);
                scenario.AddStep(new DeleteRowStep(this.Address, typeof(fsMIStdOspfAreaAggregateTable).Name, rowIndexRange, Selection.Measured));
            }

            return scenario;
        }

        /// <summary>
        /// Clear individual OSPF summary address
        /// </summary>
        /// <param name="vrf">OSPF Vrf</param>
        /// <param name="rowIndex">Index of the vrf table in the mib file</param>
        ///<param name="areaNo">areaNo</param>
        /// <returns>Scenarios needed to change OSPF summary address</returns>
        private Scenario ClearOSPFSummaryAddresses(VRFDetail vrf, string rowIndex, string areaNo)
        {
            // Mirrors ClearOSPFRanges for summary addresses, deleting the AS-external aggregation
            // rows that LoadOSPFVRF activates.
            Scenario scenario = new Scenario(this.Address, true);
            foreach (var summaryAddress in vrf.SummaryAddress)
            {
                if (summaryAddress == string.Empty)
                {
                    continue;
                }

                MethodResult methodResult = MethodResult.OK;
                var summaryAddressIpAddressHelper = IPAddressHelper.FromString(summaryAddress, ref methodResult);

                // Here the area number is the last component: rowIndex.address.mask.area.
                var rowIndexSummaryAddress = string.Format("{0}.{1}.{2}.{3}", rowIndex, summaryAddressIpAddressHelper.IP, summaryAddressIpAddressHelper.SubnetMask, areaNo);
                scenario.AddStep(new DeleteRowStep(this.Address, typeof(fsMIOspfAsExternalAggregationTable).Name, rowIndexSummaryAddress, Selection.Measured));
            }

            return scenario;
        }

        /// <summary>
        /// This method returns scenario for clearing OSPF default information originate.
        /// <h5>vrfID.0.0.0.0.0.0.0.0.0</h5>
        /// </summary>
        /// <param name="vrfID">vrfID</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario ClearOSPFDefaultInformationOriginateAlways(string vrfID)
        {
            Scenario scenario = new Scenario(this.Address, true);

            // The default-originate row index is the VRF row index followed by nine zero
            // components; vrfID "3" gives "3.0.0.0.0.0.0.0.0.0", matching extrouterBegin in
            // LoadOSPFVRF.
            string rowIndex = vrfID + ".0.0.0.0.0.0.0.0.0";
            scenario.AddStep(new DeleteRowStep(this.Address, typeof(fsMIOspfExtRouteTable).Name, rowIndex, Selection.Measured));   

            return scenario;
        }

        /// <summary>
        /// Unloads the  Vrf Specific  Values
        /// </summary>
        /// <param name="areaNo">OSPF Area (a.b.c.d, Backbone or Stub)</param>
        /// <param name="vrf">vrf</param>
        /// <param name="rowIndex">Index of the vrf table in the mib file</param>
        /// <param name="vrfOwner">True if only one VRF is loaded and its its selected also to load router ID</param>
        /// <returns>Unload scenario</returns>
        private Scenario UnloadOSPFVrf(VRFDetail vrf, string rowIndex, bool vrfOwner, string areaNo)
        {
            // Removes OSPF VRF configuration in a fixed order: ranges and summary addresses first,
            // then the default-originate row, then the area rows, and last the VRF's admin state
            // and row. Every row indexed under rowIndex is therefore deleted before the VRF row
            // itself.
            Scenario unloadVfr = new Scenario(this.Address, true);
            ////Setting  Ranges
            unloadVfr.Combine(ClearOSPFRanges(vrf, rowIndex, areaNo));
            ////Setting  Summary Address
            unloadVfr.Combine(ClearOSPFSummaryAddresses(vrf, rowIndex, areaNo));
            //// Default Information OriginateAlways
            if (vrfOwner)
            {
                // Default-originate is cleared only when vrfOwner is true and the VRF has
                // DefaultInformationOriginateAlways set.
                if (vrf.DefaultInformationOriginateAlways)
                {
                    unloadVfr.Combine(ClearOSPFDefaultInformationOriginateAlways(rowIndex));
                }
            }

            // Delete Areas
            if (areaNo != "0.0.0.0")
            {
                unloadVfr.AddStep(new DeleteRowStep(this.Address, typeof(fsMIStdOspfAreaTable).Name, rowIndex + "." + areaNo, Selection.Measured));
                unloadVfr.AddStep(new DeleteRowStep(this.Address, typeof(fsMIStdOspfStubAreaTable).Name, rowIndex + "." + areaNo + ".0", Selection.Measured));
            }
            
            // Only the owner disables the OSPF admin state. Row "0" is disabled but never deleted,
            // while any other VRF row is also removed, matching LoadOSPFVRF, which adds the
            // router-ID row only when rowIndex is not "0".
            if (vrfOwner)
            {
                // Setting VRF to unloaded state
                unloadVfr.Combine(SetProperty<int>(typeof(fsMIStdOspfTable).Name, typeof(fsMIStdOspfAdminStateTableProp).Name, rowIndex, (int)fsMIStdOspfTableProp.fsMIStdOspfAdminStatus.disabled));
                if (rowIndex != "0")
                {
                    unloadVfr.AddStep(new DeleteRowStep(this.Address, typeof(fsMIStdOspfTable).Name, rowIndex, Selection.Measured));    
                }
            }

            return unloadVfr;
        }
        
        /// <summary>
        ///   Generates scenario for unloading  OSPF Interface details.
        /// </summary>
        /// <param name="helper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario CreateScenariosForUnLoadingRouters(OSPFModifyHelper helper)
        {
            // Returns a scenario bound to helper.ElementAddress with no steps.
            Scenario scenario = new Scenario(helper.ElementAddress, true);
            
            return scenario;
        }

        /// <summary>
        /// This Method loads  Vrf Specific  Values
        /// </summary>
        /// <param name="areaNo">OSPF Area (a.b.c.d, Backbone or Stub)</param>
        /// <param name="theVRF">VRF configuratio to load</param>
        /// <param name="rfc1583Compatible"> Is Router Id based on this Vrf</param>
        /// <param name="rowIndex">Index to the VrfTable MIB</param>
        ///<param name="vrfOwner"> vrf Owner</param>
        ///<param name="areaSummarize">AreaSummarize</param>
        ///<param name="addRowsForSettings">Should we create new rows for OSPF settings (eg. summary addresses etc) - if this VRF has RouterID we want to create these new rows, in other cases we just want to set them</param>
        ///<param name="createArea"> if we want to create an Areartable after the Vrf is loaded</param>
        ///<returns>BELROBEX.Scenario</returns>
        private Scenario LoadOSPFVRF(string areaNo, VRFDetail theVRF, bool rfc1583Compatible, string rowIndex, bool vrfOwner, bool areaSummarize, bool addRowsForSettings, bool createArea)
        {
            Scenario scenario = new Scenario(this.Address, true);

            if (vrfOwner)
            {
                // vrfOwner is already true here, so addRow reduces to rowIndex != "0": row "0" has
                // its router ID set in place, and any other VRF row is added as the router ID is
                // written.
                bool addRow = rowIndex != "0" & vrfOwner;
                scenario.Combine(SetProperty<string>(typeof(fsMIStdOspfTable).Name, typeof(fsMIStdOspfRouterIdTableProp).Name, rowIndex, theVRF.RouterID, addRow));

                // Admin state is enabled after the router ID is written, the reverse of
                // UnloadOSPFVrf, which disables it before deleting the row.
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfTable).Name, typeof(fsMIStdOspfAdminStateTableProp).Name, rowIndex, (int)fsMIStdOspfTableProp.fsMIStdOspfAdminStatus.enabled));
            }
            ////Setting  Specific  Areas

            bool importAsExtern = areaNo != "0.0.0.0";
            if (areaNo != "0.0.0.0")
            {
                string rowIndexStub = rowIndex + "." + areaNo + ".0";

                // With createArea false, the area and stub writes below target rows that this
                // scenario does not create.
                if (createArea)
                {
                    scenario.AddStep(new CreateRowStep(this.Address, typeof(fsMIStdOspfAreaTable).Name, rowIndex + "." + areaNo, Selection.Measured));    
                }
                
                ////Import AsExtern
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfAreaTable).Name, typeof(fsMIStdOspfImportAsExternTableProp).Name, rowIndex + "." + areaNo, importAsExtern ? 2 : 1));
                ////Area summarize
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfAreaTable).Name, typeof(fsMIStdOspfAreaSummaryTableProp).Name, rowIndex + "." + areaNo, areaSummarize ? (int)fsMIStdOspfAreaTableProp.fsMIStdOspfAreaSummary.areaSummarySend : (int)fsMIStdOspfAreaTableProp.fsMIStdOspfAreaSummary.areaSummaryNoSend));
                /////Rowset tatus
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfAreaTable).Name, typeof(fsMIStdOspfAreaStatusTableProp).Name, rowIndex + "." + areaNo, (int)fsMIStdOspfAreaTableProp.fsMIStdOspfAreaStatus.active));
                // The stub row is created only after the area row has been set active, and it gets
                // DefaultRouteCost as its metric before its own status is set active.
                if (createArea)
                {
                    scenario.AddStep(new CreateRowStep(this.Address, typeof(fsMIStdOspfStubAreaTable).Name, rowIndexStub, Selection.Measured));    
                }
                // Default Cost
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfStubAreaTable).Name, typeof(fsMIStdOspfStubMetricTableProp).Name, rowIndexStub, theVRF.DefaultRouteCost));
                //Row status
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfStubAreaTable).Name, typeof(fsMIStdOspfStubStatusTableProp).Name, rowIndexStub, (int)fsMIStdOspfStubAreaTableProp.fsMIStdOspfStubStatus.active));
            }

            // For the backbone importAsExtern is false, so ImportAsExtern is written as 1, and the
            // ASBR status follows the VRF's ASBRRouter flag.
            if (areaNo == "0.0.0.0")
            {
                ////ImportAsExtern
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfTable).Name, typeof(fsMIStdOspfASBdrRtrStatusTableProp).Name, rowIndex, theVRF.ASBRRouter ? (int)fsMIStdOspfTableProp.fsMIStdOspfASBdrRtrStatus.enabled : (int)fsMIStdOspfTableProp.fsMIStdOspfASBdrRtrStatus.disabled));
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfAreaTable).Name, typeof(fsMIStdOspfImportAsExternTableProp).Name, rowIndex + "." + areaNo, importAsExtern ? 2 : 1));    

                // The default-originate row is added only when addRowsForSettings is set, which
                // CreateScenariosForLoadingRouters passes with the same value as vrfOwner. The
                // metric below is written whenever the flag is set, so for a non-owner it targets
                // a row this scenario does not add.
                if (addRowsForSettings)
                {
                    if (theVRF.DefaultInformationOriginateAlways)
                    {
                        string extrouterBegin = rowIndex + ".0.0.0.0.0.0.0.0.0";
                        // The trailing true sits in the add-row position, the same argument
                        // LoadOSPFInterface fills from its addRow parameter.
                        scenario.Combine(SetProperty<int>(typeof(fsMIOspfExtRouteTable).Name, typeof(fsMIOspfExtRouteStatusTableProp).Name, extrouterBegin, (int)fsMIOspfExtRouteTableProp.fsMIOspfExtRouteStatus.active, true));
                    }
                }

                // Default Information OriginateAlways
                if (theVRF.DefaultInformationOriginateAlways)
                {
                    string extrouterBegin = rowIndex + ".0.0.0.0.0.0.0.0.0";
                    scenario.Combine(SetProperty<int>(typeof(fsMIOspfExtRouteTable).Name, typeof(fsMIOspfExtRouteMetricTableProp).Name, extrouterBegin, theVRF.DefaultInformationOriginateAlwaysCost));    
                }

                //redistribute
                int redistributeMask = 0;
                // The redistribution mask is the sum of the enum values of each enabled source;
                // with only RedistributeStatic and RedistributeConnected set it equals Static +
                // Direct, and with none set it stays 0.
                if (theVRF.RedistributeStatic)
                {
                    redistributeMask += (int)fsMIOspfRRDRouteTableProp.fsMIOspfRRDSrcProtoMaskEnable.Static; 
                }
                if (theVRF.RedistributeConnected)
                {
                    redistributeMask += (int)fsMIOspfRRDRouteTableProp.fsMIOspfRRDSrcProtoMaskEnable.Direct; 
                }
                if (theVRF.RedistributeRIP)
                {
                    redistributeMask += (int)fsMIOspfRRDRouteTableProp.fsMIOspfRRDSrcProtoMaskEnable.RIP;
                }
                if (theVRF.RedistributeBGP)
                {
                    redistributeMask += (int)fsMIOspfRRDRouteTableProp.fsMIOspfRRDSrcProtoMaskEnable.BGP;
                }
                
                // The redistribution row is set active and given the mask only for an ASBR;
                // without ASBRRouter the computed mask is not written.
                if (theVRF.ASBRRouter)
                {
                    scenario.Combine(SetProperty<int>(typeof(fsMIOspfRRDRouteTable).Name, typeof(fsMIOspfRRDStatusTableProp).Name, rowIndex, (int)fsMIOspfRRDRouteTableProp.RowStatus.active));
                    scenario.Combine(SetProperty<int>(typeof(fsMIOspfRRDRouteTable).Name, typeof(fsMIOspfRRDSrcProtoMaskEnableTableProp).Name, rowIndex, redistributeMask));    
                }
                
            }

            //ABRType
            scenario.Combine(SetProperty<int>(typeof(fsMIOspfTable).Name, typeof(fsMIOspfABRTypeTableProp).Name, rowIndex, (int)theVRF.ABRType));
            // ABR type and RFC 1583 compatibility go to fsMIOspfTable for every VRF, owner or not,
            // whatever the area.
            scenario.Combine(SetProperty<int>(typeof(fsMIOspfTable).Name, typeof(fsMIOspfRFC1583CompatibilityTableProp).Name, rowIndex, rfc1583Compatible ? (int)fsMIOspfTableProp.fsMIOspfRFC1583Compatibility.enableCompatibilty : (int)fsMIOspfTableProp.fsMIOspfRFC1583Compatibility.disableCompatibilty));
            //// Ranges
            foreach (var range in theVRF.Range)
            {
                // Empty strings are skipped. Each remaining range is parsed by
                // IPAddressHelper.FromString, and its aggregate row is added as active in one
                // SetProperty call, under the index that ClearOSPFRanges deletes.
                if (range == string.Empty)
                {
                    continue;
                }

                MethodResult methodResult = MethodResult.OK;
                var rangeIpAddressHelper = IPAddressHelper.FromString(range, ref methodResult);

                var rowIndexRange = string.Format("{0}.{1}.3.{2}.{3}", rowIndex, areaNo, rangeIpAddressHelper.IP, rangeIpAddressHelper.SubnetMask);
                scenario.Combine(SetProperty<int>(typeof(fsMIStdOspfAreaAggregateTable).Name, typeof(fsMIStdOspfAreaAggregateStatusTableProp).Name, rowIndexRange, (int)fsMIStdOspfAreaAggregateTableProp.fsMIStdOspfAreaAggregateStatus.active, true));
            }

            //// Summary Addresses
            foreach (var summaryAddress in theVRF.SummaryAddress)
            {
                // Summary addresses follow the same pattern with the area last in the index,
                // matching ClearOSPFSummaryAddresses.
                if (summaryAddress == string.Empty)
                {
                    continue;
                } 
                MethodResult methodResult = MethodResult.OK;
                IPAddressHelper summaryAddressIpAddressHelper = IPAddressHelper.FromString(summaryAddress, ref methodResult);
                var rowIndexSummaryAddress = string.Format("{0}.{1}.{2}.{3}", rowIndex, summaryAddressIpAddressHelper.IP, summaryAddressIpAddressHelper.SubnetMask, areaNo);
                scenario.Combine(SetProperty<int>(typeof(fsMIOspfAsExternalAggregationTable).Name, typeof(fsMIOspfAsExternalAggregationStatusTableProp).Name, rowIndexSummaryAddress, (int)fsMIOspfAsExternalAggregationTableProp.fsMIOspfAsExternalAggregationStatus.active, true));    
            }
            return scenario;
        }

        /// <summary>
        /// Method to Load Detials about Interface
        /// </summary>
        /// <param name="theInterface">Interface</param>
        /// <param name="areaNo">AreaNo</param>
        /// <param name="rowindex">rowindex</param>
        /// <param name="vrfID">Vrf Id in the VrfTable</param>
        /// <param name="addRow">To Add row in the OSPF interface Table</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario LoadOSPFInterface(string areaNo, VrfInterfaceDetail theInterface, string rowindex, string vrfID, bool addRow = true)
        {
            // Configures one OSPF interface row. The area ID write carries addRow so it can add
            // the row; timers, priority and optional simple authentication follow, then row status
            // active. After that come the metric, in fsMIStdOspfIfMetricTable at index rowindex +
            // ".0", and the passive flag in fsMIOspfIfTable.
            Scenario loadInterface = new Scenario(this.Address, true);

            //// Area No
            loadInterface.Combine(SetProperty<string>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfAreaIdTableProp).Name, rowindex, areaNo, addRow));
            //// Retransmit time
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfRetransIntervalTableProp).Name, rowindex, theInterface.RetransmitInterval));
            //// Transmit Delay
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfTransitDelayTableProp).Name, rowindex, theInterface.TransmitDelay));
            //// Priority
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfRtrPriorityTableProp).Name, rowindex, theInterface.Priority));
            //// Hello Interval
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfHelloIntervalTableProp).Name, rowindex, theInterface.HelloInterval));
            //// Dead Interval
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfRtrDeadIntervalTableProp).Name, rowindex, theInterface.DeadInterval));
            //// Authentication key
            if (theInterface.AuthenticationKey != string.Empty)
            {
                // A non-empty simple key sets the auth type to simplePassword; an empty string
                // skips both writes.
                loadInterface.Combine(SetProperty<string>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfAuthKeyTableProp).Name, rowindex, theInterface.AuthenticationKey));
                loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfAuthTypeTableProp).Name, rowindex, (int)fsMIStdOspfIfTableProp.fsMIStdOspfIfAuthType.simplePassword));
            }

            //// Row status
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfStatusTableProp).Name, rowindex, (int)fsMIStdOspfIfTableProp.RowStatus.active));
            //// Next is the metric, but we will need index form the network for it
            string metricTableIndex = rowindex + ".0";
            //// metric
            loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfMetricTable).Name, typeof(fsMIStdOspfIfMetricValueTableProp).Name, metricTableIndex, theInterface.Cost));

            //// Passive
            loadInterface.Combine(SetProperty<int>(typeof(fsMIOspfIfTable).Name, typeof(fsMIOspfIfPassiveTableProp).Name, rowindex, theInterface.Passive ? (int)fsMIOspfIfTableProp.fsMIOspfIfPassive.enabled : (int)fsMIOspfIfTableProp.fsMIOspfIfPassive.disabled));
            //// MessageDigestKey
            if (theInterface.MessageDigestKey != string.Empty)
            {
                // The MD5 key uses its own index "vrfID.ip.0.128", built from the VRF ID and
                // interface address rather than from rowindex. This auth-type write comes after
                // the simple-password one, so an interface with both keys ends with auth type md5.
                string tableIndex = string.Format("{0}.{1}.0.128", vrfID, theInterface.IpAddress);
                loadInterface.Combine(SetProperty<string>(typeof(fsMIOspfIfMD5AuthTable).Name, typeof(fsMIOspfIfMD5AuthKeyTableProp).Name, tableIndex, theInterface.MessageDigestKey));
                loadInterface.Combine(SetProperty<int>(typeof(fsMIStdOspfIfTable).Name, typeof(fsMIStdOspfIfAuthTypeTableProp).Name, rowindex, (int)fsMIStdOspfIfTableProp.fsMIStdOspfIfAuthType.md5));
            }

            return loadInterface;
        }

        /////Method to create Scenario OSPF Client Router details
        ////<param name="helper">BELROBEX.NetworkConfigurator.OSPF.OSPFModifyHelper</param>
        ////<returns>BELROBEX.Scenario</returns>
        private Scenario CreateScenariosForLoadingRouters(OSPFModifyHelper helper)
        {
            // Loads every selected VRF first and then every selected interface. Each is loaded
            // only when its VRF address has a row ID in helper.VRFIds and is in
            // VrfAddressesOnCurrentElement; all others are skipped without steps.
            Scenario scenario = new Scenario(helper.ElementAddress, true);
            
            var routerIdsToHandle = helper.RouterIDsToHandle();
            // One area number, taken from helper.OSPF, is applied to every VRF and interface in
            // this call.
            var areaNo = helper.OSPF.AreaNo;
            //// Load Vrf
            foreach (var vrfNodeToVRFDetail in helper.OSPF.SelectedVRFs)
            {
                VRFDetail theVRF = vrfNodeToVRFDetail.Value;

                ////Make checking if the vrfaddress belongs to the NXE
                if (helper.VRFIds.ContainsKey(theVRF.VrfAddress) &&
                    helper.VrfAddressesOnCurrentElement.Contains(theVRF.VrfAddress))
                {
                    bool rfc1583Compatible = helper.OSPF.Rfc1583Compatible;

                    string vrfRowIndex = helper.VRFIds[vrfNodeToVRFDetail.Key.Address].ToString();
                    // Only VRFs whose address is in RouterIDsToHandle get the owner-only settings;
                    // the others receive area, ABR, RFC 1583 and aggregate settings only. The same
                    // flag is passed for vrfOwner and addRowsForSettings, and createArea is always
                    // true here.
                    bool notFrist = routerIdsToHandle.ContainsKey(vrfNodeToVRFDetail.Key.Address);
                    bool areaSummarize = helper.OSPF.AreaSummarize;
                    scenario.Combine(LoadOSPFVRF(areaNo, theVRF, rfc1583Compatible, vrfRowIndex, notFrist, areaSummarize, notFrist, true));
                }
            }

            //// Load all Intrfaces
            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> theInterfaceKWP in helper.OSPF.SelectedInterfaces)
            {
                VrfInterfaceDetail theInterface = theInterfaceKWP.Value;

                if (helper.VRFIds.ContainsKey(theInterface.VrfAddress) && helper.VrfAddressesOnCurrentElement.Contains(theInterface.VrfAddress))
                {
                    string vrfRowIndex = helper.VRFIds[theInterfaceKWP.Key.VRFAddress].ToString();
                    string interfaceIndex = string.Format("{0}.{1}.0", vrfRowIndex, theInterface.IpAddress);

                    // addRow keeps its default of true, so each interface's area-ID write adds the
                    // row.
                    scenario.Combine(LoadOSPFInterface(areaNo, theInterface, interfaceIndex, vrfRowIndex));
                }
            }

            return scenario;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="pimHelper">BELROBEX.NetworkConfigurator.PIM.PIMModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        public Scenario GenerateScenario(PIMModifyHelper pimHelper)
        {
            // Builds PIM configuration in order: remap service-address interface numbers, enable
            // PIM globally, write the component, then the interfaces.
            Scenario scenario = new Scenario(pimHelper.LoadableElementAddress, true);

            // Enumerates a copy so the loop can assign into pimHelper.NewInterfaces without
            // changing the collection it iterates; the assignments alter the caller's helper.
            Dictionary<ProtocolAndInterfaceAddressKey, int> newInterfacesCopy = new Dictionary<ProtocolAndInterfaceAddressKey, int>(pimHelper.NewInterfaces);
            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, int> kvp in newInterfacesCopy)
            {
                if (kvp.Key.InterfaceAddress.AddressType == AddressType.ServiceAddress)
                {
                    // Service-address entries are rewritten as value - 1000 + Vlan0Index; for
                    // example 1003 with a Vlan0Index of 100 becomes 103. Other address types keep
                    // their numbers.
                    pimHelper.NewInterfaces[kvp.Key] = kvp.Value - 1000 + this.Vlan0Index;
                }
            }

            scenario.Combine(EnableDisablePIM(BELROBEX.ElementManager.Nx0.fsPimCmnlpStatusEnable.Values.enabled, pimHelper));
            scenario.Combine(GeneratePIMComponentScenarios(pimHelper));
            scenario.Combine(GeneratePIMInterfaceScenarios(pimHelper));

            return scenario;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="value">enable or disable PIM</param>
        /// <param name="pimInstance">BELROBEX.NetworkConfigurator.PIM.PIMModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario EnableDisablePIM(fsPimCmnlpStatusEnable.Values value, PIMModifyHelper pimInstance)
        {
            // Writes the scalar PIM status property, with no table or row index, as a single
            // SetPropertyStep using SuppliedValueAndWrite; GenerateScenario calls it only with
            // enabled.
            Scenario scenario = new Scenario(pimInstance.LoadableElementAddress, true);

            GenericPropertyData<int> prop = new GenericPropertyData<int>();
            prop.PropertyName = typeof(fsPimCmnlpStatusEnable).Name;
            prop.Value = (int)value;
            scenario.AddStep(new SetPropertyStep(pimInstance.LoadableElementAddress, prop, SetTo.SuppliedValueAndWrite));

            return scenario;
        }

        /// <summary>
        ///   Generates scenario.
        /// </summary>
        /// <param name="pimInstance">BELROBEX.NetworkConfigurator.PIM.PIMModifyHelper</param>
        /// <returns>BELROBEX.Scenario</returns>
        private Scenario GeneratePIMComponentScenarios(PIMModifyHelper pimInstance)
        {
            Scenario scenario = new Scenario(pimInstance.LoadableElementAddress, true);
            
            MethodResult result = new MethodResult();

            string row = pimInstance.PIM.ComponentNumber.ToString();

            // Component "1" receives no CreateRowStep; any other component number has its row
            // created before the CRP hold time is written to it.
            if (row != "1")
            {
                scenario.AddStep(new CreateRowStep(pimInstance.LoadableElementAddress, typeof(fsPimStdComponentTable).Name, row, Selection.Measured));
            }

            scenario.Combine(SetProperty<int>(typeof(fsPimStdComponentTable).Name, typeof(fsPimStdComponentCRPHoldTimeTableProp).Name, row, pimInstance.PIM.HoldTime));

            return scenario;
        }

        /// <summary>
        ///   Generate scenario and add create rows step or property change to rv points of the component.
        /// </summary>
        /// <param name="componentNumber">component number</param>
        /// <param name="scenario">scenario</param>
        /// <param name="rvPoint">rv point</param>
        private void CreateRVPoint(int componentNumber, Scenario scenario, PIMRvPoint rvPoint)
        {
            // Adds one candidate-RP row per range into the scenario passed in and returns nothing;
            // an empty Ranges list adds nothing.
            foreach (string range in rvPoint.Ranges)
            {
                string rvRow = componentNumber + ".1.4.";
                // The prefix length is taken from rangeMask[1], so a range needs a '/' for its
                // index to be built.
                string[] rangeMask = range.Split('/');
                string network = GetNetworkAddress(range);
                rvRow += network + "." + rangeMask[1] + ".4." + rvPoint.IpAddress;
                //// Start relaying PIM control messages for this address
                scenario.AddStep(new CreateRowStep(this.Address, typeof(fsPimCmnCandidateRPTable).Name, rvRow, Selection.Measured));

                // The priority is written right after each row is created, so every range's row
                // gets the RP's single priority value.
                scenario.Combine(SetProperty<int>(typeof(fsPimCmnCandidateRPTable).Name, typeof(fsPimCmnCandidateRPPriorityTableProp).Name, rvRow, rvPoint.Priority));
            }
        }

    }
}
