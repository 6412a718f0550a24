using System;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// An MELREMEX element that can create VLANs and add ports to them or remove ports from them.
    /// </summary>
    public interface IVlanEnabledMELREMEXElement : IISSElement
    {
        Scenario CreateVlan(int vid);
        /// <summary>
        /// The ingress mode is an enum and the egress flag an int here, while the unload call takes
        /// two bools for the same pair of settings.
        /// </summary>
        Scenario LoadPortToVLan(INCPort port, int vid, EthernetDefines.IngressConvertMode ingressTagUntaggedToVlan, int egressTagged, Boolean partOfMixedVlanService);
        Scenario UnloadPortFromVLan(INCPort port, int vid, bool ingressTagUntaggedToVlan, bool egressTagged);
    }
}
