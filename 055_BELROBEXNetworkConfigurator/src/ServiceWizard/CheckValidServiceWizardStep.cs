/*
 * Validates wizard input by deserializing it into a service up to a chosen ServiceWizardStage and
 * running the checks picked by the constructor flags. A mixed-VLAN Ethernet parent first runs this
 * same step for each selected VLAN through a child data handler. Names are checked before anything
 * is built, and a failed result stops the later phases. Those phases run in order: build the
 * service, check default-VLAN conflicts and the port count, manage the recreate remark and
 * add-ons, retrieve and clean up, and finally run the VLAN, connection or service-count checks.
 * CreatedService is the state these phases share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	internal class CheckValidServiceWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
		where TPortType : class, INCPort
		where TDatahandlerType : class, IServiceWizardDataHandler
		where TServiceType : class, IService
	{
		private bool checkConnectionSelection;
		private bool checkEntireService;
		private bool checkVlanConfiguration;
		private bool checkVlanTaggingUntagging;
		private bool checkETreeConfiguration;
		private bool checkForNecessaryMstpModifications;

		public CheckValidServiceWizardStep(INetworkConfigurator nc, bool checkConnectionSelection, bool checkEntireService, bool checkVlanConfiguration, bool checkVlanTaggingUntagging = false, bool checkETreeConfiguration = false, bool checkForNecessaryMstpModifications = false)
			: base(nc)
		{
			this.checkConnectionSelection = checkConnectionSelection;
			this.checkEntireService = checkEntireService;
			this.checkVlanConfiguration = checkVlanConfiguration;
			this.checkVlanTaggingUntagging = checkVlanTaggingUntagging;
			this.checkETreeConfiguration = checkETreeConfiguration;
			this.checkForNecessaryMstpModifications = checkForNecessaryMstpModifications;
		}

		public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			DatahandlerServiceWizardEthernet ethernetDataHandler = wizardDataHandler as DatahandlerServiceWizardEthernet;
			if (ethernetDataHandler != null && ethernetDataHandler.ContainsMixedVlanServices)
			{
				if (ethernetDataHandler.GetPortVlanIdList().SelectMany(s => s.Value).Any())
				{
					foreach (KeyValuePair<int, string> vlanentry in ethernetDataHandler.SelectedMixedVlanIDsAndNames)
					{
						Dictionary<Address, Address> relations = MixedVlanDataHandlerHelper.GetExtensionChildParentRelations(ethernetDataHandler, this.NetworkConfigurator, ref result);
						TDatahandlerType childDataHandler = MixedVlanDataHandlerHelper.CreateChildServiceDataHandlerForVlan(ethernetDataHandler, vlanentry.Key, relations) as TDatahandlerType;
						// The child is handled as a new service, so the recursive call skips the
						// lookup of an existing one. Children with no inserted ports are skipped.
						childDataHandler.IsModifying = false;
						if (childDataHandler.InsertedPorts.Count > 0)
						{
							this.HandleThisStep(childDataHandler, cookie, ref result);
							this.PerformCleanup(childDataHandler, ((BELROBEX.NetworkConfigurator.NetworkConfigurator)this.NetworkConfigurator).Database, false);
							// Cleans up and clears CreatedService so the child's service is not
							// taken for the parent's.
							CreatedService = null;
						}
					}
					ethernetDataHandler.IsParentService = true;
				}
			}

			//check if all service names are valid
			ServiceNC.CheckServiceValidNames(this.NetworkConfigurator, wizardDataHandler, this.ServiceWizard.ServiceTypeName, ref result);

			// Invalid names end the step before any service is deserialized.
			if (!result.Success) return;

			wizardDataHandler.ConnectionsChanged = false;
			// The stage assignments below overwrite each other in order. Reserve applies when
			// modifying with the VLAN check but without the entire-service check, then
			// CheckETreeConfiguration, then CheckVlanTaggingUntagging, so the last enabled flag
			// decides.
			ServiceWizardStage stage = ServiceWizardStage.Init;
			if (checkEntireService)
			{
				stage = ServiceWizardStage.VerifyQos;
			}

			IService existingService = null;
			Guid existingServiceGuid = Guid.Empty;
			if (wizardDataHandler.IsModifying)
			{
				existingService = this.NetworkConfigurator.FindElement<IService>(wizardDataHandler.CreatedService);
				existingServiceGuid = existingService.Guid;
				// Connections count as changed when the stored service's connection addresses
				// differ in content from the current selection.
				if (!existingService.ConnectionList.ToAddressList().HaveSameContent(wizardDataHandler.SelectedConnections))
				{
					wizardDataHandler.ConnectionsChanged = true;
				}

				if ((checkVlanConfiguration && (!checkEntireService)))
				{
					stage = ServiceWizardStage.Reserve;
				}

				// check MSTP modifications
				if (checkForNecessaryMstpModifications)
				{
					existingService.CheckForIllegalMstpRegionModifications(wizardDataHandler, ref result);
					string affectedElements = wizardDataHandler.MstpModifications.Select(m => m.ElementAddress).ToCommaSeparatedString();
					// Replaces an error with code 646 in the NetworkConfiguration domain by
					// MstpInvalidModification, listing the addresses of the modified elements.
					result.ChangeErrorCode(ErrorCode.ErrorDomain.NetworkConfiguration, 646, new NCMethodResult(NCErrorCode.MstpInvalidModification, affectedElements));
				}
			}

			if (this.checkETreeConfiguration)
			{
				stage = ServiceWizardStage.CheckETreeConfiguration;
			}

			if (this.checkVlanTaggingUntagging)
			{
				stage = ServiceWizardStage.CheckVlanTaggingUntagging;
			}
			
			this.CreatedService = this.ServiceWizard.DeserializeWizardData(wizardDataHandler, stage, ref result);

			if (result.Success)
			{
				// An element is unavailable when another VLAN-based, unmeasured service uses the
				// default VLAN on it and it cannot reuse VLAN IDs. Any overlap with the new
				// service's elements reports vlanAlreadyInuseOnDevice and ends the step.
				if (ethernetDataHandler != null && ethernetDataHandler.VlanBased)
				{
					//find all elements with default VLAN
					List<IElementNc> nonReusableDefaultVlanElements = this.NetworkConfigurator.ServiceList.Where(s => s.IsVlanBased && !s.IsMeasured && s != CreatedService)
						.SelectMany(s => s.GetAllInvolvedElementsToLoad().Where(e => e is ILoadableElementNC && !(e as ILoadableElementNC).SupportsReuseOfVlanIds && s.GetVlanIdForElement(e) == ethernetDataHandler.DefaultVlan)).ToList();

					IEnumerable<IElementNc> conflictingElements = CreatedService.GetAllInvolvedElementsToLoad().Intersect(nonReusableDefaultVlanElements);
					if (conflictingElements.Any())
					{
						result.AddErrorCode(new NCMethodResult(NCErrorCode.vlanAlreadyInuseOnDevice, ethernetDataHandler.DefaultVlan, conflictingElements.Select(e => e.Address).ToCommaSeparatedString()));
						return;
					}
				}

				if (checkETreeConfiguration)
				{
					wizardDataHandler.ETreeAvailable = CreatedService.ETreeAvailable;
				}

				// A MaximumNumberOfPorts of -1 means no limit. For example, a maximum of 2 with 3
				// inserted ports reports an error.
				if (CreatedService.MaximumNumberOfPorts != -1 && CreatedService.InsertedPorts.Count > CreatedService.MaximumNumberOfPorts)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.tooMuchPortsInsertedIntoService, CreatedService.MaximumNumberOfPorts, CreatedService.InsertedPorts.Count));
				}
			}

			if (result.Success)
			{
				if (wizardDataHandler.IsModifying)
				{
					NCMethodResult remark = new NCMethodResult(NCErrorCode.serviceWillBeReceated);
					// The recreate remark stays in Remarks only while IsRecreatedService reports a
					// recreation against the old GUID. It is removed otherwise, so repeated runs
					// neither duplicate it nor keep a stale one.
					if (IsRecreatedService(wizardDataHandler.CreatedService, existingServiceGuid))
					{
						wizardDataHandler.Remarks.AddIfNotInList(remark);
					}
					else if (wizardDataHandler.Remarks.Contains(remark))
					{
						wizardDataHandler.Remarks.Remove(remark);
					}
					HandleStepForServiceAddons(wizardDataHandler, ref result);
				}
				this.RetrieveServiceAndCleanUp(wizardDataHandler, stage);
			}

			// These checks run only if a service remains after RetrieveServiceAndCleanUp.
			if (result.Success && CreatedService != null)
			{
				if (checkVlanConfiguration)
				{
					CreatedService.ValidVlanConfiguration(ref result);
				}

				// The connection-selection check and the service-count check are alternatives, and
				// exactly one of them runs.
				if (checkConnectionSelection)
				{
					CreatedService.IsValidConnectionSelection(ref result);
				}
				else
				{
					CreatedService.CheckServiceCount(ref result);
				}
			}
		}
	}
}
