/*
 * Reconciles the Serial Ethernet ports that a node has in the configured model with those found in
 * the measured model, around loading and unloading a service. Before a load, configured ports
 * missing from the measured model get their links prepared. After an unload, measured ports
 * missing from the configuration get their links cleared, unless their card has conflicting card
 * types. After a load, a difference between the two port lists triggers setting the first port of
 * each TDM service card up or down. Each override starts from the base class scenario and merges
 * its own steps into it.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceTypeSerialEthernet : ServiceTypeHandler
    {
        #region Construction
        public ServiceTypeSerialEthernet(INetworkElementContainer owner, string serviceTypeName)
            : base(owner, serviceTypeName)
        {
        }
        #endregion

        #region Override FixMismatchesBeforeServiceLoad
        public override Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            // Elements that are not nodes return a fresh scenario for their address without
            // calling the base class.
            var node = element as INode;
            if (node == null)
                return new Scenario(element.Address, true);  // nothing to fix if element is not a node

            // The base scenario is built first, so its steps come before the port preparation
            // combined below.
            var scenario = base.FixMismatchesBeforeServiceLoad(node, measuredModel, ref result);

            var measuredPorts = GetMeasuredPorts(measuredModel, node);
            var configuredPorts = GetConfiguredPorts(node);

            // resolve equal ports
            foreach (var port in measuredPorts)
            {
                // The lists are compared by membership. For example, configured {A, B, C} and
                // measured {B} leave A and C to be prepared.
                var configuredPort = GetPort(configuredPorts, port);
                if (configuredPort != null)
                    configuredPorts.Remove(configuredPort);
            }

            // remaining ports are not configured in measured model: add them
            foreach (var port in configuredPorts)
            {
                scenario.AddComment("LOAD: Preparing port {0} for Serial Ethernet", port);
                scenario.Combine(port.PrepareLinkBeforeServiceLoad());
            }
            return scenario;
        }
        #endregion

        #region Override FixMismatchesAfterServiceUnLoad
        public override Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            var node = element as INode;
            if (node == null)
                return new Scenario(element.Address, true);  // nothing to fix if element is not a node

            var scenario = base.FixMismatchesAfterServiceUnLoad(node, measuredModel, ref result);

            var measuredPorts = GetMeasuredPorts(measuredModel, node);
            var configuredPorts = GetConfiguredPorts(node);

            // resolve equal ports
            foreach (var port in configuredPorts)
            {
                // This mirrors the pre-load case with the lists swapped. For example, measured {A,
                // B} and configured {B} leave only A to be cleared.
                var measuredPort = GetPort(measuredPorts, port);
                if (measuredPort != null)
                    measuredPorts.Remove(measuredPort);
            }

            // The remaining ports are not configured in the model, and must be removed
            foreach (var port in measuredPorts)
            {
                scenario.AddComment("LOAD: Clearing port {0} from Serial Ethernet", port);
                // On a card with conflicting card types the link is left as it is and only a
                // warning is logged, although the comment above was already added to the scenario.
                if (! port.Card.HasConflictingCardTypes())
                {
                    scenario.Combine(port.ClearLinkAfterServiceUnload());
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Skipping ClearLinkAfterServiceUnload on port {0} because of conflicting card types", port);
                }
            }
            return scenario;
        }
        #endregion

        #region Override FixMismatchesAfterLoadService
        public override Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            var node = element as INode;
            if (node == null)
                return new Scenario(element.Address, true);  // nothing to fix if element is not a node

            // This may be null when the node was not measured, and
            // SetPortAdminStateAndAcceptableFrameType checks for that.
            var measuredNode = measuredModel.FindElement<INode>(node.Address);
            var scenario = base.FixMismatchesAfterServiceLoad(node, measuredModel, ref result);

            var measuredPorts = GetMeasuredPorts(measuredModel, node);
            var configuredPorts = GetConfiguredPorts(node);
            // Port state is only touched when the configured and measured port lists differ. Equal
            // lists leave the base scenario unchanged.
            if (!NCPort.IsEqualPortList(configuredPorts, measuredPorts))
            {
                // These port(s) were not configured yet, configure them
                SetPortAdminStateAndAcceptableFrameType(node, measuredNode, scenario);
            }
            return scenario;
        }

        /// <summary>
        /// Works on configured cards first and then on measured cards whose name has no configured
        /// counterpart, appending every step to the given scenario.
        /// </summary>
        private void SetPortAdminStateAndAcceptableFrameType(INode node, INode measuredNode, Scenario scenario)
        {
            var backendCards = node.GetAllChildrenOfType<ITdmServiceCard>(true);
            foreach (var card in backendCards)
            {
                // A card with any port carrying at least one service gets its first port set up.
                // Otherwise the first port is set down and set to admit all frame types.
                if (card.PortList.Any(p => p.NumberOfServices > 0))
                {
                    scenario.Combine(card.SetFirstPortUp());
                }
                else
                {
                    scenario.Combine(card.SetFirstPortDown());
                    scenario.Combine(card.SetFirstPortAcceptableFrameTypesAdmitAll());
                }
            }

            if (measuredNode != null)
            {
                // This pass covers cards present only in the measured node, which the configured
                // pass above cannot reach.
                foreach (var measuredCard in measuredNode.GetAllChildrenOfType<ITdmServiceCard>(true))
                {
                    MethodResult resultCard = new MethodResult();
                    // The lookup result is collected in a local MethodResult and cleared straight
                    // away, so a failed name lookup just yields null and is not reported to the
                    // caller.
                    ITdmServiceCard configuredCard = node.GetChildByName<ITdmServiceCard>(measuredCard.Name, ref resultCard);
                    resultCard.Clear();

                    if (configuredCard == null)
                    {
                        // Orphan measured cards are shut down only while they still carry
                        // services. Cards without services are left untouched.
                        if (measuredCard.PortList.Any(p => p.NumberOfServices > 0))
                        {
                            scenario.Combine(measuredCard.SetFirstPortDown());
                            scenario.Combine(measuredCard.SetFirstPortAcceptableFrameTypesAdmitAll());
                        }
                    }
                }
            }
        }
        #endregion

        #region Auxiliaries
        private List<INCPortServiceSerialEthernet> GetConfiguredPorts(INode node)
        {
            return Owner.GetPortForServiceType<IServiceSerialEthernet, INCPortServiceSerialEthernet>(node);
        }

        private List<INCPortServiceSerialEthernet> GetMeasuredPorts(IMeasuredModel measuredModel, INode node)
        {
            return measuredModel.GetPortForServiceType<IServiceSerialEthernet, INCPortServiceSerialEthernet>(node);
        }

        /// <summary>
        /// Gathers the distinct ports of the given services that were inserted into the node and
        /// whose own Node equals it, keeping first-seen order.
        /// </summary>
        private List<INCPortServiceSerialEthernet> GetRelatedPorts(IEnumerable<IServiceSerialEthernet> services, INode node)
        {
            var ports = new List<INCPortServiceSerialEthernet>();
            foreach (var service in services)
            {
                if (service.InsertedNodes.Contains(node))
                {
                    foreach (INCPortServiceSerialEthernet port in service.InsertedPorts.OfType<INCPortServiceSerialEthernet>())
                    {
                        if ((port.Node.Equals(node)) && (!ports.Contains(port)))
                            ports.Add(port);
                    }
                }
            }
            return ports;
        }


        /// <summary>
        /// Search for provided port in the list
        /// </summary>
        private INCPortServiceSerialEthernet GetPort(List<INCPortServiceSerialEthernet> values, INCPortServiceSerialEthernet port)
        {
            // Returns the argument itself rather than the list's element, so the later Remove
            // depends on the same equality that Contains uses.
            if (!values.Contains(port)) return null;
            return port;
        }
        #endregion
    }
}
