/*
 * Declares what an element able to carry IGMP must provide: lookups for per-interface IGMP table
 * properties and generators for the scenarios that unload or modify IGMP on it. Each table getter
 * takes a VLAN interface table index and returns a FullPropertyIdentifier for that row of one
 * column, covering queries received and sent, v3 reports, timers, version, querier and fast leave.
 * GenerateUnloadScenario takes an IgmpCreateHelper and GenerateScenario takes an IgmpModifyHelper.
 * DoPreparations on either helper fills in the VRF id, interface id, VLAN and setting values.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    #region InterFace

    public interface IIgmpEnabledElement : ILoadableElementNC
    {
        #region Public Methods and Operators

        FullPropertyIdentifier GetIgmpInterfaceFastLeaveStatusTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceRxGenQueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceRxGrpQueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceRxGrpAndSrcQueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceRxv1v2QueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceRxv3ReportsTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceTxGenQueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceTxGrpQueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceTxGrpAndSrcQueriesTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceQueryIntervalTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceQueryMaxResponseTimeTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceLastMembQueryIntvlTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceRobustnessIntvlTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceVersionTableProp(int vlanIfTableIndex);

        FullPropertyIdentifier GetIgmpInterfaceQuerierTableProp(int vlanIfTableIndex);

        Scenario GenerateUnloadScenario(IgmpCreateHelper igmpHelper);

        Scenario GenerateScenario(IgmpModifyHelper igmpHelper);

        #endregion Public Methods and Operators
    }

    #endregion InterFace
}
