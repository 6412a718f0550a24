/*
 * Wraps a wizard data object in typed properties, each bound to a named entry. Addresses are kept
 * as lists of involved elements, numbers and strings as properties with defaults, and the
 * candidate LSP list as a table. The wizard step is stored as an int and cast to and from the
 * enum.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;


namespace BELROBEX.LspPingAndTraceWizard
{
    public class LspPingAndTraceDataHandler : WizardDataHandler
    {
        /// <summary>
        /// WizardStep casts the stored int straight to this enum, so an int that matches no member
        /// still casts without error.
        /// </summary>
        public enum LspPingAndTraceWizardStep
        {
            CheckNodeSelection = 0,
            GetPossibleLsps = 1,
        }

        public LspPingAndTraceWizardStep WizardStep
        {
            get { return (LspPingAndTraceWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int) value; }
        }

        public BELROBEX.Common.Address Connection
        {
            get
            {
                // The getter returns null unless the list holds exactly one address, so both an
                // empty list and one with several entries read as null.
                if (WizardData.GetInvolvedElements<BELROBEX.Common.Address>("Connection").Count == 1)
                {
                    return WizardData.GetInvolvedElements<BELROBEX.Common.Address>("Connection")[0];
                }
                return null;
            }
            set
            {
                // The list is cleared before adding, which keeps it to the single entry that the
                // getter's count-of-one check needs.
                WizardData.ClearInvolvedElementList("Connection");
                WizardData.AddInvolvedElement("Connection", value);
            }
        }

        public BELROBEX.Common.Address SourceNode
        {
            get
            {
                if (WizardData.GetInvolvedElements<BELROBEX.Common.Address>("SourceNode").Count == 1)
                {
                    return WizardData.GetInvolvedElements<BELROBEX.Common.Address>("SourceNode")[0];
                }
                return null;
            }
            set
            {
                WizardData.ClearInvolvedElementList("SourceNode");
                WizardData.AddInvolvedElement("SourceNode", value);
            }
        }

        public BELROBEX.Common.Address DestinationNode
        {
            get
            {
                if (WizardData.GetInvolvedElements<BELROBEX.Common.Address>("DestinationNode").Count == 1)
                {
                    return WizardData.GetInvolvedElements<BELROBEX.Common.Address>("DestinationNode")[0];
                }
                return null;
            }
            set
            {
                WizardData.ClearInvolvedElementList("DestinationNode");
                WizardData.AddInvolvedElement("DestinationNode", value);
            }
        }

        public int LspId
        {
            // An unset value reads as 0. The node-check step only accepts any LSP when this is -1,
            // so callers who want any LSP must set -1 themselves.
            get { return WizardData.GetProperty<int>("LspId", 0); }
            set { WizardData.SetProperty("LspId", value); }
        }

        public List<PossibleLsps> PossibleLsps
        {
            // The list is written to and read back from the "PossibleLsps" table through the base
            // helpers.
            get { return GetListFromTable<PossibleLsps>("PossibleLsps"); }
            set { SaveListToTable(value, "PossibleLsps"); }
        }

        /// <summary>
        /// Default constructor to enable wizard persistency 
        /// </summary>
        public LspPingAndTraceDataHandler() : base()
        {
        }

        /// <summary>
        /// Wraps wizard data that already exists, for example data passed in by the wizard when it
        /// resolves a handler.
        /// </summary>
        public LspPingAndTraceDataHandler(WCFWizardData wizardData)
            : base(wizardData)
        {
        }

        public LspPingAndTraceDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        //Lsp ping/trace
        public string TunnelIndex
        {
            get { return WizardData.GetProperty<string>("TunnelIndex", string.Empty); }
            set { WizardData.SetProperty("TunnelIndex", value); }
        }

        public int FullTunnelIdentifier
        {
            // The getter and setter use the same key spelling, "FullTunnelidentifier"; a new
            // accessor must use it too.
            get { return WizardData.GetProperty<int>("FullTunnelidentifier", 0); }
            set { WizardData.SetProperty("FullTunnelidentifier", value); }
        }
    }

}
