using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal abstract class RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionDataHandler : class, IRingProtectionDataHandler
        where TRingProtectionBase : MRP.RingProtectionBase<TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionNode : class, MSTP.IRingProtectionNode
        where TRingProtectionExternalDevice : class,MRP.IRingProtectionExternalDevice
    {
        #region Properties

        #region Interfaces

        /// <summary>
        /// Gets or sets the network configurator.
        /// </summary>
        /// <value>The network configurator.</value>
        public INetworkConfigurator NetworkConfigurator { get; set; }

        /// <summary>
        /// Deserializes from wizard data
        /// </summary>
        /// <param name="dataHandler"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract TRingProtectionBase DeserializeFromWizardData(TRingProtectionDataHandler dataHandler, ref MethodResult result);
        #endregion
        /// <summary>
        /// Determines whether [is valid ring protection node] [the specified node].
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns><c>true</c> if [is valid ring protection node] [the specified node]; otherwise, <c>false</c>.</returns>
        public bool IsValidRingProtectionNode(INode node)
        {
            // True only for nodes of the node type this helper is built for.
            return node is TRingProtectionNode;
        }

        /// <summary>
        /// Determines whether [is valid ring protection external device] [the specified node].
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns><c>true</c> if [is valid ring protection external device] [the specified node]; otherwise, <c>false</c>.</returns>
        public bool IsValidRingProtectionExternalDevice(INode node)
        {
            // True only for nodes of the external-device type this helper is built for.
            return node is TRingProtectionExternalDevice;
        }
        #endregion

        #region Methods

        #region Serialization / deserialization
        /// <summary>
        /// Serializes to wizard data.
        /// </summary>
        /// <param name="dataHandler">The data handler.</param>
        /// <param name="protocol">The protocol.</param>
        public virtual void SerializeToWizardData(TRingProtectionDataHandler dataHandler, TRingProtectionBase protocol)
        {
            dataHandler.CreatedProtocol = protocol.Address;
            dataHandler.SelectedServiceAddress = protocol.Service.Address;
            // Data services are stored by address, keeping the value paired with each service.
            dataHandler.DataServices = protocol.InsertedDataServices.ToDictionary(s => s.Key.Address, s => s.Value);
            dataHandler.InvolvedConnections = protocol.InvolvedConnections.ToAddressList();
            dataHandler.Name = protocol.Name;
            dataHandler.VlanId = protocol.VlanId;
            dataHandler.InsertedPorts = protocol.InsertedPorts.ToAddressList();
            dataHandler.IsPortBased = protocol.IsPortBased;
            List<ILink> links;
            // Also yields the monitored links through the out parameter, which are stored as link
            // addresses.
            var involvedExternalDevices = protocol.GetInvolvedExternalDevices(protocol.InsertedPorts, out links);
            dataHandler.InvolvedExternalDevices = involvedExternalDevices.OfType<INode>().Select(n => n.Address).ToList();
            dataHandler.InvolvedMonitoredLinks = links.Select(l => l.LinkAddress).ToList();
        }
        #endregion

        /// <summary>
        /// Finds the protocol.
        /// </summary>
        /// <param name="address">The address.</param>
        public TRingProtectionBase FindProtocol(Address address)
        {
            return NetworkConfigurator.FindElement<TRingProtectionBase>(address);
        }

        #region Verification methods

        /// <summary>
        /// Verifies the services.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="protocol">The protocol.</param>
        /// <param name="result">The result.</param>
        public virtual void VerifyServices(TRingProtectionDataHandler wizardDataHandler, TRingProtectionBase protocol, ref MethodResult result)
        {
            // Connections and data services are rebuilt only when either one is empty; a protocol
            // that already has both keeps the existing ones.
            if (protocol.InsertedDataServices.Count == 0 || protocol.InvolvedConnections.Count == 0)
            {
                var involvedConnections = MRP.RingProtectionHelper.GetInvolvedConnections(protocol.InsertedPorts, protocol.Service, ref result);
                if (result.Success)
                {
                    protocol.InsertInvolvedConnections(involvedConnections);
                }

                // Merges available, affected local and affected data services, treating null
                // sources as empty, and excludes the selected service so it is never also added as
                // a data service.
                wizardDataHandler.DataServices = (wizardDataHandler.AvailableServices ?? new Dictionary<Address, int>()).Union(wizardDataHandler.AffectedLocalServices ?? new Dictionary<Address, int>()).Union(wizardDataHandler.AffectedDataServices  ?? new Dictionary<Address, int>())
                                                 .Where(kvp => !kvp.Key.Equals(wizardDataHandler.SelectedServiceAddress))
                                                 .Distinct()
                                                 .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                foreach (var dataServices in wizardDataHandler.DataServices)
                {
                    protocol.InsertDataService(dataServices.Key);
                }
            }

            // The service check runs only if building the connections succeeded, but the three
            // checks below always run, even after an earlier failure.
            if (result.Success)
            {
                protocol.ServiceCheck(ref result);
                if (result.Success)
                {
                    wizardDataHandler.InvolvedConnections = protocol.InvolvedConnections.ToAddressList();
                }
            }
            CheckService(wizardDataHandler, protocol, ref result);
            CheckServicePriority(protocol, ref result);
            CheckDataServicesValid(wizardDataHandler, protocol, ref result);
        }

        /// <summary>
        /// Verifies the mrp.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public virtual void VerifyRingProtection(TRingProtectionDataHandler wizardDataHandler, ref MethodResult result)
        {
            // Cleared while deserializing so the wizard data is built as a new protocol, then
            // restored so the name and VLAN checks can recognise the protocol being edited.
            var createdProtocol = wizardDataHandler.CreatedProtocol;
            wizardDataHandler.CreatedProtocol = null;
            var protocol = DeserializeFromWizardData(wizardDataHandler, ref result);
            wizardDataHandler.CreatedProtocol = createdProtocol;
            CheckName(wizardDataHandler, ref result);
            // The VLAN is only checked for port-based protocols; when it is checked, it also
            // repeats the name check, so a name clash can be reported twice.
            if (wizardDataHandler.IsPortBased) CheckVlanId(wizardDataHandler, ref result);

            // Port checks run only once name and VLAN pass, and each later step needs the earlier
            // ones to succeed: CheckPortsForProtocols indexes both ports without a null or count
            // check and relies on CheckPortCombination having confirmed them.
            if (result.Success)
            {
                CheckPortCombination(wizardDataHandler, ref result);
                
                if (result.Success)
                {
                    CheckPortsForProtocols(wizardDataHandler, ref result);
                    if (result.Success)
                    {
                        VerifyServices(wizardDataHandler, protocol, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the vlan id.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public virtual void CheckVlanId(TRingProtectionDataHandler wizardDataHandler, ref MethodResult result)
        {
            TRingProtectionBase originalProtocol = null;

            if (wizardDataHandler.CreatedProtocol != null)
            {
                originalProtocol = NetworkConfigurator.FindElement<TRingProtectionBase>(wizardDataHandler.CreatedProtocol);
            }

            Address address = Address.CreateProtocolAddress(typeof (TRingProtectionBase).Name, wizardDataHandler.Name);
            TRingProtectionBase existingProtocol = NetworkConfigurator.FindElement<TRingProtectionBase>(address);

            // The protocol being edited may keep its own name; only a different protocol with the
            // same address counts as a clash.
            if (existingProtocol != null && !(existingProtocol.Equals(originalProtocol)))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, address));
                return;
            }

            // VLAN IDs from 3700 up to and including 3801 are rejected before the general range
            // check, so a value such as 3750 reports NOT_ALLOWED_VLAN_RANGE rather than
            // RULE_WRONG_VLAN_ID.
            if (wizardDataHandler.VlanId >= 3700 && wizardDataHandler.VlanId < 3802)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidVlanId));
                return;
            }

            // Accepted range is 2 to 4000 inclusive, minus the reserved block above.
            if (wizardDataHandler.VlanId < 2 || wizardDataHandler.VlanId > 4000)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidVlanId));
                return;
            }

            foreach (TRingProtectionBase otherProtocol in NetworkConfigurator.GetElements<TRingProtectionBase>())
            {
                // The protocol being edited is skipped, so re-saving it with its own VLAN is not
                // reported as a conflict.
                if ((originalProtocol == null) || (!otherProtocol.Equals(originalProtocol)))
                {
                    // Only port-based protocols reserve their VLAN ID; others with the same ID are
                    // ignored.
                    if (otherProtocol.IsPortBased && wizardDataHandler.VlanId == otherProtocol.VlanId)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionDuplicateVlanId, otherProtocol.Address));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Verifies the protocols.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void VerifyProtocols(TRingProtectionDataHandler wizardDataHandler, ref MethodResult result)
        {
            // As in VerifyRingProtection, CheckPortsForProtocols runs only when the port
            // combination was accepted.
            CheckPortCombination(wizardDataHandler, ref result);
            if (result.Success)
            {
                CheckPortsForProtocols(wizardDataHandler, ref result);
            }
        }

        /// <summary>
        /// Gets the port combination recursive.
        /// </summary>
        /// <param name="nextPort">The next port.</param>
        /// <param name="visitedLinks"></param>
        /// <returns></returns>
        public List<IFrontPort> GetPortCombinationRecursive(IFrontPort nextPort, List<ILink> visitedLinks)
        {
            var activeNode = nextPort.Node;

            // Recursion ends at the first ring node reached; only that port is returned, and
            // nothing beyond it is searched.
            if (activeNode is TRingProtectionNode)
            {
                return new List<IFrontPort> {nextPort};
            }
            else
            {
                // The link just crossed is recorded before expanding, so the walk never goes back
                // over it; the same list is shared by every branch, so a link used in one branch
                // is also closed to later branches.
                visitedLinks.Add(nextPort.MyLink);

                // Structure: External Device - External Device - Node - (Node)

                var allowedLinks = activeNode.ConnectedLinks.Except(visitedLinks).ToList();

                // A dead end with no unvisited links yields null, which callers treat as "no ring
                // node reachable" and skip.
                if (allowedLinks.Count == 0)
                {
                    return null;
                }

                var nodes = new List<IFrontPort>();

                foreach (var link in allowedLinks)
                {
                    // Picks the far end of the link relative to the current node, whichever
                    // direction the link was drawn in.
                    var testPort = (link.ToNode.Address.Equals(activeNode.Address)) ? link.FromPort : link.ToPort;
                    if (testPort.Node is TRingProtectionExternalDevice)
                    {
                        var res = GetPortCombinationRecursive(testPort, visitedLinks);
                        if (res != null)
                        {
                            nodes.AddRange(res);
                        }
                    } else if (testPort.Node is TRingProtectionNode)
                    {
                        nodes.Add(testPort);
                    }
                }

                // Several external-device paths can reach the same ring-node port, so duplicates
                // are removed.
                return nodes.Distinct().ToList();
            }
        }

        /// <summary>
        /// Checks the name.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        public void CheckName(TRingProtectionDataHandler wizardDataHandler, ref MethodResult result)
        {
            TRingProtectionBase originalProtocol = null;

            if (wizardDataHandler.CreatedProtocol != null)
            {
                originalProtocol = NetworkConfigurator.FindElement<TRingProtectionBase>(wizardDataHandler.CreatedProtocol);
            }

            Address address = Address.CreateProtocolAddress(typeof (TRingProtectionBase).Name, wizardDataHandler.Name);
            TRingProtectionBase existingProtocol = NetworkConfigurator.FindElement<TRingProtectionBase>(address);

            if (existingProtocol != null && !(existingProtocol.Equals(originalProtocol)))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolAlreadyExists, address));
            }
        }

        #region Port combination

        /// <summary>
        /// Checks the port combination.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        protected void CheckPortCombination(TRingProtectionDataHandler wizardDataHandler, ref MethodResult result)
        {
            var insertedPorts = wizardDataHandler.InsertedPorts;
            if (insertedPorts == null || insertedPorts.Count != 2)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts));
                return;
            }

            // The address at index 1 is treated as the first port and index 0 as the second; the
            // walk starts from index 1, so swapping these changes which port must be reached
            // rather than which one starts the search.
            var firstSelectedPort = NetworkConfigurator.FindElement<IFrontPort>(insertedPorts[1]);
            var secondSelectedPort = NetworkConfigurator.FindElement<IFrontPort>(insertedPorts[0]);


            if (firstSelectedPort == null || secondSelectedPort == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts));
                return;
            }

            // Find port at the other end of the link of the first selected port (can also be an external device)
            IFrontPort firstSelectedPortOnNode = firstSelectedPort.MyLink.ToPort.Address.Equals(firstSelectedPort.Address) ? firstSelectedPort.MyLink.FromPort : firstSelectedPort.MyLink.ToPort;

            var visitedLinks = new List<ILink>();
            // Recursive function is necessary to allow for multiple external devices setting between the two inserted ports
            var allowedNode = GetPortCombinationRecursive(firstSelectedPortOnNode, visitedLinks);

            // The starting port itself must sit on a ring node, not an external device; the second
            // port is valid only if the walk from the far end of the first port's link reaches it.
            if (firstSelectedPort.Node is TRingProtectionExternalDevice || allowedNode == null || !allowedNode.Contains(secondSelectedPort))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts));
            }
        }

        /// <summary>
        /// Checks the ports for protocols.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        protected void CheckPortsForProtocols(TRingProtectionDataHandler wizardDataHandler, ref MethodResult result)
        {
            var insertedPorts = wizardDataHandler.InsertedPorts;

            var fp1 = NetworkConfigurator.FindElement<IFrontPort>(insertedPorts[0]);
            var fp2 = NetworkConfigurator.FindElement<IFrontPort>(insertedPorts[1]);

            var enabledProtocols = fp1.GetAllEnabledProtocols();
            enabledProtocols.AddRange(fp2.GetAllEnabledProtocols());

            // A port already carrying MRP or RGERP cannot take part in another ring.
            if (enabledProtocols.OfType<MRP.MRP>().Any() || enabledProtocols.OfType<MRP.RGERP>().Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionAlreadyProtocolOnPortCombination));
            }
        }

        #endregion

        #region Service checks

        /// <summary>
        /// Checks the service.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="protocol">The protocol.</param>
        /// <param name="result">The result.</param>
        protected internal abstract void CheckService(TRingProtectionDataHandler wizardDataHandler, TRingProtectionBase protocol, ref MethodResult result);

        /// <summary>
        /// Checks the service priority.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <param name="result">The result.</param>
        protected void CheckServicePriority(TRingProtectionBase protocol, ref MethodResult result)
        {
            var service = protocol.Service;
            // A VLAN-based service with at least one connection needs a priority of 2 or more; 2
            // is also passed as the minimum in the error.
            if (service != null && service.IsVlanBased && service.ConnectionList.Count > 0 && service.ServicePriority < 2)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionServicePriority, protocol.ProtocolType, 2));
            }
        }

        #endregion

        /// <summary>
        /// Checks whether all data services inserted in the protocol are valid for the protocol.
        /// </summary>
        /// <param name="wizardDataHandler"></param>
        /// <param name="protocol">The protocol.</param>
        /// <param name="result">The result.</param>
        protected internal void CheckDataServicesValid(TRingProtectionDataHandler wizardDataHandler, TRingProtectionBase protocol, ref MethodResult result)
        {
            // A local service is compared by its own ports, any other by the protocol's ports.
            List<INCPort> portsToCheckAgainst = protocol.Service.IsLocalService? protocol.Service.InsertedPorts : protocol.InsertedPorts;
            // True when at least one inserted port is an IL3Port; in that case a child data
            // service is checked against its parent's ports.
            bool protocolHasL3Port = protocol.InsertedPorts.Any(p => p is IL3Port);

            foreach (IVlanService dataService in protocol.InsertedDataServices.Keys)
            {
                List<INCPort> dataServicePorts = protocolHasL3Port && dataService.IsChildService ? dataService.ParentService.InsertedPorts : dataService.InsertedPorts;
                
                // Every port to check against must also be in the data service's ports; any
                // missing one raises an error for that data service.
                if (portsToCheckAgainst.Except(dataServicePorts).Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts, dataService.Address, protocol.ProtocolType, wizardDataHandler.CreatedProtocol));
                }
            }
        }

        #endregion

        #endregion
    }
}
