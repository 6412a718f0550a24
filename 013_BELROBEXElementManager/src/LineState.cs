using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The line state of an SNMP element: whether its agent is online for configuration.
    /// </summary>
    public class LineState : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            Unknown,
            Offline,
            Online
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
