/*
 * Gathers the values needed to build IGMP scenarios for one loadable element during creation. The
 * caller fills the PDE collections, LoadableElementNC and Protocol, then calls DoPreparations.
 * That method finds the selected virtual router owned by the element and records its VRF id. It
 * then scans the PDEs related to the element to pick the VLAN, the interface id within the VRF,
 * and whether the VRF binding is added or removed. Finally it copies the protocol's current
 * settings into flat properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public class IgmpCreateHelper : IIgmpHelper
    {

        #region Public Properties
        /// <summary>
        /// Reuses the Action enum declared on IgmpModifyHelper; stays Nothing unless a related PDE
        /// with a protocol address is found.
        /// </summary>
        public IgmpModifyHelper.Action VrfAction { get; set; } = IgmpModifyHelper.Action.Nothing;

        public ICollection<IProtocolDependentElement> PdesToLoad { get; set; } = new List<IProtocolDependentElement>();

        public ICollection<PDEModificationInfo> PdesToModify { get; set; } = new List<PDEModificationInfo>();

        public ICollection<IProtocolDependentElement> PdesToUnload { get; set; } = new List<IProtocolDependentElement>();

        public ILoadableElementNC LoadableElementNC { get; set; }

        public IIGMP Protocol { get; set; }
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

        public void DoPreparations()
        {
            // Reset first so that a repeated call does not keep an action from an earlier run.
            VrfAction = IgmpModifyHelper.Action.Nothing;
            IVirtualRouter vrf = Protocol.SelectedVirtualRouters.FirstOrDefault(v => v.LoadOwner.Equals(LoadableElementNC));
            // With no owned virtual router the method returns here, leaving VRFId, the VLAN, the
            // interface id and the copied settings as they were.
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
                        // vi is null when the service element does not implement
                        // IVrfEnabledInterface; GetUsedInterfaceID receives it as it is.
                        InterfaceId = vrf.GetUsedInterfaceID(vi, ref result);
                    }
                    if (pde.NcElement != null && pde.NcElement.AddressType == AddressType.ProtocolAddress)
                    {
                        VrfAction = IgmpModifyHelper.Action.Add;
                    }
                }
            }
            // Unload PDEs are scanned after load PDEs. A related protocol-address PDE here turns
            // an Add into Remove, and a related service-address PDE overwrites the VLAN and
            // interface id.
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
                        VrfAction = IgmpModifyHelper.Action.Remove;
                    }
                }
            }
            ImmediateLeave = Protocol.ImmediateLeave;
            LastMemberQueryInterval = Protocol.LastMemberQueryInterval;
            QueryInterval = Protocol.QueryInterval;
            QueryMaxRespTime = Protocol.QueryMaxRespTime;
            Robustness = Protocol.Robustness;
            Version = Protocol.Version;
        }
    }
}
