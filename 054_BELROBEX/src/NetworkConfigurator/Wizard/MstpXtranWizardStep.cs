/*
 * Builds the shared MSTP wizard logic. It derives restricted values (the IST instance name and the
 * free instance ids in a region), validates the wizard data against the MSTP instances already in
 * the network configurator, and copies data between an MSTP protocol object and the
 * MstpDataHandler in both directions. Errors are gathered in the ref MethodResult instead of being
 * thrown, and most checks keep going after adding one. Later steps test result.Success, which
 * covers every earlier error and not just their own.
 * DisablePortsUsedByOtherRingProtectionProtocols edits the handler's port properties before
 * DeserializeFromWizardData builds a new instance from them.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// The base class is typed with MstpDataHandler and MSTP, and it supplies the Protocol,
    /// NetworkConfigurator and FindElement members used below.
    /// </summary>
    internal abstract class MstpXtranWizardStep : WizardStepHandler<MstpDataHandler, MSTP.MSTP>
    {
        // Constructor
        protected MstpXtranWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        #region Automatical/Restricted Property Fillings

        /// <summary>
        /// Generate an automatical fix name for the IST instance (depending on region)
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="result">The method result.</param>
        /// <returns>The (restricted) name for the IST instance (as string)</returns>
        protected string GenerateIstInstanceName(MstpDataHandler dataHandler, ref MethodResult result)
        {
            // A region is required because the name is derived from it. Without one, the method
            // adds an error and returns an empty string, which no real instance name should match.
            if (string.IsNullOrEmpty(dataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
                return string.Empty;
            }

            // For example, region "North" gives "IST - North".
            return string.Format("IST - {0}", dataHandler.RegionName);
        }

        /// <summary>
        /// Calculate the max available instance ids for a new mstp instance
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="maxAvailableInstanceIds">The max available instance ids.</param>
        /// <param name="result">The method result.</param>
        /// <returns>List of available instance ids of instances within the same region</returns>
        protected List<int> GetAvailableInstanceIds(MstpDataHandler dataHandler, out int maxAvailableInstanceIds, ref MethodResult result)
        {
            // The out value is set first so that it is defined on the early return. Zero there
            // means no ids are offered.
            maxAvailableInstanceIds = 0;
            if (string.IsNullOrEmpty(dataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
                return new List<int>();
            }

            maxAvailableInstanceIds = GetMaxAvailableInstanceIds(dataHandler, ref result);

            // If the limit is 4, this gives [1, 2, 3, 4]. A limit of 0 gives an empty list.
            List<int> availableInstanceIds = Enumerable.Range(1, maxAvailableInstanceIds).ToList();
            // Only ids used inside the same region are removed, so an id taken in another region
            // stays available. For example, [1, 2, 3, 4] minus the in-region ids 2 and 4 leaves
            // [1, 3].
            List<MSTP.MSTP> instancesInSameRegion = MSTP.MSTP.GetInstancesInSameRegion(NetworkConfigurator, dataHandler.RegionName);

            if (instancesInSameRegion.Any())
            {
                availableInstanceIds = availableInstanceIds.Except(instancesInSameRegion.Select(p => p.InstanceId)).ToList();
            }

            return availableInstanceIds;
        }

        /// <summary>
        /// Get the maximum available instance ids of a new MSTP instance..
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="result">The method result.</param>
        /// <returns>The maximum number of available mstp instance ids.</returns>
        protected int GetMaxAvailableInstanceIds(MstpDataHandler dataHandler, ref MethodResult result)
        {
            // The application setting is the starting ceiling, and the selected cards can only
            // lower it.
            int maxAvailableInstanceIds = BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("MstpMaxInstancesPerL3Card");

            // The result is the minimum over the selected cards that implement
            // IMstpEnabledElement. Other cards do not affect the limit.
            foreach (ICard card in FindElements<ICard>(dataHandler.SelectedInterfaceModules, ref result))
            {
                if (card is IMstpEnabledElement)
                {
                    // Despite the variable's name, this holds the card's maximum instance count,
                    // not an instance id.
                    int currentInstanceId = ((IMstpEnabledElement)card).MstpMaxInstancesPerCard;
                    if (currentInstanceId < maxAvailableInstanceIds)
                    {
                        maxAvailableInstanceIds = currentInstanceId;
                    }
                }
            }

            // One is subtracted from the smallest limit. For example, a setting of 16 and one
            // selected card allowing 8 gives 8 - 1 = 7. With no MSTP-capable card selected, the
            // result is the setting minus one.
            return maxAvailableInstanceIds - 1;
        }

        /// <summary>
        /// Disables the ports used by other ring protection protocols.
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="result">The method result.</param>
        protected void DisablePortsUsedByOtherRingProtectionProtocols(IMstpDataHandler dataHandler, ref MethodResult result)
        {
            // The event object carries the request. Its CoveredPorts are read only after Raise
            // returns, so the handlers must have filled it in by then.
            var coveredMstpRequest = new DomainEvents.MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent();
            BELROBEX.Common.DomainEvents.Raise(coveredMstpRequest);

            foreach (INCPort port in coveredMstpRequest.CoveredPorts)
            {
                // Only ports that already have an entry in the handler are changed. No new entries
                // are added, so covered ports outside the selection are ignored.
                if (!dataHandler.PortPropertiesDictionary.ContainsKey(port.Address))
                {
                    continue;
                }

                MstpPortProperties mstpPortProperties = dataHandler.PortPropertiesDictionary[port.Address];
                // On a port claimed by another protocol, BPDU transmit and receive are turned off,
                // PortFast is turned on and the entry is flagged. The properties are changed on
                // the dictionary entry, which DeserializeFromWizardData later applies.
                mstpPortProperties.BpduTransmit = false;
                mstpPortProperties.BpduReceive = false;
                mstpPortProperties.PortFast = true;
                mstpPortProperties.CoveredByOtherRingProtectionProtocol = true;
            }
        }

        #endregion

        #region Step/Execute-Validation

        /// <summary>
        /// Verify the (MSTP) Instance data.
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="result">Method result to add the occurring errors to.</param>
        protected void VerifyMstpInstance(MstpDataHandler dataHandler, ref MethodResult result)
        {
            // Stays null when creating. When editing, it holds the instance being edited so that
            // the conflict checks below can exclude it.
            MSTP.MSTP editInstance = null;
            if (dataHandler.CreatedProtocol != null)
            {
                editInstance = FindElement<MSTP.MSTP>(dataHandler.CreatedProtocol);
            }

            // The protocol address is built from the entered name, so this lookup finds any MSTP
            // instance that already has the same name.
            var currentAddress = Address.CreateProtocolAddress(MSTP.MSTP.ProtocolTypeName, dataHandler.Name);
            var alreadyUsedInstance = FindElement<MSTP.MSTP>(currentAddress);

            // When editing, finding the instance itself is not a duplicate. When creating,
            // editInstance is null, so any match is reported.
            if (alreadyUsedInstance != null && !alreadyUsedInstance.Equals(editInstance))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, currentAddress));
            }

            if (string.IsNullOrEmpty(dataHandler.Name))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MSTPNameCanNotBeEmpty));
            }

            // A non-CIST instance may not take its region's IST name. For example, in region
            // "North" the name "IST - North" is rejected. Because result.Success covers all
            // earlier errors, this check is skipped whenever an earlier check in this method, or
            // in the caller, has already failed.
            if (!dataHandler.CIST && !string.IsNullOrEmpty(dataHandler.RegionName))
            {
                string istInstanceName = GenerateIstInstanceName(dataHandler, ref result);
                if (result.Success && dataHandler.Name.Equals(istInstanceName))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpIllegalNameException, dataHandler.Name));
                }
            }

            // This relies on the order of the WizardSteps values. Steps up to VerifyName get only
            // the name checks above.
            if (dataHandler.WizardStep <= MstpDataHandler.WizardSteps.VerifyName)
            {
                return;
            }

            if (string.IsNullOrEmpty(dataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
            }

            dataHandler.ValidateInstanceId(ref result);

            //-> Check services for validity
            foreach (Address address in dataHandler.SelectedServices)
            {
                // Each selected service must exist and must allow MSTP use. A missing service is
                // reported once and skips the usability check.
                IService service = FindElement<IService>(address);

                if (service == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                    continue;
                }

                if (!service.CanBeUsedForMstp())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.ServiceCannotBeUsedForMstp, address));
                }
            }

            // Requiring at least one card or L2CP port applies only to the create and modify
            // steps.
            if ((dataHandler.WizardStep == MstpDataHandler.WizardSteps.CreateMstpInstance) ||
               (dataHandler.WizardStep == MstpDataHandler.WizardSteps.ModifyMstpInstance))
            {
                if (!dataHandler.SelectedInterfaceModules.Any() &&
                   !dataHandler.SelectedL2CPPorts.Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpNoElementsSelected, currentAddress));
                }
            }

            // Addresses are matched with this comparer in the card collision check below.
            var eq = new AddressEqualityComparer();
            // -> Check if MSTP already uses this L3 card in another instance in this NC (also regardless of regions)
            List<MSTP.MSTP> instances = NetworkConfigurator.ProtocolList.OfType<MSTP.MSTP>().ToList();
            // With no MSTP instance in the configurator, the CIST, revision, card and VLAN checks
            // below are all skipped.
            if (instances.Any())
            {
                List<MSTP.MSTP> instancesInSameRegion = MSTP.MSTP.GetInstancesInSameRegion(instances, dataHandler.RegionName);
                // After the edited instance is removed, at most one CIST is expected in the
                // region. Editing the existing CIST therefore does not conflict with itself.
                MSTP.MSTP istInSameRegion = instancesInSameRegion.Except(new List<MSTP.MSTP> { editInstance })
                                                                       .SingleOrDefault(i => i.CIST);

                // The one-CIST-per-region rule is checked only when the entered instance is itself
                // a CIST.
                if (dataHandler.CIST && istInSameRegion != null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpOnlyOneCistAllowedPerRegion, istInSameRegion.Address));
                }

                if (instancesInSameRegion.Any())
                {
                    // The revision is compared only with the first instance in the region, which
                    // may be the instance being edited. For example, if the region's instances are
                    // at revision 3 and 4 is entered, the error carries both 4 and 3.
                    int existing = instancesInSameRegion.First().RegionRevision;
                    if (dataHandler.RegionRevision != existing)
                    {
                        result.AddErrorCode(new NCMethodResult(
                            NCErrorCode.invalidMstpRegionRevision,
                            currentAddress,
                            dataHandler.RegionRevision,
                            existing));
                    }
                }

                //-> Check if any of the <choosen cards is used in another region
                List<Address> selectedInterfaceModules = dataHandler.SelectedInterfaceModules;
                // Cards used by instances of the same region are allowed. Only cards held by other
                // regions collide.
                if (selectedInterfaceModules.Any())
                {
                    // Region names are compared ignoring case, and the edited instance is excluded
                    // in case its own region is being changed.
                    IEnumerable<MSTP.MSTP> instancesWithoutThisRegion = instances.Where(i => !i.RegionName.EqualsIgnoreCase(dataHandler.RegionName)).Except(new List<MSTP.MSTP> { editInstance });
                    List<Address> existingL3Cards = instancesWithoutThisRegion.SelectMany(i => i.InterfaceModules).ToAddressList().ToList();
                    // For example, if cards A and B are selected and another region already uses
                    // B, the error lists "B". The collisions are joined using each address's
                    // string form.
                    List<Address> collisions = selectedInterfaceModules.Where(c => existingL3Cards.Contains(c, eq)).ToList();
                    if (collisions.Any())
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.duplicateL3CardsDetectedInMstpProtocol, string.Join(", ", collisions), currentAddress));
                    }
                }

                // VLAN uniqueness is enforced only for non-CIST instances. It compares the
                // DefaultVlan of the selected VLAN services with those of the other non-CIST
                // instances in the same region.
                if (!dataHandler.CIST)
                {
                    List<int> selectedVlans = NetworkConfigurator.FindElements<IVlanService>(dataHandler.SelectedVlanServices, ref result).Select(s => s.DefaultVlan).ToList();
                    if (selectedVlans.Any())
                    {
                        IEnumerable<MSTP.MSTP> instancesInSameRegion2 = instancesInSameRegion.Where(i => !i.CIST).Except(new List<MSTP.MSTP> { editInstance });
                        IEnumerable<IVlanService> vlanServices = instancesInSameRegion2.SelectMany(i => i.VlanServices);
                        var existingVlanIds = vlanServices.Select(s => s.DefaultVlan).ToList();
                        // For example, if VLANs 10 and 20 are selected and another instance in the
                        // region already maps 20, the error lists "20".
                        var collisions = selectedVlans.Where(id => existingVlanIds.Contains(id)).ToList();

                        if (collisions.Any())
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.duplicateVlanIdsDetectedInMstpProtocol, string.Join(", ", collisions), currentAddress));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verify the (MSTP) Region data.
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="result">Method result to add the occurring errors to.</param>
        protected void VerifyMstpRegion(MstpDataHandler dataHandler, ref MethodResult result)
        {
            // These region checks apply only to a CIST. A non-CIST instance passes with no errors.
            if (!dataHandler.CIST)
            {
                return;
            }

            if (string.IsNullOrEmpty(dataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
            }

            // A CIST needs at least one service, and either a card or an L2CP port as well.
            if (!dataHandler.SelectedServices.Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNoServicesSelected));
            }

            if (!dataHandler.SelectedInterfaceModules.Any() &&
               !dataHandler.SelectedL2CPPorts.Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNoElementsSelected));
            }
        }

        #endregion

        #region Execute-Sub-Methods

        /// <summary>
        /// Serialize the created protocol to the hybrid wizard data object
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="result">result of the serialize execution</param>
        protected void SerializeToWizardData(MstpDataHandler dataHandler, ref MethodResult result)
        {
            // The data comes from the base's Protocol, so it must already be set. Every handler
            // field and collection is overwritten.
            dataHandler.CreatedProtocol = Protocol.Address;
            dataHandler.Name = Protocol.Name;
            dataHandler.CIST = Protocol.CIST;
            dataHandler.RegionName = Protocol.RegionName;
            dataHandler.RegionRevision = Protocol.RegionRevision;
            dataHandler.InstanceId = Protocol.InstanceId;
            // Both InstanceId and OriginalInstanceId get the protocol's id, so they are equal
            // right after loading.
            dataHandler.OriginalInstanceId = Protocol.InstanceId;

            // Each collection is cleared before it is refilled, so calling this again does not
            // leave stale or duplicated entries.
            dataHandler.SelectedServices.Clear();
            foreach (var service in Protocol.ProtocolServices)
            {
                dataHandler.SelectedServices.Add(service.Address);
            }

            dataHandler.SelectedVlanServices.Clear();
            foreach (var vlanService in Protocol.VlanServices)
            {
                dataHandler.SelectedVlanServices.Add(vlanService.Address);
            }

            dataHandler.SelectedInterfaceModules.Clear();
            foreach (var card in Protocol.InterfaceModules)
            {
                dataHandler.SelectedInterfaceModules.Add(card.Address);
            }

            dataHandler.SelectedL2CPPorts.Clear();
            foreach (var port in Protocol.L2CpPorts)
            {
                dataHandler.SelectedL2CPPorts.Add(port.Address);
            }

            dataHandler.SelectedL2CPBePorts.Clear();
            foreach (var port in Protocol.L2CpBePorts)
            {
                dataHandler.SelectedL2CPBePorts.Add(port.Address);
            }

            dataHandler.PortPropertiesDictionary.Clear();
            foreach (var port in Protocol.MstpPorts)
            {
                // Per-port properties are read from the protocol, and any errors go into the
                // shared result.
                dataHandler.PortPropertiesDictionary.Add(port.Address, Protocol.GetMstpPortProperties(port, ref result));
            }

            dataHandler.BridgePrioritiesDictionary.Clear();
            // Only cards that implement IMstpEnabledElement get a bridge priority entry.
            foreach (var card in Protocol.InterfaceModules.OfType<IMstpEnabledElement>())
            {
                dataHandler.BridgePrioritiesDictionary.Add(card.Address, Protocol.GetMstpBridgePriority(card, ref result));
            }
        }

        /// <summary>
        /// Deserialize the created protocol from the hybrid wizard data object
        /// </summary>
        /// <param name="dataHandler">The data handler for the execution.</param>
        /// <param name="checkValid">determines whether the type of the element is validated or not</param>
        /// <param name="result">result of the create execution</param>
        /// <param name="autoGenerateAvailablePorts">automatically assign available ports from selected interface modules and hence override configured ports in data handler</param>
        /// <param name="istInstance">some MSTP instances require the IST instance</param>
        /// <returns>The deserialized MSTP protocol</returns>
        protected MSTP.MSTP DeserializeFromWizardData(MstpDataHandler dataHandler, bool checkValid, ref MethodResult result, bool autoGenerateAvailablePorts = false, MSTP.MSTP istInstance = null)
        {
            // The method returns null if the existing instance cannot be found or if validation
            // fails before construction.
            MSTP.MSTP newInstance = null;

            // When CreatedProtocol is set, the existing instance is returned as it is. None of the
            // handler's data is applied on this path.
            if (dataHandler.CreatedProtocol != null)
            {
                newInstance = FindElement<MSTP.MSTP>(dataHandler.CreatedProtocol);
                if (newInstance == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.CreatedProtocol));
                    return newInstance;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(dataHandler.Name))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MSTPNameCanNotBeEmpty));
                }

                if (string.IsNullOrEmpty(dataHandler.RegionName))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
                }

                // The name, region and instance-id errors build up together, so the caller sees
                // all of them at once.
                dataHandler.ValidateInstanceId(ref result);

                // This runs before construction so that the port properties applied later already
                // carry the covered-port settings.
                DisablePortsUsedByOtherRingProtectionProtocols(dataHandler, ref result);

                // Nothing is built if any error is present, including errors the caller put into
                // the shared result before this call.
                if (result.Success)
                {
                    newInstance = new MSTP.MSTP(NetworkConfigurator, dataHandler.Name, dataHandler.InstanceId,
                        dataHandler.CIST, dataHandler.RegionName, dataHandler.RegionRevision, ref result);


                    // Only services from SelectedServices are collected here, without duplicates.
                    // They are passed to the backend port sync at the end.
                    var vlanServicesForPorts = new List<IService>();
                    foreach (Address address in dataHandler.SelectedServices)
                    {
                        // The lookup is typed as IVlanService, so a selected address whose element
                        // is of another type is reported as not found.
                        IVlanService service = NetworkConfigurator.FindElement<IVlanService>(address);
                        if (service == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                            continue;
                        }

                        newInstance.AddServiceToProtocol(service, ref result);
                        vlanServicesForPorts.AddIfNotInList(service);
                    }

                    foreach (Address address in dataHandler.SelectedVlanServices)
                    {
                        IVlanService service = NetworkConfigurator.FindElement<IVlanService>(address);
                        if (service == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                            continue;
                        }

                        // The optional IST instance is passed through for VLAN services that need
                        // it.
                        newInstance.AddVlanService(service, ref result, istInstance);
                    }

                    foreach (Address address in dataHandler.SelectedInterfaceModules)
                    {
                        ICard card = NetworkConfigurator.FindElement<ICard>(address);
                        if (card == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                            continue;
                        }

                        newInstance.AddCard(card, ref result);
                    }

                    // The VLAN check runs only if nothing has failed so far. For example, a single
                    // missing card address skips it.
                    if (result.Success)
                    {
                        //Needed to check for VLANs so that only the right ports are taken
                        newInstance.CheckVlansForInsertedPorts(ref result);
                    }

                    // L2CP ports are added after the VLAN check has run over the ports inserted
                    // from cards.
                    foreach (Address address in dataHandler.SelectedL2CPPorts)
                    {
                        INCPort port = NetworkConfigurator.FindElement<INCPort>(address);
                        if (port == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                            continue;
                        }

                        newInstance.AddL2CPPort(port, ref result);
                    }

                    //-> Add ports that were manually added and specifed as available
                    if (autoGenerateAvailablePorts)
                    {
                        // The handler's port addresses are passed as a list along with the
                        // instance's cards.
                        newInstance.AddPortsFromInterfaceModules(newInstance.InterfaceModules, dataHandler.PortPropertiesDictionary.Keys.ToList(), ref result);
                    }

                    //->  Set selected port properties
                    foreach (var kvp in dataHandler.PortPropertiesDictionary)
                    {
                        Address address = kvp.Key;
                        MstpPortProperties mstpPortProperties = kvp.Value;

                        // Each key is looked up as an IMstpPort. Its stored properties, including
                        // any set by DisablePortsUsedByOtherRingProtectionProtocols, are applied
                        // to it.
                        IMstpPort port = NetworkConfigurator.FindElement<IMstpPort>(address);
                        if (port == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                            continue;
                        }

                        newInstance.AddMstpPort(port, mstpPortProperties, ref result);
                    }

                    //-> Set the bridge priority for the interfaces with priorities other than the default
                    foreach (var kvp in dataHandler.BridgePrioritiesDictionary)
                    {
                        Address address = kvp.Key;
                        int bridgePriority = kvp.Value;

                        // Only cards that have an entry in BridgePrioritiesDictionary get a
                        // priority set. A missing card is reported and skipped.
                        ICard card = NetworkConfigurator.FindElement<ICard>(address);
                        if (card == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                            continue;
                        }

                        newInstance.SetMstpBridgePriority(card, bridgePriority, ref result);
                    }

                    // Backend ports are synced for the collected VLAN services, with an empty
                    // second list.
                    newInstance.SyncBackendPortsOnNodesForL2CP(vlanServicesForPorts, new List<IService>(), ref result);
                }
            }

            // Returns the new or found instance. Errors added after construction still leave a
            // non-null instance, so callers should check result.
            return newInstance;
        }
        #endregion
    }
}
