using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.LmDm;

namespace BELROBEX.LmDmWizard
{
    /// <summary>
    /// The servers' half of RegisteredTypes: the wizard for the network configurator, the
    /// measurements and their results for the network monitor. RegisteredTypes also names the GUI
    /// half's types, so it is built with the GUI library; the servers register these types through
    /// this class (the same names for the same types, so both may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(LmDmWizard).Name, typeof(LmDmWizard));
            }
            if (destination == TypeDestination.NetworkMonitorMeasurement)
            {
                result.Add(typeof(LmMeasurement).Name, typeof(LmMeasurement));
                result.Add(typeof(DmMeasurement).Name, typeof(DmMeasurement));
            }
            if (destination == TypeDestination.NetworkMonitorResult)
            {
                result.Add(typeof(LmResultDetails).Name, typeof(LmResultDetails));
                result.Add(typeof(DmResultDetails).Name, typeof(DmResultDetails));
            }
            return result;
        }
    }
}
