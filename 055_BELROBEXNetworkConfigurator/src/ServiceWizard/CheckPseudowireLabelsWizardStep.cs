/*
 * Validates the pseudowire labels entered in the service wizard before the service is built. The
 * step first checks the service names. It then gathers the local and remote labels of the Xtran
 * pseudowires that the stored service of this name already uses, so those labels count as valid.
 * Next it rebuilds the service from the wizard data at the VerifyQos stage and checks the
 * remaining labels with the MPLS label reservation manager. Labels are also grouped per end node
 * so that repeats on one node are reported as unavailable, and every problem is written into the
 * shared MethodResult.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;

using System;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class CheckPseudowireLabelsWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort where TDatahandlerType : class, IServiceWizardDataHandler where TServiceType : class, IService
    {
  public CheckPseudowireLabelsWizardStep(Interface.INetworkConfigurator nc)
  : base(nc)
  {
  }

  public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
  {
      // Validate the service name
      ServiceNC.CheckServiceValidNames(NetworkConfigurator, wizardDataHandler, ServiceWizard.ServiceTypeName, ref result);

      // Stops before any label work when a name is invalid, leaving the name error in result.
      if (!result.Success)
      {
          return;
      }

      // Looks up the stored service with this name; when the wizard is creating a new service this
      // is null and validLabels stays empty.
      IService service = FindElement<IService>(Address.CreateServiceAddress(ServiceWizard.ServiceTypeName, wizardDataHandler.ServiceName, AddressSubtypes.Unknown));
      List<int> validLabels = new List<int>();
      if (service != null)
      {
          // Labels already held by the stored service's own pseudowires are exempt from the
          // reservation check, so editing a service does not reject its current labels.
          foreach (IPseudoWire pw in service.ConnectionList.OfType<XtranConnection>().SelectMany(con => con.LSPs).SelectMany(lsp => lsp.PseudoWires))
          {
              validLabels.AddIfNotInList(pw.LocalLabel);
              validLabels.AddIfNotInList(pw.RemoteLabel);
          }
      }
      // CreatedService is the service rebuilt from the wizard data, separate from the stored one
      // found above; labels are checked only if it deserialized successfully.
      CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.VerifyQos, ref result);
      if (result.Success)
      {
          CheckPseudoWireLabels(NetworkConfigurator.GetReservationManager(ReservationManagerTypes.MplsLabelManager), wizardDataHandler.PseudowireSettings, CreatedService, validLabels, ref result);
      }
  }
  /// <summary>
  /// Wizard label entries are matched to the service's Xtran LSPs by LspId equal to the LSP's
  /// DatabaseId; entries whose LspId matches no LSP are ignored.
  /// </summary>
  private static void CheckPseudoWireLabels(IReservationManager labelManager, List<PseudowireLabels> pwLabelsList, Service.IService service, List<int> validLabels, ref MethodResult result)
  {
      Dictionary<Address, List<int>> nodePwLabels = new Dictionary<Address, List<int>>();
      foreach (ILSP lsp in service.ConnectionList.OfType<IXtranConnection>().SelectMany(connection => connection.LSPs))
      {
          int lspDatabaseId = lsp.DatabaseId;
          // Reservation checks for this LSP run only when the service already has a pseudowire on
          // it.
          IPseudoWire serviceOldPw = lsp.FindPseudowireForService(service);
          foreach (PseudowireLabels pwLabels in pwLabelsList.Where(pwLabels => pwLabels.LspId == lspDatabaseId))
          {
              IMPLSNode sourceNode = lsp.SourceNode as IMPLSNode;
              IMPLSNode destinationNode = lsp.DestinationNode as IMPLSNode;
              if(sourceNode != null && destinationNode != null)
              {
                  // A label equal to either label the pseudowire already holds is not checked; for
                  // example, with old local 100, remote 200 and forward 200 there is no check,
                  // while forward 300 is checked.
                  if (serviceOldPw != null && serviceOldPw.LocalLabel != pwLabels.ForwardLabel && serviceOldPw.RemoteLabel != pwLabels.ForwardLabel)
                  {
                      CheckLabel(labelManager, sourceNode, destinationNode, pwLabels.ForwardLabel, validLabels, ref result);
                  }
                  if (serviceOldPw != null && serviceOldPw.LocalLabel != pwLabels.ReverseLabel && serviceOldPw.RemoteLabel != pwLabels.ReverseLabel)
                  {
                      CheckLabel(labelManager, sourceNode, destinationNode, pwLabels.ReverseLabel, validLabels, ref result);
                  }

              }

              // Both labels are recorded on both end nodes even when the nodes are not MPLS nodes.
              // Forward equal to reverse, say 500 and 500, puts 500 twice into each node's list
              // and so counts as a repeat.
              AddToDictionary(nodePwLabels, lsp.SourceNode.Address, pwLabels.ForwardLabel);
              AddToDictionary(nodePwLabels, lsp.SourceNode.Address, pwLabels.ReverseLabel);
              AddToDictionary(nodePwLabels, lsp.DestinationNode.Address, pwLabels.ForwardLabel);
              AddToDictionary(nodePwLabels, lsp.DestinationNode.Address, pwLabels.ReverseLabel);
          }
      }
      foreach (KeyValuePair<Address, List<int>> pair in nodePwLabels)
      {
          // Each value that GetDuplicates returns for a node is reported unavailable through
          // result.
          List<int> duplicates = pair.Value.GetDuplicates();
          if (duplicates.Any())
          {
              foreach (int duplicate in duplicates)
              {
                  NCDefinitions.AddLabelUnavailable(result, duplicate);
              }
          }
      }
  }
  /// <summary>
  /// Appends value to the key's list, creating the list with value as its first element when the
  /// key is new.
  /// </summary>
  private static void AddToDictionary<TKey, TList, TValue>(Dictionary<TKey, TList> dictionary, TKey key, TValue value) where TList : List<TValue>, new()
  {
      if (!dictionary.ContainsKey(key))
      {
          dictionary.Add(key, new TList { value });
      }
      else
      {
          dictionary[key].Add(value);
      }
  }
  private static void CheckLabel(IReservationManager labelManager, IMPLSNode sourceNode, IMPLSNode destinationNode, int label, List<int> validLabels, ref MethodResult result)
  {
      // Labels in validLabels skip the manager entirely; others go to IsValidLabel, which reports
      // through result.
      if (!validLabels.Contains(label))
      {
          labelManager.IsValidLabel(label, sourceNode, destinationNode, ref result);
      }
  }
    }
}
