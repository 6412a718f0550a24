/*
 * Reconciles the external LANs measured on one node with those configured for it, and turns each
 * difference into scenario steps. FixMismatches pairs measured and configured LANs by Guid. A
 * measured LAN with no match goes to RemoveMeasuredExternalLan, a matched pair goes to
 * CompareExternalLan, and a configured LAN left over that connects to the node goes to
 * AddConfiguredExternalLan. Each step returns a Scenario addressed to the node, and the caller
 * folds it into one of three collector scenarios with Combine. Several builders are public static
 * and need no helper instance.
 */
using NCConnection = BELROBEX.NetworkConfigurator.Connection.NCConnection;
using ExternalLanNameProperty = BELROBEX.NetworkConfigurator.Connection.ExternalLanNameProperty;
using BELROBEX.Scenarios;
using BELROBEX.Common;
using System.Linq;
using System.Collections.Generic;


namespace BELROBEX.NetworkConfigurator.Layer2
{
    [N50DDMIBHelper]
    public class ExternalLanDDMibHelper : DDMib.DDMibFactoryHelper
    {
        public ExternalLanDDMibHelper(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Lists the helpers this one depends on by their simple class names (Type.Name), so
        /// renaming either class changes the string returned here.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                return new List<string>
                {
                    typeof(LinkAggregation.LinkAggregationDDMibHelper).Name,
                    typeof (VirtualLanDDMibHelper).Name
                };
            }
        }

        /// <summary>
        /// Fixes the mismatches for measured data in MeasuredModel.MeasuredModel
        /// </summary>
        /// <param name="element">The element</param>
        /// <param name="measuredModel">The measured model</param>
        /// <param name="result">The result</param>
        /// <returns>The scenarios created by this factory.</returns>
        public override List<Scenario> FixMismatches(Interface.ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            // Only nodes are handled. Any other element is logged as a warning and gets an empty
            // list instead of the three scenarios.
            var node = element as INode;
            if (node == null)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Element {0} should be if type INode", element.Address);
                return new List<Scenario>();
            }

            // Three collectors keep removals, additions and modifications apart so they can be
            // returned in a fixed order.
            Scenario compareScenario = new Scenario(node.Address, true);
            Scenario addScenario = new Scenario(node.Address, true);
            Scenario removeScenario = new Scenario(node.Address, true);

            var configuredExtLans = GetAllElements<ExternalLan>(node, AddressType.ExternalLanAddress);
            var measuredExtLans = measuredModel.GetElements<ExternalLan>();
            foreach (var measExtLan in measuredExtLans)
            {
                // The measured cloud ID is passed to removal and comparison. Configured LANs added
                // later have no measured ID.
                int usedID = measExtLan.CloudId;

                // comparing the external LAN usage with the measured model
                var confExtLan = FindElement<ExternalLan>(measExtLan.Guid);
                if (confExtLan == null)
                {
                    removeScenario.Combine(RemoveMeasuredExternalLan(node, measExtLan, usedID));
                }
                else
                {
                    compareScenario.Combine(CompareExternalLan(node, confExtLan, measExtLan, usedID));
                    // Matching is by Guid alone. A matched configured LAN is taken off
                    // configuredExtLans, so the add pass below sees only LANs with no measured
                    // counterpart.
                    configuredExtLans.Remove(confExtLan);
                }
            }

            foreach (ExternalLan extLan in configuredExtLans)
            {
                // A leftover configured LAN is loaded only if this node is among its connected
                // nodes. For example, with configured LANs A and B and only A measured, B is added
                // only when B.ConnectedNodes contains the node.
                if (extLan.ConnectedNodes.Contains(node))
                {
                    addScenario.Combine(AddConfiguredExternalLan(node, extLan));
                }
            }

            // The list order is removals first, then additions, then comparisons.
            return new List<Scenario> { removeScenario, addScenario, compareScenario };
        }


        private static Scenario RemoveMeasuredExternalLan(INode node, ExternalLan externalLan, int usedId)
        {
            // A port can report several port numbers, so all of them are gathered into one flat
            // list before the unload.
            List<int> portNumbersForExternalLan = new List<int>();
            foreach (INCPort port in externalLan.PortList)
            {
                portNumbersForExternalLan.AddRange(port.GetPortNumbers());
            }

            Scenario scenario = new Scenario(node.Address, true);
            // The Unload entry is added before the per-port removals merged in from
            // UnloadExternalLan.
            scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Unload, externalLan.Address));
            scenario.Combine(UnloadExternalLan(node, usedId, portNumbersForExternalLan));
            return scenario;
        }

        private Scenario CompareExternalLan(INode node, ExternalLan configured, ExternalLan measured, int measuredId)
        {
            Scenario scenario = new Scenario(node.Address, true);
            // The Modify entry is added for every matched pair, even when the VID and the ports
            // agree.
            scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Modify, configured.Address));
            if (configured.Vid != measured.Vid)
            {
                bool upDatePortsInOldVlan = false;
                // The flag is set when a service connected to the configured LAN has a used VID
                // equal to the measured VID. It stays false when the measured VID is 1. Each
                // connected service is cast to IVirtualLan, so a service of any other type would
                // throw.
                if (measured.Vid != 1)
                {
                    //find out if synchronizer should update ports in old LAN
                    foreach (Service.IService configService in configured.ConnectedServices)
                    {
                        if (((IVirtualLan)configService).UsedVID == measured.Vid)
                            upDatePortsInOldVlan = true;
                    }
                }

                foreach (var port in configured.PortList)
                {
                    // Only ports on this node, compared by address, get their VID updated. The
                    // measured VID is passed as the old VID, together with the flag computed
                    // above.
                    if (port.NodeAddress.Equals(node.Address))
                    {
                        //in case of LAGs with more VIDs
                        if (configured.ConnectedServices.Count <= 0 || measured.ConnectedServices.Count <= 0 || configured.AcceptableFrameTypes == measured.AcceptableFrameTypes)
                            scenario.Combine(UpdatePortVid(port, measured.Vid, upDatePortsInOldVlan));
                    }

                }
            }
            // PortList hands out a copy, so removing matched ports below leaves the configured LAN's
            // own list unchanged.
            var confPortList = configured.PortList;
            // For each measured port with no configured port at the same address, every port
            // number is removed. A matched port is struck from confPortList, so what remains are
            // configured ports missing on the device.
            foreach (INCPort measPort in measured.PortList)
            {
                INCPort configPort = FindNetworkElement(confPortList, measPort.Address);
                if (configPort == null)
                {
                    foreach (int portNumber in measPort.GetPortNumbers())
                    {
                        scenario.Combine(RemovePortFromExternalLan(node, portNumber));
                    }
                }
                else
                {
                    confPortList.Remove(configPort);
                }
            }

            foreach (INCPort confport in confPortList)
            {
                // Here the node is matched by reference, not by address as in the VID update
                // above. Each port number of a remaining port is added under the measured LAN ID.
                if (ReferenceEquals(confport.Node, node))
                {
                    foreach (var portNumber in confport.GetPortNumbers())
                    {
                        scenario.Combine(AddPortToExternalLan(node, measuredId, portNumber));
                    }
                }
            }

            return scenario;
        }


        private Scenario AddPortToExternalLan(INode node, int measuredId, int portNumber)
        {
            Scenario scenario = new Scenario(node.Address, true);

            return scenario;
        }

        private Scenario UpdatePortVid(INCPort port, int oldVid, bool upDatePortsInOldVlan)
        {
            // The port's node must implement IELanEnabledNode. Otherwise the as-cast gives null
            // and the call throws.
            IELanEnabledNode eLanEnabled = port.Node as IELanEnabledNode;
            
            return eLanEnabled.UpdatePortVid(port, oldVid, upDatePortsInOldVlan);
        }

        private Scenario AddConfiguredExternalLan(INode node, ExternalLan externalLan)
        {
            Scenario scenario = LoadExternalLan(node, externalLan);
            return scenario;
        }

        public static Scenario LoadExternalLan(INode node, ExternalLan extLan)
        {
            Scenario scenario = new Scenario(node.Address, true);
            scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Load, extLan.Address));
            
            return scenario;
        }

        public static Scenario SetExtLanProperty(INode node, ExternalLan extLan, string propName, string propValue)
        {
            Scenario scenario = new Scenario(node.Address, true);
            return scenario;
        }

        /// <summary>
        /// removes an external LAN from a node
        /// </summary>
        /// <param name="node">the node which is effected</param>
        /// <param name="extLanId">The ext LAN ID.</param>
        /// <param name="portNumbers">The ports where the external LAN is removed from</param>
        /// <returns></returns>
        public static Scenario UnloadExternalLan(INode node, int extLanId, ICollection<int> portNumbers)
        {
            Scenario scenario = new Scenario(node.Address, true);
            // Each port number is merged in order. An empty collection gives a scenario with
            // nothing combined into it.
            foreach (var port in portNumbers)
            {
                scenario.Combine(RemovePortFromExternalLan(node, port));
            }

            return scenario;
        }

        private static Scenario RemovePortFromExternalLan(INode node, int portNumber)
        {
            Scenario scenario = new Scenario(node.Address, true);
            return scenario;
        }

        /// <summary>
        /// removes a port from an external LAN
        /// </summary>
        /// <param name="node">the node where the port is located</param>
        /// <param name="port">the port which should be removed from the external LAN</param>
        /// <returns></returns>
        public static Scenario RemovePortFromExternalLan(INode node, INCPort port)
        {
            // Passes only the port's single PortNumber, unlike RemoveMeasuredExternalLan, which
            // expands GetPortNumbers.
            return RemovePortFromExternalLan(node, port.PortNumber);
        }

        private static readonly List<string> ExtLanProperties = new List<string>() 
        {
            typeof(ExternalLanNameProperty).Name,
            typeof(ExternalLan.TrunkingProperty).Name,
            typeof(NCConnection.ExternalLanTypeProperty).Name,
            typeof(ExternalLan.DefaultVlanIDProperty).Name
        };

    }
}
