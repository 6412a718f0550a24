/*
 * Computes the ports and nodes the user may select in the wizard. It starts from the ports and
 * nodes already inserted into the deserialized service. It then scans every node in the model in
 * parallel, adding each user-selectable port the service accepts together with that port's node.
 * Finally it adds the ports and nodes of the stored service at the handler's CreatedService
 * address, so editing keeps them selectable, and writes both lists back to the handler.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class GetFreePortsWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : INCPort where TDatahandlerType : class, IServiceWizardDataHandler where TServiceType : class, IService
    {
  public GetFreePortsWizardStep(Interface.INetworkConfigurator nc)
  : base(nc)
  {
  }
  public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
  {
      CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Init, ref result);
      List<Address> freePortAddresses = new List<Address>();
      List<Address> freeNodeAddresses = new List<Address>();

      // If we are creating a service, we check for free ports in the service's topology.
      if (CreatedService != null && result.Success)
      {
          freePortAddresses.AddRange(CreatedService.InsertedPorts.ToAddressList());
          freeNodeAddresses.AddRange(CreatedService.InsertedNodes.ToAddressList());
          // Nodes are processed in parallel, so list order is not fixed; each list is locked on
          // itself because List is not thread-safe.
          Parallel.ForEach(AllNodesInModel, node =>
              {
                  foreach (INCPort port in node.PortList.AllUserSelectablePorts())
                  {
                      // A per-port result keeps a rejected port from failing the step.
                      MethodResult portResult = MethodResult.OK;
                      if (CreatedService.IsAllowedPortToInsert<TPortType>(port, ref portResult))
                      {
                          if (port.IsUserSelectable)
                          {
                              lock (freePortAddresses)
                              {
                                  freePortAddresses.AddIfNotInList(port.Address);
                              }

                              lock (freeNodeAddresses)
                              {
                                  freeNodeAddresses.AddIfNotInList(node.Address);
                              }
                          }
                      }
                  }
              }
          );
      }
      // If we are modifying a service, all ports of the service are considered free
      IService modifiedService = NetworkConfigurator.FindElement<IService>(wizardDataHandler.CreatedService);
      // This runs whether or not deserialization succeeded, so a stored service's ports are listed
      // even after an error.
      if (modifiedService != null)
      {
          foreach (INCPort port in modifiedService.InsertedPorts)
          {
              freePortAddresses.AddIfNotInList(port.Address);
              // The node is taken from the port's NodeAddress, since no node object is at hand
              // here.
              freeNodeAddresses.AddIfNotInList(port.NodeAddress);
          }
      }
      wizardDataHandler.AvailablePorts = freePortAddresses;
      wizardDataHandler.AvailableNodes = freeNodeAddresses;
  }
    }
}
