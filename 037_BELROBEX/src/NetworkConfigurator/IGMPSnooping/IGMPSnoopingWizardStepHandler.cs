using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    ///     This is the base class of all IGMPSnooping Wizard steps.
    ///     It provides certain common methods which are used in these wizard steps.
    /// </summary>
    public abstract class IGMPSnoopingWizardStepHandler : Wizard.WizardStepHandler<IIgmpSnoopingWizardDataHandler, IIgmpSnoopingProtocol>
    {
        #region Constructors
        /// <summary>
        ///     Constructor to create the WizardStep
        /// </summary>
        /// <param name="nc">The associated NetConfig instance</param>
        public IGMPSnoopingWizardStepHandler(INetworkConfigurator nc) : base(nc) { }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        ///     Given the configuration parameters, this method is used to populate all the pertinent data of the wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">The contract to store, retrieve and manage data across the IGMPSnooping wizard.</param>
        /// <param name="cookie">The cookie is a programming idiom which is used to support asynchronous behavior in the current application.</param>
        /// <param name="result">Variable to monitor/ store the execution status of the command.</param>
        public abstract override void HandleThisStep(IIgmpSnoopingWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Initialize the IGMPSnooping protocol
        /// </summary>
        /// <param name="dataHandler">Contract to pass IGMPSnooping configuration data through the wizard.</param>
        /// <param name="result">Variable to monitor/ store the execution status of the command.</param>
        /// <returns>IGMPSnooping protocol instance.</returns>
        protected virtual IIgmpSnoopingProtocol InitializeIGMPSnoopingProtocol(IIgmpSnoopingWizardDataHandler dataHandler, ref MethodResult result)
        {
            // The result is reset to OK first, so errors left from an earlier step never carry
            // over into this one.
            result = MethodResult.OK;

            // The selected address may point to an element of another kind or to nothing;
            // FindElement is asked for an IService, and a null result is handled below.
            var vlanService = base.FindElement<IService>(dataHandler.SelectedVLAN);
            //// Fail if the Vlan service is not vlan based
            if (vlanService == null || !vlanService.IsVlanBased)
            {
                // The selected address is attached to the error so the user can see which
                // selection was rejected; no protocol is built and Protocol keeps its earlier
                // value.
                result.AddNcErrorCode(NCErrorCode.NoVLANSelected, dataHandler.SelectedVLAN);
                return null;
            }

            // The new instance replaces Protocol even when the constructor reports an error
            // through result, so callers must check result before using the returned protocol.
            Protocol = new IGMPSnooping(NetworkConfigurator, vlanService, ref result);

            return Protocol;
        }

        /// <summary>
        ///     Serializes the protocol, GUI activity and any associated data model to the wizard data handler.
        /// </summary>
        /// <param name="dataHandler">The data handler which will have been set when this step was executed.</param>
        protected void SerializeProtocolToDataHandler(IIgmpSnoopingWizardDataHandler dataHandler)
        {
            // Passing null makes the card list come from Protocol.CardProperties.
            SerializeProtocolToDataHandler(dataHandler, null);
        }

        /// <summary>
        ///     Serializes the protocol, GUI activity and any associated data model to the wizard data handler.
        /// </summary>
        /// <param name="dataHandler">The data handler which will have been set when this step was executed.</param>
        /// <param name="cardList">The dictionary for the selected cards</param>
        protected void SerializeProtocolToDataHandler(IIgmpSnoopingWizardDataHandler dataHandler, Dictionary<Address, IGMPSnoopingCardProperty> cardList)
        {
            // When no protocol was initialized, the data handler is left untouched, keeping
            // whatever earlier steps stored.
            if (Protocol != null)
            {
                dataHandler.SelectedVLAN = Protocol.Service.Address;
                // A caller-supplied card dictionary takes precedence over the protocol's own, so a
                // step can store a filtered or edited card selection without changing the
                // protocol.
                dataHandler.IGMPSnoopingCards = (cardList != null) ? cardList : Protocol.CardProperties;
                // Ports always come from the protocol; only the card list can be overridden.
                dataHandler.IGMPSnoopingPorts = Protocol.PortProperties;
                dataHandler.MaxResponseTime = Protocol.MaximumResponseTime;
                dataHandler.QueryInterval = Protocol.QueryInterval;
                dataHandler.OperationalVersion = Protocol.OperationalVersion;
                // The handler fields set here are the ones later steps read back, so a new
                // protocol property the wizard needs must be copied here as well.
                dataHandler.Name = Protocol.Name;
            }
        }
        #endregion protected Methods
    }
}
