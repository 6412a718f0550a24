/*
 * Applies the wizard's create-or-modify step to the single user QoS protocol kept at
 * UserQos.ProtocolAddress, initializing that protocol when none exists. Each port address in the
 * wizard data is resolved to a port element. The step then runs three checks: non-user-QoS ports,
 * aggregated ports whose settings fail the link-aggregation check, and VLAN-priority conflicts
 * reported through a domain event. Only if the shared result is still successful is the port map
 * written to the protocol, followed by post-creation or post-modification actions. Each rejection
 * stage adds all of its errors before returning, so the protocol is left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class CreateUserQosHandler : UserQosWizardStepHandler
    {
        public CreateUserQosHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IUserQosWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            Protocol = FindElement<IUserQosProtocol>(UserQos.ProtocolAddress);
            if (Protocol == null)
            {
                Protocol = InitializeUserQosProtocol(wizardDataHandler, ref result);
            }
            else
            {
                // An existing protocol is in creation mode exactly when the wizard is not in
                // modify mode.
                Protocol.CreationMode = !wizardDataHandler.ModifyMode;
            }

            if (result.Success && Protocol != null)
            {
                var portProperties = new Dictionary<INCPort, UserQosPortProperty>();
                foreach (var item in wizardDataHandler.UserQosPorts)
                {
                    var port = FindElement<INCPort>(item.Key);
                    if (port == null)
                    {
                        // Stops at the first address that resolves to no element, so later ports
                        // are neither resolved nor reported.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound, item.Key));
                        return;
                    }
                    portProperties.Add(port, item.Value);
                }

                // Collects every offending port so that all of them are reported in a single pass.
                var invalidPorts = portProperties.Where(p => !(p.Key is IUserQosPort)).Select(p => p.Key).ToList();
                if (invalidPorts.Any())
                {
                    foreach (var invalidPort in invalidPorts)
                    {
                        result.AddNcErrorCode(NCErrorCode.UserQosOnlyFrontEndAndBackendSwitchPortsAreAllowed, invalidPort);
                    }
                    return;
                }

                // Only aggregated ports are checked here; non-aggregated ports pass regardless of
                // their settings.
                var aggregatedPortsWithouithLAFQos = portProperties.Where(p => p.Key.IsLag && !p.Value.IsValidForLinkAggregation()).Select(p => p.Key).ToList();
                if (aggregatedPortsWithouithLAFQos.Any())
                {
                    foreach (var aggregatedPort in aggregatedPortsWithouithLAFQos)
                    {
                        result.AddNcErrorCode(NCErrorCode.UserQosInvalidQosConfigurationForLag, aggregatedPort);
                    }
                    return;
                }

                var portsToProcess = portProperties.Where(p => p.Key is IUserQosPort).ToList();

                if (result.Success && Protocol != null)
                {
                    // Only ports with at least one VLAN-to-priority entry take part in the
                    // conflict check.
                    var portsWithVlanPrio = portsToProcess.Where(u => u.Value.VlanId2IntPrioMapping.Any()).Select(u => u.Key).ToList();
                    var portsToCheckliane = portsWithVlanPrio.ToAddressList();
                    // For a port inside an aggregation, the parent's address is also checked, so
                    // settings on the aggregate count as conflicts too.
                    var aggPorts = portsWithVlanPrio.Where(p => p.IsAggregatedPort).Select(p => p.Parent.GetElementAddress()).ToList();
                    portsToCheckliane.AddRange(aggPorts);

                    IHasConflictingQoSSettings args = new HasConflictingQoSSettings()
                    {
                        RequestingProtocol = Protocol,
                        PortsToCheck = portsToCheckliane
                    };
                    // The args object is read back after raising, and its ConflictingPorts holds
                    // the ports that were reported.
                    BELROBEX.Common.DomainEvents.Raise(args);
                    if (args.ConflictingPorts.Any())
                    {
                        // One error names all conflicting ports, comma-separated; no return
                        // follows, so the result.Success check below keeps the protocol unchanged.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.VlanId2IntPrioMappingAndMacAclAreNotAllowedOnSamePort, args.ConflictingPorts.ToCommaSeparatedString()));
                    }
                }

                if (result.Success && Protocol != null)
                {
                    // The cast cannot yield null because the earlier check already rejected every
                    // port that is not an IUserQosPort.
                    Protocol.UserQosPorts = portsToProcess.ToDictionary(kv => kv.Key as IUserQosPort, kv => kv.Value);

                    wizardDataHandler.CreatedProtocol = Protocol.Address;
                    AddChangedElement(Protocol);
                    // IsModifying, set by the retrieve step, selects which post-actions run.
                    if (wizardDataHandler.IsModifying)
                    {
                        Protocol.DoPostModificationActions(cookie, ref result);
                    }
                    else
                    {
                        Protocol.DoPostCreationActions(cookie, ref result);
                    }
                }
            }

        }
    }
}
