/*
 * Checks a cut-link-insert-node wizard selection as a chain of stages, each calling the previous
 * one first: cut link, inserted node, new link ports, LSP-label node, then LSP labels. A stage
 * returns Partial when its selection is not set yet, and every later stage then stops. A stage
 * with a selection runs the matching Retrieve wizard step to fill the handler's available list,
 * then adds an error to result if the selection is not in that list. VerifyDatahandler starts the
 * chain from its last stage and turns a Partial outcome into a not-valid-configuration error.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class VerifyConfiguration
    {
        private readonly Cookie cookie;
        private readonly INetworkConfigurator nc;

        public VerifyConfiguration(INetworkConfigurator nc, Cookie cookie)
        {
            this.nc = nc;
            this.cookie = cookie;
        }

        /// <summary>
        /// A failed result returns here with its own errors, so the Partial error is added only
        /// when every set selection passed but at least one is still missing.
        /// </summary>
        public void VerifyDatahandler(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            var configState = VerifyLspLabelsLinks(wizardDataHandler, ref result);
            if (!result.Success)
            {
                return;
            }
            if (configState == ConfigState.Partial)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeConfigurationNotValid));
            }
        }

        private ConfigState VerifyCutLinkAddress(ICutLinkInsertNodeWizardDataHandler datahandler, ref MethodResult result)
        {
            if (datahandler.CutLinkAddress == null)
            {
                // No cut link chosen yet: result is left untouched and the whole chain reports
                // Partial.
                return ConfigState.Partial;
            }
            // Validate (throws NC-exception)
            datahandler.GetCutLink(nc, ref result);
            if (!result.Success)
            {
                // Full is returned even on failure; callers stop because result failed, not
                // because of the state.
                return ConfigState.Full;
            }

            var c = new RetrieveAvailableLinksWizardStep(nc);
            // Fills datahandler.AvailableLinks, which the next check uses to confirm the chosen
            // cut link is allowed.
            c.HandleThisStep(datahandler, cookie, ref result);
            
            if (!datahandler.AvailableLinks.Contains(datahandler.CutLinkAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeSelectedLinkNotValid, datahandler.CutLinkAddress));
            }
            return ConfigState.Full;
        }

        private ConfigState VerifyInsertNodeAddress(ICutLinkInsertNodeWizardDataHandler datahandler, ref MethodResult result)
        {
            var v = VerifyCutLinkAddress(datahandler, ref result);
            if (!result.Success || v == ConfigState.Partial)
            {
                return v;
            }

            if (datahandler.InsertNodeAddress == null)
            {
                // The cut link passed, but no node to insert has been chosen yet.
                return ConfigState.Partial;
            }

            // Validate (throws NC-exception)
            datahandler.GetInsertNode(nc, ref result);
            if (!result.Success)
            {
                return ConfigState.Full;
            }
            
            var c = new RetrieveAvailableNodesWizardStep(nc);
            c.HandleThisStep(datahandler, cookie, ref result);
            if (!datahandler.AvailableNodes.Contains(datahandler.InsertNodeAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeSelectedNodeNotValid, datahandler.InsertNodeAddress));
            }

            return ConfigState.Full;
        }

        private ConfigState VerifyNewLinks(ICutLinkInsertNodeWizardDataHandler datahandler, ref MethodResult result)
        {
            var v = VerifyInsertNodeAddress(datahandler, ref result);
            if (!result.Success || v == ConfigState.Partial)
            {
                return v;
            }
            // Exactly two mappings are required because ModelModifier creates one new link per
            // mapping. A null list, or any other count, leaves the configuration Partial.
            if (datahandler.PortTerminationList == null || datahandler.PortTerminationList.Count != 2)
            {
                return ConfigState.Partial;
            }

            var c = new RetrieveAvailablePortsWizardStep(nc);
            c.HandleThisStep(datahandler, cookie, ref result);

            // Working copies let each matched port be removed, so a port is used only once. For
            // example, two mappings naming the same inserted-node port: the first removes it, the
            // second no longer finds it and gets an error.
            var availNodePorts = datahandler.AvailableConnectionPorts.ToList();
            var availCutLinkPorts = datahandler.AvailableCutLinkPorts.ToList();
            foreach (var mapping in datahandler.PortTerminationList)
            {
                if (!availNodePorts.Contains(mapping.PortOnInsertedNode) || !availNodePorts.Remove(mapping.PortOnInsertedNode))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNewLinkInsertedPortNotValid, mapping.PortOnExistingNode, mapping.PortOnInsertedNode));
                    // Stops at the first bad mapping; the error carries both ports of that
                    // mapping.
                    break;
                }
                if (!availCutLinkPorts.Contains(mapping.PortOnExistingNode) || !availCutLinkPorts.Remove(mapping.PortOnExistingNode))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNewLinkExistingPortNotValid, mapping.PortOnExistingNode, mapping.PortOnInsertedNode));
                    break;
                }
            }
            return ConfigState.Full;
        }

        private ConfigState VerifyModifyLspNodeAddress(ICutLinkInsertNodeWizardDataHandler datahandler, ref MethodResult result)
        {
            var v = VerifyNewLinks(datahandler, ref result);
            if (!result.Success || v == ConfigState.Partial)
            {
                return v;
            }

            if (datahandler.ModifyLspLabelNodeAddress == null)
            {
                // Nodes and ports passed, but the node whose LSP labels change has not been chosen
                // yet.
                return ConfigState.Partial;
            }

            // Validate (throws NC-exception)
            datahandler.GetModifyLspNode(nc, ref result);
            if (!result.Success)
            {
                return ConfigState.Full;
            }
            
            var c = new RetrieveAvailableModifyLspLabelNodeWizardStep(nc);
            c.HandleThisStep(datahandler, cookie, ref result);
            if (!datahandler.AvailableModifyLspLabelNodes.Contains(datahandler.ModifyLspLabelNodeAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeSelectedLspModifyNodeNotValid, datahandler.ModifyLspLabelNodeAddress));
            }

            return ConfigState.Full;
        }
        private ConfigState VerifyLspLabelsLinks(ICutLinkInsertNodeWizardDataHandler datahandler, ref MethodResult result)
        {
            var v = VerifyModifyLspNodeAddress(datahandler, ref result);
            if (!result.Success || v == ConfigState.Partial)
            {
                return v;
            }
            var c = new CheckLspLabelsWizardStep(nc);
            // Last stage: the label check reports problems only through result, and Full is
            // returned either way.
            c.HandleThisStep(datahandler, cookie, ref result);
            return ConfigState.Full;
        }

        

        /// <summary>
        /// Full means the stage's selection is set, and any problem with it is recorded in result.
        /// Partial means a selection is still missing.
        /// </summary>
        private enum ConfigState
        {
            IdoNotKnow,
            Full,
            Partial
        }
    }
}
