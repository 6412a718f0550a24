/*
 * Domain event holding two MSTP port lists, excluded ports and available ports, filled through its
 * two methods, plus a Result that starts as OK.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
    public class UpdateAvailableMstpPortsDomainEvent : IUpdateAvailableMstpPortsDomainEvent, IDomainEvent
    {
        public UpdateAvailableMstpPortsDomainEvent(List<INCPort> excludedPorts, List<INCPort> availablePorts)
        {
            AvailablePorts = availablePorts;
            ExcludedPorts = excludedPorts;
            Result = MethodResult.OK;
        }

        /// <summary>
        /// Starts both lists empty so the add methods have a list to work on.
        /// </summary>
        public UpdateAvailableMstpPortsDomainEvent()
            : this(new List<INCPort>(), new List<INCPort>())
        { }

        public List<INCPort> AvailablePorts { get; set; }

        public List<INCPort> ExcludedPorts { get; set; }

        public MethodResult Result { get; set; }

        /// <summary>
        /// Only ExcludedPorts is touched, so a port may end up in both lists.
        /// </summary>
        public void ExcludePortFromMstp(INCPort port)
        {
            ExcludedPorts.AddIfNotInList(port);
        }

        public void MakePortAvailableForMstp(INCPort port)
        {
            AvailablePorts.AddIfNotInList(port);
        }
    }
}
