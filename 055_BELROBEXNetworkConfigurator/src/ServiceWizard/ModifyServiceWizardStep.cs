using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Class for handling the creation of a the wizard service in parts of the wizard.
    /// </summary>
    /// <typeparam name="TPortType">The type of port <see cref="INCPort"/>.</typeparam>
    /// <typeparam name="TDatahandlerType">The type of datahandler <see cref="IServiceWizardDataHandler"/>.</typeparam>
    /// <typeparam name="TServiceType">The type of service <see cref="IService"/>.</typeparam>
    internal class ModifyServiceWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType> 
                where TPortType : class, INCPort
                where TDatahandlerType : class, IServiceWizardDataHandler
                where TServiceType : class, IService
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="nc">The <see cref="NetworkConfigurator"/> being used.</param>
        public ModifyServiceWizardStep(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this step should send notifications.
        /// For this class it's always true
        /// </summary>
        public override bool ShouldSendNotifications
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Modifies an existing service based on the supplied data
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to determine which service to modify.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The lookup records SERVICE_WITH_ADDRESS_DID_NOT_EXIST in result when the address
            // matches no service, and the check on the next line is then skipped.
            IService service = GetExistingService(wizardDataHandler, ref result);
            if(service != null && service.CanModify(wizardDataHandler, ref result))
            {
                // A service that already has children, or wizard data that mixes VLANs, goes the
                // multi-service way, so a parent keeps being handled as a parent even when the
                // data would fit a single service.
                if (service.ChildServices.Any() || MixedVlanDataHandlerHelper.WizardDataContainsMixedVlanServices(wizardDataHandler))
                {
                    ModifyMultipleServices(wizardDataHandler, cookie, ref result);
                }
                else
                {
                    ModifyService(wizardDataHandler, cookie, ref result);
                }
            }
        }

        /// <summary>
        /// Call method when vlan based parent service should be modified
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to determine which service to modify.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        private void ModifyMultipleServices(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The multi-service way needs Ethernet wizard data, because VLAN-to-port mapping and
            // the mixed-VLAN checks exist only on DatahandlerServiceWizardEthernet.
            var dataHandler = wizardDataHandler as DatahandlerServiceWizardEthernet;
            var service = GetExistingService(wizardDataHandler, ref result);
            if(!result.Success)
            {
                return;
            }

            // The mixed-VLAN data is checked before anything is changed, so a failure here leaves
            // the parent and its children as they were.
            dataHandler.VerifyMixedVlanServiceData(ref result);

            if (!result.Success)
            {
                return;
            }

            // VLAN ids with no port are dropped before the parent data is built and before the
            // VLAN lists used to delete, change or create children are read.
            dataHandler.CleanupMixedVlanIdsWithoutPort();
            // This map of old VLAN id to child address is taken before the parent is changed, so
            // children can still be matched by VLAN afterwards. ToDictionary throws if two
            // children share a DefaultVlan, and the cast assumes every child is a VlanService.
            var originalVlanIds = service.ChildServices.ToDictionary(
                s => (s as VlanService).DefaultVlan,
                s => s.Address);
            DatahandlerServiceWizardEthernet parentDataHandler = MixedVlanDataHandlerHelper.CreateDataHandlerForParentService(dataHandler);
            // The original handler goes in as the MSTP-region reference, so that check is made
            // against the full wizard data and not against the reduced parent data.
            var parentService = ModifyService(parentDataHandler as TDatahandlerType, cookie, ref result, wizardDataHandler);
            if (!result.Success)
            {
                return;
            }

            // Deleting, changing and creating the children runs even when one of them fails, so
            // the code below also runs after a partial failure.
            DeleteModifyAndCreateVlanBasedChildServices(dataHandler, parentService, originalVlanIds, cookie, ref result);
            // When every child has been removed, the service stops being marked as a parent, so
            // the next edit takes the single-service way.
            if (!service.ChildServices.Any())
            {
                service.IsParentService = false;
            }

            // The wizard is handed the parent's address, which may have changed during the change.
            wizardDataHandler.CreatedService = parentService.Address;
        }

        /// <summary>
        /// Delete, modify or create vlan based child services
        /// </summary>
        /// <param name="originalDatahandler">The original data handler</param>
        /// <param name="parentService">The updated parent service</param>
        /// <param name="originalVlanIds">All original vlan ids</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The method result</param>
        private void DeleteModifyAndCreateVlanBasedChildServices(DatahandlerServiceWizardEthernet originalDatahandler, TServiceType parentService, Dictionary<int, Address> originalVlanIds, Cookie cookie, ref MethodResult result)
        {
            // Children are deleted first, so a VLAN that was removed and added back in the same
            // edit is created again instead of being changed.
            DeleteChildServices(originalDatahandler, originalVlanIds, cookie, ref result);
            if (!result.Success)
            {
                return;
            }

            List<int> newVlanIdsToCreateChildServicesFor = GetAllNonExistingVlanIds(originalDatahandler, originalVlanIds, ref result);
            // Changed VLANs are those still mapped to a port that are not new. For example, ports
            // on VLANs {10, 20, 30} with only 30 new gives 10 and 20.
            IEnumerable<int> existingVlanIdsToModifyChildServicesFor = originalDatahandler.GetPortVlanIdList().SelectMany(c => c.Value).Distinct().Except(newVlanIdsToCreateChildServicesFor);
            ModifyChildServicesForVlanIds(existingVlanIdsToModifyChildServicesFor, originalDatahandler, parentService, originalVlanIds, cookie, ref result);
            if (!result.Success)
            {
                return;
            }

            // Children are created last, after the changes have passed, so a failed change never
            // leaves half-made children behind.
            CreateChildServicesForVlans(newVlanIdsToCreateChildServicesFor, originalDatahandler, parentService, cookie, ref result);
        }

        /// <summary>
        /// Create child services for newly connected vlan ids
        /// </summary>
        /// <param name="vlanIdToCreateNewService">The vlan ids to create child services for</param>
        /// <param name="originalDatahandler">The original data handler</param>
        /// <param name="parentService">The parent service</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The method result</param>
        private void CreateChildServicesForVlans(List<int> vlanIdToCreateNewService, DatahandlerServiceWizardEthernet originalDatahandler, TServiceType parentService, Cookie cookie, ref MethodResult result)
        {
            foreach (var vlanId in vlanIdToCreateNewService)
            {
                // The check runs before each VLAN, so the first failure stops the rest and results
                // are never overwritten.
                if (!result.Success)
                {
                    return;
                }

                CreateVlanBasedChildService(originalDatahandler, vlanId, parentService, cookie, ref result);
            }
        }

        /// <summary>
        /// Modify child serivces in existing vlan ids
        /// </summary>
        /// <param name="vlanIdsToModify">The vlan ids to modify</param>
        /// <param name="originalDatahandler">The original data handler</param>
        /// <param name="parentService">The updated parent service</param>
        /// <param name="originalVlanIds">The original vlan ids</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The method result</param>
        private void ModifyChildServicesForVlanIds(IEnumerable<int> vlanIdsToModify, DatahandlerServiceWizardEthernet originalDatahandler, TServiceType parentService, Dictionary<int, Address> originalVlanIds, Cookie cookie, ref MethodResult result)
        {
            foreach (var vlanId in vlanIdsToModify)
            {
                if (!result.Success)
                {
                    return;
                }

                ModifyVlanBasedChildService(originalDatahandler, vlanId, parentService, originalVlanIds, cookie, ref result);
            }
        }

        /// <summary>
        /// Gets all vlan ids connected to ports without an existing service created
        /// </summary>
        /// <param name="originalDatahandler">The orginal data handler</param>
        /// <param name="originalVlanIdsAndServiceAddress">The original connected vlan ids and there service address</param>
        /// <param name="result">The method result</param>
        /// <returns>Return the vlan ids connected to ports without an existing service</returns>
        private List<int> GetAllNonExistingVlanIds(DatahandlerServiceWizardEthernet originalDatahandler, Dictionary<int, Address> originalVlanIdsAndServiceAddress, ref MethodResult result)
        {
            var allVlanIdsNamePairs = originalDatahandler.SelectedMixedVlanIDsAndNames;
            var nonExistingVlanIds = new List<int>();
            foreach (var pair in allVlanIdsNamePairs)
            {
                // The relations are fetched again for every VLAN; any error from that call goes
                // into result.
                var extensionChildParentRelations = MixedVlanDataHandlerHelper.GetExtensionChildParentRelations(originalDatahandler, NetworkConfigurator, ref result);
                DatahandlerServiceWizardEthernet dataHandler = MixedVlanDataHandlerHelper.CreateChildServiceDataHandlerForVlan(originalDatahandler, pair.Key, extensionChildParentRelations);
                Address createdServiceAddress;
                if (originalVlanIdsAndServiceAddress.TryGetValue(pair.Key, out createdServiceAddress))
                {
                    dataHandler.CreatedService = createdServiceAddress;
                }
                else
                {
                    dataHandler.CreatedService = null;
                }

                // A VLAN counts as new when it had no child address, or when its old address no
                // longer finds a service. The not-found error from the second case is not kept.
                var lookupResult = new MethodResult();
                if (dataHandler.CreatedService == null || GetExistingService(dataHandler as TDatahandlerType, ref lookupResult) == null)
                {
                    nonExistingVlanIds.Add(pair.Key);
                }
            }

            return nonExistingVlanIds;
        }

        /// <summary>
        /// Delete child services which the connected vlan ids no longer match
        /// </summary>
        /// <param name="originalDatahandler">The original data handler</param>
        /// <param name="originalVlanIds">The original vlan ids</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The method result</param>
        private void DeleteChildServices(DatahandlerServiceWizardEthernet originalDatahandler, Dictionary<int, Address> originalVlanIds, Cookie cookie, ref MethodResult result)
        {
            var allNewVlanIds = originalDatahandler.GetPortVlanIdList().SelectMany(c => c.Value).Distinct();
            // Only children whose VLAN is no longer mapped to any port are deleted.
            foreach (var kvp in originalVlanIds.Where(kvp => !allNewVlanIds.Contains(kvp.Key)))
            {
                if (result.Success)
                {
                    IService service = GetExistingService(kvp.Value, ref result);
                    if (!result.Success)
                    {
                        return;
                    }

                    var newResult = new MethodResult();
                    NetworkConfigurator networkConfigurator = NetworkConfigurator as NetworkConfigurator;
                    List<Address> deliveredServiceAddress = new List<Address>();
                    // Delete errors are written straight into result, so a failed delete stops the
                    // remaining deletes through the check above.
                    networkConfigurator.DeleteService(service, cookie, ref deliveredServiceAddress, ref result);
                    result.AddErrorCodes(newResult);
                }
            }
        }

        /// <summary>
        /// Changes the child for one VLAN that already exists. A VLAN with no recorded child adds
        /// SERVICE_WITH_ADDRESS_DID_NOT_EXIST, naming the parent and the VLAN.
        /// </summary>
        private void ModifyVlanBasedChildService(DatahandlerServiceWizardEthernet originalDatahandler, int vlan, TServiceType parentService, Dictionary<int, Address> originalVlanIds, Cookie cookie, ref MethodResult result)
        {
            var extensionChildParentRelations = MixedVlanDataHandlerHelper.GetExtensionChildParentRelations(originalDatahandler, NetworkConfigurator, ref result);
            DatahandlerServiceWizardEthernet dataHandler = MixedVlanDataHandlerHelper.CreateChildServiceDataHandlerForVlan(originalDatahandler, vlan, extensionChildParentRelations);
            Address createdServiceAddress;
            if (originalVlanIds.TryGetValue(vlan, out createdServiceAddress))
            {
                dataHandler.CreatedService = createdServiceAddress;
                ModifyService(dataHandler as TDatahandlerType, cookie, ref result, originalDatahandler as TDatahandlerType);
            }
            else
            {
                result.AddErrorCode(
                    new NCMethodResult(NCErrorCode.serviceNotFound,
                                       string.Format("{0} (VLAN {1})", parentService, vlan)));
            }
        }

        /// <summary>
        /// Creates a child for a new VLAN by running the create step on a handler made for that
        /// VLAN, then links the new child to the parent.
        /// </summary>
        private void CreateVlanBasedChildService(DatahandlerServiceWizardEthernet originalDatahandler, int vlan, TServiceType parentService, Cookie cookie, ref MethodResult result)
        {
            var extensionChildParentRelations = MixedVlanDataHandlerHelper.GetExtensionChildParentRelations(originalDatahandler, NetworkConfigurator, ref result);
            DatahandlerServiceWizardEthernet dataHandler = MixedVlanDataHandlerHelper.CreateChildServiceDataHandlerForVlan(originalDatahandler, vlan, extensionChildParentRelations);
            // A null address makes the create step build a new service instead of matching an
            // existing one.
            dataHandler.CreatedService = null;

            var modifyServiceStep = new CreateServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(NetworkConfigurator);
            NetworkConfigurator networkConfigurator = NetworkConfigurator as NetworkConfigurator;
            // The wizard step number is set before FindWizard, because the wizard found depends on
            // the wizard data.
            dataHandler.WizardData.WizardStep = 5;
            modifyServiceStep.ServiceWizard = networkConfigurator.FindWizard(dataHandler.WizardData) as IGenericServiceWizard<TDatahandlerType, TServiceType>;
            modifyServiceStep.HandleThisStep(dataHandler as TDatahandlerType, cookie, ref result);
            if (result.Success)
            {
                // The create step's first changed element is taken to be the new service.
                AddChangedElement(modifyServiceStep.ChangedElementsThisStep.First());
                (modifyServiceStep.ChangedElementsThisStep.First() as ServiceNC).ParentService = parentService;
            }
        }

        /// <summary>
        /// Modifies a service
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to determine which service to modify.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        /// <param name="originalWizardDataHandler">The original wizard data handler</param>
        /// <returns>Returns the modified service</returns>
        public TServiceType ModifyService(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result, TDatahandlerType originalWizardDataHandler = null)
        {
            // These defaults stay as they are when a check fails, and the method then returns
            // null.
            Guid guid = Guid.Empty;
            List<INCPort> insertedPorts = new List<INCPort>();
            string createdServiceName = string.Empty;

            string serviceTypeName = ServiceWizard.ServiceTypeName;

            BELROBEX.NetworkConfigurator.Service.ServiceNC.CheckServiceValidNames(NetworkConfigurator, wizardDataHandler, serviceTypeName, ref result);

            if (!result.Success)
            {
                return null;
            }

            IService existingService = GetExistingService(wizardDataHandler, ref result);
            CreatedService = existingService as TServiceType;

            if (result.Success)
            {
                existingService.CheckForIllegalModifications(wizardDataHandler, ref result);
            }

            if (result.Success)
            {
                existingService.CheckForIllegalMstpRegionModifications(originalWizardDataHandler ?? wizardDataHandler, ref result);
            }

            if (result.Success)
            {
                // The old name is kept so a rename can be spotted after the data is applied, and
                // raise ElementAddressChanged.
                createdServiceName = wizardDataHandler.CreatedService.Name;
                guid = existingService.Guid;
                // The inserted ports are taken before the data is applied, so the
                // post-modification actions see the earlier set.
                insertedPorts = existingService.InsertedPorts;
                CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.VerifyQos, ref result);
            }

            if (result.Success && CreatedService != null)
            {
                // A recreated service is one whose Guid differs from the one kept above; its
                // add-ons then need to be handled again.
                if (IsRecreatedService(wizardDataHandler.CreatedService, guid))
                {
                    HandleRecreateForServiceAddons(wizardDataHandler, ref result);
                }

                wizardDataHandler.CreatedService = CreatedService.Address;

                Protocol = CreatedService;
                AddChangedElement(CreatedService);

                string additionalInformation = " Port based";
                VlanService vlanService = CreatedService as VlanService;
                if(vlanService != null)
                {
                    additionalInformation = vlanService.VlanInfoString;
                }

                if (CreatedService.ETreeEnabled)
                {
                    additionalInformation = " (E-Tree)" + additionalInformation;
                }

                string serviceType = BELROBEX.GuiRD.GuiTranslation.Translate(CreatedService.ServiceType) + additionalInformation;
                AddLogEvent(cookie, LogEventCode.NCModifyService, wizardDataHandler.CreatedService, serviceType);

                CreateServiceWizardStep<TPortType, TDatahandlerType, TServiceType>.CheckPseudoWireLabels(wizardDataHandler.PseudowireSettings, CreatedService, ref result);
                if (!createdServiceName.Equals(CreatedService.Address.Name))
                {
                    CreatedService.NotificationHandlerComposition.ElementAddressChanged(CreatedService.Address);
                }

                CreatedService.NotificationHandlerProperties.ServiceUpdated(CreatedService.Address);

                CreatedService.DoPostModificationActions(insertedPorts, ref result);

                if (CreatedService.NetworkMonitor != null)
                {
                    // The monitor is called with a trusted copy of the cookie that keeps only the
                    // admin flag and the session id. Its errors are added to result.
                    Cookie asAdmin = new Cookie();
                    asAdmin.IsAdmin = cookie.IsAdmin;
                    asAdmin.IsTrusted = true;
                    asAdmin.SessionId = cookie.SessionId;

                    var wizardData = CreatedService.GetWizardData(BELROBEX.NetworkConfigurator.Service.ServiceRetrievalDetail.All);
                    var monitoringProviders = CreatedService.GetMonitoringProperties(ref result);

                    MethodResult monitorResult;
                    CreatedService.NetworkMonitor.ModifyService(CreatedService.Address, wizardData, 
                        monitoringProviders, asAdmin, out monitorResult);
                    result.AddErrorCodes(monitorResult);
                }
                return CreatedService;
            }
            return null;
        }

        /// <summary>
        /// Gets the service based on the wizard data handler
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to get the service.</param>
        /// <param name="result"> The result of this method</param>
        /// <returns>Returns the service</returns>
        private IService GetExistingService(TDatahandlerType wizardDataHandler, ref MethodResult result)
        {
            Address address = wizardDataHandler.CreatedService;
            return GetExistingService(address, ref result);
        }

        /// <summary>
        /// Gets the service based on the address
        /// </summary>
        /// <param name="address">The service address</param>
        /// <param name="result">The method result</param>
        /// <returns>Returns the service</returns>
        private IService GetExistingService(Address address, ref MethodResult result)
        {
            IService service = FindElement<IService>(address);
            if (service == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, address));
            }

            return service;
        }
    }
}
