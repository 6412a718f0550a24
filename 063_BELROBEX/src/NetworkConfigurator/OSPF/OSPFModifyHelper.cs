/*
 * Collects the virtual routers among an OSPF protocol's protocol dependent elements and stores
 * their VRF ids in dictionaries keyed by address. Each preparation method first calls Init so it
 * starts from empty collections, then fills them from its own source. DoPreparations and
 * DoUnloadPreparations read OSPF.DependentElements. DoModifyPreparations reads the load, modify
 * and unload lists, the new OSPF and the measured model. Callers must set OSPF, MeasuredModel and
 * ElementAddress as needed before calling, because these are read without null checks. Dependent
 * elements whose element is not an IVirtualRouter are skipped in every pass.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class OSPFModifyHelper : IOSPFHelper
    {
        /// <summary>
        /// The element this helper was built for. DoModifyPreparations queues global parameter
        /// updates only for VRFs whose LoadOwner is this same object reference.
        /// </summary>
        private readonly IOspfEnabledElement loadableElement;

        public OSPFModifyHelper(IOspfEnabledElement element)
        {
            loadableElement = element;
            // Calling Init here means every collection is non-null even before any preparation
            // method runs.
            Init();
        }

        /// <summary>
        /// Distinct VRF addresses whose LoadOwner address equals ElementAddress; only
        /// DoPreparations fills this list.
        /// </summary>
        public List<Address> VrfAddressesOnCurrentElement { get; set; }
        /// <summary>
        /// VRF id per address. The first occurrence wins and later duplicates are skipped, not
        /// rejected.
        /// </summary>
        public Dictionary<Address, int> VRFIds { get; set; }
        /// <summary>
        /// Counterpart of VRFIds for the unload list and the measured model; only
        /// DoModifyPreparations fills it.
        /// </summary>
        public Dictionary<Address, int> MeasuredVRFIds { get; set; }
        /// <summary>
        /// Shared VRFs this protocol must handle. Entries are added with Dictionary.Add, so each
        /// address may occur at most once among the qualifying elements.
        /// </summary>
        public Dictionary<Address, int> VRFIdsToHandle { get; set; }
        /// <summary>
        /// Shared VRFs from PdesToModify that this OSPF owns; AddIfNotExists lets repeated
        /// addresses through without error.
        /// </summary>
        public Dictionary<Address, int> ModifyVRFIdsToHandle { get; set; }
        public Dictionary<Address, int> MeasuredVRFIdsToHandle { get; set; }

        public Address ElementAddress { get; set; }

        /// <summary>
        /// Inputs read only by DoModifyPreparations. Any of the three may be null, and that pass is
        /// then skipped.
        /// </summary>
        public ICollection<IProtocolDependentElement> PdesToLoad { get; set; }
        public ICollection<PDEModificationInfo> PdesToModify { get; set; }
        public ICollection<IProtocolDependentElement> PdesToUnload { get; set; }

        public OSPF OSPF { get; set; }
        public IOSPF MeasuredModel { get; set; }
        public bool EnableRelayInformationOption { get; set; }
        /// <summary>
        /// Holds VRF ids rather than addresses, each listed once, for VRFs whose global OSPF
        /// parameters must be applied again.
        /// </summary>
        public List<int> VRFToUpdateGlobalParameters { get; set; }

        /// <summary>
        /// Replaces every result collection with a new empty one. The input properties (OSPF,
        /// MeasuredModel, ElementAddress and the PDE lists) are left as they are.
        /// </summary>
        private void Init()
        {
            VRFIds = new Dictionary<Address, int>();
            MeasuredVRFIds = new Dictionary<Address, int>();
            MeasuredVRFIdsToHandle = new Dictionary<Address, int>();
            VRFIdsToHandle = new Dictionary<Address, int>();
            ModifyVRFIdsToHandle = new Dictionary<Address, int>();
            VrfAddressesOnCurrentElement = new List<Address>();
            VRFToUpdateGlobalParameters = new List<int>();
        }

        public void DoPreparations(INetworkConfigurator nc)
        {
            Init();

            foreach (var pde in OSPF.DependentElements)
            {
                var vrf = pde.NcElement as IVirtualRouter;
                if (vrf == null)
                {
                    continue;
                }
                var vrfAddress = vrf.Address;
                // A shared VRF goes into VRFIdsToHandle only when this OSPF is its owner protocol;
                // every VRF still goes into VRFIds below.
                if (pde.Shared && OSPF.Address.Equals(pde.OwnerProtocol.Address))
                {
                    VRFIdsToHandle.Add(vrfAddress, vrf.VRFId);
                }

                if (!VRFIds.ContainsKey(vrfAddress))
                {
                    VRFIds.Add(vrfAddress, vrf.VRFId);
                }
                if (vrf.LoadOwner.Address.Equals(ElementAddress) && !VrfAddressesOnCurrentElement.Contains(vrfAddress))
                {
                    VrfAddressesOnCurrentElement.Add(vrfAddress);
                }
            }
        }

        public void DoUnloadPreparations(INetworkConfigurator nc)
        {
            Init();
            foreach (var pde in OSPF.DependentElements)
            {
                var vrf = pde.NcElement as IVirtualRouter;
                if (vrf == null)
                {
                    continue;
                }
                // When unloading, a shared VRF is handled if this OSPF is the only protocol left
                // for it, not by ownership as in DoPreparations.
                if (pde.Shared && OSPF.IsOnlyProtocolForSharedElement(pde))
                {
                    VRFIdsToHandle.Add(vrf.Address, vrf.VRFId);
                }

                if (!VRFIds.ContainsKey(vrf.Address))
                {
                    VRFIds.Add(vrf.Address, vrf.VRFId);
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary. A later preparation call makes Init assign a new
        /// dictionary, so a reference taken earlier no longer matches the helper's current data.
        /// </summary>
        public Dictionary<Address, int> RouterIDsToHandle()
        {
            return VRFIdsToHandle;
        }

        public Dictionary<Address, int> RouterIDs()
        {
            return VRFIds;
        }

        /// <summary>
        /// Generates lists of Virtual Router IDs needed by other methods in the OSPFModifyHandler
        /// </summary>
        /// <param name="networkConfigurator"></param>
        public void DoModifyPreparations(INetworkConfigurator networkConfigurator)
        {
            Init();
            //Unload List of VRFs
            var unloadList = PdesToUnload;
            if (unloadList != null)
            {
                // Precondition: MeasuredModel must be an OSPF whenever the unload list contains a
                // shared VRF. Otherwise measuredOSPF is null at the call below.
                var measuredOSPF = MeasuredModel as OSPF;
                foreach (var unloadProtocolDependentElement in unloadList)
                {
                    var vrf = unloadProtocolDependentElement.NcElement as IVirtualRouter;
                    if (vrf == null)
                    {
                        continue;
                    }
                    if (unloadProtocolDependentElement.Shared && measuredOSPF.IsOnlyProtocolForSharedElement(unloadProtocolDependentElement))
                    {
                        MeasuredVRFIdsToHandle.Add(vrf.Address, vrf.VRFId);
                    }

                    if (!MeasuredVRFIds.ContainsKey(vrf.Address))
                    {
                        MeasuredVRFIds.Add(vrf.Address, vrf.VRFId);
                    }
                }
            }

            var loadList = PdesToLoad;
            if (loadList != null)
            {
                foreach (var loadableDependentElement in loadList)
                {
                    var vrf = loadableDependentElement.NcElement as IVirtualRouter;
                    if (vrf == null)
                    {
                        continue;
                    }
                    // Same ownership rule as in DoPreparations, applied to the elements about to
                    // be loaded.
                    if (loadableDependentElement.Shared && OSPF.Address.Equals(loadableDependentElement.OwnerProtocol.Address))
                    {
                        VRFIdsToHandle.Add(vrf.Address, vrf.VRFId);
                    }

                    if (!VRFIds.ContainsKey(vrf.Address))
                    {
                        VRFIds.Add(vrf.Address, vrf.VRFId);
                    }
                }
            }

            if (PdesToModify != null)
            {
                foreach (var distributionModificationInfo in PdesToModify)
                {
                    var vrf = distributionModificationInfo.ExpectedPDE.NcElement as IVirtualRouter;
                    if (vrf == null)
                    {
                        continue;
                    }
                    if (distributionModificationInfo.ExpectedPDE.Shared && OSPF.Address.Equals(distributionModificationInfo.ExpectedPDE.OwnerProtocol.Address))
                    {
                        // Unlike the load and unload passes, a repeated address is tolerated here.
                        ModifyVRFIdsToHandle.AddIfNotExists(vrf.Address, vrf.VRFId);
                    }

                    if (!VRFIds.ContainsKey(vrf.Address))
                    {
                        VRFIds.Add(vrf.Address, vrf.VRFId);
                    }
                }
            }

            // Also records every VRF currently on the new OSPF, including ones that appear in none
            // of the change lists.
            foreach (var dependentOnModifiedOSPF in OSPF.DependentElements)
            {
                var vrf3 = dependentOnModifiedOSPF.NcElement as IVirtualRouter;
                if (vrf3 == null)
                {
                    continue;
                }
                if (!VRFIds.ContainsKey(vrf3.Address))
                {
                    VRFIds.Add(vrf3.Address, vrf3.VRFId);
                }

                //if the route distribution mechanism or the compatibility is changed, there is need to do global ospf configurations to all dependent ospf-enabled elements
                if (OSPF.AreaSummarize != MeasuredModel.AreaSummarize || OSPF.Rfc1583Compatible != MeasuredModel.Rfc1583Compatible)
                {
                    // Example: AreaSummarize changed from false to true. Every VRF of this OSPF
                    // loaded by loadableElement is then listed once by its VRFId, whether or not
                    // it was in a change list.
                    if (vrf3.LoadOwner == loadableElement && !VRFToUpdateGlobalParameters.Contains(vrf3.VRFId))
                    {
                        VRFToUpdateGlobalParameters.Add(vrf3.VRFId);
                    }
                }

            }

            // Mirrors the previous loop for the measured model, so MeasuredVRFIds covers all of
            // its VRFs, without the global parameter check.
            foreach (var dependentOnMeasureOSPF in MeasuredModel.DependentElements)
            {
                var vrf2 = dependentOnMeasureOSPF.NcElement as IVirtualRouter;
                if (vrf2 == null)
                {
                    continue;
                }
                if (!MeasuredVRFIds.ContainsKey(vrf2.Address))
                {
                    MeasuredVRFIds.Add(vrf2.Address, vrf2.VRFId);
                }
            }
        }
    }
}
