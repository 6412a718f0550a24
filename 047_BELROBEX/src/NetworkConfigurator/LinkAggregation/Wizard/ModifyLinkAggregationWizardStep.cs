/*
 * Changes the members and settings of the existing link aggregation found at the wizard's
 * created-aggregation address. Selected addresses are sorted into members that stay, new ports to
 * add (includedPorts) and current members that were not selected (excludedPorts). After a legality
 * check on the full new set, the element manager adds the new members, removes the dropped ones
 * and sets the LAG properties. Services then give up the added ports and get back the physical
 * ports of the dropped members, QoS entries of dropped members are removed, and an event is
 * raised. Finally the changed elements are registered and the model's description and protocol are
 * updated. Each step is guarded by result.Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.UserQos;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    internal class ModifyLinkAggregationWizardStep : WizardStepHandler<ILinkAggregationWizardDataHandler, LinkAggregation>
    {
        private readonly List<IService> affectedServices = new List<IService>();

        public ModifyLinkAggregationWizardStep(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(ILinkAggregationWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            #region Local variables

            // The aggregation found here is kept in the inherited Protocol member and used by
            // every later step.
            Protocol = FindElement<LinkAggregation>(wizardDataHandler.CreatedLinkAggregation);
            IElementNc loadOwner = Protocol?.LoadOwner;
            IWCFElementManager em = null;
            List<INCPort> insertedPorts = new List<INCPort>();
            List<INCPort> includedPorts = new List<INCPort>();
            List<INCPort> excludedPorts = new List<INCPort>();
            List<Address> addedPortsAddresses = new List<Address>();
            List<Address> excludedPortsAddresses = new List<Address>();
            List<CallbackDataNC> callBacks;

            #endregion

            #region Validation

            // The same one-to-eight limit as on creation, counted here on the selected addresses.
            if (result.Success && wizardDataHandler.InsertedPorts.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleNothingToAggregate));
            }
            if (result.Success && wizardDataHandler.InsertedPorts.Count > 8)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationTooManyPorts));
            }
            // This check and the load-owner check below run whatever result holds, so several
            // errors can be collected. A missing load owner is reported with the
            // SelectedParentElement address.
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedLinkAggregation));
            }
            else
            {
                affectedServices.AddRange(Protocol.Services);
                // excludedPorts starts as all current members; the loop below removes the ones
                // that were selected again.
                excludedPorts.AddRange(Protocol.AggregatedPorts);
            }

            if (loadOwner == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.SelectedParentElement));
            }
            else
            {
                em = loadOwner.GetElementManager();
            }

            if (result.Success)
            {
                // With members A,B and selection B,C: B is a member, so it leaves excludedPorts; C
                // is looked up in the whole model and goes to includedPorts and to the address
                // list. The result is included {C}, excluded {A}, inserted {B,C}. An unknown
                // address fails the step at once.
                foreach (var portAddress in wizardDataHandler.InsertedPorts)
                {
                    INCPort insertedPort = Protocol.FindPort(portAddress);
                    if (insertedPort == null)
                    {
                        insertedPort = FindElement<INCPort>(portAddress);
                        if (insertedPort == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, portAddress));
                            break;
                        }
                        includedPorts.Add(insertedPort);
                        addedPortsAddresses.Add(insertedPort.Address);
                    }
                    else
                    {
                        excludedPorts.Remove(insertedPort);
                    }
                    insertedPorts.Add(insertedPort);
                }
            }

            #endregion

            #region Execute
            if (result.Success)
            {
                // The legality check covers the whole new member set, not just the added ports.
                Protocol.IsLegalPortCombination(insertedPorts, ref result);
            }

            if (result.Success && addedPortsAddresses.Count != 0)
            {
                cookie.IsTrusted = true;
                // Ports are added before any are removed. Both calls are skipped when their list
                // is empty, and each replaces result with its out value.
                em.AddPortsToLag(Protocol.Address, addedPortsAddresses, out callBacks, cookie, out result);
                if (result.Success)
                {
                    loadOwner.NotificationHandlerComposition.EnqueueFirst(callBacks);
                }
            }

            if (result.Success && excludedPorts.Count != 0)
            {
                foreach (var portAddress in excludedPorts)
                {
                    excludedPortsAddresses.Add(portAddress.Address);
                }
                cookie.IsTrusted = true;
                em.RemovePortsFromLag(Protocol.Address, excludedPortsAddresses, out callBacks, cookie, out result);
                if (result.Success)
                {
                    loadOwner.NotificationHandlerComposition.EnqueueFirst(callBacks);
                }
            }

            if (result.Success)
            {
                // Manual maps to 2 and every other protocol to 1. Unlike creation, the wizard's
                // description is sent to the element manager here.
                int lagProtocol = wizardDataHandler.Protocol == LinkAggregation.LinkAggregationProtocol.Manual ? 2 : 1;
                Protocol.AggregatableParentElement.SetLagPropertiesOnEM(Protocol.Address, wizardDataHandler.NegotiationMode, wizardDataHandler.DuplexMode,
                    wizardDataHandler.Speed, wizardDataHandler.FlowControl, lagProtocol, ref result, wizardDataHandler.LinkAggregationPortDescription);
            }

            if (result.Success && affectedServices.Count > 0)
            {
                foreach (IService service in affectedServices)
                {
                    foreach (INCPort port in includedPorts)
                    {
                        // Ports that joined the LAG are removed from each service the LAG carries.
                        service.RemovePort(port, false, ref result);
                    }

                    foreach (INCPort port in excludedPorts)
                    {
                        // Each dropped member is mapped back to a port on its parent card whose
                        // name is the member's name with trailing 'E' characters trimmed, so
                        // "1/2E" is looked up as "1/2". The cast requires the member to be an
                        // IAggregatablePort.
                        INCPort restoredPort = ((IAggregatablePort)port).ParentCard.FindPort(port.Name.TrimEnd('E'));
                        service.InsertPort(restoredPort, false, ref result);

                        Ethernet ethService = service as Ethernet;
                        if (ethService != null)
                        {
                            // When the service has a VLAN conversion config for the LAG, the
                            // restored port receives that same config.
                            VlanServiceTagUntagConversionConfig vlanConversionLagProperties =
                              ethService.GetVlanServiceTagUntagConversionConfig(Protocol);
                            if (vlanConversionLagProperties != null)
                            {
                                ethService.SetVlanTagUntagConfig(restoredPort.Address, vlanConversionLagProperties);
                            }
                        }
                    }
                }
            }

            // Runs only when every earlier step succeeded. Removes the departing port from its QoS
            // protocol's port list; the list is cleared and reassigned so the setter sees the
            // change.
            foreach (INCPort removedPort in result.Success ? excludedPorts : new List<INCPort>())
            {
                if (removedPort.GetAllEnabledProtocols().Any(p => p is IUserQosProtocol))
                {
                    // Only the first enabled QoS protocol is changed. First below requires the
                    // dropped port to be a key in that protocol's UserQosPorts.
                    IUserQosProtocol lagQosProtocol = removedPort.GetAllEnabledProtocols().OfType<IUserQosProtocol>().First();
                    Dictionary<IUserQosPort, UserQosPortProperty> oldUserQosPorts = lagQosProtocol.UserQosPorts;
                    KeyValuePair<IUserQosPort, UserQosPortProperty> lagUserQosPortProperty =
                      lagQosProtocol.UserQosPorts.First(p => p.Key.Equals(removedPort));
                    oldUserQosPorts.Remove(lagUserQosPortProperty.Key);
                    lagQosProtocol.UserQosPorts.Clear();
                    lagQosProtocol.UserQosPorts = oldUserQosPorts;
                }
            }

            if (result.Success)
            {
                //Raise event for construct host
                IIsLagAffectingExistingProtocols ev = new IsLagAffectingExistingProtocols
                {
                    AddedPorts = includedPorts,
                    RemovedPorts = excludedPorts,
                    Lag = Protocol.Address,
                    AffectedProtocols = new List<string>()
                };
                // Unlike creation, this event has no error list, so result is not changed by it.
                BELROBEX.Common.DomainEvents.Raise(ev);

                wizardDataHandler.AffectedProtocols = ev.AffectedProtocols;

                #region Register elements as changed
                AddChangedElement(loadOwner);
                // Services are read after the changes above, so the LAG's current services are the
                // ones registered.
                foreach (IService service in Protocol.Services)
                {
                    AddChangedElement(service);
                }
                #endregion

                // The model's description and protocol change only after every element-manager
                // call has succeeded.
                Protocol.PortDescription = wizardDataHandler.LinkAggregationPortDescription;
                Protocol.LagProtocol = wizardDataHandler.Protocol;

                #region Logging
                AddLogEvent(cookie, LogEventCode.NCModifyLinkAggregation, Protocol.Address);
                #endregion
            }
            #endregion
        }
    }
}
