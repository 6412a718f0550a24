// Written for the network monitor, whose device registrations are not in the sources: the monitor
// loads its node, card and port types (TypeDestination.NetworkMonitorNode, ...Card, ...Port) and no
// part registers any.
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// The monitor's node, card and port classes stand for every device type that the registered
    /// types give the element managers (the parts' devices and the generic devices of the Modules
    /// folder): the monitor follows the states of any device's elements the same way.
    /// </summary>
    public class NetworkMonitorRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            switch (destination)
            {
                case TypeDestination.NetworkMonitorNode:
                    return DeviceTypes(TypeDestination.ElementManagerNode, typeof(Node));
                case TypeDestination.NetworkMonitorCard:
                    return DeviceTypes(TypeDestination.ElementManagerCard, typeof(Card));
                case TypeDestination.NetworkMonitorPort:
                    return DeviceTypes(TypeDestination.ElementManagerPort, typeof(Port));
                default:
                    return new Dictionary<string, Type>();
            }
        }

        private static Dictionary<string, Type> DeviceTypes(TypeDestination elementManagerLayer, Type monitorType)
        {
            return new RegisteredTypeCollection(elementManagerLayer).GetAllKnownTypeNames().ToDictionary(name => name, name => monitorType);
        }
    }
}
