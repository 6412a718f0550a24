/*
 * Base for IGMP wizard steps, which share the Protocol held by the generic WizardStepHandler.
 * InitializeIgmp builds a new IGMP on the service found at the data handler's selected VLAN
 * address. SerializeProtocolToDataHandler does the reverse of what CreateIgmpHandler applies: it
 * copies a protocol's settings, service address, VRF addresses and name back into the data
 * handler.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using System;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public abstract class IgmpWizardStepHandler
       : WizardStepHandler<IIgmpDataHandler, IIGMP>, IIgmpWizardStepHandler
    {
        public IgmpWizardStepHandler(INetworkConfigurator nc) :
            base(nc)
        {
        }

        public abstract override void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);

        protected virtual IIGMP InitializeIgmp
            (IIgmpDataHandler dataHandler, ref MethodResult result)
        {
            IService selectedVlan = FindElement<IService>(dataHandler.SelectedVLAN);
            // The new protocol is also stored in Protocol before it is returned; result is passed
            // on to the constructor.
            Protocol = new IGMP(NetworkConfigurator, selectedVlan, ref result);
            return Protocol;
        }
        protected void SerializeProtocolToDataHandler(IIgmpDataHandler dataHandler)
        {
            // Does nothing without a protocol, leaving the data handler's values unchanged.
            if (Protocol != null)
            {
                dataHandler.SelectedVLAN = Protocol.Service.Address;
                dataHandler.QueryInterval = Protocol.QueryInterval;
                dataHandler.QueryMaxResponseTime = Protocol.QueryMaxRespTime;
                dataHandler.ImmediateLeave = Protocol.ImmediateLeave;
                dataHandler.LastMemberQueryInterval = Protocol.LastMemberQueryInterval;
                dataHandler.Robustness = Protocol.Robustness;
                dataHandler.Version = Protocol.Version;
                
                dataHandler.LoadSelectedVRFs(Protocol.SelectedVirtualRouters.ToAddressList());
                dataHandler.Name = Protocol.Name;
            }
        }
    }
}
