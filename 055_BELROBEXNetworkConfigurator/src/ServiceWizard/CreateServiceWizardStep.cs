/*
 * Creates and commits the service or services described by the wizard data. For mixed VLAN data it
 * verifies that data and creates a parent service from a derived data handler. It then creates one
 * child service per selected VLAN, links each child to the parent and records child addresses by
 * VLAN id; otherwise it creates one service. Each creation checks names, deserializes at
 * VerifyQos, runs post-creation actions, marks the service changed, logs a create event with a
 * type description and applies the entered pseudowire labels. Errors flow through the shared
 * MethodResult.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class CreateServiceWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort where TDatahandlerType : class, IServiceWizardDataHandler where TServiceType : class, IService
    {
  public override bool ShouldSendNotifications
  {
      get { return true; }
  }

  public CreateServiceWizardStep(Interface.INetworkConfigurator nc)
  : base(nc)
  {
  }
  public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
  {
      if(MixedVlanDataHandlerHelper.WizardDataContainsMixedVlanServices(wizardDataHandler))
      {
          CreateMultipleServices(wizardDataHandler, cookie, ref result);
      }
      else
      {
          CreateService(wizardDataHandler, cookie, ref result);
      }
  }

  private void CreateMultipleServices(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
  {
      // Mixed VLAN data is handled as Ethernet wizard data.
      DatahandlerServiceWizardEthernet originalDataHandler = wizardDataHandler as DatahandlerServiceWizardEthernet;
      originalDataHandler.VerifyMixedVlanServiceData(ref result);
      if(!result.Success)
      {
          return;
      }
      DatahandlerServiceWizardEthernet parentDataHandler = MixedVlanDataHandlerHelper.CreateDataHandlerForParentService(originalDataHandler);

      // When the parent cannot be created, parentService is null and the children are still
      // attempted with that null parent.
      TServiceType parentService = CreateService(parentDataHandler as TDatahandlerType, cookie, ref result);

      CreateVlanBasedChildServices(originalDataHandler, parentService, cookie, ref result);

      // Parent and children store their addresses on their own derived handlers, so the original
      // handler is pointed at the parent here, after all children.
      if (parentService != null)
      {
          wizardDataHandler.CreatedService = parentService.Address;
      }
  }

  private void CreateVlanBasedChildServices(DatahandlerServiceWizardEthernet originalDatahandler, TServiceType parentService, Cookie cookie, ref MethodResult result)
  {
      // The map is replaced on each run; a failure stops the loop but keeps the children already
      // created.
      originalDatahandler.CreatedChildServices = new Dictionary<int, Address>();
      foreach(var pair in originalDatahandler.SelectedMixedVlanIDsAndNames)
      {
          Address childAddress = CreateVlanBasedChildService(originalDatahandler, pair.Key, parentService, cookie, ref result);
          if (!result.Success)
          {
              return;
          }
          // The stored address is null when the VLAN had no ports or its service was not created.
          originalDatahandler.CreatedChildServices[pair.Key] = childAddress;
      }
  }

  private Address CreateVlanBasedChildService(DatahandlerServiceWizardEthernet originalDatahandler, int vlanId, TServiceType parentService, Cookie cookie, ref MethodResult result)
  {
      Address childAddress = null;
      // The node-to-transport-port relations are recomputed for every VLAN.
      Dictionary<Address, Address> defaultNodeToTransportPortRelations = MixedVlanDataHandlerHelper.GetExtensionChildParentRelations(originalDatahandler, NetworkConfigurator, ref result);
      DatahandlerServiceWizardEthernet childDataHandler = MixedVlanDataHandlerHelper.CreateChildServiceDataHandlerForVlan(originalDatahandler, vlanId, defaultNodeToTransportPortRelations);
      // A VLAN whose derived data has no inserted ports gets no service.
      if(childDataHandler.InsertedPorts.Count > 0)
      {
          ServiceNC childService = CreateService(childDataHandler as TDatahandlerType, cookie, ref result) as ServiceNC;
          if (childService != null)
          {
              childService.ParentService = parentService;
              childAddress = childService.Address;
          }
      }
      return childAddress;
  }


  /// <summary>
  /// Each call overwrites the CreatedService property, so after a mixed creation it holds the last
  /// child created.
  /// </summary>
  private TServiceType CreateService(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
  {
      ServiceNC.CheckServiceValidNames(NetworkConfigurator, wizardDataHandler, ServiceWizard.ServiceTypeName, ref result);
      // Both the name check and deserialization write into result, and the single Success check
      // below covers both.
      CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.VerifyQos, ref result);

      if (result.Success)
      {
          if (CreatedService != null)
          {
              wizardDataHandler.CreatedService = CreatedService.Address;

              Protocol = CreatedService;
              CreatedService.DoPostCreationActions(ref result);

              if (result.Success)
              {
                  AddChangedElement(CreatedService);

                  VlanService vlanService = CreatedService as VlanService;
                  // A VLAN service with E-Tree gives " (E-Tree)" followed by its VlanInfoString; a
                  // non-VLAN service with E-Tree gives " (E-Tree) Port based".
                  string vlanInfoString = " Port based";
                  if (vlanService != null)
                  {
                      vlanInfoString = vlanService.VlanInfoString;
                  }

                  if (CreatedService.ETreeEnabled)
                  {
                      vlanInfoString = " (E-Tree)" + vlanInfoString;
                  }

                  string serviceType = WCFLogEvent.Translate(CreatedService.ServiceType) + vlanInfoString;

                  AddLogEvent(cookie, LogEventCode.NCCreateService, wizardDataHandler.CreatedService, serviceType);

         // Labels are applied after the creation has been logged and marked changed.
         CheckPseudoWireLabels(wizardDataHandler.PseudowireSettings, CreatedService, ref result);

              }
          }
      }
      return CreatedService;
  }

  /// <summary>
  /// For each Xtran LSP carrying a pseudowire of this service, the first entry matching both LspId
  /// and PseudowireId sets the local label to the forward label and the remote label to the reverse
  /// label. The break stops later matching entries from applying, and unlike the check step this
  /// matching also requires the PseudowireId.
  /// </summary>
  public static void CheckPseudoWireLabels(List<PseudowireLabels> pwLabelsList, IService service, ref MethodResult result)
  {
      foreach (ILSP lsp in service.ConnectionList.OfType<IXtranConnection>().SelectMany(connection => connection.LSPs))
      {
          IPseudoWire pw = lsp.FindPseudowireForService(service);
          int lspDatabaseId = lsp.DatabaseId;
          if (pw != null)
          {
              foreach (PseudowireLabels pwLabels in pwLabelsList.Where(pwLabels => pwLabels.LspId == lspDatabaseId && pwLabels.PseudowireId == pw.PseudowireID))
              {
                  pw.SetLocalLabel(pwLabels.ForwardLabel, ref result);
                  pw.SetRemoteLabel(pwLabels.ReverseLabel, ref result);
                  break;
              }
          }
      }
  }
    }
}
