/*
 * Builds the card and port lists that the wizard shows for the selected VLAN. A missing VLAN is
 * reported as element-not-found. Otherwise two new dictionaries keyed by address are filled and
 * replace the wizard's card and port collections. Each snooping-capable card or port gets default
 * properties when no IGMP snooping protocol is enabled on it. When one is enabled, its values are
 * taken from the first such protocol.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class GetIgmpSnoopingEnabledElementsAndPortsHandler : WizardStepHandler<IIgmpSnoopingWizardDataHandler, IIgmpSnoopingProtocol>
    {
        public GetIgmpSnoopingEnabledElementsAndPortsHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IIgmpSnoopingWizardDataHandler dataHandler, Cookie cookie, ref MethodResult result)
        {
            IIgmpSnoopingWizardDataHandler wizardDataHandler = dataHandler;

            if (wizardDataHandler.SelectedVLAN == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound));
                return;
            }

            Dictionary<Address, IGMPSnoopingCardProperty> cardList = new Dictionary<Address, IGMPSnoopingCardProperty>();
            Dictionary<Address, IGMPSnoopingPortProperty> portList = new Dictionary<Address, IGMPSnoopingPortProperty>();

            FillCardsAndPortPropertiesForVLAN(wizardDataHandler.SelectedVLAN, cardList, portList);

            dataHandler.IGMPSnoopingCards = cardList;
            dataHandler.IGMPSnoopingPorts = portList;

            // Overwrites result with OK, discarding anything already in it.
            result = MethodResult.OK;
        }


        protected virtual void FillCardsAndPortPropertiesForVLAN(Address vlanAddress,
                                                                 Dictionary<Address, IGMPSnoopingCardProperty> cardList,
                                                                 Dictionary<Address, IGMPSnoopingPortProperty> portList)
        {
            IService vlan = FindElement<IService>(vlanAddress);

            // Cards in the VLAN that do not implement IIGMPSnoopingEnabledElement are left out of
            // the list.
            foreach (IIGMPSnoopingEnabledElement card in vlan.AllInvolvedCards.Where(c => c is IIGMPSnoopingEnabledElement))
            {
                List<IIgmpSnoopingProtocol> igmpSnoopingProtocols = ((IElementNc)card).GetEnabledProtocols<IIgmpSnoopingProtocol>(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping.ProtocolTypeName);
                Address address = card.Address;
                // No enabled protocol means the card gets the values set by the address-only
                // constructor.
                if (igmpSnoopingProtocols.Count == 0)
                {
                    cardList.Add(card.Address, new IGMPSnoopingCardProperty(address));
                }
                else
                {
                    // Only the first enabled protocol is consulted. Indexing its CardProperties by
                    // this card's address throws KeyNotFoundException if that protocol has no
                    // entry for the card.
                    IGMPSnoopingCardProperty prop = igmpSnoopingProtocols[0].CardProperties[card.Address];
                    // Dictionary.Add throws ArgumentException if the same card address comes up
                    // twice.
                    cardList.Add(card.Address,
                        new IGMPSnoopingCardProperty(address, prop.IGMPSnoopingMode, prop.Enabled,
                            prop.IGMPSnoopingReportProcessConfigLevel,
                            prop.IGMPSnoopingReportFwdOnAllPorts, prop.IGMPSnoopingQueryFwdOnAllPorts, true));
                }
            }

            // A port is included when its LoadOwner is snooping-capable, whatever the port itself
            // is. The cast to INetworkElementElementNc throws InvalidCastException for a port that
            // does not implement it.
            foreach (INCPort port in vlan.AllInvolvedPorts.Where(p => ((INetworkElementElementNc)p).LoadOwner is IIGMPSnoopingEnabledElement))
            {
                List<IIgmpSnoopingProtocol> igmpSnoopingProtocols = ((IElementNc)port).GetEnabledProtocols<IIgmpSnoopingProtocol>(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping.ProtocolTypeName);
                if (igmpSnoopingProtocols.Count == 0)
                {
                    portList.Add(port.Address, new IGMPSnoopingPortProperty(port.Address, port.IsVirtualPort));
                }
                else
                {
                    // Of the existing port settings only the leave mode is carried over. The three
                    // boolean arguments are passed as false rather than copied from prop.
                    IGMPSnoopingPortProperty prop = igmpSnoopingProtocols[0].PortProperties[port.Address];
                    portList.Add(port.Address, new IGMPSnoopingPortProperty(port.Address, false, false, false,
                                                                            prop.IGMPLeaveMode, port.IsVirtualPort));
                }
            }
        }
    }
}
