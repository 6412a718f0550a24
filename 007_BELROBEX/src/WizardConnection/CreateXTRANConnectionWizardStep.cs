namespace BELROBEX.WizardConnection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Extensions;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;

    /// <summary>
    /// Create the Xtran Connection in the Network Configurator
    /// Activate the connection 
    /// </summary>
    internal class CreateXTRANConnectionWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateXTRANConnectionWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public CreateXTRANConnectionWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        #region Public Properties

        /// <inheritdoc />
        /// <summary>
        /// Returns whether or not the changes made should be sent to subscribing clients.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [should send notifications]; otherwise, <c>false</c>.
        /// </value>
        public override bool ShouldSendNotifications
        {
            get
            {
                // Creating the connection changes the network, so subscribed clients must be told.
                return true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Handles the step
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">MethodResult to record status/error</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            AssignDefaultLabelsIfNeeded(wizardDataHandler, cookie, ref result);
            DeserializeDataHandler(wizardDataHandler, true, ref result);
            if (result.Success)
            {
                if (result.Success)
                {
                    // The connection is enabled only after it has been built without errors.
                    this.CreatedXtranConnection.Enable(ref result);
                }

                if (result.Success)
                {
                    this.AddChangedElement(this.CreatedXtranConnection);

                    // Logged with a readable topology name instead of the enum value.
                    this.AddLogEvent(cookie, (LogEventCode)30, this.CreatedXtranConnection.Address, this.GetTopologyName(this.CreatedXtranConnection.TopologyType));

                    // Stores the new address so later steps, such as retrieval, can find the
                    // connection.
                    wizardDataHandler.XTRANConnection = this.CreatedXtranConnection.Address;
                    wizardDataHandler.XTRANConnectionInfo = this.CreatedXtranConnection.ConnectionInfo;

                    SerializeToDatahandler(wizardDataHandler);

                    this.Protocol = this.CreatedXtranConnection;

                    if (this.CreatedXtranConnection.UseSharedLsps)
                    {
                        // Other connections sharing the LSPs of this one are notified as well,
                        // since their LSPs changed too; the new connection itself is excluded.
                        var con = this.CreatedXtranConnection.LSPs.SharedLsps().SelectMany(lsp => lsp.Connections).Distinct(ReferenceEqualityComparer<IXtranConnection>.Default);
                        var lspConnections = new List<IXtranConnection>();
                        lspConnections.Add(this.CreatedXtranConnection);
                        foreach (var otherConnection in con.Except(lspConnections))
                        {
                            otherConnection.NotificationHandlerProperties.ConnectionUpdated(otherConnection.Address);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the topology.
        /// </summary>
        /// <param name="topologyType">Type of the topology.</param>
        /// <returns>Name of the topology.</returns>
        private string GetTopologyName(NCDefinitions.TopologyTypes topologyType)
        {
            switch (topologyType)
            {
                case NCDefinitions.TopologyTypes.Point2Point:
                    return "Point-to-Point";
                case NCDefinitions.TopologyTypes.Ring:
                    return "Logical Ring";
                case NCDefinitions.TopologyTypes.Mesh:
                    return "Multipoint";
                default:
                    // Topologies without a display name fall back to the enum name.
                    return topologyType.ToString();
            }
        }
        #endregion
    }
}
