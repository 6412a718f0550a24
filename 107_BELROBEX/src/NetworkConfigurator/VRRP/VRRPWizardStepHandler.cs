/*
 * Base class for the VRRP wizard step handlers. It keeps the protocol being worked on in the
 * inherited Protocol property. It lets subclasses create a new VRRP or copy an existing one's
 * settings into the data handler, and exposes Protocol through IVRRPWizardStepHandler.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    public abstract class VRRPWizardStepHandler : WizardStepHandler<IVRRPDataHandler, IVRRP>, IVRRPWizardStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the VRRPWizardStepHandler class.
        /// </summary>
        /// <param name="nc">The Nc instance</param>
        public VRRPWizardStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <inheritDoc/>
        public abstract override void HandleThisStep(
            IVRRPDataHandler wizardDataHandler, 
            Cookie cookie, 
            ref MethodResult result);

        /// <summary>
        /// Stores the new VRRP in Protocol as well as returning it, so a caller that assigns the
        /// return value to Protocol holds the same object. The constructor receives result by
        /// reference.
        /// </summary>
        protected virtual IVRRP InitializeVRRPProtocol(IVRRPDataHandler dataHandler, ref MethodResult result)
        {
            Protocol = new VRRP(this.NetworkConfigurator, dataHandler.Name, ref result);
            return this.Protocol;
        }

        /// <summary>
        /// Does nothing when no protocol is held. Otherwise it copies the selected interfaces,
        /// details, name and id, which the retrieve handlers then read back from the data handler.
        /// </summary>
        protected void SerializeProtocolToDataHandler(IVRRPDataHandler dataHandler)
        {
            if (this.Protocol != null)
            {
                dataHandler.SelectedInterfaces = this.Protocol.SelectedInterfaces;
                dataHandler.VRRPDetails = this.Protocol.VRRPDetails;
                dataHandler.Name = this.Protocol.Name;
                dataHandler.VRRPId = this.Protocol.VRRPId;
            }
        }

        /// <inheritdoc/>
        IVRRP IVRRPWizardStepHandler.Protocol
        {
            // This explicit implementation exposes the inherited Protocol as read-only to callers
            // that hold the interface.
            get 
            {
                return this.Protocol;
            }
        }
    }
}
