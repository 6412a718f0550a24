/*
 * Applies the collected wizard data to an IGMP snooping protocol, either building a new one or
 * updating the one whose address an earlier step stored in CreatedProtocol. The step is rejected
 * unless at least one card has snooping enabled. It then copies card, port and VLAN-wide settings
 * onto the protocol and writes the protocol's address back into the wizard data. Finally it marks
 * the protocol and its service as changed and runs the post-creation or post-modification actions.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class CreateIGMPSnoopingHandler : IGMPSnoopingWizardStepHandler
    {
        public CreateIGMPSnoopingHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IIgmpSnoopingWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Any returns false on an empty card dictionary, so a VLAN with no cards fails here
            // with the same at-least-one-enabled error.
            if (!wizardDataHandler.IGMPSnoopingCards.Any(c => c.Value.Enabled))
            {
                result.AddNcErrorCode(NCErrorCode.IgmpSnoopingAtLeastOneCardMustHaveIgmpSnoopingEnabled);
                return;
            }
            if (!wizardDataHandler.ModifyMode)
            {
                Protocol = InitializeIGMPSnoopingProtocol(wizardDataHandler, ref result);
            }
            else
            {
                // If no element is found at the stored address, Protocol stays null and everything
                // below is skipped without an error being added.
                Protocol = FindElement<IIgmpSnoopingProtocol>(wizardDataHandler.CreatedProtocol);
                if (Protocol != null)
                {
                    ((INCProtocol)Protocol).SetName(wizardDataHandler.Name, ref result);
                }
            }

            // result may already hold a failure from initialization or renaming, and then no
            // settings are applied.
            if (result.Success && Protocol != null)
            {
                ((INCProtocol)Protocol).CreationMode = !wizardDataHandler.ModifyMode;
                Protocol.CardProperties = wizardDataHandler.IGMPSnoopingCards;
                Protocol.PortProperties = wizardDataHandler.IGMPSnoopingPorts;
                Protocol.MaximumResponseTime = wizardDataHandler.MaxResponseTime;
                Protocol.QueryInterval = wizardDataHandler.QueryInterval;
                Protocol.OperationalVersion = wizardDataHandler.OperationalVersion;
                // Lets a later retrieve step find this protocol by address.
                wizardDataHandler.CreatedProtocol = Protocol.Address;

                AddChangedElement(Protocol);
                AddChangedElement(Protocol.Service);

                // Uses IsModifying, a different property from the ModifyMode flag checked above.
                if (wizardDataHandler.IsModifying)
                {
                    ((INCProtocol)Protocol).DoPostModificationActions(cookie, ref result);
                }
                else
                {
                    ((INCProtocol)Protocol).DoPostCreationActions(cookie, ref result);
                }
            }
        }
    }
}
