/*
 * Network-configurator protocol that holds CPU QoS settings per card, mapping each card to its
 * properties.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public interface ICpuQosProtocol : Protocol.INCProtocol
    {
        Dictionary<ICpuQosCard, CpuQosCardProperty> CpuQosCards { get; set; }
    }
}
