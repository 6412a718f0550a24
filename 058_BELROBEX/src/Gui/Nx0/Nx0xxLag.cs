/*
 * Builds the GUI model of a link aggregation group. The constructor registers three expander
 * groups for the runtime type and adds the generic identity and alarm properties. It then calls
 * the five per-MIB helpers, adds the LAG protocol property and finally removes all children. Each
 * helper only calls AddProperty with a group key, and that key picks the generic, status or
 * specific expander or the invisible key.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Model of a link aggregation group. It gets the same expander groups and most of the same
    /// MIB-backed properties as Nx0xxPort, with the MELREMEX control set taken from the Lag variants.
    /// </summary>
    public class Nx0xxLag : Lag
    {
        /// <summary>
        /// Both constants hold the same text, so comparing a port type against either one gives the
        /// same result.
        /// </summary>
        public static readonly string N50XX_PORTLAG_TYPE = "LAG";
        public static readonly string N70XX_PORTLAG_TYPE = "LAG";

        /// <summary>
        /// MTU goes to the specific group, while admin and oper status go to the status group that
        /// the constructor registers at index 1.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTCFAMIBMib()
        {
            AddProperty(new GuiIfMainMtu(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiIfMainAdminStatus(this, GetType(), Model.GROUP_DEF_STATUS_KEY));
            AddProperty(new GuiIfMainOperStatus(this, GetType(), Model.GROUP_DEF_STATUS_KEY));
        }

        /// <summary>
        /// The MELREMEX control properties for a LAG. Their mode-to-duplex/speed/flow-control links are
        /// registered in the Nx0xxPort constructor, not here.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTISSMIBMib()
        {
            AddProperty(new GuiMelremexLagCtrlMode(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexLagCtrlDuplex(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexLagCtrlSpeed(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexLagCtrlFlowControl(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
        }

        /// <summary>
        /// The first three spanning-tree properties go to the specific group; admin point-to-point,
        /// path cost, priority, current role and state use the invisible key.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTMSTMIBMib()
        {
            AddProperty(new GuiFsMstCistPortRestrictedRole(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsMstCistPortEnableBPDURx(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsMstCistPortEnableBPDUTx(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsMstCistPortAdminP2P(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistPortPathCost(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistPortPriority(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistCurrentPortRole(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistPortState(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
        }

        /// <summary>
        /// Every traffic counter uses the invisible key, so none of them is assigned to the three
        /// expander groups that the constructor registers.
        /// </summary>
        public void AddPropertiesAndTablesForIFMIBMib()
        {
            AddProperty(new GuiIfInOctets(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfInUcastPkts(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfInDiscards(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfInErrors(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfInUnknownProtos(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfOutOctets(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfOutUcastPkts(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfOutDiscards(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiIfOutErrors(this, GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
        }

        /// <summary>
        /// PVID, acceptable frame types and default user priority all go to the specific group at
        /// index 2.
        /// </summary>
        public void AddPropertiesAndTablesForMISTDBRIDGEMIBMib()
        {
            AddProperty(new GuiFsDot1qPvid(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsDot1qPortAcceptableFrameTypes(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsDot1dPortDefaultUserPriority(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
        }

        public Nx0xxLag(Common.Model.NetworkElementData networkElementData, Common.Model.INetworkElement parent) : base(networkElementData, parent)
        {
            // Starts as OK and is handed by reference to RemoveAllChildren at the end of the
            // constructor.
            MethodResult result = MethodResult.OK;

            // Groups are registered against the runtime type, so each subclass gets its own set;
            // only the status group at index 1 takes a different second key, GROUP_STATES_KEY.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY, true, false, true);
            Statics.ItsIModel.AddExpanderGroup(GetType(), 1, Model.GROUP_DEF_STATUS_KEY, Model.GROUP_STATES_KEY, true, false, true);
            Statics.ItsIModel.AddExpanderGroup(GetType(), 2, Model.GROUP_DEF_SPECIFIC_KEY, Model.GROUP_DEF_SPECIFIC_KEY, false, false, true);

            // Unlike the port model, the generic group here also carries the description.
            AddProperty(new GuiPortType(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiPortNumber(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiPortName(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiPortDescription(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            // Alarm state is built as an Information<int> from an element-manager property and the
            // port GUI alarm state, not with the GetType() constructor form the other properties
            // use.
            AddProperty(new Information<int>(this, new ElementManager.AlarmStateProperty(), new GUIModel.Port.GuiAlarmState(), Model.GROUP_DEF_STATUS_KEY));
            AddProperty(new GuiFsMIDot1qFutureVlanPortType(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));

            // Here the bridge helper runs before the MELREMEX helper, which is the reverse of
            // Nx0xxPort's order.
            AddPropertiesAndTablesForARICENTCFAMIBMib();
            AddPropertiesAndTablesForMISTDBRIDGEMIBMib();
            AddPropertiesAndTablesForARICENTISSMIBMib();
            AddPropertiesAndTablesForIFMIBMib();
            AddPropertiesAndTablesForARICENTMSTMIBMib();
            // Added after all MIB helpers; the port model has no such property.
            AddProperty(new GuiLAGProtocol(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));

            // Runs only after every group and property is in place.
            RemoveAllChildren(ref result);
        }
    }
}
