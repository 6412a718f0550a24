using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The state of a port as the end point of a link. A link takes the worse state of its two end
    /// points as its alarm state (the network monitor's Link), so the values follow the alarm
    /// state's order of severity.
    /// </summary>
    public class LinkState : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            Unknown,
            InService,
            OutOfServiceMinor,
            OutOfServiceMajor,
            OutOfServiceCritical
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
