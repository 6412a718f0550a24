/*
 * Declares the wizard's step enumeration and the data handler contract that holds its state:
 * candidate and selected service and port addresses, static MAC tables, and static MAC counts
 * keyed by address.
 */
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Members take implicit values 0 through 6 in declaration order, so inserting or reordering
    /// members changes their numbers.
    /// </summary>
    public enum StaticMacTableWizardStep
    {
        RetrieveStaticMacTableEnabledServices,
        RetrieveStaticMacTableEnabledNodeCount,
        RetrieveAvailablePortsForProbedService,
        ImportStickyMacTableForServicePortCombination,
        ImportStickyMacTableForNode,
        RetrieveStaticMacTableConfig,
        ApplyStaticMacTableConfig
    }

    public interface IStaticMacTableWizardDataHandler : IWizardDataHandler
    {
        StaticMacTableWizardStep WizardStep
        {
            get;
            set;
        }

        List<Address> AvailableServices
        {
            get;
            set;
        }

        Address ProbePortsServiceAddress
        {
            get;
            set;
        }

        List<Address> AvailablePorts
        {
            get;
            set;
        }

        Address SelectedServiceAddress
        {
            get;
            set;
        }

        Address SelectedPortAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Each entry pairs a MAC string with a StaticMacSourcetype, the same shape the addon
        /// builds for a port.
        /// </summary>
        List<StaticMacAddress> StaticMacTable
        {
            get;
            set;
        }

        List<StaticMacAddress> RetrievedMacTable
        {
            get;
            set;
        }

        List<StaticMacAddress> NewRetrievedMacTable
        {
            get;
            set;
        }

        /// <summary>
        /// Static MAC counts keyed by service address; the next two are keyed by port and node
        /// address.
        /// </summary>
        Dictionary<Address, int> StaticMacsPerService
        {
            get;
            set;
        }

        Dictionary<Address, int> StaticMacsPerPort
        {
            get;
            set;
        }

        Dictionary<Address, int> StaticMacsPerNode
        {
            get;
            set;
        }
        int OtherMacsOnNode
        {
            get;
            set;
        }
    }
}
