/*
 * Combines the network configurator contract with its callback, ping, tracer, server and
 * long-running contracts into one client interface. It adds events whose delegate types are nested
 * in WCFNetworkConfiguratorClient. Channel lifetime is handled through CreateChannel, Connect,
 * CloseChannel and CloseConnection.
 */
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public interface INC_WCF_Client : IWCFNetworkConfiguratorCallback, IWCFPingCallback, IWCFNetworkConfigurator, IWCFTracer,
        IWCFPingable,
        IWCFServer,
        ILongRunningWcf
    {
        /// <summary>
        /// Single-element and batch variants exist for both add and delete, so a subscriber that
        /// wants every change must handle both.
        /// </summary>
        event WCFNetworkConfiguratorClient.ElementAddedDelegate ElementAddedEvent;
        event WCFNetworkConfiguratorClient.ElementDeletedDelegate ElementDeletedEvent;
        event WCFNetworkConfiguratorClient.ElementsAddedDelegate ElementsAddedEvent;
        event WCFNetworkConfiguratorClient.ElementsDeletedDelegate ElementsDeletedEvent;
        event WCFNetworkConfiguratorClient.ElementAddressChangedDelegate ElementAddressChangedEvent;
        event WCFNetworkConfiguratorClient.ElementCompositionChangedDelegate ElementCompositionChangedEvent;
        event WCFNetworkConfiguratorClient.ElementPropertyChangedDelegate ElementPropertyChangedEvent;
        event WCFNetworkConfiguratorClient.ProtocolUpdatedDelegate ProtocolUpdatedEvent;
        event WCFNetworkConfiguratorClient.ServiceUpdatedDelegate ServiceUpdatedEvent;
        event WCFNetworkConfiguratorClient.ConnectionUpdatedDelegate ConnectionUpdatedEvent;
        event WCFNetworkConfiguratorClient.ElementChildAddedDelegate ElementChildAddedEvent;
        event WCFNetworkConfiguratorClient.ElementChildRemovedDelegate ElementChildRemovedEvent;
        event WCFNetworkConfiguratorClient.FeedbackReceivedDelegate FeedbackReceived;
        event WCFNetworkConfiguratorClient.ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;
        event WCFNetworkConfiguratorClient.ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;

        /// <summary>
        /// The interface both extends IWCFNetworkConfigurator and holds one in Client, and the
        /// setter lets that inner instance be replaced.
        /// </summary>
        IWCFNetworkConfigurator Client { get; set; }
        /// <summary>
        /// Close this connection.
        /// </summary>
        void CloseConnection();
        void CloseChannel();
        void CreateChannel();
        void Connect();
    }
}
