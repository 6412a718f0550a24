/*
 * Adds voice-specific steps to the generic service-type handling of a node, around service
 * loading. Before load, it compares the voice ports the configuration assigns to the node with
 * those the measured model reports, and logs each port found only in the configuration. After
 * load, if the two port lists differ, it sets each FXS card's first port up and admitting tagged
 * frames when any port on that card carries a service, or down and admitting all frames otherwise.
 * Measured cards that are missing from the configuration and still carry services are also set
 * down. For nodes, both hooks add to the scenario that the base implementation returns.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    public class ServiceTypeVoiceService : ServiceTypeHandler
    {
        public ServiceTypeVoiceService(INetworkElementContainer owner, string serviceTypeName)
            : base(owner, serviceTypeName)
        {
        }

        public override Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            // The base scenario is built first, so the voice comments are appended after the
            // generic actions.
            Scenario scenario = base.FixMismatchesBeforeServiceLoad(element, measuredModel, ref result);

            // Elements that are not nodes get only the base scenario.
            INode node = element as INode;
            if (node != null)
            {
                List<INCVoiceServicePort> measuredPorts = GetMeasuredPorts(measuredModel, node);
                List<INCVoiceServicePort> configuredPorts = GetConfiguredPorts(node);

                // Ports are matched by address. For example, configured {A, B} and measured {B}
                // yields A. Only comments are added here, not actions.
                IEnumerable<INCVoiceServicePort> newPorts = configuredPorts.Except(measuredPorts, new AddressableEqualityComparer<INCVoiceServicePort>());

                foreach (INCVoiceServicePort port in newPorts)
                {
                    scenario.AddComment("LOAD: Preparing port {0} for Voice Service", port);
                }
            }

            return scenario;
        }

        public override Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref Common.MethodResult result)
        {
            INode nodeToConfigure = element as INode;
            if (nodeToConfigure == null)
            {
                // A non-node returns early with a fresh scenario for its address, and the base
                // handler is not called.
                return new Scenario(element.Address, true);
            }

            Scenario scenario = base.FixMismatchesAfterServiceLoad(element, measuredModel, ref result);

            // This can be null when the measured model lacks the node, and
            // SetPortAdminStateAndAcceptableFrameType checks for that.
            INode nodeMeasured = measuredModel.FindElement<INode>(element.Address);

            List<INCVoiceServicePort> measuredPorts = GetMeasuredPorts(measuredModel, nodeToConfigure);
            // Port states are changed only when the configured and measured voice port lists
            // differ.
            if (!NCPort.IsEqualPortList(GetConfiguredPorts(nodeToConfigure), measuredPorts))
            {
                SetPortAdminStateAndAcceptableFrameType(nodeToConfigure, nodeMeasured, scenario);
            }

            return scenario;
        }

        private void SetPortAdminStateAndAcceptableFrameType(INode node, INode measuredNode, Scenario scenario)
        {
            foreach (IVoiceServiceFxsCard fxsCard in node.GetAllChildrenOfType<IVoiceServiceFxsCard>(true))
            {
                if (fxsCard.PortList.Any(p => p.NumberOfServices > 0))
                {
                    scenario.Combine(fxsCard.SetFirstPortUp());
                    scenario.Combine(fxsCard.SetFirstPortAcceptableFrameTypesAdmitTagged());
                }
                else
                {
                    scenario.Combine(fxsCard.SetFirstPortDown());
                    scenario.Combine(fxsCard.SetFirstPortAcceptableFrameTypesAdmitAll());
                }
            }

            if (measuredNode != null)
            {
                foreach (IVoiceServiceFxsCard measuredFxsCard in measuredNode.GetAllChildrenOfType<IVoiceServiceFxsCard>(true))
                {
                    MethodResult methodResult = new MethodResult();
                    // A measured card whose name has no match among the configured node's cards no
                    // longer belongs to the configuration.
                    if (node.GetChildByName<IVoiceServiceFxsCard>(measuredFxsCard.Name, ref methodResult) == null)
                    {
                        // Orphaned cards without services are left as they are.
                        if (measuredFxsCard.PortList.Any(p => p.NumberOfServices > 0))
                        {
                            scenario.Combine(measuredFxsCard.SetFirstPortDown());
                            scenario.Combine(measuredFxsCard.SetFirstPortAcceptableFrameTypesAdmitAll());
                        }
                    }
                }
            }
        }

        private List<INCVoiceServicePort> GetConfiguredPorts(INode node)
        {
            // Runs the same generic port query as GetMeasuredPorts, but against the owner's
            // configured model.
            return Owner.GetPortForServiceType<IVoiceService, INCVoiceServicePort>(node);
        }

        private List<INCVoiceServicePort> GetMeasuredPorts(IMeasuredModel measuredModel, INode node)
        {
            return measuredModel.GetPortForServiceType<IVoiceService, INCVoiceServicePort>(node);
        }
    }
}
