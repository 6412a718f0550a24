/*
 * Declares the state an MSTP wizard handler exposes: the current step, name, instance id and
 * region settings, the candidate services and VLAN services with the addresses picked from them,
 * and per-address port properties and bridge priorities.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// all functions needed in order to manage MSTP wizard needs to be implemented in this interface
    /// </summary>
    public interface IMstpDataHandler
    {
        MstpDataHandler.WizardSteps WizardStep { get; set; }
        string Name { get; set; }
        List<MstpService> Services { get; set; }
        List<Address> SelectedServices { get; set; }
        int InstanceId { get; set; }
        List<MstpRegion> Regions { get; set; }
        string RegionName { get; set; }
        int RegionRevision { get; set; }
        bool CIST { get; set; }
        List<MstpVlanService> VlanServices { get; set; }
        List<Address> SelectedVlanServices { get; set; }
        /// <summary>
        /// These four members have only getters, so callers change the existing lists and
        /// dictionaries in place instead of assigning new ones.
        /// </summary>
        List<Address> SelectedInterfaceModules { get; }
        List<Address> SelectedL2CPPorts { get; }
        Dictionary<Address, MstpPortProperties> PortPropertiesDictionary { get; }
        Dictionary<Address, int> BridgePrioritiesDictionary { get; } 
        List<Address> AffectedProtocols { get; set; }
    }
}
