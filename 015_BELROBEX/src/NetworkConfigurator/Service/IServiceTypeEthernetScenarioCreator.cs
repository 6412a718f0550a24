/*
 * Declares eight mismatch-fixing hooks around service load, modify and unload and around protocol
 * load and unload. Each takes the configured element, the measured model and an owner container,
 * and returns a Scenario. The MethodResult is passed by ref, so an implementation can replace or
 * update the caller's result. The abstract ServiceTypeEthernetScenarioCreator declares methods
 * with the same signatures as virtual defaults that each return an empty Scenario for the
 * element's address.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IServiceTypeEthernetScenarioCreator
    {
        Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesAfterServiceModify(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesAfterProtocolLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);

        Scenario FixMismatchesBeforeProtocolUnload(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result);
    }
}
