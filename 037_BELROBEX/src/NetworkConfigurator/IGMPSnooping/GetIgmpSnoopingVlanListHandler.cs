/*
 * Lists the VLAN-based services on which IGMP snooping can still be set up and stores them in the
 * wizard data, keyed by service address. It also copies the multicast forward mode from the IGMP
 * snooping protocol type handler. A VLAN qualifies when snooping is not yet enabled on it and
 * either the forward mode is IP-based or PIM is not enabled on it.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class GetIgmpSnoopingVlanListHandler : WizardStepHandler<IIgmpSnoopingWizardDataHandler, IIgmpSnoopingProtocol>
    {
        public GetIgmpSnoopingVlanListHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IIgmpSnoopingWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            IEnumerable<IService> allVlanBasedServices = NetworkConfigurator.ServiceList.Where(s => s.IsVlanBased);
            Dictionary<Address, AvailableVLan> availableVlans = new Dictionary<Address, AvailableVLan>();

            if (NetworkConfigurator != null)
            {
                // The as-cast yields null if the registered handler is not an IGMPSnoopingType.
                // The forward mode already in the wizard data is then kept and still drives the
                // filter below.
                IGMPSnoopingType igmpSnoopingTypeHandler = NetworkConfigurator.GetProtocolTypeHandler(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping.ProtocolTypeName) as IGMPSnoopingType;
                if (igmpSnoopingTypeHandler != null)
                {
                    wizardDataHandler.MulticastForwardMode = igmpSnoopingTypeHandler.MulticastForwardMode;
                }
            }

            if (allVlanBasedServices != null)
            {
                foreach (IService vlanService in allVlanBasedServices)
                {
                    if (!vlanService.IsProtocolEnabled(typeof(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping).Name))
                    {
                        // Example: in a non-IP-based forward mode a VLAN running PIM is left out.
                        // In IP-based mode the same VLAN is offered regardless of PIM.
                        if (wizardDataHandler.MulticastForwardMode == IGMPMulticastForwardModeProperty.Values.IPBased ||
                            !vlanService.IsProtocolEnabled("PIM"))
                        {
                            AvailableVLan vlan = new AvailableVLan(vlanService.Address, true, "");
                            availableVlans.Add(vlanService.Address, vlan);
                        }
                    }
                }
            }

            // Assigned even when empty, so a list left from a previous call is always replaced.
            wizardDataHandler.AvailableVLans = availableVlans;
        }
    }
}
