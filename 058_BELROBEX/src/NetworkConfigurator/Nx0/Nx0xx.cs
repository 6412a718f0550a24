/*
 * Builds Scenario objects, which are ordered lists of table steps addressed to this node's
 * Address, to create and delete VLANs, move ports into and out of VLANs, reset IGMP snooping
 * filter rows and create or remove loopback virtual ports on this device family. Each public
 * method starts a new Scenario, appends CreateRowStep, SetTablePropertyStep, SetPropertyStep and
 * DeleteRowStep entries in the order the device is meant to apply them, and returns it without
 * executing anything. Row indexes are built as strings: interface rows use Vlan0Index plus the
 * VLAN's IFTableIndex, static VLAN rows use "0.<vid>", and port membership rows add ".<hardware
 * port number>". Helpers such as SetPVid, SetPortAdminState, SetVLANPortType, SetProperty and
 * RemoveEnableIgmpSnoopingOnVlan append their own steps to the scenario passed to them or return
 * scenarios that are merged in with Combine.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.STP;
using NCStp = BELROBEX.NetworkConfigurator.STP;
using BELROBEX.ElementManager.Nx0.Dot1S;

namespace BELROBEX.NetworkConfigurator.Nx0
{
    /// <summary>
    /// Abstract class for NetworkElements assigned to the Nx0xx(Nx0500 and Nx0700) device family
    /// </summary>
    public abstract partial class Nx0xx : Node, IRstpNode
    {
        /// <summary>
        /// Each concrete device type supplies these base indexes. CreateVLAN and DeleteVLAN add
        /// Vlan0Index to a VLAN's interface-table index to get its IfMainTable row: with a
        /// Vlan0Index of 100 and an IFTableIndex of 3, the row index string is "103".
        /// </summary>
        protected abstract int Vlan0Index { get; }
        protected abstract int Lag0Index { get; }
        protected abstract int VirtualPort0Index { get; }

        /// <summary>
        /// Holds the ACL ports for each HW port. This data is needed to be able to add or remove ports
        /// to/from a group of ACL groups (ACL rules with the same priority) when more then 64 ACL rules
        /// are applied on the switch (One group of ACL groups can contain a maximum of 64 ACL groups,
        /// so more then one group is needed when more then 64 ACL groups are in the configuration).
        /// </summary>
        private System.Collections.Generic.Dictionary<Int32, BinaryOctetString> ipAclPorts = new System.Collections.Generic.Dictionary<Int32, BinaryOctetString>();
        private const Int32 MaxACLRules = 768;
        private const int PIM_VLANID_HARDWARENUMBEROFFSET = 85;
        private const int PIM_MAX_NUMBER_OF_INTERFACES = 16;

        /// <summary>
        /// Holds all MAC ACL ports (1 ACL group contains 768 ACL rules).
        /// </summary>
        private BinaryOctetString macAclPorts = new BinaryOctetString(96);

        /// <summary>
        /// holds all ports with an acl rule that blocks all traffic.
        /// </summary>
        private BinaryOctetString blockedPorts = new BinaryOctetString(96);

        /// <summary>
        /// Holds all ports that are configured as static routers (to bypass IGMP snooping).
        /// </summary>
        private BinaryOctetString staticRouterPorts = new BinaryOctetString(96);

        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="networkElementData"></param>
        /// <param name="parent"></param>
        public Nx0xx(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
            // Writes a trace line at Information level for every node built, using the node's
            // ToString text.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Nx0xx node {0} created!", ToString());
        }


        /// <summary>
        /// Builds a scenario that moves the port's PVID to port.VidForTagging and then adds forced
        /// egress (untagged) steps through AddUntaggedStepForPort. The new-VLAN row gets the value
        /// 2 and the old-VLAN row gets the value 1. Both rows have the form
        /// "0.&lt;vid&gt;.&lt;hardware port&gt;", so VID 20 on hardware port 5 gives "0.20.5".
        /// </summary>
        public Scenario UpdatePortVid(INCPort port, int oldVid, bool upDatePortsInOldVlan)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);

            // set pvid
            SetPVid(scenario, port, port.VidForTagging, SetTo.SuppliedValueAndWrite, false);
            // add forced egress steps
            int Dot1qForcedForwardingOldVlanStaticTable = 0;
            // VLAN 1 gets no forced egress step for the new VID, so a port being moved back to VID
            // 1 only has its PVID set.
            if (port.VidForTagging != 1)
            {
                string portmemberShipNew = string.Format("0.{0}", port.VidForTagging) + "." + port.HardwarePortNumber;
                Dot1qForcedForwardingOldVlanStaticTable = 2;
                AddUntaggedStepForPort(
                    address,
                    scenario,
                    Dot1qForcedForwardingOldVlanStaticTable,
                    portmemberShipNew);
            }
            // The old-VLAN step is controlled only by the flag and not by the value of oldVid. If
            // the flag is set and oldVid equals the new VID, both steps target the same row.
            if (upDatePortsInOldVlan)
            {
                string portmemberShipOld = string.Format("0.{0}", oldVid) + "." + port.HardwarePortNumber;
                Dot1qForcedForwardingOldVlanStaticTable = 1;
                AddUntaggedStepForPort(
                    address,
                    scenario,
                    Dot1qForcedForwardingOldVlanStaticTable,
                    portmemberShipOld);
            }


            return scenario;
        }

        /// <summary>
        /// Fixed at 125 for every subclass; it does not depend on Vlan0Index.
        /// </summary>
        protected int HighestPossibleVlanIfIndex
        {
            get
            {
                return 125;
            }
        }

        /// <summary>
        /// Creates the VLAN's interface row at Vlan0Index + IFTableIndex and writes its alias,
        /// type, row status and admin status, in that order. It then creates the static VLAN row
        /// "0.&lt;VID&gt;" and an IfIpTable row with the same interface index. The interface row
        /// has to be created before its properties are written, because each SetTablePropertyStep
        /// uses that row index.
        /// </summary>
        public Scenario CreateVLAN(VLan vlan)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);

            string indexValue = (Vlan0Index + vlan.IFTableIndex).ToString();
            scenario.AddStep(new CreateRowStep(address, typeof(IfMainTable).Name, indexValue, Selection.Measured));

            // create alias value
            GenericPropertyData<string> dataAlias = new GenericPropertyData<string>();
            dataAlias.PropertyName = typeof(IfAlias).Name;
            dataAlias.RowIndex = indexValue;
            // VID 30 gives the alias "vlan30". String.Concat turns the integer VID into text.
            dataAlias.Value = String.Concat("vlan", vlan.VID);
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfXTable).Name, dataAlias, SetTo.SuppliedValueAndWrite));

            // create type value
            GenericPropertyData<int> dataType = new GenericPropertyData<int>();
            dataType.PropertyName = typeof(IfMainTypeTableProp).Name;
            dataType.RowIndex = indexValue;
            // Marks the new interface as an l3ipvlan interface, which tells it apart from the
            // softwareLoopback interfaces made by CreateVirtualPort.
            dataType.Value = (int)IfMainType.Values.l3ipvlan;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataType, SetTo.SuppliedValueAndWrite));

            // create row value
            GenericPropertyData<int> dataRaowStatus = new GenericPropertyData<int>();
            dataRaowStatus.PropertyName = typeof(IfMainRowStatusTableProp).Name;
            dataRaowStatus.RowIndex = indexValue;
            dataRaowStatus.Value = (int)IfMainRowStatus.Values.active;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataRaowStatus, SetTo.SuppliedValueAndWrite));

            // admin status value
            GenericPropertyData<int> dataAdminStatus = new GenericPropertyData<int>();
            dataAdminStatus.PropertyName = typeof(IfMainAdminStatusTableProp).Name;
            dataAdminStatus.RowIndex = indexValue;
            dataAdminStatus.Value = (int)IfMainAdminStatus.Values.up;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataAdminStatus, SetTo.SuppliedValueAndWrite));


            // Static VLAN rows are indexed "0.<vid>"; for VID 30 the row is "0.30". The port
            // membership rows in LoadPortToVLan extend the same prefix.
            string dot1QRowIndex = string.Format("0.{0}", vlan.VID);
            scenario.AddStep(new CreateRowStep(address, typeof(FsDot1qVlanStaticTable).Name, dot1QRowIndex, Selection.Measured));
            scenario.AddStep(new CreateRowStep(address, typeof(IfIpTable).Name, indexValue, Selection.Measured));
            return scenario;
        }


        /// <summary>
        /// Tears a VLAN down in roughly the reverse order of CreateVLAN. It first removes IGMP
        /// snooping, then sets the interface admin status down, then deletes the static VLAN row
        /// and finally the interface row. ifTableIndex must be the same value that was given to
        /// CreateVLAN, because the row index is rebuilt as Vlan0Index + ifTableIndex.
        /// </summary>
        public Scenario DeleteVLAN(int vid, int ifTableIndex)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);
            // The snooping removal steps are merged first, so they come before any row deletion in
            // the scenario.
            scenario.Combine(this.RemoveEnableIgmpSnoopingOnVlan(vid, true));
            string indexValue = (Vlan0Index + ifTableIndex).ToString();
            // admin status value
            GenericPropertyData<int> dataAdminStatus = new GenericPropertyData<int>();
            dataAdminStatus.PropertyName = typeof(IfMainAdminStatusTableProp).Name;
            dataAdminStatus.RowIndex = indexValue;
            // The interface is taken down before its rows are deleted, which keeps the order admin
            // down, then delete.
            dataAdminStatus.Value = (int)IfMainAdminStatus.Values.down;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataAdminStatus, SetTo.SuppliedValueAndWrite));


            string dot1QRowIndex = string.Format("0.{0}", vid);
            scenario.AddStep(new DeleteRowStep(address, typeof(FsDot1qVlanStaticTable).Name, dot1QRowIndex, Selection.Measured));
            scenario.AddStep(new DeleteRowStep(address, typeof(IfMainTable).Name, indexValue, Selection.Measured));

            return scenario;
        }

        /// <summary>
        /// Creates the IGMP snooping filter row for the VLAN with its row status set to active. It
        /// then runs three cycles of notInService, then snoop status, then active, setting the
        /// status to disable, enable and disable in turn. Each snoop status change is bracketed by
        /// taking the row out of service and putting it back in service.
        /// </summary>
        public Scenario DoPostVLANLoadActions(int vid)
        {
            Scenario scenario = new Scenario(this.Address, true);

            var indexValue = GetRowIndexForVlanFilterTable(vid);
            // This CreateRowStep overload also names the row status property and the active value,
            // so the row is created already active and not just created.
            scenario.AddStep(new CreateRowStep(this.Address, typeof(fsSnoopVlanFilterTable).Name, indexValue, Selection.Measured, true, typeof(fsSnoopVlanRowStatusTableProp).Name, true, (int)fsSnoopVlanRowStatusValues.active));

            // fsSnoopVlanFilterTable don't support currentvalue henche always set the values
            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, indexValue, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));   // to ensure the timers are 'reset' when igmp snooping is disabled and again enabled

            // First cycle: the row is out of service from the step above, the snoop status is set
            // to disable, and the row is put back to active.
            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, indexValue, (int)fsSnoopVlanSnoopStatusValues.disable, false, false, "", false, 0));

            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, indexValue, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));


            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, indexValue, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));   // to ensure the timers are 'reset' when igmp snooping is disabled and again enabled

            // Second cycle: the snoop status is set to enable between notInService and active.
            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, indexValue, (int)fsSnoopVlanSnoopStatusValues.enable, false, false, "", false, 0));

            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, indexValue, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));


            // Third cycle: the snoop status is set back to disable. When the scenario completes,
            // snooping on the VLAN is disabled and its filter row is active.
            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, indexValue, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));

            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, indexValue, (int)fsSnoopVlanSnoopStatusValues.disable, false, false, "", false, 0));

            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, indexValue, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));

            return scenario;
        }


        /// <summary>
        /// Rebuilds the snooping state of the VLAN's filter row only when HasChangedRelatedPorts
        /// reports inserted or removed ports; otherwise it returns an empty scenario. The final
        /// snoop status is enable only when an enabled IGMPSnooping protocol of the expected VLAN
        /// has an entry for this node's address and that entry is Enabled. In every other case the
        /// final status is disable, and the row always ends active.
        /// </summary>
        public Scenario DoPostVLANModifyActions(Layer2.IVirtualLan expectedVLAN, Layer2.IVirtualLan measuredVLAN, List<Layer2.INCPort> insertedPorts, List<Layer2.INCPort> removedPorts)
        {
            Scenario scenario = new Scenario(this.Address, true);

            VLan usedVlan = expectedVLAN.GetUsedVLanForNode(this);
            // Falls back to the measured VLAN when the expected one has no VLan for this node.
            // GetRowIndexForVlanFilterTable then needs usedVlan to be non-null, because
            // usedVlan.VID is read directly.
            if (usedVlan == null)
            {
                usedVlan = measuredVLAN.GetUsedVLanForNode(this);
            }
            string rowIndexForVlanFilterTable = this.GetRowIndexForVlanFilterTable(usedVlan.VID);

            if (HasChangedRelatedPorts(insertedPorts, removedPorts))
            {
                scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));  //the subscriptions will be removed
                // Only protocols of the expected VLAN are examined; the measured VLAN's protocols
                // play no part here.
                foreach (IGMPSnooping.IIgmpSnoopingProtocol igmpSnoopingProtocol in ((IElementNc)expectedVLAN).GetEnabledProtocols<IGMPSnooping.IIgmpSnoopingProtocol>("IGMPSnooping"))
                {
                    if (igmpSnoopingProtocol.CardProperties.ContainsKey(this.Address))
                    {
                        // Enabled path: the status is first set to disable and the row activated,
                        // then the row is taken out of service again and the status set to enable.
                        // The step after the if/else activates the row, so snooping ends enabled.
                        if (igmpSnoopingProtocol.CardProperties[this.Address].Enabled)
                        {
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanSnoopStatusValues.disable, false, false, "", false, 0));
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanSnoopStatusValues.enable, false, false, "", false, 0));
                        }
                        else
                        {
                            // Disabled path: this mirrors the enabled path with enable and disable
                            // swapped, so snooping ends disabled once the row is activated below.
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanSnoopStatusValues.enable, false, false, "", false, 0));
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));
                            scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanSnoopStatusValues.disable, false, false, "", false, 0));
                        }
                        // Both branches end here with the row set back to active.
                        scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));
                        // Returns after the first protocol that has an entry for this address, so
                        // later protocols in the list are never consulted.
                        return scenario;
                    }

                }
                // Reached when no enabled protocol has an entry for this node. It uses the same
                // sequence as the disabled path, so the filter row ends active with snooping
                // disabled.
                scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanSnoopStatusValues.enable, false, false, "", false, 0));
                scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));
                scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.notInService, false, false, "", false, 0));
                scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanSnoopStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanSnoopStatusValues.disable, false, false, "", false, 0));
                scenario.Combine(this.SetProperty<int>(typeof(fsSnoopVlanFilterTable).Name, typeof(fsSnoopVlanRowStatusTableProp).Name, rowIndexForVlanFilterTable, (int)fsSnoopVlanRowStatusValues.active, false, false, "", false, 0));
            }
            return scenario;
        }


        /// <summary>
        /// Adds a port to a VLAN while the port is administratively down, bracketed by
        /// SetPortAdminState down at the start and up at the end. In between it can drop VLAN 1
        /// membership, creates and sets the "0.&lt;vid&gt;.&lt;port&gt;" membership row, sets the
        /// PVID and GVRP for access ports, then writes acceptable frame types and the VLAN port
        /// type. For VID 10 on hardware port 3 the membership row is "0.10.3".
        /// </summary>
        public Scenario LoadPortToVLan(INCPort port, int vid, bool trunking, bool untagVID1)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);
            var dot1qRowindex = string.Format("0.{0}", vid);

            // This is the membership row of the port in VLAN 1. UnloadPortFromVLan writes the same
            // row when it returns a port to VLAN 1.
            var forcedOvlan1RowIndex = "0.1." + port.HardwarePortNumber;

            SetPortAdminState(scenario, port, IfMainAdminStatus.Values.down, SetTo.SuppliedValueAndWrite, false);

            // unset tagging port member of ovlan 1
            if (untagVID1)
            {
                GenericPropertyData<int> dataForceOvlan1ToUnTag = new GenericPropertyData<int>();
                dataForceOvlan1ToUnTag.PropertyName = typeof(FsDot1qVlanStaticPort).Name;
                dataForceOvlan1ToUnTag.RowIndex = forcedOvlan1RowIndex;
                // With untagVID1 set, the port is set to notAllowedToJoin in VLAN 1 before it
                // joins the target VLAN.
                dataForceOvlan1ToUnTag.Value = (int)FsDot1qVlanStaticPort.Values.notAllowedToJoin;
                scenario.AddStep(new SetTablePropertyStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, dataForceOvlan1ToUnTag, SetTo.SuppliedValueAndWrite));
            }

            // add to port
            var vlanRowIndex = dot1qRowindex + "." + port.HardwarePortNumber;
            scenario.AddStep(new CreateRowStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, vlanRowIndex, Selection.Measured));
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.PropertyName = typeof(FsDot1qVlanStaticPort).Name;
            data.RowIndex = vlanRowIndex;
            // The port is a tagged member only for a trunk that does not have to tag untagged
            // frames into this VID. Access ports, and trunks for which MustTagUntaggedToVlan(vid)
            // is true, become untagged members.
            if (trunking && !port.MustTagUntaggedToVlan(vid))
            {
                data.Value = (int)FsDot1qVlanStaticPort.Values.egressTagged;
            }
            else
            {
                data.Value = (int)FsDot1qVlanStaticPort.Values.egressUntagged;
            }
            scenario.AddStep(new SetTablePropertyStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, data, SetTo.SuppliedValueAndWrite));

            // pvid
            if (!trunking)
            {
                // Access ports take the VLAN as their PVID and have GVRP disabled on their port
                // VLAN row.
                SetPVid(scenario, port, vid, SetTo.SuppliedValueAndWrite, false);

                GenericPropertyData<int> dataGVRPEnable = new GenericPropertyData<int>();
                dataGVRPEnable.PropertyName = typeof(FsDot1qPortGvrpStatus).Name;
                dataGVRPEnable.Value = (int)FsDot1qPortGvrpStatus.Values.disabled;
                // The GVRP row index is only the hardware port number, unlike the "0.<vid>.<port>"
                // membership rows.
                dataGVRPEnable.RowIndex = port.HardwarePortNumber.ToString();
                scenario.AddStep(new SetTablePropertyStep(
                                     this.Address,
                                     typeof(FsDot1qPortVlanTable).Name,
                                     dataGVRPEnable,
                                     SetTo.SuppliedValueAndWrite));

            }
            else
            {
                // A trunk keeps its current PVID unless untagged frames must be tagged into this
                // VID, which is the same case that made it an untagged member above.
                if (port.MustTagUntaggedToVlan(vid))
                {
                    SetPVid(scenario, port, vid, SetTo.SuppliedValueAndWrite, false);
                }
            }

            // set accepted frame types
            GenericPropertyData<int> dataAcceptableFrameTypes = new GenericPropertyData<int>();
            dataAcceptableFrameTypes.PropertyName = typeof(FsDot1qPortAcceptableFrameTypes).Name;
            dataAcceptableFrameTypes.Value = (int)port.AcceptableFrameTypes;
            // This is a SetPropertyStep on port.Address with no row index, so the value comes from
            // the port object's own AcceptableFrameTypes rather than from a table row.
            scenario.AddStep(new SetPropertyStep(port.Address, dataAcceptableFrameTypes, SetTo.SuppliedValueAndWrite));

            // set port type
            if (trunking)
            {
                // Trunks are set to hybridPort and all other ports to accessPort, which matches
                // the trunking flag used for tagging and PVID above.
                SetVLANPortType(
                    scenario,
                    port,
                    Dot1qFutureVlanPortType.Values.hybridPort,
                    SetTo.SuppliedValueAndWrite);
            }
            else
            {
                SetVLANPortType(
                    scenario,
                    port,
                    Dot1qFutureVlanPortType.Values.accessPort,
                    SetTo.SuppliedValueAndWrite);
            }

            //switch on port
            SetPortAdminState(scenario, port, IfMainAdminStatus.Values.up, SetTo.SuppliedValueAndWrite, false);

            return scenario;
        }

        /// <summary>
        /// Removes a port from a VLAN. With disablePort set, the port is returned to VLAN 1: PVID
        /// 1, default acceptable frame types, an untagged VLAN 1 membership, and admin status set
        /// down near the end. The portDeleted flag skips the port type and frame-type writes and is
        /// passed on to SetPVid and SetPortAdminState. The PVID is set to 1 near the end whatever
        /// the flags are.
        /// </summary>
        public Scenario UnloadPortFromVLan(INCPort port, int vid, bool trunking, bool disablePort, bool portDeleted = false)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);
            var dot1qRowindex = string.Format("0.{0}", vid);

            // When the port has been deleted, no VLAN port type is written at either point in this
            // method.
            if (!portDeleted)
            {
                SetVLANPortType(
                    scenario,
                    port,
                    Dot1qFutureVlanPortType.Values.hybridPort,
                    SetTo.SuppliedValueAndWrite);
            }

            if (disablePort)
            {
                // The same PVID 1 step is added twice in a row, so the scenario carries both
                // copies.
                SetPVid(scenario, port, 1, SetTo.SuppliedValueAndWrite, portDeleted);

                SetPVid(scenario, port, 1, SetTo.SuppliedValueAndWrite, portDeleted);

                //reset acceptable frame types
                if (!portDeleted)
                {
                    GenericPropertyData<int> dataAcceptableFrameTypes = new GenericPropertyData<int>();
                    dataAcceptableFrameTypes.PropertyName = typeof(FsDot1qPortAcceptableFrameTypes).Name;
                    // DefaultAndWrite is used and no Value is filled in, so the value written is
                    // chosen by that mode rather than supplied here. The step is also added twice.
                    scenario.AddStep(new SetPropertyStep(port.Address, dataAcceptableFrameTypes, SetTo.DefaultAndWrite));
                    scenario.AddStep(new SetPropertyStep(port.Address, dataAcceptableFrameTypes, SetTo.DefaultAndWrite));
                }

                var forcedOvlan1RowIndex = "0.1." + port.HardwarePortNumber;

                // set on vlan member untagged for ovlan 1
                scenario.AddStep(new CreateRowStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, forcedOvlan1RowIndex, Selection.Measured));
                GenericPropertyData<int> dataForceOvlan1ToUnTag = new GenericPropertyData<int>();
                dataForceOvlan1ToUnTag.PropertyName = typeof(FsDot1qVlanStaticPort).Name;
                dataForceOvlan1ToUnTag.RowIndex = forcedOvlan1RowIndex;
                // This undoes the notAllowedToJoin that LoadPortToVLan sets on VLAN 1 when
                // untagVID1 is true, making the port an untagged member of VLAN 1 again.
                dataForceOvlan1ToUnTag.Value = (int)FsDot1qVlanStaticPort.Values.egressUntagged;
                scenario.AddStep(new SetTablePropertyStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, dataForceOvlan1ToUnTag, SetTo.SuppliedValueAndWrite));
            }

            // remove from port
            var vlanRowIndex = dot1qRowindex + "." + port.HardwarePortNumber;
            GenericPropertyData<int> data = new GenericPropertyData<int>();
            data.PropertyName = typeof(FsDot1qVlanStaticPort).Name;
            data.RowIndex = vlanRowIndex;
           // This uses the same test as LoadPortToVLan, so a tagged trunk membership becomes
           // notMember and an untagged membership becomes notAllowedToJoin. For example, trunking
           // true with MustTagUntaggedToVlan false gives notMember.
           if (trunking && !port.MustTagUntaggedToVlan(vid))
            {
                data.Value = (int)FsDot1qVlanStaticPort.Values.notMember;
            }
            else
            {
                data.Value = (int)FsDot1qVlanStaticPort.Values.notAllowedToJoin;
            }
            // The membership row is only updated and never deleted, unlike the VLAN 1 row above,
            // which is created.
            scenario.AddStep(new SetTablePropertyStep(address, typeof(FsDot1qVlanStaticPortConfigTable).Name, data, SetTo.SuppliedValueAndWrite));
            
            if (disablePort)
            {
                // switch off port
                SetPortAdminState(scenario, port, IfMainAdminStatus.Values.down, SetTo.DefaultAndWrite, portDeleted);
            }

            //set port type back to hybrid
            if(!portDeleted)
                SetVLANPortType(
                    scenario,
                    port,
                    Dot1qFutureVlanPortType.Values.hybridPort,
                   SetTo.SuppliedValueAndWrite);

            // The PVID is reset to 1 on every path, including for deleted ports, where portDeleted
            // is passed through to SetPVid.
            SetPVid(scenario, port, 1, SetTo.SuppliedValueAndWrite, portDeleted);

            // GVRP Status on port
            GenericPropertyData<int> dataGVRPDisable = new GenericPropertyData<int>();
            dataGVRPDisable.PropertyName = typeof(FsDot1qPortGvrpStatus).Name;
            dataGVRPDisable.RowIndex = port.HardwarePortNumber.ToString();
            // The GVRP step targets the port VLAN row indexed by the hardware port number and uses
            // SuppliedValueAndWrite with the Value of dataGVRPDisable left unassigned.
            scenario.AddStep(new SetTablePropertyStep(
                                 this.Address,
                                 typeof(FsDot1qPortVlanTable).Name,
                                 dataGVRPDisable,
                                 SetTo.SuppliedValueAndWrite));

            return scenario;
        }

        /// <summary>
        /// Returns a virtual port object only for port numbers from N50_VIRTUALPORT0INDEX up to,
        /// but not including, N50_VIRTUALPORT0INDEX + N50_VIRTUALPORTMAX; all other numbers return
        /// null, so callers must handle null. If the base were 100 and the maximum 8, ports 100 to
        /// 107 would be accepted. The N50 range bounds are used for both N50xx and N70xx nodes.
        /// </summary>
        public override INCPort CreateDefaultPort(int portNumber)
        {
            INCPort port = null;
            if (portNumber >= N50_VIRTUALPORT0INDEX && portNumber - N50_VIRTUALPORTMAX < N50_VIRTUALPORT0INDEX)
            {
                string portName = PortNameForVirtualPort(portNumber);
                string elementType = "";
                // Only the element type name depends on the concrete class: N50xx nodes use the
                // N50xx virtual port name, and every other subclass uses the N70xx name.
                if (this is N50xx)
                {
                    elementType = BELROBEX.ElementManager.Nx0.N50xx.VirtualPortName;
                }
                else
                {
                    elementType = BELROBEX.ElementManager.Nx0.N70xx.VirtualPortName;
                }
                // The port address is created under this node's address from the port name and
                // number, with AddressType.PortAddress and -1 as the other argument.
                NetworkElementData elementData = new NetworkElementData(
                    BELROBEX.Common.Address.CreateAddress(this.Address, -1, portName, portNumber, BELROBEX.Common.AddressType.PortAddress),
                    elementType
                    );

                port = new Nx0xxVirtualPort(this.NC, elementData, this);
            }
            return port;
        }

        /// <summary>
        /// Creates a loopback interface in the same step order as CreateVLAN: create the row, then
        /// alias, type, row status and admin status, then the IfIpTable row. The row index is
        /// ifTableIndex itself, with no Vlan0Index offset. No static VLAN row is created, and the
        /// alias for VID 2 is "loopback2".
        /// </summary>
        public Scenario CreateVirtualPort(int vid, int ifTableIndex)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);

            string indexValue = ifTableIndex.ToString();
            scenario.AddStep(new CreateRowStep(address, typeof(IfMainTable).Name, indexValue, Selection.Measured));

            // create alias value
            GenericPropertyData<string> dataAlias = new GenericPropertyData<string>();
            dataAlias.PropertyName = typeof(IfAlias).Name;
            dataAlias.RowIndex = indexValue;
            dataAlias.Value = String.Concat("loopback", vid);
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfXTable).Name, dataAlias, SetTo.SuppliedValueAndWrite));

            // create type value
            GenericPropertyData<int> dataType = new GenericPropertyData<int>();
            dataType.PropertyName = typeof(IfMainTypeTableProp).Name;
            dataType.RowIndex = indexValue;
            // softwareLoopback is the interface type that separates these rows from the l3ipvlan
            // rows made by CreateVLAN.
            dataType.Value = (int)IfMainType.Values.softwareLoopback;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataType, SetTo.SuppliedValueAndWrite));

            // create row value
            GenericPropertyData<int> dataRaowStatus = new GenericPropertyData<int>();
            dataRaowStatus.PropertyName = typeof(IfMainRowStatusTableProp).Name;
            dataRaowStatus.RowIndex = indexValue;
            dataRaowStatus.Value = (int)IfMainRowStatus.Values.active;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataRaowStatus, SetTo.SuppliedValueAndWrite));

            // admin status value
            GenericPropertyData<int> dataAdminStatus = new GenericPropertyData<int>();
            dataAdminStatus.PropertyName = typeof(IfMainAdminStatusTableProp).Name;
            dataAdminStatus.RowIndex = indexValue;
            dataAdminStatus.Value = (int)IfMainAdminStatus.Values.up;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataAdminStatus, SetTo.SuppliedValueAndWrite));

            scenario.AddStep(new CreateRowStep(address, typeof(IfIpTable).Name, indexValue, Selection.Measured));

            return scenario;
        }

        /// <summary>
        /// Sets the loopback interface admin status down and then deletes its IfMainTable row at
        /// ifTableIndex. This matches the order used in DeleteVLAN, and the index must be the same
        /// one given to CreateVirtualPort.
        /// </summary>
        private Scenario UnloadVirtualPort(int vid, int ifTableIndex)
        {
            Address address = this.Address;
            Scenario scenario = new Scenario(address, true);

            string indexValue = ifTableIndex.ToString();

            // admin status value
            GenericPropertyData<int> dataAdminStatus = new GenericPropertyData<int>();
            dataAdminStatus.PropertyName = typeof(IfMainAdminStatusTableProp).Name;
            dataAdminStatus.RowIndex = indexValue;
            dataAdminStatus.Value = (int)IfMainAdminStatus.Values.down;
            scenario.AddStep(new SetTablePropertyStep(address, typeof(IfMainTable).Name, dataAdminStatus, SetTo.SuppliedValueAndWrite));

            scenario.AddStep(new DeleteRowStep(address, typeof(IfMainTable).Name, indexValue, Selection.Measured));

            return scenario;
        }
    }
}
