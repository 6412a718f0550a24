/*
 * Implements the MSTP wizard steps that create, verify, retrieve and modify MSTP instances and
 * regions. Each step overrides HandleThisStep, reads and writes the wizard state through an
 * MstpDataHandler, and collects errors in the shared MethodResult passed by ref, so later stages
 * run only while result.Success still holds. Creation takes the selections from the region's
 * existing instances, verifies them, and builds the region's IST (instance 0, CIST) first when
 * none exists. It then builds the requested instance, writes it back to the wizard data and runs
 * the post-creation actions, deleting an IST it built itself if a later stage fails. Modification
 * applies the wizard data to an existing instance as differences, then saves both it and, if it
 * changed, the region's IST.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal class CreateMstpInstanceStep : MstpXtranWizardStep
    {
        public CreateMstpInstanceStep(INetworkConfigurator owner) : base(owner) {}

        public override void HandleThisStep(MstpDataHandler dataHandler, Cookie cookie, ref MethodResult result)
        {	
            MSTP.MSTP createdIst = null;

            // The count of free instance ids is stored on the handler before verification runs on
            // the same handler further down.
            dataHandler.MaxAvailableInstanceIds = GetMaxAvailableInstanceIds(dataHandler, ref result);
            List<MSTP.MSTP> regionProtocols = MSTP.MSTP.GetInstancesInSameRegion(NetworkConfigurator, dataHandler.RegionName);

            // SingleOrDefault throws if the region holds more than one instance with id 0 and the
            // CIST flag, and yields null when there is none. A null value here decides below
            // whether an IST must be created.
            MSTP.MSTP ist = regionProtocols.SingleOrDefault(p => p.InstanceId == 0 && p.CIST);

            // Push the inherited parameters from the IST if they already exist (only need interfaceModules,
            // services and L2CP because no VLANs are allowed in parallel to the IST.
            if (regionProtocols.Any())
            {
                // This takes the first protocol in the region list, which may be any instance of
                // the region, not necessarily the one matched above. Its modules, services and
                // L2CP ports replace whatever the wizard had selected.
                MSTP.MSTP firstIst = regionProtocols.First();
                dataHandler.SelectedInterfaceModules = firstIst.InterfaceModules.ToAddressList();
                dataHandler.SelectedServices = firstIst.ProtocolServices.ToAddressList();
                dataHandler.SelectedL2CPPorts = firstIst.L2CpPorts.ToAddressList();
            }

            // Check VLAN services for CREATE operation --> every VLAN service must be configured with IDs for all available instances
            VerifyMstpInstance(dataHandler, ref result);

            if( result.Success && dataHandler.CIST )
            {
                // If we will add a CIST (instance 0) - we need to set all its ports and card according to the services
                // We do that by setting the port and card addresses only. The internal application logic will then define
                // which port will be blocking for which instances (while the CIST and IST will use ROOT and DESIGNATED roles).
                dataHandler.SelectedVlanServices.Clear();
                // The VLAN service list was cleared above and is rebuilt as every MSTP VLAN
                // service of every selected service. A missing service adds an elementNotFound
                // error, and the loop continues so that every missing address is reported.
                foreach (Address serviceAddress in dataHandler.SelectedServices)
                {
                    IService service = FindElement<IService>(serviceAddress);
                    if (service == null)
                    {
                        result.AddErrorCode( new NCMethodResult(NCErrorCode.elementNotFound, serviceAddress));
                        continue;
                    }

                    dataHandler.SelectedVlanServices.AddRange(service.GetMstpVlanServices().ToAddressList());
                }
            }

            // Create IST instance in case the user wants to creat a new region but adding an additional instance
            if( result.Success && ist == null && !dataHandler.CIST )
            {
                // This runs only when the region has no IST and the request is for a non-CIST
                // instance. The region therefore needs an instance 0 before the new instance can
                // join it.
                string istName = GenerateIstInstanceName(dataHandler, ref result);
                
                if (result.Success)
                {
                    MstpWizardData istData = new MstpWizardData();
                    // The IST gets its own handler with id 0, the CIST flag, the generated name
                    // and the region name and revision of the request. It also takes the request's
                    // service, module and L2CP selections.
                    MstpDataHandler istHandler = new MstpDataHandler(istData);

                    istHandler.InstanceId = 0;
                    istHandler.CIST = true;
                    istHandler.Name = istName;
                    istHandler.RegionName = dataHandler.RegionName;
                    istHandler.RegionRevision = dataHandler.RegionRevision;
                    istHandler.SelectedServices = dataHandler.SelectedServices;
                    istHandler.SelectedInterfaceModules = dataHandler.SelectedInterfaceModules;
                    istHandler.SelectedL2CPPorts = dataHandler.SelectedL2CPPorts;
                    istHandler.SelectedVlanServices.Clear();
                    // The IST receives every VLAN service of the selected services that the new
                    // instance did not select. For example, services offering VLAN services A, B
                    // and C, with B selected for the new instance, give the IST A and C.
                    // AddIfNotInList keeps duplicates out when two services expose the same VLAN
                    // service.
                    IList<IService> services = FindElements<IService>(dataHandler.SelectedServices, ref result);
	                foreach (IService service in services)
	                {
		                var vlanServices = service.GetMstpVlanServices();
		                foreach (var vlanService in vlanServices)
		                {
			                if (!(dataHandler.SelectedVlanServices.Contains(vlanService.Address)))
			                {
				                istHandler.SelectedVlanServices.AddIfNotInList(vlanService.Address);
			                }
		                }
	                }

                    if (result.Success)
                    {
                        // The IST is built only if every selected service was found, since
                        // FindElements reports missing ones into result.
                        createdIst = DeserializeFromWizardData(istHandler, true, ref result);
                    }
                }

                // Add MSTP as a changed element and do post creation actions
                if(result.Success && createdIst != null)
                {
                    // The IST is registered as a changed element before its post-creation actions
                    // run, and only when it was really built.
                    AddChangedElement(createdIst);
                    createdIst.DoPostCreationActions(cookie, ref result);
                }
            }

            if(result.Success)
            {
                // The requested instance is built from the original handler and receives the IST
                // found at the start of this method, which is null if the IST was created in this
                // call.
                Protocol = DeserializeFromWizardData(dataHandler, true, ref result, true, ist);
            }

            if (result.Success && Protocol != null)
            {
                // The created protocol is written back into the wizard data before it is
                // registered and its post-creation actions run.
                SerializeToWizardData(dataHandler, ref result);
                AddChangedElement(Protocol);
                Protocol.DoPostCreationActions(cookie, ref result);
            }

	        // If any stage failed after the IST was built, the IST is deleted again. The delete
	        // uses its own result, so its errors are appended while result stays failed.
	        if (!(result.Success) && (createdIst != null))
	        {
		        MethodResult deleteResult = MethodResult.OK;
		        NetworkConfigurator.DeleteProtocol(createdIst, ref deleteResult);
				result.AddErrorCodes(deleteResult);
	        }
		}
    }

    /// <summary>
    /// Runs only the instance verification, with no creation.
    /// </summary>
    internal class VerifyMstpInstanceStep: MstpXtranWizardStep
    {
        public VerifyMstpInstanceStep(INetworkConfigurator owner) : base(owner) {}

        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            VerifyMstpInstance(wizardDataHandler, ref result);
        }
    }

    /// <summary>
    /// Runs only the region verification.
    /// </summary>
    internal class VerifyRegionStep: MstpXtranWizardStep
    {
        public VerifyRegionStep(INetworkConfigurator owner) : base(owner) {}

        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            VerifyMstpRegion(wizardDataHandler, ref result);
        }
    }

    internal class RetrieveMstpInstanceStep : MstpXtranWizardStep
    {
        public RetrieveMstpInstanceStep(INetworkConfigurator owner) : base(owner) {}

        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Looks the instance up by the address the wizard stored as CreatedProtocol. If it is
            // not found, the step returns with an error and the wizard data is left unchanged.
            this.Protocol = FindElement<MSTP.MSTP>(wizardDataHandler.CreatedProtocol);
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
                return;
            }
            SerializeToWizardData(wizardDataHandler, ref result);
        }
    }

    internal class RetrieveRegionInstanceStep : MstpXtranWizardStep
    {
        public RetrieveRegionInstanceStep(INetworkConfigurator owner) : base(owner) {}

        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            string region = wizardDataHandler.RegionName;
            // An empty or null region name is reported as an illegal name, and the lookup below is
            // skipped.
            if (string.IsNullOrEmpty(wizardDataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpIllegalNameException, region));
            }

            if (result.Success)
            {
                // The region is represented by its CIST protocol, matched by region name ignoring
                // case. SingleOrDefault throws if two CIST protocols share that name.
                this.Protocol = NetworkConfigurator.ProtocolList.OfType<MSTP.MSTP>()
                    .SingleOrDefault(p => p.CIST && p.RegionName.EqualsIgnoreCase(region));
                if (Protocol == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided, region));
                    return;
                }
                SerializeToWizardData(wizardDataHandler, ref result);
            }

        }
    }
    internal class ModifyMstpInstanceStep : MstpXtranWizardStep
    {
        public ModifyMstpInstanceStep(INetworkConfigurator owner) : base(owner) { }

        public override void HandleThisStep(MstpDataHandler dataHandler, Cookie cookie, ref MethodResult result)
        {
            // The IST is looked up only when deserialization returned a protocol; otherwise
            // the null check below reports the failure.
            Protocol = DeserializeFromWizardData(dataHandler, true, ref result, false);

            // The region's IST is fetched only when deserialization produced a protocol. It is
            // passed to every VLAN service add and remove, and saved at the end if that left it
            // dirty.
            MSTP.MSTP instance = Protocol != null ? MSTP.MSTP.GetIstInstance(NetworkConfigurator, Protocol.RegionName) : null;

            if (result.Success && Protocol != null)
            {
                // Change the name if it was changed
                if (!string.IsNullOrEmpty(dataHandler.Name) && !Protocol.Name.Equals(dataHandler.Name, StringComparison.InvariantCulture))
                {
                    // The name changes only when a non-empty name differs under an invariant,
                    // case-sensitive comparison.
                    Protocol.SetName(dataHandler.Name, ref result);
                }

                // Change the instance id if it was changed
                if(Protocol.InstanceId != dataHandler.InstanceId)
                {
                    Protocol.InstanceId = dataHandler.InstanceId;
                }

                // This add pass attaches each selected VLAN service that the protocol lacks. A
                // missing address adds an error, and the loop still processes the rest.
                foreach (Address vlanService in dataHandler.SelectedVlanServices)
                {
                    IVlanService service = FindElement<IVlanService>(vlanService);
                    if (service == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, vlanService));
                    }
                    else if (!Protocol.VlanServices.Contains(service))
                    {
                        Protocol.AddVlanService(service, ref result, instance);
                    }
                }

                // This remove pass detaches each VLAN service on the protocol that is not
                // selected. For example, a protocol holding V1 and V2 with V2 and V3 selected
                // gains V3 above and loses V1 here.
                foreach(var vlanServiceAddress in Protocol.VlanServices.ToAddressList().Except(dataHandler.SelectedVlanServices))
                {
                    IVlanService service = FindElement<IVlanService>(vlanServiceAddress);
                    if (service == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, vlanServiceAddress));
                    }
                    else
                    {
                        Protocol.RemoveVlanService(service, ref result, instance);
                    }
                }
	            if (result.Success)
	            {
					// The ports are checked against the changed VLAN set only when no error
					// occurred so far.
					Protocol.CheckVlansForInsertedPorts(ref result);
				}

                // For each selected physical port add the port and set its port properties
                foreach (var pair in dataHandler.PortPropertiesDictionary)
                {
                    Address portAdr = pair.Key;
                    MstpPortProperties portProperties = pair.Value;

                    // Each entry maps a port address to its properties. An unknown port is
                    // reported and skipped while the remaining ports are still applied.
                    IMstpPort port = FindElement<IMstpPort>(portAdr);
                    if (port == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, portAdr));
                        continue;
                    }

                    // Have to add or modify every time since the premium instances are by default a replica to CIST, and can then be modified
                    Protocol.AddMstpPort(port, ref result);
                    Protocol.SetMstpPortProperties(port, portProperties, ref result);
                }

                // Set bridge priority for all modules in wizard data
                foreach(var cardAddress in dataHandler.BridgePrioritiesDictionary.Keys)
                {
                    // The card must be one of the protocol's interface modules. SingleOrDefault
                    // throws if the address matches more than one module.
                    int priority = dataHandler.BridgePrioritiesDictionary[cardAddress];
                    ICard ifm = Protocol.InterfaceModules.SingleOrDefault(ifm2 => ifm2.Address.Equals(cardAddress));
                    if (ifm == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, cardAddress));
                        continue;
                    }
                    Protocol.SetMstpBridgePriority(ifm, priority, ref result);
                }
            }

            // Save wizard data
            if (result.Success && Protocol != null)
            {
                // The modified protocol is written back to the wizard data, registered as changed,
                // and its post-modification actions run.
                SerializeToWizardData(dataHandler, ref result);
                AddChangedElement(Protocol);
                Protocol.DoPostModificationActions(cookie, ref result);
            }

            if (result.Success && instance != null && instance.Dirty)
            {
                // The IST is saved only when it is marked Dirty, which happens when VLAN service
                // changes above altered it.
                AddChangedElement(instance);
                instance.DoPostModificationActions(cookie, ref result);
            }
        }
    }
}
