/*
 * Extends wizard data handling with two port address lists: inserted ports, changed through
 * InsertPort and RemovePort, and available ports, which can be assigned, cleared or looked up for
 * a node.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    public interface IPortDependentWizardDataHandler : IWizardDataHandler
    {
        void InsertPort(Address portAddress);
        void RemovePort(Address portAddress);
        List<Address> InsertedPorts { get; }

        List<Address> AvailablePorts { get; set; }

        void ClearInsertedPorts();

        void ClearAvailablePorts();

        List<Address> GetAvailablePorts(Address nodeAddress);
    }
}
