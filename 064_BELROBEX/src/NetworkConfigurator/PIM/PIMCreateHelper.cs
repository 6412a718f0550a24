using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    ///     Encapsulates the preparation and undo steps for the PIM protocol.
    /// </summary>
    public class PIMCreateHelper : IPIMHelper
    {
        /// <summary>
        /// Set the ComponentNumber for this PIM.
        /// </summary>
        public int ComponentNumber { get; set; }

        /// <summary>
        /// This constructor leaves LoadableElement null, so LoadableElementAddress cannot be read
        /// until LoadableElement is set.
        /// </summary>
        public PIMCreateHelper()
        {
        }

        public Address LoadableElementAddress
        {
            get { return LoadableElement.Address; }
        }

        public PIM Protocol { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PIMCreateHelper" /> class.
        /// </summary>
        public PIMCreateHelper(ILoadableElementNC element)
        {
            LoadableElement = element;
            ComponentNumber = 0;
        }

        /// <summary>
        ///     Do all the actions necessary to unload PIM.
        /// </summary>
        public void DoUnloadPreparations()
        {
            var result = MethodResult.OK;
            // DisablePim is only set to true when this protocol is the last one on the shared
            // element; it is never cleared here, so a true value from an earlier call stays.
            if (Protocol.IsLastProtocolInListForSharedElement(Protocol.GetProtocolDependentElement(LoadableElementAddress, ref result, true)))
            {
                DisablePim = true;
            }
            // Flattens the network elements of every dependent element; only virtual routers are
            // queued for unloading, and AddIfNotInList keeps a VRF shared by several dependent
            // elements from being queued twice.
            var dependentVRFs = Protocol.DependentElements.SelectMany(d => d.NetworkElements);
            foreach (var dependentElement in dependentVRFs)
            {
                // if there is a VRF = unload the VRF first
                if (dependentElement is IVirtualRouter)
                {
                    var vrf = dependentElement as IVirtualRouter;
                    var vrfDataToAdd = new VRFData(vrf.Address);
                    vrfDataToAdd.VRFId = vrf.VRFId;
                    VRFsToUnload.AddIfNotInList(vrfDataToAdd);
                }
            }
        }

        /// <summary>
        /// List of the VRFs to unload.
        /// </summary>
        public List<VRFData> VRFsToUnload { get; set; } = new List<VRFData>();

        /// <summary>
        /// Contains the flag, if PIM will be disabled during the unloading/modification of PIM.
        /// </summary>
        public bool DisablePim { get; set; }

        /// <summary>
        /// Get or set LoadableElement
        /// </summary>
        protected ILoadableElementNC LoadableElement { get; set; }
    }
}
