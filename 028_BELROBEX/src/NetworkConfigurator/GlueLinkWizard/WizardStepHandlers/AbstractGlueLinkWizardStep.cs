/*
 * Runs the glue link wizard's apply step and supplies the lookups that step and others use. The
 * base step turns notifications off. The apply step verifies the wizard data, has ModelModifier
 * change the model, and on success raises a configuration mismatch on the common node and on the
 * modify-LSP node. The static extension methods resolve wizard addresses against the network
 * configurator. When a lookup fails they add an NCMethodResult error code to the shared
 * MethodResult and return null, so callers chain them and check result.Success. Smaller helpers
 * split link addresses into ports and nodes, find the node two links share, and query LSP routes
 * and connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    #region AbstractGlueLinkWizardStep

    public abstract class AbstractGlueLinkWizardStep :
        WizardStepHandler<IGlueLinkWizardDataHandler, ElementNc>
    {
        protected AbstractGlueLinkWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Turn off sending of notification
        /// </summary>
        public override bool ShouldSendNotifications
        {
            get
            {
                return false;
            }
        }
    }

    #endregion

    #region ApplyGlueLinkWizardConfigWizardStep

    public class ApplyGlueLinkWizardConfigWizardStep : AbstractGlueLinkWizardStep
    {
        private readonly IGlueLinkWizardDataHandler inputWizardDataHandler;

        public ApplyGlueLinkWizardConfigWizardStep(INetworkConfigurator nc, IGlueLinkWizardDataHandler inputWizardDataHandler)
            : base(nc)
        {
            this.inputWizardDataHandler = inputWizardDataHandler;
        }

        /// <summary>
        /// Notifications follow ApplySuccess of the handler given to the constructor, not of the
        /// handler passed to HandleThisStep.
        /// </summary>
        public override bool ShouldSendNotifications
        {
            get
            {
                return inputWizardDataHandler.ApplySuccess;
            }
        }
        
        /// <summary>
        /// Each stage runs only if the earlier ones left result successful. The model is changed
        /// only when NetworkConfigurator is the concrete NetworkConfigurator type; otherwise the
        /// step ends after verification.
        /// </summary>
        public override void HandleThisStep(IGlueLinkWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var verify = new VerifyConfiguration(NetworkConfigurator, cookie);
            verify.VerifyDatahandler(wizardDataHandler, ref result);
            NetworkConfigurator glueLinkModel = NetworkConfigurator as NetworkConfigurator;
            if (result.Success && glueLinkModel != null)
            {
                var mm = new ModelModifier(glueLinkModel, cookie);
                mm.Execute(wizardDataHandler, ref result);
                //in model modifier, only new connections are created, no route or location changes of connections.
                //need to raise resync flags on nodes that were changed
                if (result.Success)
                {
                    GlueLinkWizardExtensionsMethods.GetCommonNode(wizardDataHandler, glueLinkModel, ref result).RaiseConfigurationMismatch();
                    GlueLinkWizardExtensionsMethods.GetModifyLspNode(wizardDataHandler, glueLinkModel, ref result).RaiseConfigurationMismatch();

                }
            }

        }
    }

    #endregion

    public static class GlueLinkWizardExtensionsMethods
    {
        /// <summary>
        ///     "The operator node of the glue link".
        /// </summary>
        public static INode GetCommonNode(this IGlueLinkWizardDataHandler wizardDataHandler, INetworkConfigurator nc,
            ref MethodResult result)
        {
            // Checks run in order: link count, then the derived common address, then a lookup in
            // the model; each failure adds its own error code.
            if (wizardDataHandler.GlueLinkList.Count != 2)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkListNotComplete));
                return null;
            }

            Address commonNodeAddress = wizardDataHandler.CommonNodeAddress;
            if (commonNodeAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkListHasNoCommonNode));
                return null;
            }
            INode commonNode = nc.FindNode(commonNodeAddress);
            if (commonNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkListCommonNodeNotValid, commonNodeAddress));
                return null;
            }
            return commonNode;
        }

        /// <summary>
        ///     Returns the link addres of the link we need to create.
        /// </summary>
        /// <remarks>
        ///     This is the part of the selected glue links not used in the glue link, defined by the user on wizardpage 4
        /// </remarks>
        public static LinkAddress GetNewLinkAddress(this IGlueLinkWizardDataHandler wizardDataHandler, INetworkConfigurator nc,
          ref MethodResult result)
        {
            // Only the error codes matter here; since result.Success is read afterwards, a failure
            // already recorded in result before this call also stops the method.
            GetCommonNode(wizardDataHandler, nc, ref result); //check common node is available
            if (!result.Success)
                return null;
            LinkAddress lnkAddress = wizardDataHandler.NewLinkAddress;
            if (lnkAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkListNoNewLinkFound));
                return null;
            }
            return lnkAddress;
        }

        public static INode GetModifyLspNode(this IGlueLinkWizardDataHandler wizardDataHandler, INetworkConfigurator nc,
            ref MethodResult result)
        {
            // A missing selection and a selection absent from the model give different error
            // codes, and only the latter carries the address.
            if (wizardDataHandler.ModifyLspLabelNodeAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkNoLspModifyNodeSelected));
                return null;
            }
            INode modifyLspLabelNode = nc.FindNode(wizardDataHandler.ModifyLspLabelNodeAddress);

            if (modifyLspLabelNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkNodeSelectedLspModifyNodeNotValid, wizardDataHandler.ModifyLspLabelNodeAddress));
                return null;
            }
            return modifyLspLabelNode;
        }

        public static IWanLink GetUnchangedLink(this IGlueLinkWizardDataHandler wizardDataHandler,
            INetworkConfigurator nc, ref MethodResult result)
        {
            //find the WL that isn't changed in this glue link
            if (!result.Success)
                return null;

            // Single requires exactly one glue link to have the unchanged node among its endpoints
            // and throws otherwise.
            LinkAddress unchangedLinkAddress = wizardDataHandler.GlueLinkList.Single(gl => gl.Nodes().Contains(wizardDataHandler.UnchangedNodeAddress));

            // The as cast treats a link that is found but is not an IWanLink the same as a link
            // that is not found.
            var unchangedLink = nc.FindLink(unchangedLinkAddress) as IWanLink;
            if (unchangedLink == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkLinkNotValid, string.Format("Unchanged link part not valid: {0}", wizardDataHandler.UnchangedNodeAddress)));
                return null;
            }
            return unchangedLink;

        }

        /// <summary>
        /// Returns the node address that is the common node in a list of links or null otherwise
        /// </summary>
        /// <param name="links"></param>
        /// <returns></returns>
        public static Address GetCommonLinksNode(this List<LinkAddress> links)
        {
            //fail for loopback links (link between the same node)
            if (links.SelectMany(l => l.Nodes()).Distinct().Count() == 2)
                return null;

            // Groups all ports by node and takes the group seen once per link. For A–B and B–C the
            // groups are A:1, B:2, C:1, so B is returned. The two-node check above also covers two
            // parallel A–B links, which would otherwise give two groups of size two, and
            // SingleOrDefault throws on more than one match.
            var commonNodeGroup = links.SelectMany(l => l.Ports()).GroupBy(p => p.NodeAddress)
                .OrderByDescending(g => g.Count())
                .SingleOrDefault(g => g.Count() == links.Count);

            return commonNodeGroup != null ? commonNodeGroup.Key : null;
        }

        /// <summary>
        ///     Determines the node two links have in common.
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         A---B + B---C = B
        ///     </example>
        /// </remarks>
        public static Address GetCommonLinksNode(this IWanLink link1, IWanLink link2)
        {
            // Casts each link's Address to LinkAddress and reuses the list overload.
            return GetCommonLinksNode(new List<LinkAddress> {link1.Address as LinkAddress, link2.Address as LinkAddress});
        }

        /// <summary>
        ///     Check if a node is an LSR 
        ///     for all LSP's in this link
        /// </summary>
        /// <param name="nodeAddress"></param>
        /// <param name="lsps"></param>
        /// <returns></returns>
        public static bool IsLsrForAllLsps(this Address nodeAddress, List<ILSP> lsps)
            {
            // True when the node is an edge node of none of the LSPs, so an empty list also yields
            // true.
            return !lsps.Any(lsp => lsp.EdgeNodes.Select(n => n.Address).Contains(nodeAddress));
        }

        /// <summary>
        /// Always two entries, first endpoint then second; Nodes below keeps the same order, so
        /// index i in both lists refers to the same end.
        /// </summary>
        public static List<Address> Ports(this LinkAddress link)
        {
            return new List<Address> { link.FirstEndPoint, link.SecondEndPoint };
        }
        public static List<Address> Nodes(this LinkAddress link)
        {
            return new List<Address> { link.FirstEndPoint.NodeAddress, link.SecondEndPoint.NodeAddress };
        }

        public static IWanLink GetLink(this LinkAddress linkAddr, INetworkConfigurator nc, ref MethodResult result)
        {
            // unknownLink is reported both when no link exists and when the found link is not an
            // IWanLink.
            var link = nc.FindLink(linkAddr) as IWanLink;
            if (link == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownLink, linkAddr));
                return null;
            }
            return link;
        }


        public static List<Guid> GetConnections(this IWanLink link)
        {
            // Gathers the connection GUIDs of all LSPs on the link and sorts them; a connection
            // carried by several LSPs appears once per LSP.
            return link.LSPs.SelectMany(lsp => lsp.Connections.Select(c => c.Guid)).OrderBy(guid => guid).ToList();
        }

        public static bool NodeIsSource(this LSPLink lspLink, ILSP lsp, Address nodeAddress)
        {
            // Single needs exactly one link node with the given address and exactly one other
            // node. The node counts as source when it comes before the other node in the LSP
            // route, so for route A, B, C and link B–C, B is the source. A node missing from the
            // route gets index -1 and so counts as earlier.
            List<INode> nodes = lspLink.Link.Nodes;
            INode myNode = nodes.Single(n => n.Address.Equals(nodeAddress));
            INode otherNode = nodes.Single(n => !(n.Address.Equals(myNode.Address)));
            List<INode> route = lsp.Route;
            int myiNode = route.IndexOf(myNode);
            int otheriNode = route.IndexOf(otherNode);
            return myiNode < otheriNode;
        }
    }
}
