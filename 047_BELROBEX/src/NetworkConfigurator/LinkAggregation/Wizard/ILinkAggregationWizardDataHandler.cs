using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.LinkAggregation.Wizard
{
    /// <summary>
    /// wizard dataHandler for LagWizard
    /// </summary>
    public interface ILinkAggregationWizardDataHandler : IPortDependentWizardDataHandler
    {
        /// <summary>
        /// The wizard step selected by the operator.
        /// </summary>
        LinkAggregationWizardDataHandler.LinkAggregationWizardStep LinkAggregationWizardStepSelection { get; set; }
        /// <summary>
        /// Kept in wizard data, with an empty string when never set.
        /// </summary>
        string LinkAggregationPortDescription { get; set; }

        /// <summary>
        /// The remarks.
        /// </summary>
        List<ErrorCode> Remarks { get; }

        /// <summary>
        /// gets the used lag protocol 
        /// </summary>
        /// <value>The lag protocol.</value>
        LinkAggregation.LinkAggregationProtocol Protocol { get; set; }

        /// <summary>
        /// gets the parent card Element
        /// </summary>
        BELROBEX.Common.Address SelectedParentElement { get; set; }

        /// <summary>
        /// gets the result Address of a created Lag
        /// </summary>
        BELROBEX.Common.Address CreatedLinkAggregation { get; set; }

        /// <summary>
        /// list of protocols that can be affected by change/removal of the link aggregation
        /// </summary>
        /// <value>The affected protocols.</value>
        List<string> AffectedProtocols { get; set; }

        /// <summary>
        /// gets or sets the port speed
        /// </summary>
        int Speed { get; set; }
        /// <summary>
        /// gets or sets the negotiation mode
        /// </summary>
        int NegotiationMode { get; set; }
        /// <summary>
        /// gets or sets the duplex mode
        /// </summary>
        int DuplexMode { get; set; }
        /// <summary>
        /// gets or sets the flow control mode
        /// </summary>
        int FlowControl { get; set; }

        /// <summary>
        /// should the unconfiguration be performed with saving of the orignal port addresses
        /// </summary>
        bool ReturnOriginalPortAddresses { get; set; }
		
    }
}
