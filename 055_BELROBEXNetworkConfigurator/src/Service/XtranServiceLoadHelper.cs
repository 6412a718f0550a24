/*
 * Repairs differences between the configured and the measured services of one element by producing
 * three scenarios, returned in the order unload, compare, load. Each phase puts its service work
 * between the before and after hooks of every configured type handler, and a sub-scenario is added
 * for each handler ahead of each hook. The service lists come from GetServicesToLoadUnloadCompare.
 * The per-service work goes to the Node or L3Card load helper taken from the IoC container.
 */
using BELROBEX.IocContainer;
using BELROBEX.Scenarios;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Service
{
    [N50DDMIBHelper]
    public class XtranServiceLoadHelper : XtranServiceBaseLoadHelper
    {
        public XtranServiceLoadHelper(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Names the one helper listed as a prerequisite of this one.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new[] { "XtranConnectionDDMibHelper" }; }
        }

        /// <summary>
        /// The helper is picked the same way as in GetServicesToLoadUnloadCompare, so the
        /// per-service work uses the same helper that chose the services.
        /// </summary>
        public override List<Scenario> FixMismatches(Interface.ILoadableElementNC element, IMeasuredModel measuredModel, ref BELROBEX.Common.MethodResult result)
        {
            IXtranServiceLoadHelper helper;
            if (element is INode)
            {
                helper = IoContainer.Container.GetInstanceOfTypeByName<IXtranServiceLoadHelper>("Node");
            }
            else
            {
                helper = IoContainer.Container.GetInstanceOfTypeByName<IXtranServiceLoadHelper>("L3Card");
            }

            // All three scenarios are created for the element's address with the same flag, and
            // errors from the handler hooks collect in the shared result.
            Scenario unLoadScenario = new Scenario(element.Address, true);
            Scenario loadScenario = new Scenario(element.Address, true);
            Scenario compareScenario = new Scenario(element.Address, true);

            // Unloading is given the measured model's element at the same address rather than the
            // configured element.
            var rootNode = measuredModel.FindNetworkElement<IElementNc>(element.Address);

            var loadUnloadCompare = GetServicesToLoadUnloadCompare(element, measuredModel);

            // Read once so that every phase iterates the same handlers, because the property
            // builds a new list on each access.
            var serviceTypeHandlerList = ConfiguredTypeHandlers;

            foreach (var serviceTypeHandler in serviceTypeHandlerList)
            {
                unLoadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Unload, serviceTypeHandler.Address));
                unLoadScenario.Combine(serviceTypeHandler.FixMismatchesBeforeServiceUnLoad(element, measuredModel, ref result));
            }

            foreach (IService service in loadUnloadCompare.ServicesToUnLoad)
            {
                unLoadScenario.Combine(helper.UnloadService(rootNode, service, NetworkConfigurator));
            }

            foreach (var serviceTypeHandler in serviceTypeHandlerList)
            {
                unLoadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Unload, serviceTypeHandler.Address));
                unLoadScenario.Combine(serviceTypeHandler.FixMismatchesAfterServiceUnLoad(element, measuredModel, ref result));
            }

            foreach (var serviceTypeHandler in serviceTypeHandlerList)
            {
                compareScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Modify, serviceTypeHandler.Address));
                compareScenario.Combine(serviceTypeHandler.FixMismatchesBeforeServiceModify(element, measuredModel, ref result));
            }

            // Pairs with equal VersionGuid values need no change and are skipped; the static
            // Equals also treats two nulls as equal.
            foreach (var serviceKvp in loadUnloadCompare.ServicesToCompare
                .Where(pair => !Equals(pair.Key.VersionGuid, pair.Value.VersionGuid)))
            {
                compareScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Modify, serviceKvp.Key.Address));
                compareScenario.Combine(helper.ModifyXtranService(element, serviceKvp.Key, serviceKvp.Value));
            }

            foreach (var serviceTypeHandler in serviceTypeHandlerList)
            {
                compareScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Modify, serviceTypeHandler.Address));
                compareScenario.Combine(serviceTypeHandler.FixMismatchesAfterServiceModify(element, measuredModel, ref result));
            }

            foreach (var serviceTypeHandler in serviceTypeHandlerList)
            {
                loadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Load, serviceTypeHandler.Address));
                loadScenario.Combine(serviceTypeHandler.FixMismatchesBeforeServiceLoad(element, measuredModel, ref result));
            }

            
            foreach (var service in loadUnloadCompare.ServicesToLoad)
            {
                loadScenario.Combine(helper.LoadService(element, service, ref result));
            }

            foreach (var serviceTypeHandler in serviceTypeHandlerList)
            {
                loadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Load, serviceTypeHandler.Address));
                loadScenario.Combine(serviceTypeHandler.FixMismatchesAfterServiceLoad(element, measuredModel, ref result));
            }

            // Add-on hooks run after the handlers' after-load hooks, and only for newly loaded
            // services. A sub-scenario is added for each add-on in every case. The add-on hook
            // itself runs only when the element is a node, with null as its second argument.
            foreach (var service in loadUnloadCompare.ServicesToLoad)
            {
                var node = element as INode;
                foreach (var serviceAddon in service.ServiceAddons)
                { 
                    loadScenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Load, service.Address));
                    if (node != null)
                    {
                        loadScenario.Combine(serviceAddon.ServiceAddonAfterServiceLoad(node, null));
                    }
                }
            }

            return new List<Scenario>
            {
                unLoadScenario,
                compareScenario,
                loadScenario
            };
        }
    }
}
