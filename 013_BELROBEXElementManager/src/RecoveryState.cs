using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// What an SNMP element's agent is recovering from: nothing (idle), or a clear, reboot or
    /// restore of its configuration.
    /// </summary>
    public class RecoveryState : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            idle,
            clear,
            reboot,
            restore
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
