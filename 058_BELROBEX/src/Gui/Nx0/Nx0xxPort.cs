/*
 * Builds the GUI model of a switch port. The constructor registers three expander groups for the
 * runtime type, adds the generic identity and alarm properties and calls the five per-MIB helpers.
 * It then registers, in the shared Statics.ItsIModel, the mode-dependent value links for both the
 * port and the LAG control properties. For types derived from Nx0xxBEPort on elements named SLAN11
 * or SLAN12, it also extends the speed property's value lists. GetCounterProperties later looks
 * up, by name, the properties that the model lists as monitoring definitions for a counter type.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.ElementManager.Nx0;
using BELROBEX.GuiRD.Common;

namespace BELROBEX.Gui.Nx0
{
    /// <summary>
    /// Groups, dependencies and the speed extension all key on GetType(), so this constructor acts
    /// per concrete subclass.
    /// </summary>
    public class Nx0xxPort : Port
    {
        public void AddPropertiesAndTablesForARICENTCFAMIBMib()
        {
            AddProperty(new GuiIfMainMtu(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiIfMainAdminStatus(this, GetType(), Model.GROUP_DEF_STATUS_KEY));
            AddProperty(new GuiIfMainOperStatus(this, GetType(), Model.GROUP_DEF_STATUS_KEY));
        }

        /// <summary>
        /// Besides mode, duplex, speed and flow control, ports get head-of-line blocking prevention
        /// and the extended rate-control limits, rate limit and burst size; the first four are the
        /// types the constructor links by dependency.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTISSMIBMib()
        {
            AddProperty(new GuiMelremexPortCtrlMode(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexPortCtrlDuplex(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexPortCtrlSpeed(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexPortCtrlFlowControl(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexPortHOLBlockPrevention(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlLimitValueLevel(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlDLFLimitEnable(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlBCASTLimitEnable(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlMCASTLimitEnable(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlDLFLimitValue(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlBCASTLimitValue(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlMCASTLimitValue(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlPortRateLimit(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiMelremexExtRateCtrlPortBurstSize(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
        }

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
        /// All nine interface counters go under the invisible key; GetCounterProperties fetches
        /// properties by name, without reference to a group.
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

        public void AddPropertiesAndTablesForMISTDBRIDGEMIBMib()
        {
            AddProperty(new GuiFsDot1qPvid(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsDot1qPortAcceptableFrameTypes(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
            AddProperty(new GuiFsDot1dPortDefaultUserPriority(this, GetType(), Model.GROUP_DEF_SPECIFIC_KEY));
        }

        public Nx0xxPort(Common.Model.NetworkElementData networkElementData, Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            // Indexes 0 to 2 are registered under the runtime type on every construction, not only
            // on the first.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY, true, false, true);
            Statics.ItsIModel.AddExpanderGroup(GetType(), 1, Model.GROUP_DEF_STATUS_KEY, Model.GROUP_STATES_KEY, true, false, true);
            Statics.ItsIModel.AddExpanderGroup(GetType(), 2, Model.GROUP_DEF_SPECIFIC_KEY, Model.GROUP_DEF_SPECIFIC_KEY, false, false, true);

            // No description property here, unlike the LAG model.
            AddProperty(new GuiPortType(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiPortNumber(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiPortName(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new Information<int>(this, new ElementManager.AlarmStateProperty(), new GUIModel.Port.GuiAlarmState(), Model.GROUP_DEF_STATUS_KEY));
            AddProperty(new GuiFsMIDot1qFutureVlanPortType(this, GetType(), Model.GROUP_DEF_GENERIC_KEY));

            // The MELREMEX helper runs before the bridge helper, which is the reverse of the LAG
            // order.
            AddPropertiesAndTablesForARICENTCFAMIBMib();
            AddPropertiesAndTablesForARICENTISSMIBMib();
            AddPropertiesAndTablesForMISTDBRIDGEMIBMib();
            AddPropertiesAndTablesForIFMIBMib();
            AddPropertiesAndTablesForARICENTMSTMIBMib();

            // The guard is keyed on the runtime type: the first instance of each concrete type
            // runs the block, later instances of that type skip it, and a different subclass
            // registers the same pairs again.
            if (!Statics.ItsIModel.PropertyDependancies.PropertyDependancyTypePresent(GetType()))
            {
                // Each call pairs a value of the mode property with a value of a dependent
                // property: mode 2 goes with value 1 of duplex, speed and flow control, and mode 1
                // goes with value 0.
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexPortCtrlMode), 2, typeof(GuiMelremexPortCtrlDuplex), 1);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexPortCtrlMode), 2, typeof(GuiMelremexPortCtrlSpeed), 1);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexPortCtrlMode), 2, typeof(GuiMelremexPortCtrlFlowControl), 1);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexPortCtrlMode), 1, typeof(GuiMelremexPortCtrlDuplex), 0);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexPortCtrlMode), 1, typeof(GuiMelremexPortCtrlSpeed), 0);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexPortCtrlMode), 1, typeof(GuiMelremexPortCtrlFlowControl), 0);
                // The type is marked as present after the port pairs, and it is marked again after
                // the LAG pairs below.
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancyType(GetType());

                // The LAG control pairs mirror the port pairs value for value, and they exist only
                // once some Nx0xxPort-derived instance has been constructed.
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexLagCtrlMode), 2, typeof(GuiMelremexLagCtrlDuplex), 1);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexLagCtrlMode), 2, typeof(GuiMelremexLagCtrlSpeed), 1);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexLagCtrlMode), 2, typeof(GuiMelremexLagCtrlFlowControl), 1);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexLagCtrlMode), 1, typeof(GuiMelremexLagCtrlDuplex), 0);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexLagCtrlMode), 1, typeof(GuiMelremexLagCtrlSpeed), 0);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancy(typeof(GuiMelremexLagCtrlMode), 1, typeof(GuiMelremexLagCtrlFlowControl), 0);
                Statics.ItsIModel.PropertyDependancies.AddPropertyDependancyType(GetType());
            }

            //Improve speed value provided to the user for 10GB ports
            if (GetType().IsSubclassOf(typeof(Nx0xxBEPort)))
            {
                // IsSubclassOf is false for Nx0xxBEPort itself, so only types derived from it
                // reach this check; the name is upper-cased, so a lower-case name such as slan11
                // also matches.
                if (networkElementData.ElementAddress.Name.ToUpper() == "SLAN11" || networkElementData.ElementAddress.Name.ToUpper() == "SLAN12")
                {
                    //Get the property
                    IPropertyGui iPropertySpeed = GetProperty("", "", typeof(MelremexPortCtrlSpeed).Name.ToString());
                    // The lookup uses empty table and row indexes and the name of
                    // MelremexPortCtrlSpeed; if nothing matches, the speed lists are left
                    // unchanged.
                    if (iPropertySpeed != null)
                    {
                        // The same translated entry is appended to both the visible values and the
                        // extra info values, so the two lists grow by one together; each
                        // qualifying construction appends again.
                        iPropertySpeed.PropertyImplementationGUI.VisibleInfoValues.Add(GuiTranslation.Translate("tenGB"));
                        iPropertySpeed.PropertyImplementationGUI.GetExtraInfoValues().Add(GuiTranslation.Translate("tenGB"));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list from the monitoring definitions the model returns for counterType,
        /// looking up each name with the given table and row and adding every lookup result as
        /// returned, so there is one entry per definition. For example, three definitions give
        /// three entries and an OK result, while no definitions give an empty list and an
        /// InvalidInput error on result.
        /// </summary>
        public override List<IPropertyGui> GetCounterProperties(EnumCounterType counterType, out MethodResult result, List<string> propDefs, string tableName = "", string rowIndex = "")
        {
            List<IPropertyGui> propList = new List<IPropertyGui>();      
            result = MethodResult.OK;

            foreach (var propName in Statics.ItsIModel.GetMonitoringPropertyDefinitions(counterType))
            {                
                propList.Add(GetProperty(tableName, rowIndex, propName));
            }

            if (propList.Count == 0)
            {
                // The empty list is still returned alongside the error.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
            }
            return propList;
        }
    }
}
