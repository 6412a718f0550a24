/*
 * Wizard step handlers that build, read back, enable and change an MstpProtocol from the values
 * held in an IRstpWizardDataHandler. The abstract base supplies three shared helpers.
 * InitializeRstpProtocol builds a protocol from the handler's VLAN selection and per-element
 * settings, merging in an existing protocol found at CreatedProtocol.
 * SerializeProtocolToDataHandler copies a protocol's state back into the handler as address-keyed
 * data. EnableProtocol detaches the protocol's VLANs from other MSTP protocols before enabling it.
 * Each concrete step overrides HandleThisStep, works through the inherited Protocol property and
 * one shared MethodResult, and nearly every stage checks result.Success first, so a reported error
 * stops the stages after it.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.WizardStp.Wizard.DAO;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.NetworkConfigurator.STP
{
    /// <see cref="WizardStepHandler"/>
    /// <summary>
    /// Abstract base class for all Rstp Wizard steps. 
    /// </summary>
    public abstract class RstpWizardStepHandler : WizardStepHandler<IRstpWizardDataHandler, MstpProtocol>
    {
        /// <summary>
        /// Each concrete step implements this, reading its inputs from the data handler, writing
        /// outputs back to it, and reporting problems by adding error codes to result.
        /// </summary>
        public abstract override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);

        public RstpWizardStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Initializes a <see cref="MstpProtocol"/> with the data from the <see cref="IRstpWizardDataHandler"/>
        /// </summary>
        /// <param name="dataHandler">The data handler</param>
        /// <param name="result">The result</param>
        /// <returns>The initialized <see cref="MstpProtocol"/></returns>
        protected MstpProtocol InitializeRstpProtocol(IRstpWizardDataHandler dataHandler, ref MethodResult result)
        {
            // Stays null when a check before construction fails, so callers can get null back
            // together with a failed result.
            MstpProtocol rstpProtocol = null;

            // Passed to the MstpProtocol constructor. It is false when a protocol already exists
            // at the handler's CreatedProtocol address, meaning an existing protocol is being
            // rebuilt rather than a new one made.
            bool rstpProtocolCreated = true;
            MstpProtocol oldRstpProtocol = FindElement<MstpProtocol>(dataHandler.CreatedProtocol);

            if (oldRstpProtocol != null)
            {
                rstpProtocolCreated = false;
            }

            // Resolves the selected VLAN addresses. A failed lookup is recorded in result, and
            // every later stage that checks result.Success is then skipped.
            var virtualLanList = FindElements<IVirtualLan>(dataHandler.VirtualLanList, ref result);

            if (result.Success)
            {
                // A selected VLAN is accepted only if it sits in the default MSTP protocol or its
                // enabled RSTP protocol is the one being rebuilt. For a new protocol
                // oldRstpProtocol is null, so a VLAN outside the default instance must have no
                // enabled RSTP protocol. The scan stops at the first conflict.
                foreach (var virtualLan in virtualLanList)
                {
                    if (virtualLan.IsInsertedInDefaultMSTPProtocol() == false)
                    {
                        if (virtualLan.GetEnabledRstpProtocol() != oldRstpProtocol)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, virtualLan.Address, virtualLan.GetEnabledRstpProtocol().Address));
                            break;
                        }
                    }
                }
            }

            if (result.Success)
            {
                // Builds the protocol over the selected VLANs.
                rstpProtocol = new MstpProtocol(NetworkConfigurator, dataHandler.Name, virtualLanList, ref result, rstpProtocolCreated);
            }

            if (result.Success && oldRstpProtocol != null)
            {
                // When rebuilding, hands the existing protocol and the VLAN selection to
                // MergeProtocol on the newly built object.
                rstpProtocol.MergeProtocol(oldRstpProtocol, virtualLanList, ref result);
            }

            if (result.Success && rstpProtocol != null)
            {
                // -1 means no instance id was requested. An explicit id is checked for being free
                // and then applied, but only for a new protocol, so a rebuilt protocol's id is not
                // set here.
                if (dataHandler.MstpInstanceId != -1 && oldRstpProtocol == null)
                {
                    rstpProtocol.CheckFreeInstanceId(dataHandler.MstpInstanceId, ref result);
                    if (result.Success)
                    {
                        rstpProtocol.SetInstanceId(dataHandler.MstpInstanceId, ref result);
                    }
                }

                // Bridge ids are keyed by node address, and only nodes the protocol depends on
                // receive a value. For a map {A: 4096, B: 8192} where only A is a dependent
                // element, only A is set and B is ignored.
                var bridgeIds = dataHandler.BridgeIds;
                var elements = FindElements<Node>(bridgeIds.Keys, ref result);
                foreach (var element in elements)
                {
                    if (rstpProtocol.IsDependentElement(element))
                    {
                        rstpProtocol.SetNodeBridgeId(element, bridgeIds[element.Address], ref result);
                        // Each setter reports into result. The first failure returns the partly
                        // configured protocol at once with result failed, so none of the later
                        // setting groups are applied.
                        if (!result.Success)
                        {
                            return rstpProtocol;
                        }
                    }
                }

                // Link costs follow the same pattern, keyed by connection address.
                var linkCosts = dataHandler.LinkCosts;
                var links = FindElements<IConnection>(linkCosts.Keys, ref result);
                foreach (var link in links)
                {
                    if (rstpProtocol.IsDependentElement(link))
                    {
                        rstpProtocol.SetLinkCost(link, linkCosts[link.Address], ref result);
                        if (!result.Success)
                        {
                            return rstpProtocol;
                        }
                    }
                }

                // Port settings are resolved one address at a time. An address that resolves to no
                // port is skipped without an error here, whereas the change step reports it as
                // elementNotFound.
                foreach (var item in dataHandler.PortPriorities)
                {
                    var port = FindElement<INCPort>(item.Key);
                    if (port != null && rstpProtocol.IsDependentElement(port))
                    {
                        rstpProtocol.SetPortPriority(port, item.Value, ref result);
                        if (!result.Success)
                        {
                            return rstpProtocol;
                        }
                    }
                }

                // Link types per port, applied the same way as priorities.
                foreach (var item in dataHandler.LinkTypes)
                {
                    var port = FindElement<INCPort>(item.Key);
                    if (port != null && rstpProtocol.IsDependentElement(port))
                    {
                        rstpProtocol.SetMstpLinkType(port, item.Value, ref result);
                        if (!result.Success)
                        {
                            return rstpProtocol;
                        }
                    }
                }

                // PortFast values per port, applied the same way.
                foreach (var item in dataHandler.PortFastValues)
                {
                    var port = FindElement<INCPort>(item.Key);
                    if (port != null && rstpProtocol.IsDependentElement(port))
                    {
                        rstpProtocol.SetPortFastValue(port, item.Value, ref result);
                        if (!result.Success)
                        {
                            return rstpProtocol;
                        }
                    }
                }

                // Hello times per port, the last group applied.
                foreach (var item in dataHandler.PortHelloTimes)
                {
                    var port = FindElement<INCPort>(item.Key);
                    if (port != null && rstpProtocol.IsDependentElement(port))
                    {
                        rstpProtocol.SetPortHelloTime(port, item.Value, ref result);
                        if (!result.Success)
                        {
                            return rstpProtocol;
                        }
                    }
                }
            }

            // The protocol is returned even when result failed after construction, so callers must
            // check result before relying on it.
            return rstpProtocol;
        }

        /// <summary>
        /// Serialize protocol to data handler.
        /// </summary>
        /// <param name="dataHandler">The data handler.</param>
        protected void SerializeProtocolToDataHandler(IRstpWizardDataHandler dataHandler)
        {
            // With no protocol set on this handler nothing is written, and the data handler keeps
            // its previous values.
            if (Protocol != null)
            {
                dataHandler.IsDefaultInstance = Protocol.DefaultMstpProtocol;
                // Element references are turned into addresses, because the data handler stores
                // addresses.
                var virtualLanList = new List<Address>();

                foreach (var virtualLan in Protocol.VirtualLans)
                {
                    virtualLanList.Add(virtualLan.Address);
                }

                dataHandler.VirtualLanList = virtualLanList;
                dataHandler.MstpInstanceId = Protocol.InstanceId;

                // Node-keyed dictionaries are rewritten keyed by address. Dictionary.Add throws if
                // two keys share an address.
                var bridgeIds = new Dictionary<Address, int>();
                var protocolBridgeIds = Protocol.NodeBridgeIds;
                foreach (var protocol in protocolBridgeIds.Keys)
                {
                    bridgeIds.Add(protocol.Address, protocolBridgeIds[protocol]);
                }

                dataHandler.BridgeIds = bridgeIds;

                // Loop awareness is written out here but is not read back by
                // InitializeRstpProtocol; the change step applies it through SetNodeLoopAwareness.
                var loopAwareness = new Dictionary<Address, bool>();
                var protocolLoopAwareness = Protocol.NodeLoopAwarenesss;
                foreach (var protocol in protocolLoopAwareness.Keys)
                {
                    loopAwareness.Add(protocol.Address, protocolLoopAwareness[protocol]);
                }

                dataHandler.LoopAwareness = loopAwareness;

                var linkCosts = new Dictionary<Address, int>();
                var protocolLinkCosts = Protocol.LinkCosts;
                foreach (var protocol in protocolLinkCosts.Keys)
                {
                    linkCosts.Add(protocol.Address, protocolLinkCosts[protocol]);
                }

                dataHandler.LinkCosts = linkCosts;

                // Four per-port maps are folded into one MSTPPort record per port, creating a
                // record the first time a port is seen. For example, priorities {P1: 128} and fast
                // values {P1: true, P2: false} give two records. P1 carries both priority and
                // fast, while P2 carries only fast and keeps default values for its other fields.
                var portDataDictionary = new Dictionary<INCPort, MSTPPort>();
                foreach (var item in Protocol.PortPriorities)
                {
                    if (!portDataDictionary.ContainsKey(item.Key))
                    {
                        var portData = new BELROBEX.WizardStp.Wizard.DAO.MSTPPort();
                        portData.PortAddress = item.Key.Address;
                        portDataDictionary.Add(item.Key, portData);
                    }

                    portDataDictionary[item.Key].PortPriority = item.Value;
                }

                foreach (var item in Protocol.MstpLinkTypes)
                {
                    if (!portDataDictionary.ContainsKey(item.Key))
                    {
                        var portData = new BELROBEX.WizardStp.Wizard.DAO.MSTPPort();
                        portData.PortAddress = item.Key.Address;
                        portDataDictionary.Add(item.Key, portData);
                    }

                    portDataDictionary[item.Key].LinkType = item.Value;
                }

                foreach (var item in Protocol.PortFastValues)
                {
                    if (!portDataDictionary.ContainsKey(item.Key))
                    {
                        var portData = new BELROBEX.WizardStp.Wizard.DAO.MSTPPort();
                        portData.PortAddress = item.Key.Address;
                        portDataDictionary.Add(item.Key, portData);
                    }

                    portDataDictionary[item.Key].PortFast = item.Value;
                }

                foreach (var item in Protocol.PortHelloTimes)
                {
                    if (!portDataDictionary.ContainsKey(item.Key))
                    {
                        var portData = new BELROBEX.WizardStp.Wizard.DAO.MSTPPort();
                        portData.PortAddress = item.Key.Address;
                        portDataDictionary.Add(item.Key, portData);
                    }

                    portDataDictionary[item.Key].HelloTime = item.Value;
                }

                // The handler gets a fresh list, built from the merged records.
                dataHandler.PortDataList = new List<MSTPPort>(portDataDictionary.Values);
                dataHandler.Name = Protocol.Name;
            }
        }

        /// <summary>
        /// Remove protocol assignment of virtual lans which already have a mstp protocol assigned and enable the protocol
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="dataHandler">The data handler.</param>
        protected void EnableProtocol(ref MethodResult result, IRstpWizardDataHandler dataHandler)
        {
            // Each VLAN of this protocol is removed from every other enabled MstpProtocol before
            // this one is enabled, and each protocol changed this way is marked as changed.
            foreach (var vlan in Protocol.VirtualLans)
            {
                foreach (var protocol in vlan.GetEnabledProtocols<MstpProtocol>(MstpProtocol.ProtocolTypeName))
                {
                    if (protocol != Protocol)
                    {
                        protocol.RemoveElementFromProtocol(vlan, ref result);
                        // break ends only the inner loop. The outer loop continues over the
                        // remaining VLANs while result stays failed, and that failed result
                        // prevents the final enable.
                        if (!result.Success)
                            break;

                        AddChangedElement(protocol);
                    }
                }
            }

            if (result.Success)
            {
                // Calls the base class overload that takes the protocol, the data handler and
                // result.
                EnableProtocol(Protocol, dataHandler, ref result);
            }
        }
    }

    /// <see cref="RstpWizardStepHandler" />
    /// <summary>
    /// Wizard step for retrieving a list of virtual lans that are available for protocol assignment.
    ///
    /// </summary>
    public class GetAvailableVirtualLansWizardStep : RstpWizardStepHandler
    {
        public GetAvailableVirtualLansWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>This method is called for each step. </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The result of the method.</param>
        public override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The list is rebuilt from scratch on every call.
            wizardDataHandler.ClearAvailableVirtualLans();
            // VLANs already in the protocol being edited are listed first, so they stay
            // selectable.
            var mstpProtocol = FindElement<MstpProtocol>(wizardDataHandler.CreatedProtocol);

            if (mstpProtocol != null)
            {
                foreach (var vlan in mstpProtocol.VirtualLans)
                {
                    wizardDataHandler.AddAvailableVirtualLan(vlan.Address);
                }
            }

            // Then each default-instance VLAN not yet listed is added; the Contains check prevents
            // duplicates. VLANs enabled on some other protocol are not offered.
            foreach (var availableVirtualLan in NetworkConfigurator.VirtualLanList)
            {
                if (!wizardDataHandler.AvailableVirtualLans.Contains(availableVirtualLan.Address))
                {
                    if (availableVirtualLan.IsInsertedInDefaultMSTPProtocol())
                    {
                        wizardDataHandler.AddAvailableVirtualLan(availableVirtualLan.Address);
                    }
                }
            }
        }
    }

    /// <see cref="RstpWizardStepHandler" />
    /// <summary>
    /// Wizard step for calculating the default configuration of a rstp protocol.
    ///
    /// </summary>
    public class CalculateRstpDefaultsWizardStep : RstpWizardStepHandler
    {
        public CalculateRstpDefaultsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>This method is called for each step. </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The result of the method.</param>
        public override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // An already built protocol is reused, so repeated calls serialize the same object
            // instead of rebuilding it.
            if (Protocol == null)
            {
                Protocol = InitializeRstpProtocol(wizardDataHandler, ref result);
            }

            if (result.Success)
            {
                // Skipped on failure, so the handler keeps the values it came with.
                SerializeProtocolToDataHandler(wizardDataHandler);
            }
        }
    }

    /// <see cref="RstpWizardStepHandler" />
    /// <summary>
    /// Wizard step for enabling a rstp protocol.
    ///
    /// </summary>
    public class EnableRstpProtocolWizardStep : RstpWizardStepHandler
    {
        public EnableRstpProtocolWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>This method is called for each step. </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The result of the method.</param>
        public override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Rebuilds from the handler's current values on every call and replaces any earlier
            // Protocol.
            Protocol = InitializeRstpProtocol(wizardDataHandler, ref result);

            // Checked after building, so an empty selection still goes through
            // InitializeRstpProtocol. It is then rejected with NoVLANSelected and returns before
            // anything is enabled or logged.
            if (wizardDataHandler.VirtualLanList.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.NoVLANSelected));
                return;
            }

            if (result.Success)
            {
                // For a non-default protocol every involved node is marked loop-aware, both on the
                // node itself and in the handler.
                if (!Protocol.DefaultMstpProtocol)
                {
                    foreach (var element in Protocol.GetAllInvolvedNodes())
                    {
                        element.LoopAware = true;
                        wizardDataHandler.SetLoopAwareness(element.Address, true);
                    }
                }

                EnableProtocol(ref result, wizardDataHandler);
            }

            if (result.Success)
            {
                // Writing the address back lets later steps, such as retrieve and change, find
                // this protocol through CreatedProtocol.
                AddChangedElement(Protocol);
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                AddLogEvent(cookie, LogEventCode.NCCreateProtocol, Protocol.Address);
            }
        }
    }

    /// <see cref="RstpWizardStepHandler" />
    /// <summary>
    /// Wizard step for detailed retrieval of all configuration data of a protocol in particular for the ObjectInspector.
    ///
    /// </summary>
    public class RetrieveRstpConfigurationWizardstep : RstpWizardStepHandler
    {
        public RetrieveRstpConfigurationWizardstep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>This method is called for each step. </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The result of the method.</param>
        public override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // When no protocol is set yet, falls back to the one at the handler's CreatedProtocol
            // address.
            if (Protocol == null)
            {
                Protocol = FindElement<MstpProtocol>(wizardDataHandler.CreatedProtocol);
            }

            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
                return;
            }

            var loopAwareNodes = new List<Address>();

            // Fills the handler with the protocol's current configuration before the loop data is
            // added.
            SerializeProtocolToDataHandler(wizardDataHandler);

            // Matters only when Protocol was already set, since then it may differ from the
            // address the handler held.
            wizardDataHandler.CreatedProtocol = Protocol.Address;

            // Every VLAN in the network is checked, not just this protocol's VLANs. The connection
            // and node addresses of each VLAN go to Checkloops, and when it returns true all of
            // that VLAN's nodes are collected, without duplicates, into NodesToKeepLoopAware.
            foreach (var virtualLan in NetworkConfigurator.VirtualLanList)
            {
                var connectionChecklist = new List<Address>();
                var nodeChecklist = virtualLan.AllInvolvedNodes.ToAddressList();

                foreach (var connection in virtualLan.ConnectionList)
                {
                    connectionChecklist.Add(connection.Address);
                }

                if (ServiceNC.Checkloops(NetworkConfigurator, connectionChecklist, nodeChecklist))
                {
                    foreach (var nodeAddress in nodeChecklist)
                    {
                        loopAwareNodes.AddIfNotInList(nodeAddress);
                    }
                }
            }

            wizardDataHandler.NodesToKeepLoopAware = loopAwareNodes;
        }
    }

    /// <see cref="RstpWizardStepHandler" />
    /// <summary>
    /// Wizard step for applying a detailed rstp configuration.
    ///
    /// </summary>
    public class ChangeRstpConfigurationWizardstep : RstpWizardStepHandler
    {
        public ChangeRstpConfigurationWizardstep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>This method is called for each step. </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">The cookie</param>
        /// <param name="result">The result of the method.</param>
        public override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Always looked up fresh by address, unlike the retrieve step, which keeps an existing
            // Protocol.
            Protocol = FindElement<MstpProtocol>(wizardDataHandler.CreatedProtocol);

            if (Protocol != null)
            {
                Protocol.SetName(wizardDataHandler.Name, ref result);

                var virtualLanList = FindElements<IVirtualLan>(wizardDataHandler.VirtualLanList, ref result);

                var virtualLansAdded = new List<IVirtualLan>();
                var virtualLansRemoved = new List<IVirtualLan>();

                if (result.Success)
                {
                    // Added VLANs are the selected ones not currently enabled on this protocol.
                    foreach (var virtualLan in virtualLanList)
                    {
                        if (virtualLan.GetEnabledRstpProtocol() != Protocol)
                        {
                            virtualLansAdded.Add(virtualLan);
                        }
                    }

                    if (result.Success)
                    {
                        // Removed VLANs are this protocol's VLANs missing from the selection. For
                        // a protocol with {V1, V2} and a selection of {V2, V3}, added is {V3} and
                        // removed is {V1}.
                        foreach (var virtualLan in Protocol.VirtualLans)
                        {
                            if (!virtualLanList.Contains(virtualLan))
                            {
                                virtualLansRemoved.Add(virtualLan);
                            }
                        }
                    }
                }

                // The default instance may not be renamed or gain or lose VLANs. A name difference
                // and a VLAN change are reported separately, so both errors can be recorded
                // together.
                if (result.Success && Protocol.DefaultMstpProtocol)
                {
                    if (!Protocol.Name.Equals(wizardDataHandler.Name))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalModificationForDefaultMSTPInstance));
                    }
                    if (virtualLansAdded.Count > 0 || virtualLansRemoved.Count > 0)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalModificationForDefaultMSTPInstance));
                    }
                }      

                if (result.Success)
                {
                    // Each added VLAN must currently be in the default instance. The first one
                    // held by another protocol is reported, and nothing is added or removed.
                    foreach (var virtualLan in virtualLansAdded)
                    {
                        if (virtualLan.GetEnabledRstpProtocol() != Protocol && virtualLan.IsInsertedInDefaultMSTPProtocol() == false)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, virtualLan.Address, virtualLan.GetEnabledRstpProtocol().Address));
                            break;
                        }
                    }

                    if (result.Success)
                    {
                        // Additions are applied before removals.
                        foreach (var virtualLan in virtualLansAdded)
                        {
                            Protocol.AddElementToProtocol(virtualLan, ref result);
                            if (!result.Success)
                                break;
                        }

                        foreach (var virtualLan in virtualLansRemoved)
                        {
                            Protocol.RemoveElementFromProtocol(virtualLan, ref result);
                            if (!result.Success)
                                break;
                        }
                    }
                }

                if (result.Success)
                {
                    // Unlike InitializeRstpProtocol, unknown addresses here are errors. Bridge ids
                    // and loop awareness are set on any found node without an IsDependentElement
                    // check, while port and link values still require it.
                    foreach (var item in wizardDataHandler.BridgeIds)
                    {
                        var node = FindElement<Node>(item.Key);
                        if (node == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else
                        {
                            Protocol.SetNodeBridgeId(node, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }

                if (result.Success)
                {
                    foreach (var item in wizardDataHandler.LoopAwareness)
                    {
                        var node = FindElement<Node>(item.Key);
                        if (node == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else
                        {
                            Protocol.SetNodeLoopAwareness(node, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }

                // The setting groups run in order. Each starts only if all earlier ones succeeded
                // and stops at its own first failure, and changes already made stay applied.
                if (result.Success)
                {
                    foreach (var item in wizardDataHandler.PortPriorities)
                    {
                        var port = FindElement<INCPort>(item.Key);
                        if (port == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else if(Protocol.IsDependentElement(port))
                        {
                            Protocol.SetPortPriority(port, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }

                if (result.Success)
                {
                    foreach (var item in wizardDataHandler.LinkTypes)
                    {
                        var port = FindElement<INCPort>(item.Key);
                        if (port == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else if(Protocol.IsDependentElement(port))
                        {
                            Protocol.SetMstpLinkType(port, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }

                if (result.Success)
                {
                    foreach (var item in wizardDataHandler.PortFastValues)
                    {
                        var port = FindElement<INCPort>(item.Key);
                        if (port == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else if (Protocol.IsDependentElement(port))
                        {
                            Protocol.SetPortFastValue(port, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }

                if (result.Success)
                {
                    foreach (var item in wizardDataHandler.LinkCosts)
                    {
                        var link = FindElement<IConnection>(item.Key);
                        if (link == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else if(Protocol.IsDependentElement(link))
                        {
                            Protocol.SetLinkCost(link, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }

                if (result.Success)
                {
                    foreach (var item in wizardDataHandler.PortHelloTimes)
                    {
                        var port = FindElement<INCPort>(item.Key);
                        if (port == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, item.Key));
                        }
                        else if (Protocol.IsDependentElement(port))
                        {
                            Protocol.SetPortHelloTime(port, item.Value, ref result);
                        }

                        if (!result.Success)
                            break;
                    }
                }
            }
            else
            {
                // The handler's protocol address resolves to nothing. Because Protocol is null
                // only when result has failed, the uses of Protocol below are skipped.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
            }

            if (result.Success)
            {
                // Enabling runs again after a change, so the current VLAN set is detached from
                // other MSTP protocols.
                EnableProtocol(ref result, wizardDataHandler);
            }

            if (result.Success)
            {
                // The protocol is marked changed and a modify event is logged only when every
                // stage succeeded.
                AddChangedElement(Protocol);
                AddLogEvent(cookie, LogEventCode.NCModifyProtocol, Protocol.Address);
            }
        }
    }

}
