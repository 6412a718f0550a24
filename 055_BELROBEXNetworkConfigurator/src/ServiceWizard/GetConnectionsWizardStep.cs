/*
 * Fills the wizard data with the connections the user may pick. The service is rebuilt from the
 * wizard data at the Init stage. If it has an auto connection, only that connection is offered and
 * preselected; otherwise every Xtran connection in the network is offered if the service already
 * contains it or accepts inserting it.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    internal class GetConnectionsWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort where TDatahandlerType : class, IServiceWizardDataHandler where TServiceType : class, IService
    {
  public GetConnectionsWizardStep(Interface.INetworkConfigurator nc)
  : base(nc)
  {
  }
  public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
  {
      // When deserialization fails or returns null, AvailableConnections is left unchanged.
      CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Init, ref result);
      List<Address> availableConnections = new List<Address>();

      if (result.Success)
      {
          if (CreatedService != null)
          {

              if (CreatedService.HasAutoConnection)
              {
                  List<Address> selectedConnections = new List<Address>();
                  selectedConnections.Add(CreatedService.AutoConnection.Address);
                  wizardDataHandler.SelectedConnections = selectedConnections;
                  // The same list instance is used for both selected and available connections.
                  wizardDataHandler.AvailableConnections = selectedConnections;
                  return;
              }
              foreach (IConnection connection in NetworkConfigurator.ConnectionList)
              {
                  XtranConnection xtranConnection = connection as XtranConnection;
                  if (xtranConnection == null)
                  {
                      continue;
                  }
                  bool allowedConnection = true;
                  // A per-connection result keeps a rejected connection from failing the whole
                  // step.
                  MethodResult connectionResult = MethodResult.OK;
                  // Connections already in the service skip the insertion check.
                  if (!CreatedService.ConnectionList.Contains(connection) && !CreatedService.IsAllowedConnectionToInsert(xtranConnection, ref connectionResult))
                  {
                      allowedConnection = false;
                  }

                  if(allowedConnection)
                  {
                      availableConnections.Add(xtranConnection.ConnectionInfo.ConnAddress);
                  }
              }
              wizardDataHandler.AvailableConnections = availableConnections;
          }
      }
  }
    }
}
