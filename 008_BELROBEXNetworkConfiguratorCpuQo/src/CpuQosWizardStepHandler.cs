/*
 * Base class for CPU QoS wizard steps. Each concrete step implements HandleThisStep. It can build
 * a CpuQos protocol object into the inherited Protocol property, then copy that protocol's cards
 * and name into the wizard data handler. The copied cards are keyed by card address.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public abstract class CpuQosWizardStepHandler : WizardStepHandler<ICpuQosWizardDataHandler, ICpuQosProtocol>
    {
        public abstract override void HandleThisStep(ICpuQosWizardDataHandler wizardDataHandler, BELROBEX.Common.Cookie cookie, ref BELROBEX.Common.MethodResult result);

        public CpuQosWizardStepHandler(INetworkConfigurator nc)
            : base(nc)
        { }

        protected virtual ICpuQosProtocol InitializeCpuQosProtocol(ICpuQosWizardDataHandler dataHandler, ref BELROBEX.Common.MethodResult result)
        {
            // Reset to OK before the CpuQos constructor, which takes result by ref and can change
            // it. Protocol is assigned and returned whatever result ends up holding.
            result = BELROBEX.Common.MethodResult.OK;
            Protocol = new CpuQos(NetworkConfigurator, ref result);
          
            return Protocol;
        }

        protected void SerializeProtocolToDataHandler(ICpuQosWizardDataHandler dataHandler)
        {
            // While Protocol is unset, the data handler keeps its old cards and name, so
            // InitializeCpuQosProtocol must run first.
            if (Protocol != null)
            {
                // The explicit cast throws if a card key is not IAddressable, and ToDictionary
                // throws if two cards share an Address.
                dataHandler.CpuQosCards = Protocol.CpuQosCards.ToDictionary(p => ((BELROBEX.Common.IAddressable)p.Key).Address,
                                                                            p => p.Value);
                dataHandler.Name = Protocol.Name;
            }
        }
    }
}
