/*
 * Drives the link aggregation wizard. LinkAggregationWizard wraps incoming WCF wizard data in a
 * data handler and picks a step handler based on the step that the data names. The available-ports
 * step works out which ports can still join a LAG, given the ports already chosen. The
 * configuration step copies an existing LAG's settings into the data handler. Both steps read
 * their inputs from the data handler, write their results back into it and report problems through
 * the shared MethodResult.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    public class LinkAggregationWizard : NCWizard<ILinkAggregationWizardDataHandler,
        LinkAggregation>
    {
        /// <summary>
        /// Uses the class name, which WizardName also returns.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(LinkAggregationWizard).Name; }
        }


        public LinkAggregationWizard(INetworkConfigurator owner)
            : base(owner)
        {
        }

        public override WizardStepHandler<ILinkAggregationWizardDataHandler, LinkAggregation> FindHandler(
            ILinkAggregationWizardDataHandler wizardDataHandler)
        {
            // Reset on every call so that only the create and modify steps commit. Every other
            // step leaves it false, including an unknown selection that returns a null handler.
            CommitChanges = false;
            WizardStepHandler<ILinkAggregationWizardDataHandler,LinkAggregation> stepHandler = null;

            if (wizardDataHandler.LinkAggregationWizardStepSelection ==
                LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getAvailablePorts)
            {
                stepHandler =
                    new GetAvailablePortsWizardStep(Owner);
            }
            else if (wizardDataHandler.LinkAggregationWizardStepSelection ==
                LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getLinkAggregationConfiguration)
            {
                stepHandler = new GetLinkAggregationConfigurationWizardStep(Owner);
            }
            else if (wizardDataHandler.LinkAggregationWizardStepSelection ==
                LinkAggregationWizardDataHandler.LinkAggregationWizardStep.createLinkAggregationStep)
            {
                CommitChanges = true;
                stepHandler = new CreateLinkAggregationWizardStep(Owner);
            }
            else if(wizardDataHandler.LinkAggregationWizardStepSelection ==
                LinkAggregationWizardDataHandler.LinkAggregationWizardStep.modifyLinkAggregationConfiguration)
            {
                CommitChanges = true;
                stepHandler = new ModifyLinkAggregationWizardStep(Owner);
            }
            else if (wizardDataHandler.LinkAggregationWizardStepSelection ==
                     LinkAggregationWizardDataHandler.LinkAggregationWizardStep
                         .checkLinkAggregationAffectedServicesWizardStep)
            {
                stepHandler = new CheckLinkAggregationAffectedServicesWizardStep(Owner);
            }

            // Null when the selection matches none of the five known steps.
            return stepHandler;
        }

        public override ILinkAggregationWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            var dataHandler = new LinkAggregationWizardDataHandler(wizardData);
            return dataHandler;
        }

        public override string WizardName
        {
            get { return WizardType; }
        }
    }

    class GetAvailablePortsWizardStep : WizardStepHandler<ILinkAggregationWizardDataHandler, LinkAggregation> {
        /// <summary>
        /// Returns true when both lists have the same count and every service in list1 is also in
        /// list2. Multiplicity is not compared, so {A,A,B} and {A,B,B} count as equal.
        /// </summary>
        internal static Boolean EqualServiceLists(ICollection<IService> list1, ICollection<IService> list2) {
            var result = false;

            if (list1.Count == list2.Count) {
                result = true;
                foreach (var serviceInstance1 in list1) {
                    if (!list2.Contains(serviceInstance1)) {
                        result = false;

                        break;
                    }
                }
            }

            return result;
        }

        public GetAvailablePortsWizardStep(INetworkConfigurator nc)
            : base(nc) {
        }

        /// <summary>
        /// Fills AvailablePorts with the addresses of ports that may join the LAG being built,
        /// based on the ports already inserted and, when an existing LAG is being edited, that
        /// LAG's members.
        /// </summary>
        public override void HandleThisStep(ILinkAggregationWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result) {
            var availablePortsAddresses = new List<Address>();
            //  If the created lag if refreshed and provided as context
            LinkAggregation createdLag = null;
            // When an existing LAG is edited, its current member ports count both as inserted
            // ports and as candidates.
            if (wizardDataHandler.CreatedLinkAggregation != null)
                createdLag = FindElement<LinkAggregation>(wizardDataHandler.CreatedLinkAggregation);
            var element = FindElement<IElementNc>(wizardDataHandler.SelectedParentElement);
            // If the parent element is missing, the step ends with an error and an empty port
            // list.
            if (element == null) {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,
                   wizardDataHandler.SelectedParentElement.ToString()));
                wizardDataHandler.AvailablePorts = availablePortsAddresses;
                return;
            }

            var selectedParentElement = element as IAvailableLagPortsElement;
            
            var insertedPorts =
                FindElements<INCPort>(wizardDataHandler.InsertedPorts, ref result);
            var lagPortsInCreatedLag = new List<INCPort>();
            if (createdLag != null) {
                insertedPorts.AddRange(createdLag.AggregatedPorts);
                lagPortsInCreatedLag.AddRange(createdLag.AggregatedPorts);
            }
            
            // Further candidates are the parent's ports that have no connections, are not router
            // ports and can be aggregated.
            foreach (var portInAvailableLagPortsElement in selectedParentElement.PortList) {
                if (portInAvailableLagPortsElement.Connections.Count == 0 &&
                    !portInAvailableLagPortsElement.IsRouterPort &&
                    portInAvailableLagPortsElement is IAggregatablePort) {

                    lagPortsInCreatedLag.Add(portInAvailableLagPortsElement);
                }
            }

            if (insertedPorts.Count > 0) {
                // Check that no ports are selected from different cards. 
                List<IService> lagSvcs = new List<IService>();
                if (createdLag != null) {
                    lagSvcs = createdLag.Services;
                } else {
                    // Without an existing LAG, the first inserted port's services become the
                    // reference list that every other port must match.
                    lagSvcs = insertedPorts[0].Services;
                }

                // Members of the existing LAG are left out and the remaining ports are grouped by
                // parent. For example, ports from two different cards form two groups, and that
                // combination is rejected.
                if (insertedPorts.Where(p => p.Parent != createdLag).GroupBy(p => p.Parent).Count() > 1)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleIllegalPortCombination));
                    availablePortsAddresses.Clear();
                }

                // Success covers every error recorded in result so far, not just the card check
                // above.
                if(result.Success) {
                    // Check that no ports are selected with different services. 
                    foreach (INCPort selPort in insertedPorts) {
                        // Stops at the first port whose services differ and clears the list, so on
                        // this error AvailablePorts ends up empty. Ports already in the existing
                        // LAG are exempt from the service check.
                        if (!EqualServiceLists(selPort.Services, lagSvcs) && selPort.Parent != createdLag) {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleIllegalPortCombination, selPort.Address));
                            availablePortsAddresses.Clear();
                            break;
                        } else {
                            if(!availablePortsAddresses.Contains(selPort.Address)) {
                                availablePortsAddresses.Add(selPort.Address);
                            }
                        }
                    }
                }
                if (result.Success) {
                    // Uses the load owner of an already aggregated port if there is one, otherwise
                    // the first inserted port's owner. This owner decides which candidates are
                    // offered.
                    INetworkElementElementNc lagElement = insertedPorts.Any(p => p.IsAggregatedPort) ?
                        insertedPorts.First(p => p.IsAggregatedPort).LoadOwner :
                        insertedPorts.First().LoadOwner;

                    foreach (var port in lagPortsInCreatedLag) {
                        // Candidates must share that load owner and the reference services. The
                        // Contains check keeps the addresses unique.
                        if(ReferenceEquals(port.LoadOwner,lagElement) && EqualServiceLists(port.Services , lagSvcs) 
                            && !availablePortsAddresses.Contains(port.Address)) {
                            availablePortsAddresses.Add(port.Address);
                        }
                    }
                }
            }
            // No port is choosen, all non connected ports should be sent back
            else {
                // With no inserted ports, every candidate is returned unfiltered.
                foreach (INCPort def in lagPortsInCreatedLag) {
                    availablePortsAddresses.Add(def.Address);
                }
            }
            wizardDataHandler.AvailablePorts = availablePortsAddresses;
        }
    }

    class GetLinkAggregationConfigurationWizardStep : WizardStepHandler<ILinkAggregationWizardDataHandler,
        LinkAggregation>
    {
        public GetLinkAggregationConfigurationWizardStep(INetworkConfigurator nc)
            :base(nc)
        {
        }

        public override void HandleThisStep(ILinkAggregationWizardDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            // Reads back an existing LAG so the wizard can show or edit its settings.
            var linkAggregation = FindElement<LinkAggregation>(wizardDataHandler.CreatedLinkAggregation);

            if (linkAggregation == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,wizardDataHandler.CreatedLinkAggregation));
            }
            if (result.Success)
            {
                wizardDataHandler.LinkAggregationPortDescription = linkAggregation.PortDescription;
                wizardDataHandler.Protocol = linkAggregation.LagProtocol;
                wizardDataHandler.CreatedLinkAggregation = linkAggregation.Address;

                // The inserted ports are replaced, not appended to. They become either the current
                // member addresses or, when ReturnOriginalPortAddresses is set, the members'
                // original addresses.
                wizardDataHandler.ClearInsertedPorts();
                if (!wizardDataHandler.ReturnOriginalPortAddresses)
                {
                    foreach (var desiredPort in linkAggregation.AggregatedPorts)
                    {
                        wizardDataHandler.InsertPort(desiredPort.Address);
                    }
                }
                else
                {
                    foreach (var desiredPort in linkAggregation.AggregatedPortOriginalAddresses)
                    {
                        wizardDataHandler.InsertPort(desiredPort);
                    }
                }

                if (linkAggregation.AggregatableParentElement != null)
                {
                    int negotationMode = 0, duplexMode = 0, speedMode = 0, flowControlMode = 0;
                    // Negotiation, duplex, speed and flow control modes come from the parent's
                    // GetLagPropertiesOnEM through out parameters and are copied into the data
                    // handler.
                    linkAggregation.AggregatableParentElement.GetLagPropertiesOnEM(linkAggregation.Address, out negotationMode,
                        out duplexMode, out speedMode, out flowControlMode,
                        ref result);

                    wizardDataHandler.NegotiationMode = negotationMode;
                    wizardDataHandler.DuplexMode = duplexMode;
                    wizardDataHandler.Speed = speedMode;
                    wizardDataHandler.FlowControl = flowControlMode;
                }
                else
                {
                    // Without a parent, the LAG fields set above stay filled, but an
                    // elementNotFound error for the selected parent is added.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,wizardDataHandler.SelectedParentElement));
                }
                
            }
        }
    }
}
