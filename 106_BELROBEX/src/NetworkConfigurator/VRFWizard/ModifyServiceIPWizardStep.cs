/*
 * Checks a service IP change in the VRF wizard and, if the caller's result is still successful,
 * raises a domain event to update the dependent protocols' IP addresses. It reads the selected
 * service, the dependent-protocol addresses, the VLAN settings and the created VRF instance from
 * the data handler. Errors are added to the result one after another rather than stopping at the
 * first.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using System;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    class ModifyServiceIPWizardStep : VrfInstanceStepHandler
    {
        public ModifyServiceIPWizardStep(Interface.INetworkConfigurator nc) :base(nc)
        {
        }

        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var serviceBeingModified = wizardDataHandler.SelectedService;
            // Casting to object forces a reference null test; with no service selected, nothing is
            // checked or raised.
            if ((object)serviceBeingModified == null) return;

            //!!!!!! checks of service modification GUI
            var duplicatedIpAddresses = wizardDataHandler.DependentProtocolsForService
                .GroupBy(protocol => protocol.Value)
                .Where(group => group.Count() > 1);
            // Each IP string shared by two or more protocols yields one error naming it. For
            // example, if two protocols map to x and one to y, only x's group counts above one, so
            // one error is added.
            foreach (var duplicatedIpAddress in duplicatedIpAddresses)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfDuplicateIPAddressesUsed, new object[] { duplicatedIpAddress.First().Value }));
            }

            // Keys are compared with Equals, so the service itself is left out of the overlap
            // check.
            var otherVirtualLans = wizardDataHandler.VirtualLanSettings
                .Where(vlan => !vlan.Key.Equals(wizardDataHandler.SelectedService));
            foreach (var virtualLan in otherVirtualLans)
            {
                // Both parses report to this local result, not to the caller's.
                MethodResult parseResult = MethodResult.OK;
                IPAddressHelper virtualLanIpAddress = IPAddressHelper.FromString(virtualLan.Value, ref parseResult);
                // The address is looked up under CreatedVRFInstance for every VLAN, and the
                // indexer throws KeyNotFoundException if that key is absent.
                IPAddressHelper protocolIpAddress = IPAddressHelper.FromString(wizardDataHandler.DependentProtocolsForService[wizardDataHandler.CreatedVRFInstance], ref parseResult);
                if (virtualLanIpAddress.OverlapsWith(protocolIpAddress))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInterfaceIPModifyInterferesWithOtherProtocols, new object[] { virtualLanIpAddress.ToString(), protocolIpAddress.ToString() }));
                }
            }

            //Modify addresses of dependent VRF protocols according to the service ipAddress
            if (result.Success)
            {
                // This runs only when result holds no errors, including any that were added before
                // this step.
                IModifyProtocolIPAddressesForService modifyProtocolsIpAddressesEvent = new ModifyProtocolIPAddressesForService();
                modifyProtocolsIpAddressesEvent.DependentProtocols = wizardDataHandler.DependentProtocolsForService;
                
                modifyProtocolsIpAddressesEvent.ServiceAddress = wizardDataHandler.SelectedService;

                // The step itself changes no addresses; that work is left to the event's handlers.
                Common.DomainEvents.Raise(modifyProtocolsIpAddressesEvent);
            }
        }
    }
}
