using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    /// <summary>
    /// IVRRPEnabledElement is the interface which represents and implements functions for the cards which can use VRRP functionality.
    /// </summary>
    public interface IVRRPEnabledElement : 
        INetworkElementElementNc, 
        ILoadableElementNC
    {
        /// <summary>
        /// Generates Scenario to disable VRRP property
        /// </summary>
        /// <param name="vrrpHelper">VRRP Detail</param>
        /// <returns>Post-Creation Scenario</returns>
        Scenario GenerateUnloadScenario(VRRPCreateHelper vrrpHelper);

        /// <summary>
        /// Generates Scenario for Modifying VRRP configuration
        /// </summary>
        /// <param name="vrrpHelper">VRRP Detail</param>
        /// <returns>Post-Creation Scenario</returns>
        Scenario GenerateScenario(VRRPModifyHelper vrrpHelper);

        /// <summary>
        /// Generates Scenario for removing VRRP interface
        /// </summary>
        /// <param name="vrId">The VRRP ID</param>
        /// <param name="index">The index</param>
        /// <param name="vrrp">The VRRP Detail</param>
        /// <returns> Returns the scenario</returns>
        Scenario RemoveVrrpDetailScenario(
            int vrId,
            int index,
            VRRPDetail vrrp);

        #region Monitoring

        /// <summary>
        /// These monitoring getters all take an interface address, a VRRP oper table index and a
        /// VRRP id. The index is meant to come from the per-card table indexes the wizard works
        /// out.
        /// </summary>
        FullPropertyIdentifier GetInterfaceStateMonitoringProperty(
            Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceVrfIPAddressMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceVrrpIPAddressMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceVirtualMacAddressMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceVIDMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfacePriorityMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        /// <summary>
        /// Returns a list of identifiers for the statistics, while the getters around it each
        /// return one identifier.
        /// </summary>
        List<FullPropertyIdentifier> GetVrrpStatsMonitorProperties(
            Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsBecomeMasterMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsAdvertiseRcvdMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsAdvertiseIntervalErrorsMonitoringProperty(
            Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsAuthFailuresMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsIpTtlErrorsMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsPriorityZeroPktsRcvdMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsPriorityZeroPktsSentMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsAddressListErrorsMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsInvalidAuthTypeMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsAuthTypeMismatchMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsPacketLengthErrorsMonitoringProperty(Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        FullPropertyIdentifier GetInterfaceStatsInvalidTypePktsRcvdMonitoringProperty(
            Address interfaceAddress,
            int vrrpOperTableIndex,
            int vrrpId);

        #endregion

        /// <summary>
        /// Gets the maximum number of VRRP instances defined on one node
        /// </summary>
        int MaxNumberVRRPInstances
        {
            // The per-node limit on VRRP instances. The wizard compares it with the element's
            // other groups, not counting the one being edited.
            get;
        }

        /// <summary>
        /// Counts the maximum number of VRRP instances defined on one virtual router
        /// </summary>
        int MaxNumberVRRPInstancesPerVRF
        {
            // The per-router limit on VRRP instances, compared in the same way as the per-node
            // limit.
            get;
        }

        /// <summary>
        /// Gets the max vrrp id
        /// </summary>
        int MaxVRRPId
        {
            // Ids offered by the wizard must also be in AvailableVRRPIds, which the wizard
            // intersects with the fixed range 1 to 254.
            get;
        }

        /// <summary>
        /// Gets the min vrrp id
        /// </summary>
        int MinVRRPId
        {
            // The lower bound on VRRP ids for this element.
            get;
        }

        /// <summary>
        /// Function able to reserve a VRRP id for a CDB
        /// </summary>
        /// <param name="id">The id to reserve</param>
        /// <param name="result">The method result</param>
        void ReserveVRRPId(int id, ref MethodResult result);

        /// <summary>
        /// Function able to release a VRRP id for CDB
        /// </summary>
        /// <param name="id">The id to release</param>
        /// <param name="result">The method result</param>
        void UnReserveVRRPId(int id, ref MethodResult result);

        /// <summary>
        /// Gets the list of available VRRP Ids 
        /// </summary>
        System.Collections.Generic.List<int> AvailableVRRPIds
        {
            // The wizard keeps only the ids that appear in this list for every selected element.
            get;
        }
    }
}
