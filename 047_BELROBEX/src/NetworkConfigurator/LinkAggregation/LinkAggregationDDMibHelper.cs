/*
 * Reconciles the link aggregations configured on an element with the ones found in a measured
 * model, and turns the differences into scenarios. FixMismatches sorts each LAG into one of three
 * groups: configured only, measured only, or present in both but with different member port
 * numbers or protocol. LAGs in the third group are kept as configured/measured pairs in a single
 * list. The port-removal, unload, load and modify scenarios built by the public helper methods are
 * then merged into the scenarios that FixMismatches returns. Each helper builds a scenario at the
 * LAG parent's address, adds one sub-scenario for the LAG and merges in the scenario returned by
 * that parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    [N50DDMIBHelper]
    public class LinkAggregationDDMibHelper : DDMibFactoryHelper
    {
        private static readonly List<string> PortProperties =
            new List<string> { typeof(LinkAggregation.Protocol).Name };

        public LinkAggregationDDMibHelper(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// The array is empty, so this helper declares no other helper as a prerequisite.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get { return new string[] { }; }
        }
        
        
        /// <summary>
        /// Scans the list in order and returns the first service whose Guid equals the given one,
        /// or null when nothing matches or the list is empty.
        /// </summary>
        private IService FindService(IEnumerable<IService> serviceList, Guid guid)
        {
            IService ret = null;
            foreach (IService service in serviceList)
            {
                if (service.Guid.Equals(guid))
                {
                    ret = service;
                    break;
                }
            }
            return ret;
        }

        public override List<Scenario> FixMismatches(ILoadableElementNC element,
            IMeasuredModel measuredModel,
            ref MethodResult result)
        {

            // Elements that cannot hold aggregations produce an empty list of scenarios.
            var loadableLAGElement = element as IAggregatableElement;

            if (ReferenceEquals(loadableLAGElement, null))
                return new List<Scenario>();

            Scenario scenarioAggregatorToBeRemoved = new Scenario(loadableLAGElement.Address, true);
            Scenario scenarioToBeModified = new Scenario(loadableLAGElement.Address, true);
            List<LinkAggregation> lagInConfiguredNotInMeasured = new List<LinkAggregation>();
            List<LinkAggregation> lagInMeasuredNotInConfigured = new List<LinkAggregation>();

            //Find differences
            List<LinkAggregation> linkAggregationsInConfigured = new List<LinkAggregation>();

            // Starts with every LAG that this element loads. Matches found in the measured model
            // are removed further down, so the LAGs left over are configured but not measured, and
            // those get loaded later.
            foreach (var p in loadableLAGElement.PortList)
            {
                var la = p as LinkAggregation;
                if (la != null && ReferenceEquals(la.LoadOwner, loadableLAGElement))
                {
                    linkAggregationsInConfigured.Add(la);
                }
            }
            foreach (var p in measuredModel.GetElements<NCPort>())
            {
                var a = p as LinkAggregation;
                if (a != null)
                {
                    // Matching is by address. A measured LAG with no port at the same address on
                    // the configured element goes to the unload group.
                    var aggInConfigured = loadableLAGElement.FindPort(a.Address) as LinkAggregation;
                    if (!ReferenceEquals(aggInConfigured, null))
                    {
                        linkAggregationsInConfigured.Remove(aggInConfigured);
                        var aggregatedNumbers1 = a.AggregatedPortNumbers;
                        var aggregatedNumbers2 = aggInConfigured.AggregatedPortNumbers;
                        // Sorting both lists makes the comparison independent of port order, so
                        // measured {3,1} and configured {1,3} count as equal.
                        aggregatedNumbers1.Sort();
                        aggregatedNumbers2.Sort();
                        // Each pair is added configured first and measured second. Even indices
                        // therefore hold configured LAGs, and the next index holds the measured
                        // counterpart; both loops below step by two and rely on this layout.
                        if (!aggregatedNumbers1.IsEqualCollection(aggregatedNumbers2) || a.LagProtocol != aggInConfigured.LagProtocol)
                        {
                            //  restore
                            lagInMeasuredNotInConfigured.Add(aggInConfigured);
                            //  remove
                            lagInMeasuredNotInConfigured.Add(a);
                        }
                    }
                    else
                    {
                        lagInConfiguredNotInMeasured.Add(a);
                    }
                }
            }

            var addressableEqualityComparer = new AddressableEqualityComparer<INCPort>();

            //  Restore
            scenarioAggregatorToBeRemoved.AddSubScenario(new SubScenario(element.Address,
                SubScenarioAction.Modify, Address.CreateProtocolTypeAddress("LinkAggregation")));
            
            // For each differing pair, ports that are in the measured LAG but not in the
            // configured one are removed through the configured LAG's parent. For example,
            // measured {1,2,3} against configured {1,2} removes port 3.
            for (int i = 0; i < lagInMeasuredNotInConfigured.Count; i = i + 2)
            {
                LinkAggregation lag = lagInMeasuredNotInConfigured[i];
                foreach (INCPort ncPort in lagInMeasuredNotInConfigured[i+1].AggregatedPorts.Except(lag.AggregatedPorts, addressableEqualityComparer))
                {
                    scenarioAggregatorToBeRemoved.Combine(lag.AggregatableParentElement.RemovePortFromLAG(ncPort));
                }
            }
            //  Unload
            foreach (LinkAggregation lag in lagInConfiguredNotInMeasured)
            {
                scenarioAggregatorToBeRemoved.Combine(UnloadAggregatedPort(lag));
            }

            //  Load
            foreach (LinkAggregation lag in linkAggregationsInConfigured)
            {
                //raising this domain event just to facilitate mirroring for this specific scenario
                var mefEvent = new MirroringOnAggregatedPortsDomainEvent(lag.AggregatedPorts, lag.Card);
                // The mirroring event is raised before the load scenario is built. Its error codes
                // are added to result, but the load goes ahead anyway.
                BELROBEX.Common.DomainEvents.Raise(mefEvent);
                result.AddErrorCodes(mefEvent.Result);

                scenarioAggregatorToBeRemoved.Combine(LoadAggregatedPort(measuredModel, lag));
            }
            //  Modify
            for (int i = 0; i < lagInMeasuredNotInConfigured.Count; i = i + 2)
            {
                // Modifications go into a second scenario, kept apart from the removals, unloads
                // and loads collected in the first.
                scenarioToBeModified.Combine(ModifyAggregatedPort(lagInMeasuredNotInConfigured[i], lagInMeasuredNotInConfigured[i + 1]));
            }

            // For any aggregatable element the result is always three scenarios: the combined
            // removal/unload/load one, the modify one, and an empty one at the element's address.
            return new List<Scenario>
            {
                scenarioAggregatorToBeRemoved,
                scenarioToBeModified,
                new Scenario(loadableLAGElement.Address, true)
            };
        }

        /// <summary>
        /// Adds a Load sub-scenario for the LAG address and merges in the parent's own
        /// LoadAggregation scenario, which is called with false as its second argument.
        /// </summary>
        public Scenario LoadAggregatedPort(IMeasuredModel measuredModel, LinkAggregation aggregation)
        {
            IAggregatableElement measuredParent = aggregation.AggregatableParentElement;

            var scenario = new Scenario(measuredParent.Address, true);
            scenario.AddSubScenario(new SubScenario(scenario.Address,
                SubScenarioAction.Load, aggregation.Address));
            scenario.Combine(measuredParent.LoadAggregation(aggregation,false));
            return scenario;
        }

        /// <summary>
        /// Works like LoadAggregatedPort but uses an Unload sub-scenario and the parent's
        /// UnloadAggregation.
        /// </summary>
        public Scenario UnloadAggregatedPort(LinkAggregation aggregation)
        {
            IAggregatableElement measuredParent = aggregation.AggregatableParentElement;
            var scenario = new Scenario(measuredParent.Address, true);
            scenario.AddSubScenario(new SubScenario(scenario.Address,
               SubScenarioAction.Unload, aggregation.Address));

            scenario.Combine(measuredParent.UnloadAggregation(aggregation));
            return scenario;
        }

        /// <summary>
        /// The scenario and its sub-scenario sit on the configured LAG's parent, and that parent
        /// receives both LAGs to work out the change.
        /// </summary>
        public Scenario ModifyAggregatedPort(LinkAggregation configuredAggregation,
            LinkAggregation measuredAggregation)
        {
            var parentConfigured = configuredAggregation.AggregatableParentElement;
            var scenario = new Scenario(parentConfigured.Address, true);
            scenario.AddSubScenario(new SubScenario(scenario.Address, 
                SubScenarioAction.Modify, configuredAggregation.Address));
           
            scenario.Combine(parentConfigured.ModifyAggregation(configuredAggregation,measuredAggregation));

            return scenario;
        }
    }
}
