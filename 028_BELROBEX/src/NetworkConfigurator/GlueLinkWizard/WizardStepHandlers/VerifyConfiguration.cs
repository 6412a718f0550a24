/*
 * Checks a glue-link wizard selection before it is applied. VerifyDatahandler calls
 * VerifyModifyLspNodeAddress, which first calls VerifyGlueLinkList. Each of them returns Partial
 * when a required choice is still missing and Full when all choices were supplied, and adds any
 * validity errors to result. A Partial outcome becomes a GlueLinkListNotComplete error only when
 * no other error was found.
 */
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    public class VerifyConfiguration
    {
        private readonly INetworkConfigurator nc;
        private readonly Cookie cookie;

        public VerifyConfiguration(INetworkConfigurator nc, Cookie cookie)
        {
           this.nc = nc;
           this.cookie = cookie;
        }

        public void VerifyDatahandler(IGlueLinkWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            var configurationState = VerifyModifyLspNodeAddress(wizardDataHandler, ref result);
            if (!result.Success) return;

            if (configurationState == ConfigState.Partial)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkListNotComplete));
            }

        }

        private enum ConfigState
        {
            IdoNotKnow=0,
            Full,
            Partial
        }

        /// <summary>
        /// Requires exactly two glued links that both resolve and share a common node, a first link
        /// among the available first links, a second link among the available second links, a new
        /// link address that can be derived, and equal LSP sets on both links. A wrong count
        /// returns Partial; every other outcome returns Full, and any problem is reported through
        /// result.
        /// </summary>
        private ConfigState VerifyGlueLinkList(IGlueLinkWizardDataHandler datahandler, ref MethodResult result)
        {
            if (datahandler.GlueLinkList == null || datahandler.GlueLinkList.Count != 2)
            {
                return ConfigState.Partial;
            }

            foreach (var linkAddress in datahandler.GlueLinkList)
            {
                linkAddress.GetLink(nc, ref result);
                if (!result.Success) return ConfigState.Full; // Must have 2 links
            }

            var commonNode = datahandler.GetCommonNode(nc, ref result);
            if (!result.Success || commonNode == null) return ConfigState.Full; // Must have common node

            var stepAvailableLinks= new RetrieveAllAvailableLinksWizardStep(nc);
            // These steps overwrite datahandler.AvailableLinks, so after verification it holds the
            // second-link candidates.
            stepAvailableLinks.HandleThisStep(datahandler, cookie, ref result);

            if (!datahandler.AvailableLinks.Contains(datahandler.GlueLinkList[0]))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkFirstLinkNotValid, datahandler.GlueLinkList[0]));
            }

            if (result.Success)
            {
                var stepSecondAvailableLinks = new RetrieveSecondAvailableLinksWizardStep(nc);
                stepSecondAvailableLinks.HandleThisStep(datahandler, cookie, ref result);

                if (!datahandler.AvailableLinks.Contains(datahandler.GlueLinkList[1]))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkSecondLinkNotValid,
                        datahandler.GlueLinkList[1], datahandler.GlueLinkList[0]));
                }                
            }
            if (result.Success)
            {
                datahandler.GetNewLinkAddress(nc, ref result);
            }
            // This is the same LSP-set check that ModelModifier applies while deleting the links,
            // done here before anything in the model changes.
            if (result.Success)
            {
                List<ILSP> lsps = null;
                foreach (var linkAddress in datahandler.GlueLinkList)
                {
                    var link = linkAddress.GetLink(nc, ref result);
                    if (!result.Success) continue; // Must have 2 links
                    if (lsps == null)
                        lsps = link.LSPs.ToList();
                    else if (!lsps.IsEqualCollection(link.LSPs))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkConfigurationNotValid));
                        break;
                    }

                }
            }
            return ConfigState.Full;
        }

        /// <summary>
        /// The LSP-label node is checked only after the glue links pass. The result is Partial if
        /// no node is chosen; otherwise the node must resolve and be among the nodes that
        /// RetrieveAvailableModifyLspLabelNodeWizardStep offers, or
        /// GlueLinkNodeSelectedLspModifyNodeNotValid is added.
        /// </summary>
        private ConfigState VerifyModifyLspNodeAddress(IGlueLinkWizardDataHandler datahandler, ref MethodResult result)
        {
            var configurationState = VerifyGlueLinkList(datahandler, ref result);
            if (!result.Success || configurationState == ConfigState.Partial) return configurationState;
            if (datahandler.ModifyLspLabelNodeAddress == null) return ConfigState.Partial;
            datahandler.GetModifyLspNode(nc, ref result);
            if (result.Success == false) return ConfigState.Full;
            var step = new RetrieveAvailableModifyLspLabelNodeWizardStep(nc);
            step.HandleThisStep(datahandler, cookie, ref result);
            if (!datahandler.AvailableModifyLspLabelNodes.Contains(datahandler.ModifyLspLabelNodeAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkNodeSelectedLspModifyNodeNotValid, datahandler.ModifyLspLabelNodeAddress));
            }
            return ConfigState.Full;
        }
    }
}
