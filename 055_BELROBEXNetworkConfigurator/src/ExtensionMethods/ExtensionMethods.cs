using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Scenarios;
using BELROBEX.UserFeedback;

namespace BELROBEX.NetworkConfigurator.ExtensionMethods
{
    public static class INetworkElementContainerExtensions
    {
        public static List<ILSP> GetLsps(this INetworkElementContainer owner)
        {
            // Several connections can share one LSP, so duplicates are removed by reference rather
            // than by any overridden equality.
            return owner.ConnectionList.OfType<IXtranConnection>().SelectMany(c => c.LSPs)
                .Distinct(ReferenceEqualityComparer<ILSP>.Default).ToList();
        }
    }

    public static class NodeExtensions
    {
        /// <summary>
        /// Collects LSPs over all WAN links of the node, each instance once by reference. With
        /// addLsrLsps false only LSPs that have this node among their edge nodes are kept, which
        /// leaves out LSPs merely passing through it.
        /// </summary>
        public static List<ILSP> GetLSPs(this INode node, bool addLsrLsps = true)
        {
            var retList = new List<ILSP>();
            foreach (var link in node.ConnectedWanLinks)
            {
                foreach (var l in link.LSPs)
                {
                    if ((addLsrLsps || l.EdgeNodes.Contains(node)) && !retList.ContainsReference(l))
                    {
                        retList.Add(l);
                    }
                }
            }
            return retList;
        }
    }

    public static partial class ExtensionMethods
    {
        /// <summary>
        /// Returns the distinct ports of type TPortType that belong to the node, taken from every
        /// service that has the node inserted. Ports of other nodes in the same service are
        /// skipped.
        /// </summary>
        public static List<TPortType> GetPortForServiceType<TServiceType, TPortType>(this List<TServiceType> services, INode node)
            where TServiceType : class, IService
            where TPortType : class, INCPort
        {
            List<TPortType> retList = new List<TPortType>();
            foreach (TServiceType service in services)
            {
                if (service.InsertedNodes.Contains(node))
                {
                    foreach (TPortType port in service.InsertedPorts.OfType<TPortType>())
                    {
                        if (port.Node.Equals(node))
                        {
                            if (!retList.Contains(port))
                            {
                                retList.Add(port);
                            }
                        }
                    }
                }
            }
            return retList;
        }
    }
    public static partial class ExtensionMethods
    {
        /// <summary>
        /// Compares by guid and element count only. Elements without a guid never match, so a list
        /// holding one is never equal to another list. Duplicate guids are not counted separately:
        /// with equal counts, [A, A] against [A, B] still gives true.
        /// </summary>
        public static bool HasSameElementsByGuidAs<T>(this List<T> first, List<T> second)
            where T : IElementNc
        {
            if (first.Count != second.Count)
            {
                return false;
            }

            if (first.Any(c =>
                second.Any(c2 => c2.HasGuid
                                 && c.HasGuid
                                 && c2.Guid.Equals(c.Guid)) == false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified connection has any dependent connections missing.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="selectedConnectionList">The selected connection list.</param>
        /// <returns></returns>
        public static bool HasConnectionMissingDependentConnections(this IRingXtranConnection connection, List<IConnection> selectedConnectionList)
        {
            // Returns true as soon as one dependent connection is not selected. Otherwise each
            // inner connection is followed recursively.
            var innerConnections = connection.GetConnectionsThatUseCurrentInterconnectedNodesAsRegularNodes().ToList();
            foreach (var ringXtranConnection in innerConnections)
            {
                if (selectedConnectionList.Contains(ringXtranConnection) == false)
                {
                    return true;
                }
            }

            foreach (var innerConnection in innerConnections)
            {
                if (innerConnection.HasMissingDependentConnections(selectedConnectionList))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts the run under a fresh communication id, blocks until the long running call
        /// finishes, then fetches the result by the same id. Only the first alarm result is merged
        /// into the returned result.
        /// </summary>
        public static Dictionary<Address, MethodResult> RunScenarios(this IWCFNetworkConfigurator networkConfigurator, IDictionary<Address, Guid> nodes, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            // setup the helper class for the long running call
            LongRunningWcfCallHelper helper = new LongRunningWcfCallHelper(Guid.NewGuid(), networkConfigurator);

            // execute the wcf method
            networkConfigurator.RunScenarios(nodes, feedback, cookie, helper.CommunicationId);

            // wait between calls or until we are finished
            List<MethodResult> alarmResult = helper.WaitForCommunicationTocomplete();

            Dictionary<Address, MethodResult> retdic = networkConfigurator.GetRunScenariosResult(helper.CommunicationId, cookie, out result);
            // FirstOrDefault gives null when no alarm result came back.
            result.AddErrorCodes(alarmResult.FirstOrDefault());
            return retdic;
        }



        /// <summary>
        /// Only ':' and '/' are rejected. An error is added to the result only when one of them is
        /// found.
        /// </summary>
        public static bool ContainsIllegalCharactersForName(this string name, ref MethodResult result)
        {
            var illegalChars = new[] { ':', '/' };
            bool illegal = name.IndexOfAny(illegalChars) >= 0;
            if (illegal)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalCharactersInName, name));
            }

            return illegal;
        }

        /// <summary>
        /// Returns all the ports that are user selectable
        /// </summary>
        public static IEnumerable<INCPort> AllUserSelectablePorts(this IEnumerable<INCPort> ports)
        {
            return ports.Where(p => p.IsUserSelectable);
        }

        /// <summary>
        /// Returns all the ports that are Virtual
        /// </summary>
        public static IEnumerable<INCPort> AllVirtualPorts(this IEnumerable<INCPort> ports)
        {
            return ports.Where(p => p.IsVirtualPort);
        }

        /// <summary>
        /// Returns all the ports that are connected to the backend
        /// </summary>
        public static IEnumerable<INCPort> AllBackendPorts(this IEnumerable<INCPort> ports)
        {
            return ports.Where(p => p.IsBackEndPort);
        }

        /// <summary>
        /// Returns all the ports that are connected to the frontend
        /// </summary>
        public static IEnumerable<INCPort> AllFrontendPorts(this IEnumerable<INCPort> ports)
        {
            return ports.Where(p => p.IsFrontEndPort);
        }

        /// <summary>
        /// Gets all inserted physical ports (e.g. if a service has virtual ports the inserted phsical ports are enumerated)
        /// </summary>
        /// <param name="service">The serviceinstance in which to look for inserted ports</param>
        /// <returns>An IEnumerable of the inserted physical ports</returns>
        public static IEnumerable<INCPort> GetInsertedPhysicalPorts(this IService service)
        {
            return service.InsertedPorts.Where(p => !p.IsVirtualPort);
        }

        /// <summary>
        /// Adds a persist-all sub-scenario only when the scenario has none, so calling it again
        /// changes nothing.
        /// </summary>
        public static void AddPeristStep(this Scenario scenario)
        {
            // Makes sure that there is always a persist step in the scenario, if needed in the right position.
            if (!scenario.HasPersistStep)
            {
                // Bool flag to indicate if the scenario was empty prior to adding the synchasync steps.
                bool originallyEmptyScenario = false;

                // No persist step and no non-synchronisation step at all
                if (scenario.StepsCountNonSyncSteps == 0)
                {
                    // A scenario made only of sync steps counts as empty.
                    originallyEmptyScenario = true;
                }

                SubScenario persist = new SubScenario(scenario.Address, SubScenarioAction.PersistConfiguration, scenario.Address);
                // Add the synchronisation steps from the second up to the second-last, one at a time; the first and last are not added here
                if (originallyEmptyScenario)
                {
                    // Index 1 to Count - 2: the first and last sync steps are left out. With five
                    // sync steps, indices 1, 2 and 3 are added.
                    for (int j = 1; j < NetworkConfigurator.SyncSteps.Count - 1; j++)
                    {
                        string syncStep = NetworkConfigurator.SyncSteps[j];
                        persist.AddStep(new ScenarioSynchronisationStep(scenario.Address, syncStep));
                    }
                }
                // check if there is a persist bracket already
                else if (!scenario.Steps.Any(s => s is ScenarioSynchronisationStep && (s as ScenarioSynchronisationStep).SyncName.Equals(NetworkConfigurator.SYNC_START_WAIT_PERSIST)))
                {
                    // Adds the start/stop wait-persist bracket only if no step already starts one,
                    // so a scenario never gets a second bracket.
                    persist.AddStep(new ScenarioSynchronisationStep(scenario.Address, NetworkConfigurator.SYNC_START_WAIT_PERSIST));
                    persist.AddStep(new ScenarioSynchronisationStep(scenario.Address, NetworkConfigurator.SYNC_STOP_WAIT_PERSIST));
                }
                // End of synchronisation barrier
                persist.AddStep(new SaveSNMPAgentStep(scenario.Address));
                scenario.AddSubScenario(persist);
            }
        }
    }
}
