/*
 * Domain event describing ports and per-port VLAN ids added to a service, with lists for MSTP
 * elements and regions and a list of resolutions, each pairing an element with a chosen region. A
 * resolution with no region marks that element's modification as skipped.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
    public class VlanServiceMstpModificationDomainEvent : IDomainEvent
    {
        /// <summary>
        /// Result starts as OK and the three list properties start empty, so a caller that supplies
        /// no resolutions still gets a usable list.
        /// </summary>
        public VlanServiceMstpModificationDomainEvent(IService service, List<INCPort> addedPorts,
                                                      Dictionary<INCPort, List<int>> addedPortVlanIdList)
        {
            Result = MethodResult.OK;
            Service = service;
            AddedPorts = addedPorts;
            AddedPortVlanIdList = addedPortVlanIdList;
            Regions = new List<string>();
            AddedMstpElements = new List<INetworkElementElementNc>();
            Resolutions = new List<MstpModificationResolution>();
        }

        public VlanServiceMstpModificationDomainEvent(IService service, List<INCPort> addedPorts,
                                                      Dictionary<INCPort, List<int>> addedPortVlanIdList,
                                                      List<MstpModificationResolution> resolutions
        )
            : this(service, addedPorts, addedPortVlanIdList)
        {
            // Runs after the chained constructor, replacing its empty list with the caller's.
            Resolutions = resolutions;
        }

        public MethodResult Result { get; set; }

        public IService Service { get; set; }

        public List<INCPort> AddedPorts { get; set; }

        public Dictionary<INCPort, List<int>>
            AddedPortVlanIdList
        { get; set; }

        public List<INetworkElementElementNc> AddedMstpElements { get; set; }

        public List<string> Regions { get; set; }

        public List<MstpModificationResolution> Resolutions { get; set; }
    }

    public class MstpModificationResolution
    {
        public MstpModificationResolution(INetworkElementElementNc element, string selectedRegion)
        {
            Element = element;
            SelectedRegion = selectedRegion;
        }

        public INetworkElementElementNc Element { get; set; }
        public string SelectedRegion { get; set; }

        public bool SkipModification
        {
            get
            {
                // True for null or an empty string.
                return string.IsNullOrEmpty(SelectedRegion);
            }
        }

        public bool IsResolved()
        {
            // A region such as R1 passes the first test, and null or empty passes
            // SkipModification, so either way the result is true.
            return !string.IsNullOrEmpty(SelectedRegion) || SkipModification;
        }
    }
}
