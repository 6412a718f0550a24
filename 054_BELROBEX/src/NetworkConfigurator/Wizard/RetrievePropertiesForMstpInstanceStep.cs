/*
 * Fills the wizard's per-port MSTP properties and per-interface-module bridge priorities for an
 * instance in the named region. Interface modules and services come from the user's selection,
 * falling back to the first instance of the region when a selection resolves to nothing.
 * Properties stored for each port by any instance of the region are gathered first. A port then
 * takes the created protocol's own properties if it has them, otherwise defaults overlaid with
 * those stored values. Bridge priorities use the created protocol's value or 0x8000, and ports
 * used by other ring protection protocols are handled last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    using Common;
    using Interface;
    using Layer2;
    using MSTP;

    /// <summary>
    /// Retrieves the properties for an mstp instance.
    /// </summary>
    internal class RetrievePropertiesForMstpInstanceStep : MstpXtranWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RetrievePropertiesForMstpInstanceStep"/> class.
        /// </summary>
        /// <param name="owner">The owning NC.</param>
        public RetrievePropertiesForMstpInstanceStep(INetworkConfigurator owner) : base(owner)
        {
        }

        /// <summary>
        /// Handle this step using given data handler, cookie and method result.
        /// </summary>
        /// <param name="dataHandler">The data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The method result.</param>
        public override void HandleThisStep(MstpDataHandler dataHandler, Cookie cookie, ref MethodResult result)
        {
            // Per-port and per-module lookups report into internalResult, so a missing value falls
            // back to defaults instead of failing the whole step.
            MethodResult internalResult = MethodResult.OK;
            if (string.IsNullOrEmpty(dataHandler.RegionName))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpRegionNotProvided));
                return;
            }

            // Both dictionaries start empty on every run, so the ContainsKey checks below only
            // skip ports and modules already handled in this call.
            dataHandler.ClearPortProperties();
            dataHandler.ClearBridgePriorities();

            var instancesInSameRegion = BELROBEX.NetworkConfigurator.MSTP.MSTP.GetInstancesInSameRegion(NetworkConfigurator,  dataHandler.RegionName);

            List<ICard> interfaceModules = FindElements<ICard>(dataHandler.SelectedInterfaceModules, ref result);
            // Addresses that cannot be resolved are recorded in result by FindElements, which
            // stops the later steps even when this fallback applies.
            if (interfaceModules.Count == 0 && instancesInSameRegion.Any())
            {
                interfaceModules = instancesInSameRegion.First().InterfaceModules;
            }

            List<IVlanService> serviceList = FindElements<IVlanService>(dataHandler.SelectedServices, ref result);
            if (serviceList.Count == 0 && instancesInSameRegion.Any())
            {
                serviceList = instancesInSameRegion.First().ProtocolServices.OfType<IVlanService>().ToList();
            }

            List<IVlanService> vlanServices;
            if (dataHandler.CIST)
            {
                // For the CIST every MSTP VLAN service of the chosen services counts; otherwise
                // only the VLAN services the user picked.
                vlanServices = serviceList.SelectMany(s => s.GetMstpVlanServices()).ToList();
            }
            else
            {
                vlanServices = FindElements<IVlanService>(dataHandler.SelectedVlanServices, ref result);
            }

            var relationsDictionary = new Dictionary<INCPort, MstpPortProperties>();
            if (result.Success)
            {
                // If two instances list the same port, the first one visited supplies its stored
                // properties; a failure here is written to result and stops the rest of the step.
                foreach (var kvp in instancesInSameRegion.ToDictionary(p => p, p => p.MstpPorts))
                {
                    var p = kvp.Key;
                    foreach (var port in kvp.Value)
                    {
                        if (relationsDictionary.ContainsKey(port) == false)
                        {
                            relationsDictionary.Add(port, p.GetMstpPortProperties(port, ref result));
                        }
                        
                    }
                }
            }


            if (result.Success)
            {
                if (dataHandler.CreatedProtocol != null)
                {
                    // A created protocol that cannot be resolved ends the step with
                    // elementNotFound; when none was created, Protocol keeps its current value,
                    // and if that is null every port and module gets defaults.
                    Protocol = FindElement<BELROBEX.NetworkConfigurator.MSTP.MSTP>(dataHandler.CreatedProtocol);
                    if (Protocol == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.CreatedProtocol));
                        return;
                    }
                }

                foreach (ICard card in interfaceModules)
                {
                   
                    IMstpEnabledElement enabled = card as IMstpEnabledElement;
                    DataTable portControlTable ;
                   
                    if (enabled != null)
                    {
                        // The port control table only feeds the default path cost below; modules
                        // that are not MSTP-enabled pass null.
                        portControlTable = enabled.GetPortCtrlTable();
                    }
                    else
                    {
                        portControlTable = null;
                    }


                    Address ifModAddress = card.Address;

                    List<IMstpPort> ports;
                    if (dataHandler.CIST)
                    {
                        // The CIST covers every non-router MSTP port of the module; otherwise only
                        // ports of the chosen VLAN services whose load owner is this module, which
                        // can repeat across services and are then skipped by the key check.
                        ports = card.PortList.OfType<IMstpPort>().Where(p => !p.IsRouterPort).ToList();
                    }
                    else
                    {
                        ports = vlanServices.SelectMany(s => s.AllInvolvedPorts.OfType<IMstpPort>().Where(p => p.LoadOwner == card)).ToList();
                    }

                    foreach (var port in ports)
                    {
                        if (!dataHandler.PortPropertiesDictionary.ContainsKey(port.Address))
                        {
                            internalResult = MethodResult.OK;
                            MstpPortProperties portProp = null;
                            if (Protocol != null)
                            {
                                portProp = Protocol.GetMstpPortProperties(port, ref internalResult);
                            }

                            if (portProp == null || !internalResult.Success)
                            {
                                // The first selected service that includes the port decides the
                                // default path cost and the backend overrides; it is null when
                                // none does.
                                IVlanService service = serviceList.FirstOrDefault(s => s.AllInvolvedPorts.Contains(port));
                              
                                var relation = new MstpPortProperties
                                {
                                    PortPriority = 128,
                                    LinkTypeValue = 0,
                                    PortFast = true,
                                    RootGuard = false,
                                    BpduGuard = true,
                                    BpduTransmit = true,
                                    BpduReceive = true,
                                    HelloTime = 200,
                                    PathCost = port.GetDefaultPathCost(service, portControlTable),
                                    AllowEditing = true,
                                    CoveredByOtherRingProtectionProtocol = false
                                };
                                BELROBEX.NetworkConfigurator.MSTP.MSTP.OverrideDefaultPropertiesForBackendPort(relation, port, service);
                                // Stored values from the region replace the link type, PortFast,
                                // guard, BPDU and hello time settings, while port priority 128 and
                                // the computed path cost stay at their defaults.
                                if (relationsDictionary.ContainsKey(port))
                                {
                                    var storedRelation = relationsDictionary[port];
                                    relation.LinkTypeValue = storedRelation.LinkTypeValue;
                                    relation.PortFast = storedRelation.PortFast;
                                    relation.RootGuard = storedRelation.RootGuard;
                                    relation.BpduGuard = storedRelation.BpduGuard;
                                    relation.BpduTransmit = storedRelation.BpduTransmit;
                                    relation.BpduReceive = storedRelation.BpduReceive;
                                    relation.HelloTime = storedRelation.HelloTime;
                                }
                                dataHandler.PortPropertiesDictionary.Add(port.Address, relation);
                            }
                            else
                            {
                                dataHandler.PortPropertiesDictionary.Add(port.Address, portProp);
                            }
                        }
                    }

                    if (!dataHandler.BridgePrioritiesDictionary.ContainsKey(ifModAddress))
                    {
                        internalResult = MethodResult.OK;
                        int bp = -1;
                        if (Protocol != null)
                        {
                            bp = Protocol.GetMstpBridgePriority(card as IMstpEnabledElement, ref internalResult);
                        }

                        // A value of -1 or a failed lookup means no stored priority, so 0x8000
                        // (32768) is used.
                        if (bp != -1 && internalResult.Success)
                        {
                            dataHandler.BridgePrioritiesDictionary.Add(ifModAddress, bp);
                        }
                        else
                        {
                            dataHandler.BridgePrioritiesDictionary.Add(ifModAddress, 0x8000);
                        }
                    }
                }

                // Runs only after both dictionaries are filled, and reports into the shared
                // result.
                DisablePortsUsedByOtherRingProtectionProtocols(dataHandler, ref result);
            }
        }
    }
}
