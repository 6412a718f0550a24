/*
 * Builds the scenarios that repair mismatches for a loadable element in three steps returned in
 * order. First comes an unload step with one unload sub-scenario per configured type handler, then
 * a routes scenario that stays empty here, then a load step with one load sub-scenario per
 * handler. Each handler adds its own before-unload and after-load scenarios to those steps.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Service
{
  using System.Collections.Generic;

  [N50DDMIBHelper]
  public class XtranServiceAfterProtocolDDMibHelper : XtranServiceBaseLoadHelper
  {
    public XtranServiceAfterProtocolDDMibHelper(INetworkConfigurator nc)
      : base(nc)
    {
    }

    protected override IEnumerable<string> PrerequisiteHelpers
    {
      // Every protocol helper registered in the factory is listed by its helper type as a
      // prerequisite of this helper.
      get { return NetworkConfigurator.DDMibFactory.RegisteredHelpers.OfType<DDMib.IDDMibFactoryProtocolHelper>().Select(h => h.HelperType); }
    }

    public override List<Scenario> FixMismatches(ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result)
    {
      Scenario srcUnloadScenario = new Scenario(element.Address, true);
      Scenario srcLoadScenario = new Scenario(element.Address, true);
      // Nothing is added to this scenario, so it is returned with only its element address,
      // between the unload and load steps.
      Scenario crctRoutesScenario = new Scenario(element.Address, true);

      // Both loops walk this same collection, so the handlers are unloaded and loaded in the same
      // order.
      var typeHandlers = ConfiguredTypeHandlers;
      foreach (var typeHandler in typeHandlers)
      {
        // first phase, unload
        srcUnloadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Unload, typeHandler.Address));
        // result is passed by ref through every handler call in both loops, so each call sees the
        // value left by the one before.
        srcUnloadScenario.Combine(typeHandler.FixMismatchesBeforeProtocolUnload(element, measuredModel, ref result));
      }

      foreach (var typeHandler in typeHandlers)
      {
        // second phase, load
        srcLoadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Load, typeHandler.Address));
        srcLoadScenario.Combine(typeHandler.FixMismatchesAfterProtocolLoad(element, measuredModel, ref result));
      }

      // The list order sets the run order: unload, then routes, then load.
      return new List<Scenario>
             {
               srcUnloadScenario,
               crctRoutesScenario,
               srcLoadScenario
             };

    }
  }
}
