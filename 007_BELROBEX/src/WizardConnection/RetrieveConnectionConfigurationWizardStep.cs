/*
 * Loads the connection named in the wizard data into CreatedXtranConnection and writes its
 * settings back into the wizard data, offering all four topology types. In extended mode, and only
 * for ring connections, it also records for every link of every LSP the LSP QoS index at the
 * source port and at the destination port. If the connection cannot be found, an elementNotFound
 * error is recorded and the wizard data is left untouched.
 */
namespace BELROBEX.WizardConnection
{
    using System.Collections.Generic;
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;

    /// <summary>
    /// Retrieves the connection configuration
    /// </summary>
    internal class RetrieveConnectionConfigurationWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Fixed per instance; it decides whether WanPortQosIndexes is filled.
        /// </summary>
        private readonly bool extendedRetrieve;

        /// <summary>
        /// Initializes a new instance of the <see cref="RetrieveConnectionConfigurationWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        /// <param name="extended">fills datahandler with information regarding WANPort P2P destination port QoS index</param>
        public RetrieveConnectionConfigurationWizardStep(INetworkConfigurator nc, bool extended = false)
            : base(nc)
        {
            // False by default, so a plain retrieve skips the QoS index pass.
            this.extendedRetrieve = extended;
        }

        /// <summary>
        /// Handles the step
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result MethodResult to record status/error</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Stored in the base-class property that the rest of this method works on.
            this.CreatedXtranConnection = this.FindElement<IXtranConnection>(wizardDataHandler.XTRANConnection);

            if (this.CreatedXtranConnection == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.XTRANConnection));
                // The early return means nothing below runs without a connection.
                return;
            }

            this.SerializeToDatahandler(wizardDataHandler);

            // The list is replaced as a whole, whatever topology the connection itself has.
            wizardDataHandler.AvailableTopologies = new List<int> { (int)NCDefinitions.TopologyTypes.Point2Point,
                                                                    (int)NCDefinitions.TopologyTypes.Ring,
                                                                    (int)NCDefinitions.TopologyTypes.Mesh,
                                                                    (int)NCDefinitions.TopologyTypes.SubRing };

            if (this.extendedRetrieve && this.CreatedXtranConnection is IRingXtranConnection)
            {
                // A new list replaces any previous entries, so repeated runs do not add up;
                // outside the extended ring case the property is left unchanged.
                wizardDataHandler.WanPortQosIndexes = new List<KeyValuePair<Address, int>>() as IList<KeyValuePair<Address, int>>;

                foreach (ILSP lsp in this.CreatedXtranConnection.LSPs)
                {
                    foreach (IWanLink link in lsp.Links)
                    {
                        LSPLink lspLink = lsp.FindLspLink(link);

                        // Two entries are added per link, the from-port with the source index and
                        // the to-port with the destination index; for example, an LSP over two
                        // links adds four pairs, and a port used by several links appears more
                        // than once.
                        wizardDataHandler.WanPortQosIndexes.Add(new KeyValuePair<Address, int>(link.FromPort.Address, lspLink.SourcePortLspIndex));
                        wizardDataHandler.WanPortQosIndexes.Add(new KeyValuePair<Address, int>(link.ToPort.Address, lspLink.DestinationPortLspIndex));
                    }
                }
            }
        }
    }
}
