using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The connection state of an SNMP element: Offline while not connected, Measuring while the
    /// first values are read after connecting, then Reachable or Unreachable as the agent answers.
    /// </summary>
    public class ConnectionState : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            Offline,
            Unreachable,
            Measuring,
            Reachable,
            /// <summary>A card whose detected type differs from its configured type.</summary>
            CONFLICTCARD,
            // The network monitor's: an element without a connection state, and the states its
            // group state calculator ranks.
            NotMonitored,
            Warning,
            Error
        }

        public override PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }

        public override Dictionary<int, string> GetEnums()
        {
            return StateEnums.Of<Values>();
        }
    }
}
