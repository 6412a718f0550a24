/*
 * RGERP-specific wizard step helper. It copies the ring ID between a protocol and the wizard data,
 * looks up or rebuilds the protocol from wizard data, and adds ring ID and service checks on top
 * of the shared ring protection verification. The modify and ring-ID verification steps also call
 * CheckRingId directly, so its checks run outside VerifyRingProtection too.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal class RGERPWizardStepHelper : RingProtectionWizardStepHelper<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Public methods

        public override void SerializeToWizardData(RGERPDataHandler dataHandler, RGERP protocol)
        {
            base.SerializeToWizardData(dataHandler, protocol);

            dataHandler.RingId = protocol.RingId;
        }

        public override RGERP DeserializeFromWizardData(RGERPDataHandler dataHandler, ref MethodResult result)
        {
            RGERP protocol = null;

            // An existing protocol address means an edit. In that case the protocol is only looked
            // up, and wizard values such as ports, VLAN ID and ring ID are not applied here.
            if (dataHandler.CreatedProtocol != null)
            {
                protocol = NetworkConfigurator.FindElement<RGERP>(dataHandler.CreatedProtocol);
                if (protocol == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.CreatedProtocol));
                }
            }
            else
            {
                var service = NetworkConfigurator.FindElement<IVlanService>(dataHandler.SelectedServiceAddress);
                if (service == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.SelectedServiceAddress));
                }
                else
                {
                    // Errors raised by the RGERP constructor go into result, but the initializer
                    // and the insertions below still run on the returned object.
                    protocol = new RGERP(NetworkConfigurator, service, dataHandler.Name, ref result)
                    {
                        VlanId = dataHandler.VlanId,
                        RingId = dataHandler.RingId,
                        IsPortBased = !service.IsVlanBased
                    };

                    // For a VLAN-based service, the VLAN ID taken from the wizard is replaced by
                    // the service's default VLAN.
                    if (service.IsVlanBased)
                    {
                        protocol.VlanId = service.DefaultVlan;
                    }

                    foreach (var outerPortAddress in dataHandler.InsertedPorts)
                    {
                        protocol.InsertPort(outerPortAddress);
                    }

                    foreach (var dataService in dataHandler.DataServices.Keys)
                    {
                        protocol.InsertDataService(dataService);
                    }

                    // InvolvedConnections is optional and is skipped when null.
                    if (dataHandler.InvolvedConnections != null)
                    {
                        foreach (var conn in dataHandler.InvolvedConnections)
                        {
                            protocol.InsertInvolvedConnection(conn);
                        }
                    }
                }
            }

            return protocol;
        }

        public override void VerifyRingProtection(RGERPDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.VerifyRingProtection(wizardDataHandler, ref result);
            // The ring ID check runs only when the base verification added no error.
            if (result.Success)
            {
                CheckRingId(wizardDataHandler, ref result);
            }
        }

        public void CheckRingId(RGERPDataHandler wizardDataHandler, ref MethodResult result)
        {
            // ownProtocol stays null for a new protocol, so any existing protocol with the same
            // name, or with the same ring on the same service, counts as a conflict.
            RGERP ownProtocol = null;

            if (wizardDataHandler.CreatedProtocol != null)
            {
                ownProtocol = NetworkConfigurator.FindElement<RGERP>(wizardDataHandler.CreatedProtocol);
            }

            Address protocolAddress = Address.CreateProtocolAddress("RGERP", wizardDataHandler.Name);
            RGERP existingProtocol = NetworkConfigurator.FindElement<RGERP>(protocolAddress);
            // Name clash: if a protocol sits at the address built from the wizard name and it is
            // not the one being edited, the result is protocolAlreadyExists and the remaining
            // checks are skipped.
            if (existingProtocol != null && !existingProtocol.Equals(ownProtocol))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, protocolAddress));
                return;
            }

            // Valid ring IDs are 0 to 31 inclusive; 32 or -1 yields RGERPInvalidRingId.
            if ((wizardDataHandler.RingId < 0) || (wizardDataHandler.RingId > 31))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RGERPInvalidRingId));
                return;
            }

            if (wizardDataHandler.SelectedServiceAddress != null)
            {
                var handlingService = NetworkConfigurator.FindElement<IService>(wizardDataHandler.SelectedServiceAddress);
                if (handlingService == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.SelectedServiceAddress));
                    return;
                }

                // Child services are compared through their parent, so protocols on two child
                // services of the same parent count as being on the same service.
                if (handlingService.IsChildService)
                {
                    handlingService = (IService)handlingService.ParentService;
                }

                foreach (RGERP protocol in NetworkConfigurator.GetElements<RGERP>())
                {
                    if (ownProtocol == null || !protocol.Equals(ownProtocol))
                    {
                        IService p = protocol.Service;
                        if (p.IsChildService)
                        {
                            p = (IService)p.ParentService;
                        }

                        // Duplicate ring ID: a request for ID 5 fails if another RGERP on the same
                        // parent service already uses 5, while the same ID on a different service
                        // passes. Only the first clash found is reported.
                        if (Equals(handlingService.Address, p.Address) && (wizardDataHandler.RingId == protocol.RingId))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.RGERPDuplicateRingId, protocol.Address));
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Checks that the protocol's service is still offered for its inserted ports. If any
        /// services are available, the protocol's service must be one of them; if none are, it must
        /// be among the reported VLAN services instead. A null service skips the check.
        /// </summary>
        protected internal override void CheckService(RGERPDataHandler wizardDataHandler, RGERP protocol, ref MethodResult result)
        {
            var service = (IVlanService)protocol.Service;

            if (service != null)
            {
                var serviceWizardStepHandler = new GetAvailableRingProtectionServicesRGERP(NetworkConfigurator);
                Dictionary<Address, int> availableVlanServices, availablePortBasedServices;
                // A null result from GetAvailableServices is treated as an empty dictionary, which
                // leads to the VLAN-service fallback below.
                var availableServices = serviceWizardStepHandler.GetAvailableServices(protocol.InsertedPorts.Select(p => p.Address).ToList(), out availableVlanServices, out availablePortBasedServices) ?? new Dictionary<Address, int>();

                if ((availableServices.Count > 0) && !availableServices.ContainsKey(service.Address))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidService, protocol.ProtocolType));
                    return;
                }

                if ((availableServices.Count == 0) && !availableVlanServices.ContainsKey(service.Address))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidService, protocol.ProtocolType));
                    return;
                }
            }
        }
        #endregion
    }
}
