/*
 * Compares the loopback ports listed by a layer-2 card's load owner with those in the measured
 * model, matching them by address. It builds one scenario that unloads ports found only in the
 * measured model, then loads ports missing from it. For example, if the card lists A and B and the
 * model has B and C, it unloads C and loads A.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.Scenarios;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator
{
    [N50DDMIBHelper]
    public class LoopbackLoadHelper : DDMib.DDMibFactoryHelper
    {
        public LoopbackLoadHelper(NetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Returns a new one-item list, naming "XtranNodeDDMibHelper", each time it is read.
        /// </summary>
        protected override IEnumerable<String> PrerequisiteHelpers => new List<String> { "XtranNodeDDMibHelper" };

        /// <summary>
        /// Returns three scenarios: the filled result, then an empty never-undo scenario, then an
        /// empty never-execute scenario. The ref result is not changed.
        /// </summary>
        public override List<Scenario> FixMismatches(ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result)
        {
           //ok we have just this dead parameter. Fuckit;
            var l2 = element as IL2Card;
            // Elements that are not IL2Card are logged as errors and get an empty list, so no
            // scenarios at all.
            if (l2 == null) 
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Element {0} should be of type IL3Card", element.Address);
                {
                    return new List<Scenario>();
                }
            }

            // All three scenarios are created for the card's address. Only this first one receives
            // sub-scenarios.
            var result_scenario = new Scenario(l2.Address, true);
            var neverExecuteScenario = new Scenario(l2.Address, true);
            var neverUndoScenario = new Scenario(l2.Address, true);

            //we only care about jnternal loopback ports.
            var loopbackPorts = l2.LoadOwner.PortList
                .Where(p => p.IsLoopbackPort)
                .ToList()
                .Cast<ILoopbackPort>()
                .ToList();

            // Starts with every loopback port in the measured model. Each port matched below is
            // removed, so what remains exists only in the model.
            var leftoverNePorts = new List<ILoopbackPort>(((INetworkElementContainer)measuredModel).GetElements<ILoopbackPort>());

            List<ILoopbackPort> loopbackPortsToLoad = new List<ILoopbackPort>();

            foreach(ILoopbackPort loop in loopbackPorts)
            {
                var matchingNEPort = ((INetworkElementContainer)measuredModel).FindNetworkElement<ILoopbackPort>(loop.Address);
                // A null result means the model lacks a port at this address.
                if (matchingNEPort == null)
                {
                    //loopback is not loaded in the NE Model, we need to load it.
                    loopbackPortsToLoad.Add(loop);
                    continue;
                }
                //else it is present, (hence not leftover), so we can remove the reference in the leftover list.
                leftoverNePorts.Remove(matchingNEPort);
            }


            // Unloads come before loads in the combined scenario. Each unload records the port
            // address, then merges the card's own unload steps for that port number.
            foreach(ILoopbackPort port in leftoverNePorts)
            {
                result_scenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Unload, port.Address));
                result_scenario.Combine(l2.UnloadLoopbackScenario(port.Number));
            }

            foreach(ILoopbackPort port in loopbackPortsToLoad)
            {
                result_scenario.AddSubScenario(new SubScenario(element.Address, SubScenarioAction.Load, port.Address));
                // The port name is lowercased before being passed to the card's load scenario.
                result_scenario.Combine(l2.LoadLoopbackScenario(port.Number, port.Name.ToLower()));
            }

            return new List<Scenario>() { result_scenario, neverUndoScenario, neverExecuteScenario };
        }
    }
}
