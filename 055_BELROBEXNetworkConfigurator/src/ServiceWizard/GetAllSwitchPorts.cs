using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Wizard step is used to initialize many ethenet wiard datahandler values. The data needed to fill the wizard data handler is fetched from various resources.
    /// </summary>
    /// <typeparam name="TPortType">port type class</typeparam>
    /// <typeparam name="TDatahandlerType">wizard datahandler type</typeparam>
    /// <typeparam name="TServiceType">service type</typeparam>
    internal class GetAllSwitchPorts<TPortType, TDatahandlerType, TServiceType>
        : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        public GetAllSwitchPorts(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Gets all switch ports in the network.
        /// </summary>
        /// <param name="wizardDataHandler">datahandler</param>
        /// <param name="cookie">cookie</param>
        /// <param name="result">methodresult for errohandling.</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            GetAllSwitchPortsHelper.GetAllSwitchPorts(wizardDataHandler as IDatahandlerServiceWizardEthernet, NetworkConfigurator);
        }
    }

    /// <summary>
    /// Static helper so the switch port lists can be filled without running the wizard step.
    /// </summary>
    public class GetAllSwitchPortsHelper
    {
        public static void GetAllSwitchPorts(IDatahandlerServiceWizardEthernet wizardDataHandler, INetworkConfigurator nc)
        {
            // A handler that is not an IDatahandlerServiceWizardEthernet arrives as null from the
            // as-cast and leaves the data untouched.
            if (wizardDataHandler == null)
                return;

            var switchPorts = nc.AllSwitchPorts;
            var backEndPorts = nc.AllBackendSwitchPorts;
            var virtualPorts = nc.AllVirtualPorts;

            wizardDataHandler.AllSwitchPortsInTheNetwork = switchPorts.ToAddressList();
            wizardDataHandler.AllBackendSwitchPortsInTheNetwork = backEndPorts.ToAddressList();
            wizardDataHandler.AllVirtualSwitchPortsInTheNetwork = virtualPorts.ToAddressList();

            // Maps each card that holds a switch port and has an extension parent to that parent's
            // address. Distinct runs before ToDictionary so a card with many ports gives a single
            // key.
            wizardDataHandler.ExtensionCardParents = switchPorts.Select(p => p.Parent).Distinct().OfType<ICard>().Select(card => new { card, parent = card.GetExtensionParentCard() }).Where(a => !Equals(a.parent, null)).ToDictionary(a => a.card.Address, a => a.parent.Address);
        }

    }
}
