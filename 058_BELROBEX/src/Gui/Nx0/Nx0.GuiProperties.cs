// The GUI property classes of the Nx0 switches (058), written from their callers: each shows the element
// manager's (or network configurator's) property of the same kind and value type.
using System;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// The connection state of the switch.
    /// </summary>
    public class GuiConnectionState : PropertyImplementationGUI<int>
    {
        public override void LoadPropertyBehaviours()
        {
            StateChangeProperty = true;
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsDot1dPortDefaultUserPriority: the priority of untagged frames.
    /// </summary>
    public class GuiFsDot1dPortDefaultUserPriority : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsDot1dPortDefaultUserPriority(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsDot1dPortDefaultUserPriority), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsDot1qPortAcceptableFrameTypes: the frames the port takes in; by default all.
    /// </summary>
    public class GuiFsDot1qPortAcceptableFrameTypes : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsDot1qPortAcceptableFrameTypes(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsDot1qPortAcceptableFrameTypes), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.ComboBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsDot1qPvid: the port's VLAN id for untagged frames.
    /// </summary>
    public class GuiFsDot1qPvid : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsDot1qPvid(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsDot1qPvid), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows Dot1qFutureVlanPortType: hybrid, access or trunk port.
    /// </summary>
    public class GuiFsMIDot1qFutureVlanPortType : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMIDot1qFutureVlanPortType(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(Dot1qFutureVlanPortType), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.ComboBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistBridgeForwardDelay: the CIST forward delay.
    /// </summary>
    public class GuiFsMstCistBridgeForwardDelay : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistBridgeForwardDelay(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistBridgeForwardDelay), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistBridgeMaxAge: the CIST maximum age.
    /// </summary>
    public class GuiFsMstCistBridgeMaxAge : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistBridgeMaxAge(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistBridgeMaxAge), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistBridgePriority: the bridge priority in the CIST.
    /// </summary>
    public class GuiFsMstCistBridgePriority : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistBridgePriority(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistBridgePriority), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistCurrentPortRole: the port's role in the CIST.
    /// </summary>
    public class GuiFsMstCistCurrentPortRole : BELROBEX.GUIModel.Reading<int>
    {
        public GuiFsMstCistCurrentPortRole(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistCurrentPortRole), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortAdminP2P: the port's link type.
    /// </summary>
    public class GuiFsMstCistPortAdminP2P : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistPortAdminP2P(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortAdminP2P), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortEnableBPDURx: whether the port takes BPDUs in.
    /// </summary>
    public class GuiFsMstCistPortEnableBPDURx : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistPortEnableBPDURx(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortEnableBPDURx), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortEnableBPDUTx: whether the port sends BPDUs.
    /// </summary>
    public class GuiFsMstCistPortEnableBPDUTx : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistPortEnableBPDUTx(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortEnableBPDUTx), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortPathCost: the port's path cost in the CIST.
    /// </summary>
    public class GuiFsMstCistPortPathCost : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistPortPathCost(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortPathCost), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortPriority: the port's priority in the CIST.
    /// </summary>
    public class GuiFsMstCistPortPriority : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistPortPriority(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortPriority), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortRestrictedRole: keeps the port from becoming root port.
    /// </summary>
    public class GuiFsMstCistPortRestrictedRole : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstCistPortRestrictedRole(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortRestrictedRole), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistPortState: the port's state in the CIST.
    /// </summary>
    public class GuiFsMstCistPortState : BELROBEX.GUIModel.Reading<int>
    {
        public GuiFsMstCistPortState(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistPortState), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstCistRegionalRoot: the CIST regional root bridge.
    /// </summary>
    public class GuiFsMstCistRegionalRoot : BELROBEX.GUIModel.Reading<string>
    {
        public GuiFsMstCistRegionalRoot(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstCistRegionalRoot), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstMstiRegionName: the MST region's name.
    /// </summary>
    public class GuiFsMstMstiRegionName : BELROBEX.GUIModel.Setting<string>
    {
        public GuiFsMstMstiRegionName(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstMstiRegionName), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows FsMstMstiRegionVersion: the MST region's revision.
    /// </summary>
    public class GuiFsMstMstiRegionVersion : BELROBEX.GUIModel.Setting<int>
    {
        public GuiFsMstMstiRegionVersion(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(FsMstMstiRegionVersion), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfInDiscards: ifInDiscards (IF-MIB) of the port.
    /// </summary>
    public class GuiIfInDiscards : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfInDiscards(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfInDiscards), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfInErrors: ifInErrors (IF-MIB) of the port.
    /// </summary>
    public class GuiIfInErrors : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfInErrors(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfInErrors), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfInOctets: ifInOctets (IF-MIB) of the port.
    /// </summary>
    public class GuiIfInOctets : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfInOctets(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfInOctets), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfInUcastPkts: ifInUcastPkts (IF-MIB) of the port.
    /// </summary>
    public class GuiIfInUcastPkts : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfInUcastPkts(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfInUcastPkts), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfInUnknownProtos: ifInUnknownProtos (IF-MIB) of the port.
    /// </summary>
    public class GuiIfInUnknownProtos : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfInUnknownProtos(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfInUnknownProtos), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfMainAdminStatus: the admin status of the port; by default it is down.
    /// </summary>
    public class GuiIfMainAdminStatus : BELROBEX.GUIModel.Setting<int>
    {
        public GuiIfMainAdminStatus(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfMainAdminStatus), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.ComboBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfMainMtu: the MTU of the port, in bytes.
    /// </summary>
    public class GuiIfMainMtu : BELROBEX.GUIModel.Setting<int>
    {
        public GuiIfMainMtu(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfMainMtu), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfMainOperStatus: the operational status of the port.
    /// </summary>
    public class GuiIfMainOperStatus : BELROBEX.GUIModel.Reading<int>
    {
        public GuiIfMainOperStatus(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfMainOperStatus), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfOutDiscards: ifOutDiscards (IF-MIB) of the port.
    /// </summary>
    public class GuiIfOutDiscards : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfOutDiscards(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfOutDiscards), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfOutErrors: ifOutErrors (IF-MIB) of the port.
    /// </summary>
    public class GuiIfOutErrors : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfOutErrors(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfOutErrors), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfOutOctets: ifOutOctets (IF-MIB) of the port.
    /// </summary>
    public class GuiIfOutOctets : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfOutOctets(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfOutOctets), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IfOutUcastPkts: ifOutUcastPkts (IF-MIB) of the port.
    /// </summary>
    public class GuiIfOutUcastPkts : BELROBEX.GUIModel.Reading<long>
    {
        public GuiIfOutUcastPkts(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IfOutUcastPkts), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eulong, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IpForwarding: ipForwarding (IP-MIB): 1 routes between the VLAN interfaces, 2 does not.
    /// </summary>
    public class GuiIpForwarding : BELROBEX.GUIModel.Setting<int>
    {
        public GuiIpForwarding(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IpForwarding), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.ComboBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The LAG's protocol (manual or LACP), kept by the network configurator.
    /// </summary>
    public class GuiLAGProtocol : BELROBEX.GUIModel.DatabaseProperty<int>
    {
        public GuiLAGProtocol(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(NetworkConfigurator.LinkAggregation.LinkAggregation.Protocol), EPropertyOwner.eNc)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.ComboBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlBCASTLimitEnable: limits broadcast traffic.
    /// </summary>
    public class GuiMelremexExtRateCtrlBCASTLimitEnable : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlBCASTLimitEnable(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlBCASTLimitEnable), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlBCASTLimitValue: the broadcast limit.
    /// </summary>
    public class GuiMelremexExtRateCtrlBCASTLimitValue : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlBCASTLimitValue(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlBCASTLimitValue), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlDLFLimitEnable: limits unknown unicast (DLF) traffic.
    /// </summary>
    public class GuiMelremexExtRateCtrlDLFLimitEnable : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlDLFLimitEnable(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlDLFLimitEnable), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlDLFLimitValue: the unknown unicast limit.
    /// </summary>
    public class GuiMelremexExtRateCtrlDLFLimitValue : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlDLFLimitValue(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlDLFLimitValue), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlLimitValueLevel: the unit of the rate limits.
    /// </summary>
    public class GuiMelremexExtRateCtrlLimitValueLevel : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlLimitValueLevel(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlLimitValueLevel), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlMCASTLimitEnable: limits multicast traffic.
    /// </summary>
    public class GuiMelremexExtRateCtrlMCASTLimitEnable : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlMCASTLimitEnable(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlMCASTLimitEnable), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlMCASTLimitValue: the multicast limit.
    /// </summary>
    public class GuiMelremexExtRateCtrlMCASTLimitValue : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlMCASTLimitValue(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlMCASTLimitValue), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlPortBurstSize: the port's burst size.
    /// </summary>
    public class GuiMelremexExtRateCtrlPortBurstSize : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlPortBurstSize(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlPortBurstSize), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexExtRateCtrlPortRateLimit: the port's rate limit.
    /// </summary>
    public class GuiMelremexExtRateCtrlPortRateLimit : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexExtRateCtrlPortRateLimit(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexExtRateCtrlPortRateLimit), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexLagCtrlDuplex: the duplex mode of a LAG.
    /// </summary>
    public class GuiMelremexLagCtrlDuplex : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexLagCtrlDuplex(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexLagCtrlDuplex), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexLagCtrlFlowControl: flow control of a LAG.
    /// </summary>
    public class GuiMelremexLagCtrlFlowControl : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexLagCtrlFlowControl(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexLagCtrlFlowControl), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexLagCtrlMode: auto negotiation (1) or the fixed settings (2) of a LAG.
    /// </summary>
    public class GuiMelremexLagCtrlMode : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexLagCtrlMode(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexLagCtrlMode), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexLagCtrlSpeed: the speed of a LAG.
    /// </summary>
    public class GuiMelremexLagCtrlSpeed : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexLagCtrlSpeed(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexLagCtrlSpeed), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The switch's poll interval (its cycle interval), in milliseconds.
    /// </summary>
    public class GuiMelremexPollInterval : BELROBEX.GUIModel.DatabaseProperty<int>
    {
        public GuiMelremexPollInterval(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(CycleInterval), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexPortCtrlDuplex: the fixed duplex mode.
    /// </summary>
    public class GuiMelremexPortCtrlDuplex : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexPortCtrlDuplex(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexPortCtrlDuplex), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexPortCtrlFlowControl: flow control.
    /// </summary>
    public class GuiMelremexPortCtrlFlowControl : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexPortCtrlFlowControl(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexPortCtrlFlowControl), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexPortCtrlMode: auto negotiation (1) or the fixed settings (2).
    /// </summary>
    public class GuiMelremexPortCtrlMode : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexPortCtrlMode(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexPortCtrlMode), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexPortCtrlSpeed: the fixed speed.
    /// </summary>
    public class GuiMelremexPortCtrlSpeed : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexPortCtrlSpeed(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexPortCtrlSpeed), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexPortHOLBlockPrevention: head-of-line blocking prevention.
    /// </summary>
    public class GuiMelremexPortHOLBlockPrevention : BELROBEX.GUIModel.Setting<int>
    {
        public GuiMelremexPortHOLBlockPrevention(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexPortHOLBlockPrevention), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows MelremexSwitchBaseMacAddress: the switch's base MAC address.
    /// </summary>
    public class GuiMelremexSwitchBaseMacAddress : BELROBEX.GUIModel.Reading<string>
    {
        public GuiMelremexSwitchBaseMacAddress(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(MelremexSwitchBaseMacAddress), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows IpAddress: the switch's management address.
    /// </summary>
    public class GuiNodeIpAddress : BELROBEX.GUIModel.DatabaseProperty<string>
    {
        public GuiNodeIpAddress(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(IpAddress), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The line state of the switch.
    /// </summary>
    public class GuiNodeLineState : PropertyImplementationGUI<int>
    {
        public override void LoadPropertyBehaviours()
        {
            StateChangeProperty = true;
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The name of the switch.
    /// </summary>
    public class GuiNodeName : BELROBEX.GUIModel.DatabaseProperty<string>
    {
        public GuiNodeName(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(NodeName), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows NetMask: the subnet mask of the switch's management address.
    /// </summary>
    public class GuiNodeNetMask : BELROBEX.GUIModel.DatabaseProperty<string>
    {
        public GuiNodeNetMask(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(NetMask), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The element type of the switch.
    /// </summary>
    public class GuiNodeType : BELROBEX.GUIModel.DatabaseProperty<string>
    {
        public GuiNodeType(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(NodeType), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows OssMrpLicense: mRP taken (1) or returned (2) on the switch.
    /// </summary>
    public class GuiOssMrpLicense : BELROBEX.GUIModel.Setting<int>
    {
        public GuiOssMrpLicense(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(OssMrpLicense), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows OssPoeMainPseErrorReset: written to clear the PSE's error.
    /// </summary>
    public class GuiOssPoeMainPseErrorReset : BELROBEX.GUIModel.WriteThrough<int>
    {
        public GuiOssPoeMainPseErrorReset(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(OssPoeMainPseErrorReset), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows OssPoeMainPseMaxPower: the external limit on each supply, in watts (0: none).
    /// </summary>
    public class GuiOssPoeMainPseMaxPower : BELROBEX.GUIModel.Setting<int>
    {
        public GuiOssPoeMainPseMaxPower(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(OssPoeMainPseMaxPower), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The PoE budget of the critical ports, in milliwatts.
    /// </summary>
    public class GuiPethPowerBudgetCritical : PropertyImplementationGUI<int>
    {
        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The PoE budget of the high priority ports, in milliwatts.
    /// </summary>
    public class GuiPethPowerBudgetHigh : PropertyImplementationGUI<int>
    {
        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// The PoE budget of all ports, in milliwatts.
    /// </summary>
    public class GuiPethPowerBudgetLow : PropertyImplementationGUI<int>
    {
        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.TextBox,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows SysLocation: sysLocation (SNMPv2-MIB): where the switch stands.
    /// </summary>
    public class GuiSysLocation : BELROBEX.GUIModel.Setting<string>
    {
        public GuiSysLocation(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(SysLocation), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.estring, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows dot1dTpAgingTime: dot1dTpAgingTime (BRIDGE-MIB): seconds a learnt MAC address is kept.
    /// </summary>
    public class Guidot1dTpAgingTime : BELROBEX.GUIModel.Setting<int>
    {
        public Guidot1dTpAgingTime(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(dot1dTpAgingTime), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows PethMainPowerBudget1: the power of the first supply that may go to PoE, in watts.
    /// </summary>
    public class GuipethMainPowerBudget1 : BELROBEX.GUIModel.Setting<int>
    {
        public GuipethMainPowerBudget1(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(PethMainPowerBudget1), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows PethMainPowerBudget2: the power of the second supply that may go to PoE, in watts.
    /// </summary>
    public class GuipethMainPowerBudget2 : BELROBEX.GUIModel.Setting<int>
    {
        public GuipethMainPowerBudget2(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(PethMainPowerBudget2), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.NumericTextbox, IPropertyImplementationGUI.EGuiType.Label,
                false, false, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows PethMainPseConsumptionPower: pethMainPseConsumptionPower (POWER-ETHERNET-MIB) of PSE group 1, in watts.
    /// </summary>
    public class GuipethMainPseConsumptionPower : BELROBEX.GUIModel.Reading<int>
    {
        public GuipethMainPseConsumptionPower(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(PethMainPseConsumptionPower), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eint, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }

    /// <summary>
    /// Shows PethMainPseOperStatus: pethMainPseOperStatus (POWER-ETHERNET-MIB) of PSE group 1.
    /// </summary>
    public class GuipethMainPseOperStatus : BELROBEX.GUIModel.Reading<int>
    {
        public GuipethMainPseOperStatus(IModelElement parent, Type type, string expanderDefinition)
            : base(parent, type, expanderDefinition, typeof(PethMainPseOperStatus), EPropertyOwner.eEm)
        {
        }

        public override void LoadPropertyBehaviours()
        {
            PropertyBehaviours.Add(new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.Label, IPropertyImplementationGUI.EGuiType.Label,
                false, true, true, EmType.eenum, EIndicatorStatus.eIndicatorOff, EmPropertyType, null, true, false, 80));
        }
    }
}
