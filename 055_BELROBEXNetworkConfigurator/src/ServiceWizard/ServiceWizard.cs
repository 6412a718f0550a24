using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	/// <summary>
	/// Generic service wizard class
	/// </summary>
	/// <typeparam name="TPortType">Port type</typeparam>
	/// <typeparam name="TDatahandlerType">Datahandler type</typeparam>
	/// <typeparam name="TServiceType">Service type</typeparam>
	public abstract class ServiceWizard<TPortType, TDatahandlerType, TServiceType> : NCWizard<TDatahandlerType, TServiceType>, 
		IGenericServiceWizard<TDatahandlerType, TServiceType> 
		where TPortType : class, INCPort
		where TDatahandlerType : class, IServiceWizardDataHandler
		where TServiceType : class, IService
	{
        public ServiceWizard(INetworkConfigurator owner)
            : base(owner)
        {
        }

        public override WizardStepHandler<TDatahandlerType, TServiceType> FindHandler(TDatahandlerType wizardDataHandler)
        {
            WizardStepHandler<TDatahandlerType, TServiceType> wizardHandler = null;
            // The wizard step arrives as a plain int inside the wizard data and is cast to the
            // step enum; a value with no matching case leaves the handler null.
            ServiceWizardDataHandler.ServiceWizardStep serviceWizardStep = (ServiceWizardDataHandler.ServiceWizardStep)wizardDataHandler.WizardData.WizardStep;
            // CommitChanges is reset on every lookup so that only the createService and
            // modifyService steps ever run with it set; any other step, including an unknown one,
            // leaves it false.
            CommitChanges = false;
            switch (serviceWizardStep)
            {
            case ServiceWizardDataHandler.ServiceWizardStep.FindServiceWizards:
                wizardHandler = new GetWizardsWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.FindFreePorts:
                wizardHandler = new GetFreePortsWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.FindConnections:
                wizardHandler = new GetConnectionsWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.retrieveService:
                wizardHandler = new RetrieveServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.getDefaultPseudowireSettings:
                wizardHandler = new GetDefaultPseudowireSettings<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.createService:
                // Only this step and modifyService commit; every other step works on the service
                // without forwarding changes to the protocols.
                CommitChanges = true;
                wizardHandler = new CreateServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.modifyService:
                CommitChanges = true;
                wizardHandler = new ModifyServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkPseudowireLabels:
                wizardHandler = new CheckPseudowireLabelsWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkValidPortSelection:
                // checkValidPortSelection and checkValidETree pass the same flag set, so both run
                // the same checks.
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, false, false, false, false, true, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkValidBackEndPortSelection:
                wizardHandler = new CheckValidBackEndPortsSelection<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection:
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, false, false, true, false, false, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkVlanTaggingUntagging:
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, false, false, false, true, false, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkValidETree:
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, false, false, false, false, true, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkValidConnectionSelection:
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, true, false, true, false, false, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkValidService:
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, true, true, true, false, false, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkForMstpModifications:
                wizardHandler = new CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner, false, true, false, false, false, true);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.getDefaultParameterSettings:
                wizardHandler = new GetDefaultParameterValues<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.getDefaultLspQosSettingsForAcBandwidth:
                wizardHandler = new GetDefaultQosLspParameterValues<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettingsForNetworkBandwidth:
                wizardHandler = new GetDefaultQosAcParameterValues<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettings:
                wizardHandler = new GetDefaultQosParameterValues<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkCrmiConstraints:
                wizardHandler = new CheckCrmiConstraints<TPortType, TDatahandlerType, TServiceType>(Owner, false);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.checkCrmiConstraintsForDefaultQosSettings:
                wizardHandler = new CheckCrmiConstraints<TPortType, TDatahandlerType, TServiceType>(Owner, true);
                break;
            case ServiceWizardDataHandler.ServiceWizardStep.getDetailedLinkUsage:
                wizardHandler = new GetDetailedLinkUsage<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
			case ServiceWizardDataHandler.ServiceWizardStep.getAvailableBackendPorts:
				wizardHandler = new GetAvailableBackendPorts<TPortType, TDatahandlerType, TServiceType>(Owner);
				break;
			case ServiceWizardDataHandler.ServiceWizardStep.GetBackEndPortsReservedBandwidth:
				wizardHandler = new GetBackEndPortsBandwidthWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
				break;
            case ServiceWizardDataHandler.ServiceWizardStep.getAvailableVlanIDsPerOwnerForSelectedVlans:
                wizardHandler = new GetAvailableVlanIDsForSelectedVlans<TPortType, TDatahandlerType, TServiceType>(Owner);
                break;
			case ServiceWizardDataHandler.ServiceWizardStep.AddDefaultBackEndPorts:
				wizardHandler = new AddDefaultBackEndPortsWizardStep<TPortType, TDatahandlerType, TServiceType>(Owner);
				break;
			case ServiceWizardDataHandler.ServiceWizardStep.getAllSwitchPorts:
				wizardHandler = new GetAllSwitchPorts<TPortType, TDatahandlerType, TServiceType>(Owner);
				break;
			case ServiceWizardDataHandler.ServiceWizardStep.checkBWBackEndPorts:
				wizardHandler = new CheckBWBackEndPorts<TPortType, TDatahandlerType, TServiceType>(Owner);
				break;
            }
            
            // Steps that implement IServiceWizardStep get a back reference to this wizard; other
            // handlers and a null handler are returned unchanged.
            var handle = wizardHandler as IServiceWizardStep<TDatahandlerType, TServiceType>;
            if (handle != null) handle.ServiceWizard = this;
            
            return wizardHandler;
        }

        public override TDatahandlerType GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Assumes TDatahandlerType is ServiceWizardDataHandler or one of its base types;
            // otherwise the "as" cast yields null.
            return new ServiceWizardDataHandler(wizardData) as TDatahandlerType;
        }

        /// <summary>
        /// The type of ServiceTypeHandler to use. Default type is BELROBEX.NetworkConfigurator.Service.ServiceTypeHandler. Can be overriden for service-specific handling.
        /// </summary>
        public virtual Type ServiceTypeHandler
        {
            // Subclasses override this to plug in service-specific type handling; the base returns
            // the common handler type.
            get { return typeof(ServiceTypeHandler); }
        }

        public Type ServiceType
        {
            get
            {
                return typeof(TServiceType);
            }
        }

        public string ServiceTypeName
        {
            get
            {
                return ServiceType.Name;
            }
        }

        /// <summary>
        /// Method that creates the service and that deserializes the information in the wizard
        /// </summary>
        /// <param name="wizardDataHandler">The wizard datahandler.</param>
        /// <param name="stage">The stage</param>
        /// <param name="result">The result</param>
        /// <returns>The service that is created in the last stage</returns>
        public virtual TServiceType DeserializeWizardData(TDatahandlerType wizardDataHandler, ServiceWizardStage stage, ref MethodResult result)
        {
            TServiceType createdService = null;
            var involvedNodes = new List<INode>();


			bool mixedVlansServices = false;
			// Mixed tagged/untagged VLAN data is only checked from the CheckVlanTaggingUntagging
			// stage on; invalid data aborts deserialization with null before any service is looked
			// up or built.
			if (stage >= ServiceWizardStage.CheckVlanTaggingUntagging && 
				MixedVlanDataHandlerHelper.WizardDataContainsMixedVlanServices(wizardDataHandler))
			{
				if (!MixedVlanDataHandlerHelper.DataContainsValidMixedVlanTaggingUntaggingData(wizardDataHandler as DatahandlerServiceWizardEthernet, ref result))
					return null;
				mixedVlansServices = true;
			}


            // An existing service is only reused if its address still resolves; changes to it
            // reach the protocols only on committing steps.
            if (wizardDataHandler.CreatedService != null)
            {
                createdService = Owner.FindElement<TServiceType>(wizardDataHandler.CreatedService);
                if (createdService != null) createdService.ForwardModificationToProtocols = CommitChanges;
            }

            // If the address does not resolve, a new service is built under the requested name, so
            // a stale address silently starts a fresh service.
            if (createdService == null)
                createdService = Owner.ServiceFactory.
                    ConstructNewService<TServiceType>(ServiceType.Name, Owner, wizardDataHandler.ServiceName, ref result);
            else
                createdService.ServiceName = wizardDataHandler.ServiceName;

            createdService.IsChildService = wizardDataHandler.IsChildService;
            // A service carrying mixed VLAN data is always flagged as a parent, even when the data
            // handler did not mark it so.
            createdService.IsParentService = wizardDataHandler.IsParentService || mixedVlansServices;
            createdService.IsLocalService = wizardDataHandler.IsLocalService;

            // The node set before any port changes is kept so that nodes the service no longer
            // touches can be removed later.
            involvedNodes = createdService.AllInvolvedNodes;

            // Ports that are not found are left out of the list and add an error to the result, so
            // the list can be shorter than the selection.
            List<INCPort> selectedPorts = Owner.FindElements<INCPort>(wizardDataHandler.SelectedPorts, ref result); 
            // this will return null if the port is not found in the NC.
            // However, the method will also add a result code to the result

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "DeserializeWizardData: found {0} ports, datahandler selected {1}", new object[]{selectedPorts.Count, wizardDataHandler.SelectedPorts.Count});

            if (result.Success && createdService != null)
            {
                SetInitialProperties(createdService, wizardDataHandler, ref result);
            }
            
			// This is captured before ports are inserted or removed, because ReserveService needs
			// the VFI ids assigned before this pass and not the ones produced by it.
			Dictionary<INode, int> initialNodesWithVfiIdAssigned = createdService.GetNodesWithVfiIdAlreadyAssigned(); // needed in ReserveService

            if (result.Success && createdService != null)
            {
                foreach (INCPort port in selectedPorts)
                {
                    InsertPortIntoService(createdService, port, wizardDataHandler, ref result);
                    Logging.Write(KnownTracer.NetworkConfigurator,TracingLevel.Debug, " - insert port {0} : {1}", new object[]{port, result});
                }
                // Ports already in the service but no longer selected are removed, except backend
                // ports whose paired port on the same card is still selected, so a pair stays
                // together.
                foreach (var port in createdService.InsertedPorts)
                {
                    if (!selectedPorts.Contains(port))
                    {
                        bool removePort = true;
                        
                        if (port.HasCorrespondingPortOnCard)
                        {
                            var correspondingPort = port.Node.GetCorrespondingBackendPortOnCard(port as IBackendPort);
                            if (selectedPorts.Contains(correspondingPort))
                                // if the port was not selected but its corresponding one was selected, don't remove it                            
                                removePort = false;
                        }

                        if (removePort)
                            RemovePortFromService(createdService, port, wizardDataHandler, ref result);
                    }
                }

                // if service was already existing (modifying service) it may contain obsolete connections
                if (wizardDataHandler.SelectedConnections != null)
                {
                    foreach (IConnection con in createdService.ConnectionList)
                    {
                        // The connection used for hitless switching is kept even when it is not in
                        // the selection, so the service is not cut off while switching.
                        if (!wizardDataHandler.SelectedConnections.Contains(con.Address) && !con.Address.Equals(wizardDataHandler.UsedConnectionForHitlessSwitching))
                            createdService.RemoveConnection(con, ref result);
                    }

                    // An auto connection replaces the user selection; it is only added if it is
                    // not already in the list.
                    if (createdService.HasAutoConnection)
                    {
                        if (createdService.AutoConnection != null && !createdService.ConnectionList.Contains(createdService.AutoConnection))
                            createdService.InsertConnection(createdService.AutoConnection, ref result);
                    }
                    else
                    {
                        foreach (var conAddress in wizardDataHandler.SelectedConnections)
                        {
                            // Each selected address must resolve to an Xtran connection; anything
                            // else is reported as an invalid detailed connection but does not stop
                            // the loop.
                            var con = Owner.FindElement<IXtranConnection>(conAddress);
                            if (con == null)
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, conAddress));
                            }
                            else if (!createdService.ConnectionList.Contains(con))
                                createdService.InsertConnection(con, ref result);
                        }
                    }
                }
            }

            // This runs even when earlier steps failed.
            createdService.DoPostDeserializeWizardData(wizardDataHandler.WizardData);
            
            if (createdService != null)
            {
                //per default, datahandler is not aware whether backendPorts are needed or not.
                //this will be overridden issueing the following call.
                wizardDataHandler.NeedsBackEndPorts = createdService.NeedsBackendPorts;
            
                //it's not worth testing the inserted port combination if the service has just been
                //wizard-created, since the ports have not been selected by the user yet.
                if (wizardDataHandler.WizardData.WizardStep != (int)ServiceWizardDataHandler.ServiceWizardStep.FindServiceWizards)
                    createdService.ValidPortCombination(ref result);

                if (result.Success)
                    DoPostConnectionInsertionActions(createdService, wizardDataHandler, ref result);
                
                // TDM default parameter stage skips the post-insertion properties; every other
                // stage applies them.
                if (result.Success && stage != ServiceWizardStage.GetDefaultTdmParameters)
                    SetPropertiesAfterPortInsertion(createdService, wizardDataHandler, stage, ref result);
                
                if (result.Success && stage == ServiceWizardStage.CheckETreeConfiguration)
                    createdService.ValidETreeConfiguration(ref result);
                
                if (result.Success && stage == ServiceWizardStage.CheckVlanTaggingUntagging)
                    createdService.ValidVlanConfiguration(ref result);

                // From the ETree stage on, nodes that were involved before this pass but are no
                // longer are released before resources are reserved again.
                if (result.Success && stage >= ServiceWizardStage.CheckETreeConfiguration)
                {
                    createdService.RemoveNodes(involvedNodes.Where(n => !createdService.AllInvolvedNodes.Contains(n)).ToList(), ref result);

                    // Child and local services skip reservation and QoS here, but still get the
                    // validation calls below.
                    if (!wizardDataHandler.IsChildService && !createdService.IsLocalService)
                    {
                        createdService.ReserveService(createdService.AllInvolvedNodes, initialNodesWithVfiIdAssigned, ref result);

                        if (createdService.NeedsQoS)
                        {
                            //optimize QoS verification by not checking shaper and policers on the first wizard
                            //whose packet size is 64 and that won't add any route.
                            //if it adds a route, though, the check is done inside.
                            bool verifyShapersAndPolicers = stage >= ServiceWizardStage.GetDefaultQosSettings;
                            SetQualityOfService(createdService, wizardDataHandler, verifyShapersAndPolicers, ref result);
                        }
                    }

                    // These validations run once more after reservation and QoS, so errors from
                    // either show up together in the result.
                    createdService.IsValidService(ref result);
                    createdService.ValidVlanConfiguration(ref result);
                    createdService.ValidETreeConfiguration(ref result);

                    createdService.ValidBackEndPortCombination(ref result);
                }

                // Network-wide verification is the most costly check and runs only when everything
                // else has passed.
                if (result.Success && createdService.NeedsQoS && stage >= ServiceWizardStage.GetDefaultQosSettings)
                {
                    PerformQoSVerification(createdService, wizardDataHandler, ref result);
                }
			}

			if (createdService != null && result.Success)
			{
				// Add-ons are initialised last, and only for a valid service, so they see the
				// final port, connection and QoS state.
				foreach (var addon in createdService.ServiceAddons)
				{
					addon.InitializePropertyValues(stage, ref result);
				}
			}

            return createdService;
        }

        /// <summary>
        /// Order matters: packet size first, then default values, then port profiles, then LSP
        /// profiles, then priority.
        /// </summary>
        protected virtual void SetQualityOfService(TServiceType createdService, TDatahandlerType wizardData, bool verifyShapersAndPolicers, ref MethodResult result)
        {
            if (!createdService.NeedsQoS) return;

            var ports = createdService.InsertedPorts;

            //The packet size needs to be set before doing anything else, otherwise it's impossible to optimize shapers and policers because
            //Avg packet size has not been computed yet.
            if (ports.Count > 0)
			{
				createdService.PresetPacketSize = wizardData.PacketSize;
                createdService.ConfigureCustomPacketSize(wizardData.CustomPacketSizeSmallPacketsPercentage, wizardData.CustomPacketSizeMediumPacketsPercentage, wizardData.CustomPacketSizeLargePacketsPercentage, wizardData.CustomPacketSizeMediumPacketsSize, wizardData.ServiceMaximumFrameSize, ref result);
			}

            //In case the last step, when QoS Settings are entered, was optimized (i.e. the network has enough BW for the service),
            //we need to recalculate default values, because they are based on setting no BW on the ports. We want to recalculate
            //default values so that if the user supplies garbage, default values are put back on the ports.
            if (createdService.CalculateDefaultQosValues())
                verifyShapersAndPolicers = false;

            var wizardDataPortQosSettings = wizardData.PortQosSettings;
            
            if (verifyShapersAndPolicers)
            {
                //check whether some Xports (ports on cards) are QoS configurable. If some are, they should
                //have some information from the service wizard.
                //We do the check this way so that we also add the constraint if the port is not available for the service,
                //thus preventing case where the user might wrongly think Xland ports are configurable (as they were 
                //previous to the ticket prohibiting to override Xland pseudowires).

                //We use Any instead of Contains because Contains compares references and insertedPorts doesn't necessarily contain the same references
                //as portQosSettingsFromWizard because the ports get clones in case of backend ports or in case of a remote NC.
                foreach (var port in ports.Where(p => !wizardDataPortQosSettings.Any(pq => pq.PortAddress.Equals(p.Address))))
                {
                    if (port.QosConfigurable)
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.qosPolicerNotSetForPort, port.Address));
                }
            }

            foreach (var portQosSetting in wizardDataPortQosSettings)
            {
                
                var port = Owner.FindElement<INCPort>(portQosSetting.PortAddress);

                // Settings for ports that are not found, or that are not in the service, are
                // ignored.
                if (port != null && ports.Contains(port))
                {
                    var portToSetQos = port;
                    // Backend ports that have a paired port on the card get no AC profile here.
                    if (!port.HasCorrespondingPortOnCard)
                    {
                        portToSetQos = createdService.GetQosPortToUse(port);

						var gross = new BandwidthProfile(portQosSetting.GetAcBandwidth());
						var profile = gross;

						int pmtu = portQosSetting.AcMaximumFrameSize;
                        // An empty AC profile leaves the port bandwidth unchanged, but is still
                        // checked below when verification is on.
                        if (!profile.IsEmpty)
                            createdService.SetPortAcBandwidthProfile(portToSetQos, profile, pmtu, wizardData.ServicePriority, ref result);

                        if (verifyShapersAndPolicers && port.QosConfigurable)
                            CheckProfile(profile, portToSetQos, NCErrorCode.qosPolicerNotSetForPort, ref result);
                    }
                }
            }

            //Special handling for connections,to set LSP policers and shapers.
            //Just specifying one pseudowire's shaper and policer parameters is not enough.
            //All involved pseudowires need to be configured.
            foreach (IConnection con in createdService.ConnectionList)
            {
                var xtran = con as XtranConnection;
                if (xtran != null)
                {
                    foreach (var lsp in xtran.LSPs)
                    {
                        // Each LSP needs four profiles: policer and shaper in both directions.
                        // Backward direction reuses the same lookup with source and destination
                        // swapped.
                        var lspFwPolicer = wizardData.GetLspPolicerGrossBandwidthProfile(lsp.SourceNode.Address, lsp.DestinationNode.Address, createdService.IsProtectionLsp(lsp));
                        var lspBwPolicer = wizardData.GetLspPolicerGrossBandwidthProfile(lsp.DestinationNode.Address, lsp.SourceNode.Address, createdService.IsProtectionLsp(lsp));
                        var lspFwShaper = wizardData.GetLspShaperGrossBandwidthProfile(lsp.SourceNode.Address, lsp.DestinationNode.Address, createdService.IsProtectionLsp(lsp));
                        var lspBwShaper = wizardData.GetLspShaperGrossBandwidthProfile(lsp.DestinationNode.Address, lsp.SourceNode.Address, createdService.IsProtectionLsp(lsp));

                        if (verifyShapersAndPolicers)
                        {
                            CheckProfile(lspFwPolicer, lsp.SourceNode, lsp.DestinationNode, NCErrorCode.qosPolicerNotSet, ref result);
                            CheckProfile(lspBwPolicer, lsp.DestinationNode, lsp.SourceNode, NCErrorCode.qosPolicerNotSet, ref result);
                            CheckProfile(lspFwShaper, lsp.SourceNode, lsp.DestinationNode, NCErrorCode.qosShaperNotSet, ref result);
							CheckProfile(lspBwShaper, lsp.DestinationNode, lsp.SourceNode, NCErrorCode.qosShaperNotSet, ref result);
                        }

                        // A pseudowire is only touched when at least one of the four profiles is
                        // set; if all are empty its current values stay.
                        if (!lspFwPolicer.IsEmpty || !lspFwShaper.IsEmpty || !lspBwPolicer.IsEmpty || !lspBwShaper.IsEmpty)
                        {
                            //XtranPseudowire only implements static pw. Therefore, we iterate through the lsp to find out the static pw corresponding
                            //to the service we're checking. For each static pw, we set its shapers and policers from the wizard data.
                            var pseudowire = lsp.FindPseudowireForService(createdService);
                            if (pseudowire != null)
                            {
                                // Protection LSPs write to the protected parameter set so that the
                                // working set is not overwritten.
                                if (lsp.IsProtectionLsp)
                                {
                                    pseudowire.SetProtectedPolicerGrossBandwidthParameters(lspFwPolicer, lspBwPolicer, wizardData.ServicePriority, ref result);
                                    pseudowire.SetProtectedShaperBandwidthParameters(lspFwShaper, lspBwShaper, ref result);
                                }
                                else
                                {
                                    pseudowire.SetPolicerGrossBandwidthParameters(lspFwPolicer, lspBwPolicer, wizardData.ServicePriority, ref result);
                                    pseudowire.SetShaperGrossBandwidthParameters(lspFwShaper, lspBwShaper, ref result);
                                }
                            }
                        }
                    }
                }
            }

            if (result.Success)
                //set the priority regardless of whether or not the user entered parameters.
                //if not overridden, the service priority will remain unchanged (since set in the GUI
                // from a former wizard.
                //Note that there's no check regarding priority in the above code, since the dwdm re-optims the
                //routes when priority is modified. therefore, when the service priority is set, an error is
                //thrown if required (forced through some of the stages and/or by setting further services)
                createdService.SetServicePriority(wizardData.ServicePriority, createdService.ForceCheckForPriority || verifyShapersAndPolicers, ref result);
        }

        /// <summary>
        /// A profile with zero CIR or zero CBS is reported as missing settings for the port.
        /// </summary>
        private void CheckProfile(BandwidthProfile profile, INCPort port, NCErrorCode ncErrorCode, ref MethodResult result)
        {
            if (profile.Cbs == 0 || profile.Cir == 0)
                result.AddErrorCode(new NCMethodResult(ncErrorCode, port.Address));

            if (port.EnableCrmiCheck)
            {
                // CrmiMin and CrmiMax are stored in thousandths and divided by 1000 before
                // comparing; for example, a setting of 500 allows a Crmi as low as 0.5.
                if (profile.Crmi < NetworkConfigurator.NC.AppSettings.GetSetting<int>("CrmiMin") / 1000f
                    || profile.Crmi > NetworkConfigurator.NC.AppSettings.GetSetting<int>("CrmiMax") / 1000f)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.warningCrmiLimitVerificationFailed, port.Address, (NetworkConfigurator.NC.AppSettings.GetSetting<int>("CrmiMin") / (float)1000), (NetworkConfigurator.NC.AppSettings.GetSetting<int>("CrmiMax") / (float)1000), profile.Crmi));
                }
            }
        }

        /// <summary>
        /// Same zero CIR or CBS check for an LSP direction, reported with source and destination
        /// node.
        /// </summary>
        private void CheckProfile(BandwidthProfile profile, INode sourceNode, INode destinationNode, NCErrorCode codeToAddIfEmpty, ref MethodResult result)
        {
            if (profile.Cbs == 0 || profile.Cir == 0)
                result.AddErrorCode(new NCMethodResult(codeToAddIfEmpty, sourceNode.Address, destinationNode.Address));
        }

        protected virtual void PerformQoSVerification(TServiceType createdService, TDatahandlerType wizardData, ref MethodResult result)
        {
            Owner.PerformNetworkVerification(new[] { createdService as IElementNc }, ref result);
            Owner.ValidateSharedResources(createdService, ref result);
        }

        protected virtual void InsertPortIntoService(TServiceType createdService, INCPort port, TDatahandlerType wizardData, ref MethodResult result)
        {
            // Ports already in the service are skipped, so inserting the same port twice is
            // harmless.
            if (!createdService.InsertedPorts.Contains(port)) createdService.InsertPort(port, true, ref result);
        }

        protected virtual void RemovePortFromService(TServiceType createdService, INCPort port, TDatahandlerType wizardData, ref MethodResult result)
        {
            createdService.RemovePort(port, true, ref result);
        }

        /// <summary>
        /// The following methods can be overridden by service-specific wizards.
        /// </summary>
        /// <param name="created"></param>
        /// <param name="wizardDataHandler"></param>
        /// <param name="result"></param>

        protected virtual void SetInitialProperties(TServiceType created, TDatahandlerType wizardDataHandler, ref MethodResult result)
        {
        }


        /// <summary>
        /// The following methods can be overridden by service-specific wizards. They are called after all of the service's ports and connections
        /// have been inserted in the service
        /// </summary> 
        /// <param name="created"></param>
        /// <param name="wizardDataHandler"></param>
        /// <param name="stage"></param>
        /// <param name="result"></param>
        public virtual void SetPropertiesAfterPortInsertion(TServiceType created, TDatahandlerType wizardDataHandler, ServiceWizardStage stage, ref MethodResult result)
        {
        }


        /// <summary>
        /// Hook run after ports and connections are in place and only when the result is still
        /// successful so far.
        /// </summary>
        protected virtual void DoPostConnectionInsertionActions(TServiceType created, TDatahandlerType wizardDataHandler, ref MethodResult result)
        {
        }
    }

    class GetWizardsWizardStep<TPortType, TDatahandlerType, TServiceType> : WizardStepHandler<TDatahandlerType, TServiceType> 
								where TPortType : class, INCPort 
                                where TDatahandlerType : class, IServiceWizardDataHandler 
                                where TServiceType : class, IService
    {
        public GetWizardsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Returns every registered service wizard together with the highest allowed service
            // priority, so the GUI can offer the choices.
            wizardDataHandler.ServiceWizards = NetworkConfigurator.ServiceWizards;
            wizardDataHandler.MaxServicePriority = BELROBEX.NetworkConfigurator.NetworkConfigurator.MaxServicePriority;
        }
    }
}
