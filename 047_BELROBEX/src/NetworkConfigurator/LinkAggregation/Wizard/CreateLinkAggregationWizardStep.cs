/*
 * Creates a link aggregation from the wizard's selected ports and moves the services on those
 * ports onto it. The steps run in a fixed order, and each is guarded by result.Success, so the
 * first error skips all later steps. The order is: validate the ports, load owner and a free LAG
 * number; create the LAG, add its members and set its properties through the element manager; wait
 * for the LAG to appear in the model; move the services from the member ports to the LAG; raise
 * the MSTP update; register the changed elements. After each successful element-manager call, its
 * callbacks are queued first on the load owner. If a failure comes after the LAG was created, the
 * clean-up region undoes the element-manager work and the recorded service port changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    internal class CreateLinkAggregationWizardStep : WizardStepHandler<ILinkAggregationWizardDataHandler, LinkAggregation>
    {
        /// <summary>
        /// Set by the polling loop and used afterwards for service moves, the description and
        /// clean-up.
        /// </summary>
        private LinkAggregation createdLag;
        /// <summary>
        /// Filled from the first port's services. Being an instance field that nothing here clears,
        /// it keeps entries from earlier calls on the same instance.
        /// </summary>
        private readonly List<IService> affectedServices = new List<IService>();

        public CreateLinkAggregationWizardStep(INetworkConfigurator ncOwner) : base(ncOwner) { }


        public override void HandleThisStep(ILinkAggregationWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            #region Local variables

            IElementNc loadOwner = null;
            IAggregatableElement parentElement = null;
            // Stays int.MaxValue unless GetFreeLagNumber runs, and is only read once validation
            // has succeeded.
            int freeAggregationNumber = int.MaxValue;
            NetworkElementData elementData = null;
            Address createdLagAddress = null;
            List<CallbackDataNC> callBacks;
            List<INCPort> insertedPorts = FindElements<INCPort>(wizardDataHandler.InsertedPorts, ref result);
            List<Address> aggregatedPortsAddesses = new List<Address>();
            List<IService> servicesWithLag = new List<IService>();
            List<Tuple<IService, INCPort, VlanServiceTagUntagConversionConfig>> removedServicePorts = new List<Tuple<IService, INCPort, VlanServiceTagUntagConversionConfig>>();

            #endregion

            #region Validation

            // One to eight ports may be aggregated; the two checks below reject 0 and 9 or more.
            if (result.Success && insertedPorts.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleNothingToAggregate));
            }

            if (result.Success && insertedPorts.Count > 8)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationTooManyPorts));
            }

            if (result.Success)
            {
                List<ILoadableElementNC> loadOwners = insertedPorts.Select(p => p.LoadOwner).ToList();

                if (wizardDataHandler.SelectedParentElement != null)
                {
                    parentElement = FindElement<IAggregatableElement>(wizardDataHandler.SelectedParentElement);
                }

                // When a parent was selected and found, or when none was selected, the parent
                // becomes the first port's load owner cast to IAggregatableElement, so the
                // looked-up element only confirms that the selection exists. A selected parent
                // that cannot be found leaves loadOwner null.
                if (wizardDataHandler.SelectedParentElement == null || parentElement != null)
                {
                    loadOwner = loadOwners[0];
                    parentElement = loadOwner as IAggregatableElement; 
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.SelectedParentElement));
                }

                // This finds any owner that is a different reference from the first one. Owners
                // X,X,Y yield Y, which is an error.
                if (loadOwners.FirstOrDefault(x => x != loadOwners[0]) != null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationMultipleLoadOwners));
                }
            }

            if (result.Success)
            {
                freeAggregationNumber = LinkAggregation.GetFreeLagNumber(parentElement, ref result);
            }

            if (result.Success)
            {
                LinkAggregation.InsertedPortsAreFromASingleLoadOwner(insertedPorts, ref result);
            }

            IWCFElementManager em;
            #endregion

            #region Execution

            if (result.Success)
            {
                // The first port's services are the reference list. Every port must carry an equal
                // list, so that exactly these services can move to the LAG.
                affectedServices.AddRange(insertedPorts[0].Services);

                foreach (INCPort port in insertedPorts)
                {
                    // A member must be aggregatable and have no connections. Both errors can be
                    // reported for the same port before the break stops at that first bad port.
                    if (!(port is IAggregatablePort) || port.Connections.Count > 0)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossiblePortInUse, port.Address));
                    }

                    if (!GetAvailablePortsWizardStep.EqualServiceLists(port.Services, affectedServices))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleIllegalPortCombination, port.Address));
                    }

                    if (!result.Success) break;

                    Address tmpAddress = port.Address;
                    // Ports without an address are left out of the list sent to the element
                    // manager.
                    if (null != tmpAddress)
                    {
                        aggregatedPortsAddesses.Add(tmpAddress);
                    }
                }
            }

            // Called even when validation failed; on a path where no load owner was found the
            // extension method GetElementManager gives null.
            em = loadOwner.GetElementManager();

            if (result.Success)
            {
                //Raise event for construct host
                IIsLagAffectingExistingProtocols ev = new IsLagAffectingExistingProtocols
                {
                    AddedPorts = insertedPorts,
                    AffectedProtocols = new List<string>(),
                    RaisedErrors = new List<NCMethodResult>()
                };
                // Handlers fill AffectedProtocols and RaisedErrors. Any raised error fails the
                // step before anything is created on the element manager.
                BELROBEX.Common.DomainEvents.Raise(ev);
                wizardDataHandler.AffectedProtocols = ev.AffectedProtocols;
                foreach (NCMethodResult error in ev.RaisedErrors)
                {
                    result.AddErrorCode(error);
                }
            }

            if (result.Success)
            {
                // create a new link aggregation
                cookie.IsTrusted = true;
                // The out parameter replaces result. elementData supplies the new LAG's address
                // for the later calls and also marks, for clean-up, that creation was reached.
                elementData = em.CreateLag(loadOwner.Address, freeAggregationNumber, out callBacks, cookie, out result);
                createdLagAddress = elementData.ElementAddress;
                if (result.Success)
                {
                    loadOwner.NotificationHandlerComposition.EnqueueFirst(callBacks);
                }
            }

            if (result.Success)
            {
                // add member ports to the lag
                cookie.IsTrusted = true;
                em.AddPortsToLag(createdLagAddress, aggregatedPortsAddesses, out callBacks, cookie, out result);
                if (result.Success)
                {
                    loadOwner.NotificationHandlerComposition.EnqueueFirst(callBacks);
                }
            }

            if (result.Success)
            {
                // Manual maps to 2 and every other protocol to 1.
                int lagProtocol = wizardDataHandler.Protocol == LinkAggregation.LinkAggregationProtocol.Manual ? 2 : 1;
                // An empty description is passed here; the model's description is set later, once
                // everything has succeeded.
                parentElement.SetLagPropertiesOnEM(createdLagAddress, wizardDataHandler.NegotiationMode, wizardDataHandler.DuplexMode,
                    wizardDataHandler.Speed, wizardDataHandler.FlowControl, lagProtocol, ref result, "");
            }

            if (result.Success)
            {
                // The new LAG is looked up in the parent's ports every 100 ms for about 2 s, and
                // the thread blocks meanwhile. If it is still absent, the step fails with
                // elementNotFound.
                Stopwatch sw = Stopwatch.StartNew();
                do
                {
                    createdLag = parentElement.FindPort(createdLagAddress) as LinkAggregation;
                    if (createdLag != null)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                } while (sw.ElapsedMilliseconds < 2000);
                sw.Stop();

                if (createdLag == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, createdLagAddress));
                }
            }

            if (result.Success)
            {
                createdLag.LagProtocol = wizardDataHandler.Protocol;
                // The chosen ports are checked against the LAG as it exists in the model.
                createdLag.IsLegalPortCombination(insertedPorts, ref result);
            }

            if (result.Success && affectedServices.Count > 0)
            {
                foreach (IService service in affectedServices)
                {
                    // For an Ethernet service, the first port's VLAN tag/untag config is copied to
                    // the LAG only if every selected port has an equal config. With P1 and P2 both
                    // on config C, the LAG gets C; if P2 differs, the LAG's config is not set
                    // here.
                    bool isTheSameVlanTagUntagConversionParameters = false;
                    VlanServiceTagUntagConversionConfig vlanTagUntagConversionConfig = new VlanServiceTagUntagConversionConfig();
                    Ethernet ethService = service as Ethernet;
                    if (ethService != null)
                    {
                        vlanTagUntagConversionConfig = ethService.VlanTagUntagConfigPerPortAddress[insertedPorts.First().Address];
                        isTheSameVlanTagUntagConversionParameters = true;
                        foreach (INCPort port in insertedPorts)
                        {
                            if (!vlanTagUntagConversionConfig.Equals(ethService.VlanTagUntagConfigPerPortAddress[port.Address]))
                            {
                                isTheSameVlanTagUntagConversionParameters = false;
                                break;
                            }
                        }
                    }

                    // The LAG is added before the member ports are removed. servicesWithLag
                    // records this so clean-up can take the LAG back out.
                    service.InsertPort(createdLag, true, ref result);
                    servicesWithLag.Add(service);

                    if (isTheSameVlanTagUntagConversionParameters)
                    {
                        ethService.SetVlanTagUntagConfig(createdLag.Address, vlanTagUntagConversionConfig);
                    }

                    foreach (INCPort port in insertedPorts)
                    {
                        // The port's VLAN config is captured before removal so clean-up can
                        // restore it. Non-Ethernet services record the default value.
                        VlanServiceTagUntagConversionConfig portConfig = ethService != null ? ethService.VlanTagUntagConfigPerPortAddress[port.Address] : default(VlanServiceTagUntagConversionConfig);
                        service.RemovePort(port, true, ref result);
                        removedServicePorts.Add(Tuple.Create(service, port, portConfig));
                    }
                }
            }

            if (result.Success)
            {
                // Tells MSTP that the member ports are replaced by the LAG; errors returned on the
                // event are merged into result.
                UpdateAvailableMstpPortsDomainEvent updateMstpAvailablePortsEvent = new UpdateAvailableMstpPortsDomainEvent(insertedPorts, new List<INCPort> { createdLag });
                BELROBEX.Common.DomainEvents.Raise(updateMstpAvailablePortsEvent);

                result.AddErrorCodes(updateMstpAvailablePortsEvent.Result);
            }

            if (result.Success)
            {
                createdLag.PortDescription = wizardDataHandler.LinkAggregationPortDescription;
                #region Register elements as changed
                // When the load owner is a card, its node is registered as changed instead.
                ICard container = loadOwner as ICard;
                if (container != null)
                {
                    loadOwner = container.GetNode();
                }
                AddChangedElement(loadOwner);

                // The member ports are registered inside the service loop, so with no affected
                // services they are not registered.
                foreach (IService service in affectedServices)
                {
                    AddChangedElement(service);
                    foreach (INCPort port in insertedPorts)
                    {
                        AddChangedElement(port);
                    }
                }
                #endregion

                // Stores the new LAG's address in the wizard data for the logging below and for
                // the steps that read CreatedLinkAggregation.
                wizardDataHandler.CreatedLinkAggregation = createdLag.Address;
            }
            #region Logging
            if (result.Success)
            {
                AddLogEvent(cookie, LogEventCode.NCCreateLinkAggregation, wizardDataHandler.CreatedLinkAggregation);
            }
            #endregion

            #endregion

            #region Clean-up on case of failure

            // Clean-up runs only if CreateLag returned data with an addressed LAG. Members are
            // removed first, and the LAG is deleted only if that removal succeeded. cleanupResult
            // is kept separate so the original error stays in result.
            if (!result.Success && elementData != null && createdLagAddress.HasId)
            {
                cookie.IsTrusted = true;
                MethodResult cleanupResult;
                em.RemovePortsFromLag(createdLagAddress, aggregatedPortsAddesses, out callBacks, cookie, out cleanupResult);
                if (cleanupResult.Success)
                {
                    loadOwner.NotificationHandlerComposition.EnqueueFirst(callBacks);
                    em.DeleteLag(createdLagAddress, out callBacks, cookie, out cleanupResult);
                    if (cleanupResult.Success)
                    {
                        loadOwner.NotificationHandlerComposition.EnqueueFirst(callBacks);
                    }
                }

                // Services get their original ports back and lose the LAG.
                foreach (Tuple<IService, INCPort, VlanServiceTagUntagConversionConfig> removed in removedServicePorts)
                {
                    // Each service gets back the port it lost, along with that port's captured
                    // VLAN config.
                    removed.Item1.InsertPort(removed.Item2, true, ref cleanupResult);
                    Ethernet removedEth = removed.Item1 as Ethernet;
                    if (removedEth != null)
                    {
                        removedEth.SetVlanTagUntagConfig(removed.Item2.Address, removed.Item3);
                    }
                }
                // Takes the LAG out of every service it was inserted into.
                foreach (IService lagService in servicesWithLag)
                {
                    lagService.RemovePort(createdLag, true, ref cleanupResult);
                }
            }
            #endregion
        }
    }
}
