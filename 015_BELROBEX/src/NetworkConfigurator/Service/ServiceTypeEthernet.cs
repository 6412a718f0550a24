/*
 * Adds Ethernet-specific repair steps to each mismatch-fixing phase of the base service-type
 * handler. Each phase override resolves a scenario creator from the IoC container according to the
 * element's kind. It lets the base handler build its scenario first, then merges in the creator's
 * scenario for the same phase. The handler hands itself to the creator when resolving it and
 * passes its Owner container on each call, and both steps share one result passed by reference.
 */
using BELROBEX.NetworkConfigurator.Interface;


namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceTypeEthernet : ServiceTypeHandler
    {
        public ServiceTypeEthernet(INetworkElementContainer owner, string serviceTypeName)
            : base(owner, serviceTypeName)
        {
        }

		/// <summary>
		/// A new creator is resolved on every call. The dictionary supplies this handler as the
		/// argument named serviceTypeEthernetHandler, so the creator can call back into it. IL2Card
		/// elements get the creator registered as "L3Card"; every other element, including null,
		/// gets "Node".
		/// </summary>
		IServiceTypeEthernetScenarioCreator GetServiceTypeEthernetScenarioCreator(IElementNc element)
		{
		    if (element is IL2Card)
		        return IocContainer.IoContainer.Container.GetInstanceOfTypeByName<IServiceTypeEthernetScenarioCreator>("L3Card", new System.Collections.Generic.Dictionary<string, object> { { "serviceTypeEthernetHandler", this} });
		    return IocContainer.IoContainer.Container.GetInstanceOfTypeByName<IServiceTypeEthernetScenarioCreator>("Node", new System.Collections.Generic.Dictionary<string, object>{ { "serviceTypeEthernetHandler", this } });
		}

        public override Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            // The creator is resolved before the base call, so a failed resolution stops the
            // method before any base scenario is built.
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesBeforeServiceUnLoad(element, measuredModel, ref result);
            // The value Combine returns is discarded, so the returned object is whatever Combine
            // leaves in the base scenario. Result goes by ref to both calls, so the creator sees
            // what the base step recorded.
            scenario.Combine(element2.FixMismatchesBeforeServiceUnLoad(element, measuredModel, this.Owner, ref result));

			return scenario;
		}

        public override Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesAfterServiceUnLoad(element, measuredModel, ref result);
            scenario.Combine(element2.FixMismatchesAfterServiceUnLoad(element, measuredModel, this.Owner, ref result));

            return scenario;
        }

        public override Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesBeforeServiceLoad(element, measuredModel, ref result);
            scenario.Combine(element2.FixMismatchesBeforeServiceLoad(element, measuredModel, this.Owner, ref result));

            return scenario;
        }

        public override Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesBeforeServiceModify(element, measuredModel, ref result);
            scenario.Combine(element2.FixMismatchesBeforeServiceModify(element, measuredModel, this.Owner, ref result));

            return scenario;
        }

        public override Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesAfterServiceLoad(element, measuredModel, ref result);
            scenario.Combine(element2.FixMismatchesAfterServiceLoad(element, measuredModel, this.Owner, ref result));

            return scenario;
        }

        public override Scenario FixMismatchesAfterProtocolLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesAfterProtocolLoad(element, measuredModel, ref result);
            // Protocol phases follow the same order as the service phases: base scenario first,
            // then the creator's scenario for that phase.
            scenario.Combine(element2.FixMismatchesAfterProtocolLoad(element, measuredModel, this.Owner, ref result));

            return scenario;
        }

        public override Scenario FixMismatchesBeforeProtocolUnload(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            var element2 = GetServiceTypeEthernetScenarioCreator(element);
            var scenario = base.FixMismatchesBeforeProtocolUnload(element, measuredModel, ref result);
            scenario.Combine(element2.FixMismatchesBeforeProtocolUnload(element, measuredModel, this.Owner, ref result));

            return scenario;
        }

    }
}
