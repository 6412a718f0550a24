using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The alarm state every element carries: the highest severity of its own alarms and of its
    /// children's states. The out-of-service values are ordered by severity, so a higher value is a
    /// worse state; the network monitor's group state calculator ranks the four alarm states.
    /// </summary>
    public class AlarmStateProperty : IPropertyImplementationCommon<int>
    {
        public enum Values
        {
            Unknown,
            InService,
            OutOfServiceMinor,
            OutOfServiceMajor,
            OutOfServiceCritical,
            // The alarm states the network monitor's group state calculator ranks.
            Alarms,
            AcknowledgedAlarms,
            Warnings,
            AcknowledgedWarnings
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

    /// <summary>
    /// The value-to-name table of a state's Values enum.
    /// </summary>
    internal static class StateEnums
    {
        public static Dictionary<int, string> Of<TValues>()
        {
            var enums = new Dictionary<int, string>();
            foreach (var value in System.Enum.GetValues(typeof(TValues)))
                enums[(int)value] = value.ToString();
            return enums;
        }
    }
}
