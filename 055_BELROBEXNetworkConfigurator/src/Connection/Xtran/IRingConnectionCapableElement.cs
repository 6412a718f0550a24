/*
 * Extends the tunnel and pseudowire lookups of IConnectionCapableElement with lookups for ERPS
 * ring properties keyed by a ring index and for BFD session properties keyed by a session index.
 * Every method maps a string index to a FullPropertyIdentifier, so the element exposes where a
 * value lives rather than the value.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface IRingConnectionCapableElement : IConnectionCapableElement
    {
        FullPropertyIdentifier GetErpsRingName(string ringIndex);
        FullPropertyIdentifier GetErpsRingVlanId(string ringIndex);
        FullPropertyIdentifier GetErpsRingOperatingMode(string ringIndex);
        FullPropertyIdentifier GetErpsRingRingState(string ringIndex);
        FullPropertyIdentifier GetErpsRingStatus(string ringIndex);
        FullPropertyIdentifier GetErpsRingWtrTimer(string ringIndex);
        FullPropertyIdentifier GetErpsRingNodeRole(string ringIndex);
        FullPropertyIdentifier GetErpsRingNeighbourPort(string ringIndex);
        /// <summary>
        /// A ring has two ports, addressed as Port1 and Port2, and each has its own name and status
        /// lookup.
        /// </summary>
        FullPropertyIdentifier GetErpsRingPort1Name(string ringIndex);
        FullPropertyIdentifier GetErpsRingPort1Status(string ringIndex);
        FullPropertyIdentifier GetErpsRingPort2Name(string ringIndex);
        FullPropertyIdentifier GetErpsRingPort2Status(string ringIndex);
        /// <summary>
        /// The BFD lookups take a session index, not a ring index, so a caller needs a separate
        /// index to read them.
        /// </summary>
        FullPropertyIdentifier GetBfdSessionType(string sessionIndex);
        FullPropertyIdentifier GetBfdSessionAdminStatus(string sessionIndex);
        FullPropertyIdentifier GetBfdSessionOperMode(string sessionIndex);
        FullPropertyIdentifier GetBfdSessionExpValue(string sessionIndex);
        FullPropertyIdentifier GetBfdSessionDesiredTxInterval(string sessionIndex);
        FullPropertyIdentifier GetBfdSessionRequiredRxInterval(string sessionIndex);
        FullPropertyIdentifier GetBfdSessionState(string sessionIndex);
    }
}
