/*
 * Declares lookups from a string index to the FullPropertyIdentifier of ELPS status, state and
 * switch counters; unlike IConnectionCapableElement, it does not extend IElementNc.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface IProtectionCapableElement
    {
        FullPropertyIdentifier GetElpsStatus(string index);
        FullPropertyIdentifier GetElpsCurrentState(string index);
        FullPropertyIdentifier GetElpsAutoSwitchCount(string index);
        FullPropertyIdentifier GetElpsForcedSwitchCount(string index);
        FullPropertyIdentifier GetElpsManualSwitchCount(string index);
    }
}
