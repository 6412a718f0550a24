using System.Collections.Generic;
using System.Data;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Defines the Wizard data handler necessary for MacTable configuration.
    /// </summary>
    public interface IXtranMacTableWizardDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// The actual step of the XtranMacTable wizard.
        /// </summary>
        XtranMacTableWizardStep WizardStep { get; set; }

        /// <summary>
        /// The Address of the actual node processed in the Mactable Page.
        /// </summary>
        Address NodeAddress { get; set; }

        /// <summary>
        /// Stores the combination of isMacLimitationEnabled and MaxMacTableEntries controldata. All nodes read from the Network are stored in this dictionary.
        /// </summary>
        Dictionary<Address, bool> AllNodeMacLimitsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the combination of isMacLimitationEnabled and MaxMacTableEntries controldata for the processed Node.
        /// </summary>
        bool MacLimitsEnabledForThisNode { get; set; }

        /// <summary>
        /// Dictionary holding the state of MacAddressLimitation for services. Used to detect configuration changes.
        /// </summary>
        Dictionary<Address, int> ServiceMacAddressLimits { get; set; }

        /// <summary>
        /// Store the mac limit configuration in Wizard datahandler.
        /// </summary>
        /// <param name="serviceAddress">The service for which a mac address is configured.</param>
        /// <param name="newLimit">The new mac address limit for the service.</param>
        void SetMacLimitConfigurationForService(Address serviceAddress, int newLimit);

        /// <summary>
        /// Deletes all entries from the mac limitation configuraiton (<see cref="ServiceMacAddressLimits"/>). 
        /// </summary>
        void ClearMacLimitConfiguration();

        /// <summary>
        /// Gets or sets the datatable holding the results of the read mac table entries request.
        /// </summary>
        DataTable CurrentMeasuredMacTable { get; set; }
    }

    /// <summary>
    /// Provides the data exchange mechanisms for the wizard steps responsible for the StickyMAC configuration.
    /// </summary>
    public interface IXtranStickyMacWizardDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// Gets or sets the actual wizard page
        /// </summary>
        XtranStickyMacWizardStep WizardStep { get; set; }

        /// <summary>
        /// Gets or sets the sticky mac enabled ability for all node's vfis.
        /// </summary>
        Dictionary<Address, bool> ServiceStickyMacEnabled { get; set; }

        /// <summary>
        /// Gets or sets the Address of the actually proccesed service, which is needed since the wizard processes every vfi.
        /// </summary>
        Address ServiceAddress { get; set; }

        /// <summary>
        /// Gets or sets the actual state of the sticky mac configuration of the service; either enabled or disabled for whole service.
        /// </summary>
        bool ServiceStickyMacState { get; set; }

        /// <summary>
        /// Stores the sticky mac enabled on the node.
        /// </summary>
        /// <param name="serviceAddress">The address of the service whose node is relevant.</param>
        /// <param name="enabled">The stickymac value to configure.</param>
        void ConfigureStickyMacEnabledForService(Address serviceAddress, bool enabled);

        /// <summary>
        /// Removes a trusted port from the NAND- network tree and adds it to the vfi- network tree
        /// </summary>
        /// <param name="service">The service which should get the trusted port.</param>
        /// <param name="port">The port which is added</param>
        void RemoveTrustedPort(Address service, Address port);

        /// <summary>
        /// Moves a removed trusted port back from the ToBeTrusted- NetworkTree to the NAND- Network tree.
        /// </summary>
        /// <param name="service">The service which should not get the trusted port.</param>
        /// <param name="port">The port which is removed</param>
        void AddTrustedPort(Address service, Address port);

        /// <summary>
        /// The wizard data of the available trusted ports to configure
        /// </summary>
        Dictionary<Address, List<Address>> AvailableTrustedPorts { get; set; }

        /// <summary>
        /// The wizard data of the selected trusted ports which are be configured
        /// </summary>
        Dictionary<Address, List<Address>> TrustedPorts { get; set; }
    }
}
