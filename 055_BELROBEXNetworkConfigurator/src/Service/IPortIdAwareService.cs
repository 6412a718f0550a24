using System;
using System.Collections.Generic;

using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// This interface is an kind of add-on to the IService interface solely for port id
    /// management.
    /// It is not extracted from the IService interface in order not to break the generic
    /// service architecture.
    /// </summary>
    public interface IPortIdAwareService
    {
        /// <summary>
        /// Sets the port id on the provided port.
        /// </summary>
        /// <param name="port">The port to set the id on.</param>
        /// <param name="portId">The port id to set.</param>
        void SetPortId(INCPort port, int portId);

        /// <summary>
        /// Returns the port id of the port.
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        int GetPortId(INCPort port);

        /// <summary>
        /// Port ids keyed by port; a port can only have one entry.
        /// </summary>
        Dictionary<INCPort, Int32> PortIds
        {
            // Read only; entries are changed through SetPortId.
            get;
        }
    }
}
