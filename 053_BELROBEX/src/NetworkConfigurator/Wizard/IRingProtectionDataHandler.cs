using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard data handler to be used in the Ring Protection Wizards.
    /// </summary>
    public interface IRingProtectionDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// The current step of the protection wizards. Activates the needed work flows.
        /// </summary>
        RingProtectionWizardStep WizardStep { get; set; }

        /// <summary>
        /// The created ring protection protocol.
        /// </summary>
        Address CreatedProtocol { get; set; }

        /// <summary>
        /// The name to be used in the protection wizards.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The vlan Id to be used in the wizards.
        /// </summary>
        int VlanId { get; set; }

        /// <summary>
        /// All external devices involved in the ring protection. 
        /// </summary>
        List<Address> InvolvedExternalDevices { get; set; }

        /// <summary>
        /// All monitored links used or to be used for the interconnection.
        /// </summary>
        List<LinkAddress> InvolvedMonitoredLinks { get; set; }

        /// <summary>
        /// All available services or the services to be affected.
        /// </summary>
        Dictionary<Address, int> AvailableServices { get; set; }

        /// <summary>
        /// All affected local services. These are all services of type Layer 2, equipped on the ring protection nodes.
        /// </summary>
        Dictionary<Address, int> AffectedLocalServices { get; set; }

        /// <summary>
        /// All affected data services. 
        /// </summary>
        Dictionary<Address, int> AffectedDataServices { get; set; }

        /// <summary>
        /// The currently selected service in a case of a select one case.
        /// </summary>
        Address SelectedServiceAddress { get; set; }

        /// <summary>
        /// All data services and their vlan tag.
        /// </summary>
        Dictionary<Address, int> DataServices { get; set; }

        /// <summary>
        /// All connections involved in the protection wizards.
        /// </summary>
        List<Address> InvolvedConnections { get; set; }

        /// <summary>
        /// All available port combinations for a GetAvailablePortCombinations step. 
        /// </summary>
        List<Tuple<Address, Address>> AvailablePortCombinations { get; set; }

        /// <summary>
        /// All relevant nodes of interest in a given step. Could be ring nodes or nodes of a selected service.
        /// </summary>
        List<Address> NodesOfInterest { get; set; }

        /// <summary>
        /// All relevant cards of interest in a given step.
        /// </summary>
        List<Address> CardsOfInterest { get; set; }

        /// <summary>
        /// Flag to check if the ring protection service is Port based.
        /// </summary>
        bool IsPortBased { get; set; }

        /// <summary>
        /// The selected ports at the beginning of a retrieve case.
        /// </summary>
        List<Address> InsertedPorts { get; set; }

    }

    /// <summary>
    /// Enum to be used to switch the individual steps of the ring protection wizards.
    /// </summary>
    public enum RingProtectionWizardStep
    {
        /// <summary>
        /// The step order here is not a required execution order; the handler switches on
        /// WizardStep for each call.
        /// </summary>
        GetAvailableServices,
        VerifyRingProtection,
        GetAvailablePortCombinations,
        CreateRingProtection,
        RetrieveRingProtection,
        ModifyRingProtection,
        VerifyName,
        VerifyServices,
        GetNodesOfInterest,
        VerifyProtocolsOnPort,
        VerifyVlanId,
        VerifyRingId
    }
}
