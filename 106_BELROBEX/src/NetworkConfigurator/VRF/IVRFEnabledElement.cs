using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
// Parameters
namespace BELROBEX.NetworkConfigurator.VRF
{
    /// <summary> This interface specifies the VRFEnabledElement instance. All elements which are VRF capable have to 
	/// have this interface.
	/// </summary>
	public interface IVRFEnabledElement : INetworkElementElementNc
	{
        /// <summary>
        /// Gets the next free vlan interface id and reserves it.
        /// </summary>
        /// <param name="result">The result.</param>
        int GetNextFreeVlanInterfaceIdAndReserve(ref MethodResult result);

        /// <summary>
        /// Use this method to reserve a Vlan Interface Id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="result">The result.</param>
        void ReserveVlanInterfaceId(int id, ref MethodResult result);
        /// <summary>
        /// Undoes the ReserveVLANinterfaceId
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="result">The result.</param>
        void UnReserveVlanInterfaceId(int id, ref MethodResult result);

        /// <summary>
        /// Gets the maximum length of the vrf name.
        /// </summary>
        int MaximumVrfNameLength { get; }
        /// <summary>
        /// Ids that are not yet used or reserved on this element.
        /// </summary>
        List <int> GetAvailableVrfIds();
        /// <summary>
        /// Gets the next free vrf id.
        /// </summary>
        /// <param name="result">The result.</param>
		int GetNextFreeVRFIdAndReserve(ref MethodResult result);
        /// <summary>
        /// Use this method to reserve a VRF Id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="result">The result.</param>
        void ReserveVRFId(int id, ref MethodResult result);
        /// <summary>
        /// Undoes the ReserveVRFId
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="result">The result.</param>
        void UnReserveVRFId(int id, ref MethodResult result);
        /// <summary>
        /// Load a VRF
        /// </summary>
        /// <param name="vrfId">The vrf id.</param>
        /// <param name="vrfName">Name of the vrf.</param>
        Scenario LoadVrfScenario(int vrfId, string vrfName);
        /// <summary>
        /// Unload a VRF
        /// </summary>
        /// <param name="vrfId">The vrf id.</param>
        /// <param name="vlans">The vlans.</param>
        /// <param name="ports">The ports.</param>
        /// <param name="vlanIfIndexes">The vlan if indexes.</param>
        Scenario UnloadVrfScenario(int vrfId, ICollection<IVrfEnabledInterface> vlans, ICollection<IVrfPort> ports, Dictionary<IVrfEnabledInterface, int> vlanIfIndexes);
        /// <summary>
        /// Loads the whole configuration of an instance from the given load information.
        /// </summary>
        Scenario LoadVrfConfigurationScenario(VRFLoadInformation loadInfo);
        /// <summary>
        /// Load properties of a VRF
        /// </summary>
        /// <param name="vrfId">The vrf id.</param>
        /// <param name="properties">The properties of the vrf.</param>
        Scenario LoadVrfProperties(int vrfId, VrfPropertiesInformation properties);

        /// <summary>
        /// Retreives the routing table for this VRF, from the owner.
        /// </summary>
        List<RoutingRule> RetrieveRoutingTable(int vrfId, ref MethodResult result);

        /// <summary>
        /// Returns the maximum number of VRFs per L3 card.
        /// Overides inherited element maximum.
        /// </summary>
        int MaxNumberVRFsPerL3Card { get; }
        /// <summary>
        /// Returns the maximum number of static routing rules per VRF.
        /// Overides inherited element maximum.
        /// </summary>
        int MaxNumberStaticRoutingRulesPerVRF { get; }
        /// <summary>
        /// Upper limit of instance interfaces on one L3 card.
        /// </summary>
        int MaxNumberVRFInterfacesPerL3Card { get; }

        /// <summary>
        /// Offset added to the VLAN number when interface ids are formed.
        /// </summary>
        int Vlan0Offset { get; }
    }
}
