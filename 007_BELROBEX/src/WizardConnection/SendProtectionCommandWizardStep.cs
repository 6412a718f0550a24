/*
 * Sends a point-to-point protection command for a tunnel to one of its end nodes. The step
 * resolves the tunnel and the command's source and destination nodes, then looks up two LSPs
 * between them. It builds configuration data from both with ToElpsConfigurationData and hands it,
 * with the command, to the chosen node's CSM. The resulting scenario is run with
 * NeedsToBePersisted set to false, and a log event names the node and the LSP.
 */
using BELROBEX.Common;
using BELROBEX.ElementManager;
using INode = BELROBEX.NetworkConfigurator.INode;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardConnection
{
    class SendProtectionCommandWizardStep : WizardStepHandler<IConnectionWizardDataHandler, IConnection>
    {
        public SendProtectionCommandWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // A missing tunnel adds connectionNotFound, and the rest of the step is then skipped.
            var tunnel = this.FindElement<XtranConnection>(wizardDataHandler.XTRANConnection);
            if (tunnel == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.XTRANConnection));
            }

            if (result.Success && tunnel != null)
            {
                var sourceNode = FindElement<INode>(wizardDataHandler.ProtectionCommandSourceNode);
                var destinationNode = FindElement<INode>(wizardDataHandler.ProtectionCommandDestinationNode);
                // Both lookups must succeed: FindLSP with false gives lsp and with true gives
                // revertLsp, and either one missing adds noLspBetweenNodes with both nodes.
                var lsp = tunnel.FindLSP(sourceNode, destinationNode, false);
                var revertLsp = tunnel.FindLSP(sourceNode, destinationNode, true);

                if (lsp == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.noLspBetweenNodes, sourceNode, destinationNode));
                }

                if (lsp != null && revertLsp == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.noLspBetweenNodes, sourceNode, destinationNode));
                }

                if (result.Success)
                {
                    var config = tunnel.ToElpsConfigurationData(lsp, revertLsp);
                    // SendProtectionCommandToSourceNode picks which end receives the command.
                    INode node = wizardDataHandler.SendProtectionCommandToSourceNode ? sourceNode : destinationNode;
                    var csm = node.CSM;
                    // A node without a CSM ends the step with no scenario, no error and no log
                    // entry.
                    if (csm != null)
                    {
                        // An unreachable node adds nodeIsOffline and returns before any scenario
                        // is built.
                        if (node.ConnectionState != ConnectionState.Values.Reachable)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeIsOffline, node.Id));
                            return;
                        }
                        var scenario = csm.SendProtectionCommand(config, wizardDataHandler.ProtectionCommand);
                        scenario.NeedsToBePersisted = false;
                        this.RunScenario(scenario, cookie, ref result);

                        LogHelper.AddLogEvent(cookie, GetLogTunnelAction(tunnel.Address, node.Address, lsp, wizardDataHandler.ProtectionCommand));
                    }
                }
            }
        }

        /// <summary>
        /// Maps the four protection commands to their log codes, with the node name and the LSP
        /// name; any other command gives null.
        /// </summary>
        private WCFLogEvent GetLogTunnelAction(Common.Address tunnelAddress, Common.Address address, ILSP lsp,
            ProtectionCommand protectionCommand)
        {
            string name = LSPInfo.FromLsp(lsp).GetName();
            switch (protectionCommand)
            {
                case ProtectionCommand.ManualSwitchToWorking:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelPtpSwitchManualWorking, address.Name, name);
                case ProtectionCommand.Clear:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelPtpClear, address.Name, name);
                case ProtectionCommand.ForceSwitchToProtection:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelPtpSwitchForced, address.Name, name);
                case ProtectionCommand.ManualSwitchToProtection:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelPtpSwitchManualProtection, address.Name, name);
            }
            return null;
        }

    }
}
