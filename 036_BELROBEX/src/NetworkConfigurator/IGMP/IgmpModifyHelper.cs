/*
 * Collects the values needed to build an IGMP modification scenario for one loadable element.
 * DoPreparations finds the virtual router in Protocol owned by the element and scans the related
 * PDEs to load and unload, taking the VLAN, the interface id and the VRF action from them. It then
 * copies the protocol settings. When no PDE is loaded, unloaded or modified, the interface id is
 * taken instead from the matching virtual router in MeasuredModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public class IgmpModifyHelper : IIgmpHelper
    {
        #region Actions

        /// <summary>
        /// Whether the element's VRF binding is added, removed or left unchanged; IgmpCreateHelper
        /// uses it as well.
        /// </summary>
        public enum Action
        {
            Add, Remove, Nothing
        }

        #endregion Actions

        #region Public Properties

        public Action VrfAction { get; set; } = Action.Nothing;
        public ICollection<IProtocolDependentElement> PdesToLoad { get; set; } = new List<IProtocolDependentElement>();
        public ICollection<PDEModificationInfo> PdesToModify { get; set; } = new List<PDEModificationInfo>();
        public ICollection<IProtocolDependentElement> PdesToUnload { get; set; } = new List<IProtocolDependentElement>();
        public ILoadableElementNC LoadableElementNC { get; set; }
        public IIGMP Protocol { get; set; }
        /// <summary>
        /// Second IGMP model, read only when all three PDE collections are empty; it must be
        /// non-null in that case.
        /// </summary>
        public IIGMP MeasuredModel { get; set; }
        public Address SelectedVLAN { get; set; }

        public bool ImmediateLeave { get; set; }
        public int LastMemberQueryInterval { get; set; }
        public int QueryInterval { get; set; }
        public int QueryMaxRespTime { get; set; }
        public int Robustness { get; set; }
        public int Version { get; set; }

        public int InterfaceId { get; set; }
        public int VRFId { get; set; }

        #endregion Public Properties

        #region Public Methods and Operators

        public void DoPreparations()
        {
            // Reset so that a repeated call starts from Nothing.
            VrfAction = Action.Nothing;
            IVirtualRouter vrf = Protocol.SelectedVirtualRouters.FirstOrDefault(v => v.LoadOwner.Equals(LoadableElementNC));
            // Returning here also skips the measured-model lookup and the copying of settings.
            if (vrf == null)
            {
                return;
            }
            VRFId = vrf.VRFId;

            foreach (IProtocolDependentElement pde in PdesToLoad)
            {
                if (pde.IsRelatedToLoadableElement(LoadableElementNC))
                {
                    if (pde.NcElement != null && pde.NcElement.AddressType == AddressType.ServiceAddress)
                    {
                        SelectedVLAN = pde.NcElement.Address;
                        IVrfEnabledInterface vi = pde.NcElement as IVrfEnabledInterface;
                        var result = MethodResult.OK;
                        InterfaceId = vrf.GetUsedInterfaceID(vi, ref result);
                    }
                    if (pde.NcElement != null && pde.NcElement.AddressType == AddressType.ProtocolAddress)
                    {
                        VrfAction = Action.Add;
                    }
                }
            }
            // Processed after the loads, so a related unload overrides Add with Remove and
            // overwrites the VLAN and interface id.
            foreach (IProtocolDependentElement pde in PdesToUnload)
            {
                if (pde.IsRelatedToLoadableElement(LoadableElementNC))
                {
                    if (pde.NcElement != null && pde.NcElement.AddressType == AddressType.ServiceAddress)
                    {
                        SelectedVLAN = pde.NcElement.Address;
                        IVrfEnabledInterface vi = pde.NcElement as IVrfEnabledInterface;
                        var result = MethodResult.OK;
                        InterfaceId = vrf.GetUsedInterfaceID(vi, ref result);
                    }
                    if (pde.NcElement != null && pde.NcElement.AddressType == AddressType.ProtocolAddress)
                    {
                        VrfAction = Action.Remove;
                    }
                }
            }
            // With nothing to load, unload or modify, no PDE supplies an interface id. It is then
            // taken from the measured model's virtual router with the same address as vrf, using
            // the measured service as the interface. If no such router exists there, InterfaceId
            // keeps its previous value.
            if(!PdesToLoad.Any() && !PdesToUnload.Any() && !PdesToModify.Any())
            {
                    IVirtualRouter measuredVrf =
                        MeasuredModel.SelectedVirtualRouters.FirstOrDefault(v => v.Address.Equals(vrf.Address));
                    if (measuredVrf != null)
                    {
                        IVrfEnabledInterface vi = MeasuredModel.Service as IVrfEnabledInterface;
                        var result = MethodResult.OK;
                        InterfaceId = measuredVrf.GetUsedInterfaceID(vi, ref result);
                    }
            }

            // Settings are copied from Protocol even when the interface id came from
            // MeasuredModel.
            ImmediateLeave = Protocol.ImmediateLeave;
            LastMemberQueryInterval = Protocol.LastMemberQueryInterval;
            QueryInterval = Protocol.QueryInterval;
            QueryMaxRespTime = Protocol.QueryMaxRespTime;
            Robustness = Protocol.Robustness;
            Version = Protocol.Version;
        }

        #endregion Public Methods and Operators
    }
}
