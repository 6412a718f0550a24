/*
 * Maps each requested destination to the routing type it supplies, keyed by the type's simple
 * name; each handled destination yields one entry, and any other destination yields an empty
 * dictionary.
 */
namespace BELROBEX.VLANRouting {
  using System;
  using System.Collections.Generic;
  using NetworkConfigurator.Wizard;
  using Common;
  using Gui.Routing;
  using WizardRouting;

  public class RegisteredTypes : Common.RegisteredTypesBase {
    public override Dictionary<string, Type> GetTypes(TypeDestination destination) {
      var retValue = new Dictionary<string, Type>();

      // The four handled destinations are wizard logic, GUI wizard, GUI protocol and GUI protocol
      // type.
      switch (destination) {
        case TypeDestination.NetworkConfiguratorWizard:
          retValue.Add(typeof(RoutingWizard).Name, typeof(RoutingWizard));
          break;
        case TypeDestination.GuiWizard:
          retValue.Add(typeof(GuiRoutingWizard).Name, typeof(GuiRoutingWizard));
          break;
        case TypeDestination.GUIProtocol:
          retValue.Add(typeof(StaticRouting).Name, typeof(StaticRouting));
          break;
        case TypeDestination.GUIProtocolType:
          retValue.Add(typeof(StaticRoutingType).Name, typeof(StaticRoutingType));
          break;
      }

      return retValue;
    }
  }
}
