/*
 * Provides the shared base for DHCP relay wizard step handlers and exposes the handler's current
 * protocol through IDHCPRelayWizardStepHandler. Subclasses implement HandleThisStep. They use
 * InitializeDHCPProtocol to build a relay on the selected router, or
 * SerializeProtocolToDataHandler to copy an existing relay back into the wizard data. The
 * retrieval handler finds the relay at CreatedProtocol and reports it back that way.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public interface IDHCPRelayWizardStepHandler
    {
        IDHCPRelay Protocol { get; }

        void HandleThisStep(IDHCPRelayDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }

    public abstract class DHCPRelayWizardStepHandler : WizardStepHandler<IDHCPRelayDataHandler, IDHCPRelay>, IDHCPRelayWizardStepHandler
    {
            public DHCPRelayWizardStepHandler(INetworkConfigurator nc)
                : base(nc)
        {

        }
            /// <summary>
            /// Explicit implementation that hands out the inherited Protocol read-only through the
            /// interface.
            /// </summary>
            IDHCPRelay IDHCPRelayWizardStepHandler.Protocol
            {
                get
                {
                    return Protocol;
                }
            }

        public abstract override void HandleThisStep(IDHCPRelayDataHandler wizardDataHandler, Cookie cookie,
                                                     ref MethodResult result);

        /// <summary>
        /// Sets result to OK, then builds a relay named after the data handler's Name on the router
        /// found at SelectedRouter; the DHCPRelay constructor may add its own errors to result. If
        /// no router is found, an elementNotFound error carrying that address is added and Protocol
        /// is returned unchanged.
        /// </summary>
        protected virtual IDHCPRelay InitializeDHCPProtocol(IDHCPRelayDataHandler dataHandler, ref MethodResult result)
        {
            result = MethodResult.OK;

            IVirtualRouter router = FindElement<IVirtualRouter>(dataHandler.SelectedRouter);
            if(router != null)
                {
                    Protocol = new DHCPRelay(NetworkConfigurator, dataHandler.Name, router, ref result);
                }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,dataHandler.SelectedRouter));
            }
            return Protocol;
        }

        protected void SerializeProtocolToDataHandler(IDHCPRelayDataHandler dataHandler)
        {
            if (Protocol != null)
            {
                dataHandler.DHCPServers = Protocol.DHCPServers;
                dataHandler.RelayInformationOption = Protocol.RelayInformationOption;
                dataHandler.Name = Protocol.Name;
                dataHandler.CreatedProtocol = Protocol.Address;
                dataHandler.SelectedRouter = Protocol.SelectedRouter.Address;
                // Cleared in place and refilled keyed by each interface's address, the reverse of
                // the address-to-interface mapping done when creating or modifying.
                dataHandler.ReforwardPolicy.Clear();
                foreach (var policy in Protocol.ReforwardPolicies)
                {
                    dataHandler.ReforwardPolicy.Add(policy.Key.Address, policy.Value);
                }
            }
        }
    }

    public class RetrieveDHCPRelayHandler : DHCPRelayWizardStepHandler
    {
        public RetrieveDHCPRelayHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override sealed void HandleThisStep(IDHCPRelayDataHandler wizardDataHandler, Cookie cookie,
                                                   ref MethodResult result)
        {
            // A protocol this handler already holds is reused; otherwise the concrete DHCPRelay at
            // CreatedProtocol is looked up.
            if (Protocol == null)
            {
                Protocol = FindElement<DHCPRelay>(wizardDataHandler.CreatedProtocol);
            }

            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,
                                                       wizardDataHandler.CreatedProtocol)
                                    );
                return;
            }

            SerializeProtocolToDataHandler(wizardDataHandler);
        }
    }
}
