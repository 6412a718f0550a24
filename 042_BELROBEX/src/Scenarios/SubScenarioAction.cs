/*
 * Sub-scenario actions numbered 0 to 13 by chaining each member to the previous one plus one.
 * Unknown sits in the middle at 11 rather than at 0, so default(SubScenarioAction) is PreLoad, and
 * inserting a member shifts every later value.
 */
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.DomainEvents;
using BELROBEX.IWCF;
using BELROBEX.Scenarios;
using BELROBEX.UserManagement;
using System.ServiceModel;

namespace BELROBEX.Scenarios
{
    public enum SubScenarioAction
    {
        PreLoad = 0,
        Load = PreLoad + 1,
        Commit = Load + 1,
        PostLoad = Commit + 1,
        Unload = PostLoad + 1,
        Modify = Unload + 1,
        PreModify = Modify + 1,
        UpdateTimestamp = PreModify + 1,
        UpgradeDDMib = UpdateTimestamp + 1,
        LoadEquipment = UpgradeDDMib + 1,
        LoadSpecificProperties = LoadEquipment + 1,
        Unknown = LoadSpecificProperties + 1,
        PersistConfiguration = Unknown + 1,
        SaveConfiguration = PersistConfiguration + 1
    }
}
