/*
 * Sends a ring protection command for a ring tunnel through the CSM of one node. A Clear command
 * goes to a chosen node, or to the tunnel's ProtectNode when that node is not found, and names the
 * ring by the RingId of the tunnel's RAPS service. Any other command targets a block port: the
 * port's node must be reachable, and the pseudo-wire index for that port is looked up before the
 * command is sent. The scenario is run with NeedsToBePersisted set to false, and the action is
 * logged.
 */
using BELROBEX.Common;
using BELROBEX.ElementManager;
using INode = BELROBEX.NetworkConfigurator.INode;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardConnection
{
    class SendRingProtectionCommandWizardStep : WizardStepHandler<IConnectionWizardDataHandler, IConnection>
    {
        public SendRingProtectionCommandWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The tunnel must resolve as a RingXtranConnection; when it does not,
            // connectionNotFound is added and nothing is sent.
            var tunnel = this.FindElement<RingXtranConnection>(wizardDataHandler.XTRANConnection);
            if (tunnel == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.XTRANConnection));
            }


            if (result.Success && tunnel != null)
            {
                WCFLogEvent logEvent = null;
                Scenario scenario = null;
                if (wizardDataHandler.RingProtectionCommand == RingProtectionCommand.Clear)
                {
                    // When the given clear node is not found, ProtectNode is used instead. If the
                    // chosen node is null or has no CSM, scenario stays null and nothing is sent
                    // or logged, with no error.
                    INode csmDevice = FindElement<INode>(wizardDataHandler.RingProtectionClearNode);
                    if (csmDevice == null)
                    {
                        csmDevice = tunnel.ProtectNode;
                    }
                    if (csmDevice != null && csmDevice.CSM != null)
                    {
                        if (csmDevice.ConnectionState != ConnectionState.Values.Reachable)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeIsOffline, csmDevice.Id));
                        }
                        else
                        {
                            // The clear command takes only the ring id, with no port or
                            // pseudo-wire index.
                            scenario = csmDevice.CSM.SendRingClearCommand(tunnel.RapsService.RingId);
                            logEvent = GetLogTunnelAction(tunnel.Address, csmDevice.Address, wizardDataHandler.RingProtectionCommand);
                        }
                    }
                }
                else
                {
                    INCPort blockPort = FindElement<INCPort>(wizardDataHandler.RingProtectionBlockPort);
                    if (blockPort == null)
                    {
                        // A port that is not found is reported with connectionNotFound and the
                        // port's address.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.RingProtectionBlockPort));
                    }
                    else if (blockPort.Node.ConnectionState != ConnectionState.Values.Reachable)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeIsOffline, blockPort.Node.Id));
                    }
                    else
                    {
                        if (result.Success && blockPort.Node != null && blockPort.Node.CSM != null)
                        {
                            var csmDevice = blockPort.Node;
                            ICSM csm = csmDevice.CSM;

                            // The index defaults to 0 when no pseudo-wire of the ring at this node
                            // touches the port. A pseudo-wire starting at the port gives its
                            // SourcePwIndex, and one ending there gives its DestinationPwIndex;
                            // for example, FromPort equal to the port with SourcePwIndex 3 gives
                            // 3. When several match, the last one in the loop wins.
                            int id = 0;
                            foreach (IPseudoWire pw in tunnel.RapsService.GetPseudoWiresForNode(csmDevice))
                            {
                                if (pw.FromPort == blockPort)
                                {
                                    id = pw.SourcePwIndex;
                                }
                                else if (pw.ToPort == blockPort)
                                {
                                    id = pw.DestinationPwIndex;
                                }
                            }
                            scenario = csm.SendRingProtectionCommand(tunnel.RapsService.RingId, wizardDataHandler.RingProtectionCommand, id);
                            logEvent = GetLogTunnelAction(tunnel.Address, blockPort.Address, wizardDataHandler.RingProtectionCommand);
                        }
                    }
                }
                // Nothing runs when no scenario was built, whether because of an error or a
                // missing CSM.
                if (scenario != null)
                {
                    scenario.NeedsToBePersisted = false;
                    this.RunScenario(scenario, cookie, ref result);
                    if (logEvent != null)
                    {
                        LogHelper.AddLogEvent(cookie, logEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Clear is logged with the node name and the two switch commands with the readable port
        /// text; any other command gives null, and then no log entry is added.
        /// </summary>
        private WCFLogEvent GetLogTunnelAction(Address tunnelAddress, Address address,
            RingProtectionCommand ringProtectionCommand)
        {
            switch (ringProtectionCommand)
            {
                case RingProtectionCommand.Clear:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelRingClear, address.Name);
                case RingProtectionCommand.ForceSwitch:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelRingwitchForced, GetNicePortAddress(address));
                case RingProtectionCommand.ManualSwitch:
                    return new WCFLogEvent(tunnelAddress, LogEventCode.NCTunnelRingSwitchManual, GetNicePortAddress(address));
            }
            return null;
        }

        /// <summary>
        /// Joins the node name, a space, the parent name, a slash and the port name; for example,
        /// node N1, parent 1 and port 2 give "N1 1/2".
        /// </summary>
        private string GetNicePortAddress(Address portAddress)
        {
            return portAddress.NodeAddress.Name + " " + portAddress.ParentAddress.Name + "/" + portAddress.Name;
        }
    }
}
