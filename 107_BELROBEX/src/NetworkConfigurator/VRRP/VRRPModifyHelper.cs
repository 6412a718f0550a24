namespace BELROBEX.NetworkConfigurator.VRRP
{
    using System.Collections.Generic;
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Protocol;
    using System.Linq;
    using BELROBEX.NetworkConfigurator.VRF;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.Interface;

    /// <summary>
    /// Contains the information about the PDEs which should be created and deleted for a protocol having a modify transaction.
    /// </summary>
    public class VRRPModifyHelper : IVRRPHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VRRPModifyHelper"/> class.
        /// </summary>
        public VRRPModifyHelper()
        {
            this.TableIndexes = new Dictionary<string, int>();
        }

        /// <summary>
        /// Gets or sets the address of the element.
        /// </summary>
        /// <value>
        /// The address of the element.
        /// </value>
        public Address ElementAddress { get; set; }

        /// <summary>
        /// Gets or sets the list of <see cref="IProtocolDependentElement"/>s which must be created.
        /// </summary>
        /// <value>
        /// The list of <see cref="IProtocolDependentElement"/>s which must be created. 
        /// </value>
        public ICollection<IProtocolDependentElement> PdesToLoad { get; set; }

        /// <summary>
        /// Gets or sets the list of <see cref="PDEModificationInfo"/>s which must be modified.
        /// </summary>
        /// <value>
        /// The list of <see cref="PDEModificationInfo"/>s which must be modified. 
        /// </value>
        public ICollection<PDEModificationInfo> PdesToModify { get; set; }

        /// <summary>
        /// Gets or sets the list of <see cref="IProtocolDependentElement"/>s which must be deleted. 
        /// </summary>
        /// <value>
        /// The list of <see cref="IProtocolDependentElement"/>s which must be deleted.
        /// </value>
        public ICollection<IProtocolDependentElement> PdesToUnload { get; set; }

        /// <summary>
        /// Gets or sets a dictionary where the keys are the unique indexes of the PDES created so far in this method and the values are the table indexes for these
        ///  <see cref="IProtocolDependentElement"/> for this method.
        /// </summary>
        /// <value>
        /// A dictionary where the keys are the unique indexes of the PDES created so far in this method and the values are the table indexes for these <see cref="IProtocolDependentElement"/> for this method.
        /// </value>
        public Dictionary<string, int> TableIndexes { get; set; }

        /// <summary>
        /// Names of the interfaces already in use by a virtual router; nothing in this helper reads
        /// or fills this list.
        /// </summary>
        public List<string> UsedVRFInterfaces { get; set; }
        public int VrId { get; set; }
        /// <summary>
        /// Gets or sets the VRRP details for the PDEs which must be deleted.
        /// </summary>
        /// <value>
        /// The VRRP details for the PDEs which must be deleted.
        /// </value>
        public List<VRRPDetail> VrrpDetailsToDelete { get; set; }

        /// <summary>
        /// Gets or sets the VRRP details for the PDEs which must be created.
        /// </summary>
        /// <value>
        /// The VRRP details for the PDEs which must be created.
        /// </value>
        public List<VRRPDetail> VrrpDetailsToAdd { get; set; }

        /// <summary>
        /// Gets or sets the VRRP details for the PDEs which must be updated.
        /// </summary>
        /// <value>
        /// The VRRP details for the PDEs which must be updated.
        /// </value>
        public List<VRRPDetail> VrrpDetailsToUpdate { get; set; }

        /// <summary>
        /// Needed by DoPreparations to look up the current virtual router when deciding which
        /// deleted PDEs to report.
        /// </summary>
        public INetworkConfigurator NetworkConfigurator { get; set; }

        /// <summary>
        /// Populates all lists and other information with the desired default values.
        /// </summary>
        public void DoPreparations()
        {
            // Each list is rebuilt from scratch, so calling DoPreparations again replaces rather
            // than appends earlier results.
            this.VrrpDetailsToAdd = new List<VRRPDetail>();
            foreach (IProtocolDependentElement createdPde in PdesToLoad)
            {
                // Only PDEs that link exactly two elements, one of them a protocol, and whose
                // first involved card has ElementAddress are kept; all others belong to another
                // device and are skipped. Addresses are compared by their string form.
                if (createdPde.NetworkElements.Count != 2 || createdPde.GetNetWorkElement<INCProtocol>() == null || !((createdPde.GetNetWorkElement<INCProtocol>().GetAllInvolvedCards()[0] as IAddressable).Address.ToString().Equals(ElementAddress.ToString())))
                {
                    continue;
                }
                VRRP.AddToList(VrrpDetailsToAdd, createdPde, null);
            }

            this.VrrpDetailsToDelete = new List<VRRPDetail>();
            foreach (IProtocolDependentElement deletedPde in this.PdesToUnload)
            {
                if (deletedPde.NetworkElements.Count != 2 || deletedPde.GetNetWorkElement<INCProtocol>() == null || !((deletedPde.GetNetWorkElement<INCProtocol>().GetAllInvolvedCards()[0] as IAddressable).Address.ToString().Equals(ElementAddress.ToString())))
                {
                    continue;
                }
                // The deleted PDE still refers to the protocol as it was; the live instance is
                // found by Guid so its current interface list is used.
                VirtualRouter refVrf = deletedPde.GetNetWorkElement<INCProtocol>() as VirtualRouter;
                VirtualRouter vrf = (from p in NetworkConfigurator.ProtocolList where p.Guid.Equals(refVrf.Guid) select p).FirstOrDefault() as VirtualRouter;
                // If the virtual router no longer exists in the configurator, the PDE adds nothing
                // to the delete list.
                if (vrf != null)
                {
                    foreach (IVrfEnabledInterface vrfIp in vrf.VlanList)
                    {
                        IVrfEnabledInterface ncVrfIp = deletedPde.GetNetWorkElement<IVrfEnabledInterface>() as IVrfEnabledInterface;
                        // A detail is queued for deletion only when the PDE's interface is still
                        // one of the router's interfaces. If several interfaces share that
                        // address, the same PDE is added once per match.
                        if (ncVrfIp != null && vrfIp.Address.Equals((ncVrfIp).Address))
                        {
                            VRRP.AddToList(VrrpDetailsToDelete, deletedPde, null);
                        }
                    }
                }
            }

            this.VrrpDetailsToUpdate = new List<VRRPDetail>();
            foreach (PDEModificationInfo updatedPde in this.PdesToModify)
            {
                if (updatedPde.ExpectedPDE.NetworkElements.Count != 2 || updatedPde.ExpectedPDE.GetNetWorkElement<INCProtocol>() == null || !((updatedPde.ExpectedPDE.GetNetWorkElement<INCProtocol>().GetAllInvolvedCards()[0] as IAddressable).Address.ToString().Equals(ElementAddress.ToString())))
                {
                    continue;
                }
                // For updates, the expected PDE decides the device filter, and the measured PDE is
                // passed along as the current state on the device.
                VRRP.AddToList(VrrpDetailsToUpdate, updatedPde.ExpectedPDE, updatedPde.MeasuredPDE);
            }
        }
    }
}
