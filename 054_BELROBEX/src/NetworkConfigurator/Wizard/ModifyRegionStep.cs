/*
 * Applies a wizard's edits to every MSTP instance that shares the chosen instance's region: the
 * region name, the revision, the member services, the interface modules and the L2CP ports. After
 * the region checks and the lookup of the chosen protocol, each instance in the region is changed
 * in a fixed order: services first, then cards, then L2CP ports, then port synchronisation.
 * Service removal prunes the selected card list before the card loops read it. Errors build up in
 * the shared result rather than stopping the loop, so later steps check result.Success before
 * running. The data handler is serialized back to wizard data at the end, even when errors were
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// ModifyRegionStep Class
    /// </summary>
    internal class ModifyRegionStep : MstpXtranWizardStep {
        /// <summary>
        /// Treats two regions as equal when their names match ignoring case and their revisions are
        /// equal, so ("R1",1) and ("r1",1) are one region, while ("R1",2) is another.
        /// </summary>
        readonly PredicatedEqualityComparer<MstpRegion> eq = new PredicatedEqualityComparer<MstpRegion>((x, y) => x.Name.Equals(y.Name, StringComparison.InvariantCultureIgnoreCase) && x.Revision == y.Revision);
        /// <summary>
        /// Constructor which passes the owner network configurator
        /// </summary>
        public ModifyRegionStep(BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator owner) : base(owner) { }

        /// <summary>
        /// The step's functionality - modifies the MSTP instances of a region. Pre-conditions - the instance exists.
        /// Post-conditions - their state has been updated with the new values requested.
        /// </summary>
        /// <param name="dataHandler">The data handler that contains all the relevant information.</param>
        /// <param name="cookie">The command id that has triggered the step.</param>
        /// <param name="result">The result of the step.</param>
        public override void HandleThisStep(MstpDataHandler dataHandler, Common.Cookie cookie, ref Common.MethodResult result)
        {
            // Region verification must pass before any lookup or change is made; on failure the
            // step leaves everything untouched.
            VerifyMstpRegion(dataHandler, ref result);
            if (!result.Success)
            {
                return;
            }

            // Find elements by addresses
            Protocol = FindElement<BELROBEX.NetworkConfigurator.MSTP.MSTP>(dataHandler.CreatedProtocol);
            // Without the chosen protocol there is no region to look up, so the step stops here
            // and writes no wizard data.
            if (Protocol == null)
            {
                result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.elementNotFound, dataHandler.CreatedProtocol));
                return;
            }
            // Builds the list of existing regions once, before any rename, from every MSTP
            // protocol in the configurator, with duplicates removed by eq. Renaming one instance
            // therefore does not change the list that the later instances are checked against.
            var distinctRegions = Enumerable.ToList(Enumerable.Distinct(Enumerable.Select(Enumerable.ToList(Enumerable.OfType<BELROBEX.NetworkConfigurator.MSTP.MSTP>(NetworkConfigurator.ProtocolList)), i => new MstpRegion(i.RegionName, i.RegionRevision)),eq));
            // Every instance whose region name matches the chosen protocol's is edited, and their
            // addresses are stored as the affected protocols.
            List<BELROBEX.NetworkConfigurator.MSTP.MSTP> mstpList = BELROBEX.NetworkConfigurator.MSTP.MSTP.GetInstancesInSameRegion(NetworkConfigurator, Protocol.RegionName);
            // set rollback
            dataHandler.AffectedProtocols = mstpList.ToAddressList();
            foreach (var instance in mstpList)
            {
                // A rename happens only when a new name is given and differs from the instance's
                // current name, using the default case-sensitive comparison.
                if (!string.IsNullOrEmpty(dataHandler.NewRegionName) && !instance.RegionName.Equals(dataHandler.NewRegionName))
                {
                    // The new name is rejected when any existing region already has it, whatever
                    // that region's revision; the check compares names only, with default string
                    // equality.
                    if (!distinctRegions.Any(r => r.Name.Equals(dataHandler.NewRegionName)))
                    {
                        instance.RegionName = dataHandler.NewRegionName;
                        dataHandler.RegionName = dataHandler.NewRegionName;
                    }
                    else
                    {
                        result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.MstpIllegalNameException, dataHandler.NewRegionName));
                    }
                }
                // The revision is set on every instance, whether or not a rename happened or
                // failed.
                instance.RegionRevision = dataHandler.RegionRevision;

                List<IService> addedServices = new List<IService>();
                // Adds each selected service the instance lacks and records it in addedServices
                // for the sync calls below; a CIST instance also gets the service's MSTP VLAN
                // services.
                foreach (Address srvId in dataHandler.SelectedServices) {
                    IService service = FindElement<IService>(srvId);
                    if (service == null) {
                        result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.elementNotFound, srvId));
                    }
                    else {
                        if (!instance.ProtocolServices.Contains(service))
                        {
                            instance.AddServiceToProtocol(service, ref result);
                            addedServices.AddIfNotInList(service);
                            if (instance.CIST) {
                                foreach (IVlanService vlanService in service.GetMstpVlanServices()) {
                                    instance.AddVlanService(vlanService, ref result);
                                }
                            }
                        }
                    }
                }
                // Lookups that fail leave null entries here; they are filtered out before use in
                // the card pruning below.
                List<IService> serviceFromSelected = new List<IService>();
                foreach (Address srvId in dataHandler.SelectedServices) {
                    serviceFromSelected.Add(FindElement<IService>(srvId));
                }

                List<IService> removedServiceObjects = new List<IService>();
                // Services the instance has but the selection lacks are removed from the instance
                // and recorded in removedServiceObjects.
                foreach (Address srvId in instance.ProtocolServices.ToAddressList().Except(dataHandler.SelectedServices)) {
                    IService service = FindElement<IService>(srvId);
                    if (service == null) {
                        result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.elementNotFound, srvId));
                    }
                    else {
                        instance.RemoveServiceFromProtocol(service, ref result);
                        removedServiceObjects.AddIfNotInList(service);
                        // Unselects only the cards that no selected service still uses. For
                        // example, if removed service S spans cards A and B and selected service T
                        // spans B, only A is removed, and the card-removal loop below then drops A
                        // from the instance.
                        foreach (ICard ifm in service.AllInvolvedCards.Except(serviceFromSelected.Where(s => s != null).SelectMany(s => s.AllInvolvedCards))) {
                            dataHandler.SelectedInterfaceModules.Remove(ifm.Address);
                        }
                    }
                }
                // Check and add interface modules to MstpInstanceProtocol
                foreach (Address card in dataHandler.SelectedInterfaceModules)
                {
                    ICard ifm = FindElement<ICard>(card);
                    if (ifm == null)
                    {
                        result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.elementNotFound, card));
                        continue;
                    }
                    // A card may be added only if some service now in the instance runs over it;
                    // otherwise the card is reported as an invalid modification.
                    if (!instance.ProtocolServices.Any(s => s.AllInvolvedCards.Contains(ifm)))
                    {
                        result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.MstpInvalidModification, card));
                    }
                    else
                    {
                        if (!instance.InterfaceModules.Contains(ifm))
                        {
                            instance.AddCard(ifm, ref result);
                            if (instance.CIST) {
                                // A CIST instance takes the ports directly from the new card.
                                instance.AddPortsFromInterfaceModules(new List<ICard> { ifm }, new List<Address>(), ref result);
                            }
                            else {
                                // A non-CIST instance takes only those ports on the card that its
                                // VLAN services have already inserted, each once.
                                foreach (IMstpPort port in instance.VlanServices.SelectMany(s => s.InsertedPorts).Where(p => ifm.PortList.Contains(p)).OfType<IMstpPort>().Distinct().ToList()) {
                                    instance.AddMstpPort(port, ref result);
                                }
                            }
                        }
                    }
                }

                // Check and remove interface modules from MstpInstanceProtocol
                foreach (Address ifmId in instance.InterfaceModules.ToAddressList().Except(dataHandler.SelectedInterfaceModules))
                {
                    ICard ifm = FindElement<ICard>(ifmId);
                    if (ifm == null)
                    {
                        result.AddErrorCode(new Common.NCMethodResult(NCErrorCode.elementNotFound, ifmId));
                    }
                    else
                    {
                        instance.RemoveCard(ifm, ref result);
                    }
                }

                // Check and remove L2CP ports from MstpInstanceProtocol
                foreach (Address portId in instance.L2CpPorts.ToAddressList().Except(dataHandler.SelectedL2CPPorts))
                {
                    INCPort port = FindElement<INCPort>(portId);
                    if (port == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, portId));
                    }
                    else
                    {
                        instance.RemoveElementFromProtocol(port, ref result);
                    }
                }
                
                // Check and add L2CP ports to MstpInstanceProtocol
                foreach (Address portId in dataHandler.SelectedL2CPPorts)
                {
                    INCPort port = FindElement<INCPort>(portId);
                    if (port == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, portId));
                        continue;
                    }
                    // As with cards, an L2CP port must belong to a service of the instance; ports
                    // are removed before they are added, so the add loop sees the pruned set.
                    if (!instance.ProtocolServices.Any(s => s.AllInvolvedPorts.Contains(port)))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInvalidModification, portId));
                    }
                    else
                    {
                        if (!instance.L2CpPorts.Contains(port))
                        {
                            instance.AddL2CPPort(port, ref result);
                        }
                    }
                }

                // Syncing runs only while the shared result still reports success, so an error
                // from an earlier instance also skips syncing for the later ones.
                if (result.Success) {   
                    instance.SyncLockedPorts(addedServices, removedServiceObjects, ref result);
                    instance.SyncBackendPortsOnNodesForL2CP(addedServices, removedServiceObjects, ref result);
                }

                // Each instance is marked as changed even when errors were recorded for it.
                AddChangedElement(instance);
            }
            // The VLAN checks run only after every instance in the region has been updated, so
            // each check sees the final state of all of them.
            if (result.Success) {
                foreach (var instance in mstpList) {
                    instance.CheckVlansForInsertedPorts(ref result);
                }
            }
            // Runs on every path that gets past the early returns, whether or not errors were
            // recorded.
            SerializeToWizardData(dataHandler, ref result);
        }
    }
}
