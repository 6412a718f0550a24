using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    /// <summary>
    /// IVRRP interface, used for all the VRRP protocols
    /// </summary>
    public interface IVRRP : INCProtocol
    {
        /// <summary>
        /// Gets the lis of selected interfaces participating in VRRP protocol
        /// </summary>
        List<SelectedInterface> SelectedInterfaces
        {
            // The interfaces the group is made of. The retrieve steps copy this list into the data
            // handler.
            get;
        }

        /// <summary>
        /// Gets or sets the VRRP id
        /// </summary>
        int VRRPId
        {
            get;
            // The create and modify step sets this from the data handler's selected id.
            set;
        }

        /// <summary>
        /// Gets or sets the list of VRRP details
        /// </summary>
        List<VRRPDetail> VRRPDetails
        {
            get;
            // Replaced as a whole list by the create and modify step.
            set;
        }

        /// <summary>
        /// Function able to set the table indexes for a specific card and its VRRP DDM
        /// </summary>
        /// <param name="tableIndexes">The list of table indexes</param>
        /// <param name="vrrpDetails">The list of VRRP details</param>
        /// <param name="element">The element to set the table indexes of</param>
        void SetTableIndexes(
            Dictionary<string, int> tableIndexes,
            List<VRRPDetail> vrrpDetails,
            IVRRPEnabledElement element);
    }
}
