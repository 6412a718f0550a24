/*
 * Reconciles each selected Ethernet port's pending VLAN tag/untag config with the other Ethernet
 * services already on that port. It then stores the result back through
 * SetVlanTagUntagConfigWithDisabledOptions. The reconciling rules come from
 * ServiceWizardEthernetBase.CheckAndUpdateForDisabledOptions, which InsertPortIntoService also
 * uses. FindHandler builds this step for the checkAndUpdateDisabledVlanTagUntagConfig wizard step.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

using System.Linq;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    class CheckAndUpdateDisabledVlanTagUntagConfigWizardStep<TDatahandlerType, TServiceType> : WizardStepHandler<TDatahandlerType, TServiceType> where TDatahandlerType : class, IDatahandlerServiceWizardEthernet
                                                                                                    where TServiceType : class, IService
    {
        /// <summary>
        /// Address of the service being edited, taken from the data handler's CreatedService. When
        /// it is null, every Ethernet service on the port counts as another service.
        /// </summary>
        private Address myService;

        public CheckAndUpdateDisabledVlanTagUntagConfigWizardStep(INetworkConfigurator nc, Address myService) : base(nc)
        {
            this.myService = myService;
        }

        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            foreach (var portService in FindElements<Service.INCPortServiceEthernet>(wizardDataHandler.SelectedPorts, ref result).OfType<INCPortServiceEthernet>().AllUserSelectablePorts())
            {
                EthernetPortVlanTagUntagConfig config;
                // Ports without a pending config are skipped. For the others, the config object is
                // changed in place and then handed back.
                if (wizardDataHandler.VlanTagUntagConfigPerPort.TryGetValue(portService.Address, out config))
                {
                    ServiceWizardEthernetBase<INCPortServiceEthernet, IDatahandlerServiceWizardEthernet, Ethernet>.CheckAndUpdateForDisabledOptions(myService, portService, config);
                    wizardDataHandler.SetVlanTagUntagConfigWithDisabledOptions(portService.Address, config);
                }
            }
        }
    }
}
