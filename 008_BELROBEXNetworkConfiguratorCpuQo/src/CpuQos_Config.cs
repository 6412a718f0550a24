/*
 * Implements the two CpuQos wizard steps. The retrieve step finds or initializes the single CpuQos
 * protocol at its fixed address and copies its settings into the wizard data handler. The create
 * step finds or initializes the same protocol and resolves each card address in the wizard data to
 * a card element. It then hands the protocol the resulting card settings, marks the protocol
 * changed and runs its post-creation or post-modification actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.TxcareFeatureToggles;


namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public class RetreiveCpuQosHandler : CpuQosWizardStepHandler
    {
        public RetreiveCpuQosHandler(INetworkConfigurator nc)
            : base(nc)
        { }

        public override void HandleThisStep(ICpuQosWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // A protocol the handler already holds is reused. Otherwise it is looked up at the
            // fixed address and, failing that, initialized; a null protocol or a failed result
            // ends the step with the result as it stands.
            if(this.Protocol == null)
                this.Protocol = (ICpuQosProtocol)this.FindElement<CpuQos>(CpuQos.ProtocolAddress);
            if (this.Protocol == null)
            {
                this.Protocol = InitializeCpuQosProtocol(wizardDataHandler, ref result);
                if (this.Protocol == null || !result.Success)
                    return;
            }

            // Once a protocol is available, the result is set to OK before serializing.
            result = MethodResult.OK;
            this.SerializeProtocolToDataHandler(wizardDataHandler);
            wizardDataHandler.CreatedProtocol = ((IAddressable)this.Protocol).Address;
        }

    }

    public class CreateCpuQosHandler : CpuQosWizardStepHandler
    {
        public CreateCpuQosHandler(INetworkConfigurator nc)
            : base(nc)
        { }

        public override void HandleThisStep(ICpuQosWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The lookup is repeated on each call, and an existing protocol is flagged as being
            // created unless the wizard is in modify mode.
            this.Protocol = this.FindElement<ICpuQosProtocol>(CpuQos.ProtocolAddress);
            if (this.Protocol == null)
                this.Protocol = InitializeCpuQosProtocol(wizardDataHandler, ref result);
            else
            {
                this.Protocol.CreationMode = !wizardDataHandler.ModifyMode;
            }

            if (result.Success && this.Protocol != null)
            {
                Dictionary<ICpuQosCard, CpuQosCardProperty> cardAndProperties;
                try
                {
                    // ToDictionary throws ArgumentNullException when a card address resolves to no
                    // element. That becomes moduleNotFound, and the protocol's cards are left
                    // unassigned.
                    cardAndProperties = wizardDataHandler.CpuQosCards
                       .ToDictionary(p => this.FindElement<ICpuQosCard>(p.Key), p => p.Value);
                }
                catch (ArgumentNullException)
                {
                    result.AddNcErrorCode(NCErrorCode.moduleNotFound);
                    return;
                }
                if (cardAndProperties.Where(p => p.Key == null).Select(p => p.Key).FirstOrDefault() != null)
                {
                    result.AddNcErrorCode(NCErrorCode.moduleNotFound);
                    return;
                }

                // The whole card dictionary is handed to the protocol in one assignment, and only
                // after every card has resolved.
                this.Protocol.CpuQosCards = cardAndProperties;
                wizardDataHandler.CreatedProtocol = ((IAddressable)this.Protocol).Address;

                this.AddChangedElement(this.Protocol);
                // IsModifying picks the post-modification or post-creation actions, and either one
                // writes into the caller's result.
                if (wizardDataHandler.IsModifying)
                    this.Protocol.DoPostModificationActions(cookie, ref result);
                else
                    this.Protocol.DoPostCreationActions(cookie, ref result);
            }
        }
    }
}
