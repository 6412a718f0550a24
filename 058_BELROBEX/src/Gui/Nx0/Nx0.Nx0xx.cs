/*
 * Builds the property and table layout for one configured network node: the constructor fixes the
 * thread's culture, registers two expander groups, adds identity and status properties and
 * SNMP-style tables, then pulls in the bridge and MST property sets. Each
 * AddPropertiesAndTablesFor method adds one MIB's properties to the same node through AddProperty,
 * each tagged with a group key. The constructor calls only the bridge and MST methods; the others
 * register nothing unless a caller invokes them.
 */
using System.Windows.Controls;
using System.Windows;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using System.Globalization;
using System.Threading;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.ElementManager.Nx0;


namespace BELROBEX.Gui.Nx0
{
    public class Nx0xx : ConfiguredNode
    {
        #region initialization

        /// <summary>
        /// Both sections are empty, so calling this leaves the node unchanged.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTCFAMIBMib()
        {
            // Properties
            
            // Tables
        }

        /// <summary>
        /// All six MST bridge values use the invisible group key rather than one of the two
        /// expander groups the constructor registers.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTMSTMIBMib()
        {
            // Properties
            AddProperty(new GuiFsMstCistBridgeMaxAge(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistBridgeForwardDelay(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstMstiRegionName(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstMstiRegionVersion(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistBridgePriority(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiFsMstCistRegionalRoot(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            // Tables
        }

        public void AddPropertiesAndTablesForBRIDGEMIBMib()
        {
            // Properties
            AddProperty(new Guidot1dTpAgingTime(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            // Tables
        }

        /// <summary>
        /// The license property goes under the MRP settings key, which this class does not register
        /// as an expander group.
        /// </summary>
        public void AddPropertiesAndTablesForMRPMib()
        {
            // Properties
            AddProperty(new GuiOssMrpLicense(this, this.GetType(), Model.GROUP_MRP_SETTINGS_KEY));
            // Tables
        }

        /// <summary>
        /// Mixes directly read PoE values, three budget thresholds wrapped as
        /// Information&lt;int&gt; around element-manager objects, consumption power and an error
        /// reset, all under the PoE key.
        /// </summary>
        public void AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib()
        {
            // Properties
            AddProperty(new GuipethMainPseOperStatus(this, this.GetType(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GuipethMainPowerBudget1(this, this.GetType(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GuipethMainPowerBudget2(this, this.GetType(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GuiOssPoeMainPseMaxPower(this, this.GetType(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GUIModel.Information<int>(this, new PethPowerBudgetCritical(), new GuiPethPowerBudgetCritical(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GUIModel.Information<int>(this, new PethPowerBudgetHigh(), new GuiPethPowerBudgetHigh(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GUIModel.Information<int>(this, new PethPowerBudgetLow(), new GuiPethPowerBudgetLow(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GuipethMainPseConsumptionPower(this, this.GetType(), Model.GROUP_POE_SPECIFIC_KEY));
            AddProperty(new GuiOssPoeMainPseErrorReset(this, this.GetType(), Model.GROUP_POE_SPECIFIC_KEY));
            // Tables
        }

        public void AddPropertiesAndTablesForRFC1213MIBMib()
        {
            // Properties
            
            // Tables
        }

        /// <summary>
        /// Order matters: culture first, then expander groups, then properties, tables and the MIB
        /// helpers, so each property is added after the groups it names exist.
        /// </summary>
        public Nx0xx(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
          // Setting both CurrentCulture and CurrentUICulture from the application language makes
          // later culture-dependent formatting and resource lookups on this thread follow it.
          System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Statics.ItsIModel.AppLanguage);
          System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Statics.ItsIModel.AppLanguage);

          // Groups are registered per node type via GetType(); the generic group uses the same key
          // for its group and its label.
          Statics.ItsIModel.AddExpanderGroup(this.GetType(),
            0, Model.GROUP_DEF_GENERIC_KEY, Model.GROUP_DEF_GENERIC_KEY, true, false, true);

          // The status group's key differs from the key passed after it, so the status properties
          // below share one group while the second key is handed separately.
          Statics.ItsIModel.AddExpanderGroup(this.GetType(),
            1, Model.GROUP_DEF_STATUS_KEY, Model.GROUP_STATES_KEY, true, false, true);

            AddProperty(new GuiNodeName(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiSysLocation(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiNodeType(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiNodeIpAddress(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiNodeNetMask(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GuiMelremexSwitchBaseMacAddress(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            // Line state is an information of the element manager, as the states below.
            AddProperty(new GUIModel.Information<int>(this, new LineState(), new GuiNodeLineState(), Model.GROUP_DEF_STATUS_KEY));
            // IP forwarding is added under the invisible key, unlike its generic-group neighbours.
            AddProperty(new GuiIpForwarding(this, this.GetType(), Model.GROUP_DEF_INVISIBLE_KEY));
            AddProperty(new GuiMelremexPollInterval(this, this.GetType(), Model.GROUP_DEF_GENERIC_KEY));
            AddProperty(new GUIModel.Information<int>(this, new ConnectionState(), new GuiConnectionState(), Model.GROUP_DEF_STATUS_KEY));
            AddProperty(new GUIModel.Information<int>(this, new RecoveryState(), new GuiRecoveryStateProperty(), Model.GROUP_DEF_STATUS_KEY));
            AddProperty(new GUIModel.Information<int>(this, new AlarmStateProperty(), new GuiAlarmStateProperty(), Model.GROUP_DEF_STATUS_KEY));

            // Each table is given this node as its owner, like the properties above.
            AddPropertyTable(new FsDot1qPortVlanTable(this));    

            AddPropertyTable(new IfXTable(this));    
            AddPropertyTable(new IfIpTable(this));    

            AddPropertyTable(new FsMstMstiBridgeTable(this));
            AddPropertyTable(new FsMstMstiPortTable(this));
            AddPropertyTable(new VrrpOperTable(this));
            AddPropertyTable(new VrrpRouterStatsTable(this));

            // These run last, so the bridge aging time joins the generic group after the
            // constructor's own generic properties.
            AddPropertiesAndTablesForBRIDGEMIBMib();
            AddPropertiesAndTablesForARICENTMSTMIBMib();

        }


        #endregion
    }
}
