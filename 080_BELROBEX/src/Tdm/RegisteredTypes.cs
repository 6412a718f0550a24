/*
 * Tells each part of the application, by destination, which TDM type to use under which name. Each
 * destination gets at most one entry, and any other destination gets an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Tdm
{
   public class RegisteredTypes : RegisteredTypesBase
   {
      public override Dictionary<string, Type> GetTypes(TypeDestination destination)
      {
         var result = new Dictionary<string, Type>();

         if (destination == TypeDestination.NetworkConfiguratorWizard)
         {
            result.Add(TdmServiceWizard.WizardType, typeof(TdmServiceWizard));
         }
         if (destination == TypeDestination.GuiWizard)
         {
            result.Add(typeof(WizardService.GuiTdmServiceWizard).Name, typeof(WizardService.GuiTdmServiceWizard));
         }
         if (destination == TypeDestination.GUIServiceType)
         {
            result.Add(typeof(CircuitEmulationType).Name, typeof(CircuitEmulationType));
         }
         if (destination == TypeDestination.GUIService)
         {
            result.Add(typeof(CircuitEmulation).Name, typeof(CircuitEmulation));
         }
         if (destination == TypeDestination.NetworkMonitorService)
         {
            // The name of the configurator's CircuitEmulation type is mapped to TdmService, so the
            // monitor builds a TdmService for such services.
            result.Add(typeof(NetworkConfigurator.Service.CircuitEmulation).Name, typeof(NetworkMonitor.TdmService));
         }
         return result;
      }
   }
}
