/*
 * Helper extensions shared by the cut-link/insert-node wizard steps. The three Get methods resolve
 * addresses stored in the wizard data against the network configurator. When an address is missing
 * or matches nothing, they add an error code to result and return null, so callers test
 * result.Success before using the value. The other helpers build the replacement WAN link from a
 * port mapping, pick LSP links by whether they touch a node, and compare node order on an LSP
 * route. They also test a port through a domain event and add items to a dictionary of lists.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public static class CutLinkInsertNodeExtensionsMethods
    {
        public static IWanLink GetCutLink(this ICutLinkInsertNodeWizardDataHandler wizardDataHandler,
            INetworkConfigurator nc, ref MethodResult result)
        {
            if (wizardDataHandler.CutLinkAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNoLinkSelected));
                return null;
            }
            // A missing address and an address with no matching WAN link give different error
            // codes; only the second carries the address.
            var link = nc.WanLinks.FirstOrDefault((l) => l.Address.Equals(wizardDataHandler.CutLinkAddress));
            if (link == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeSelectedLinkNotValid, wizardDataHandler.CutLinkAddress));
                return null;
            }
            return link;
        }

        public static INode GetInsertNode(this ICutLinkInsertNodeWizardDataHandler wizardDataHandler,
            INetworkConfigurator nc, ref MethodResult result)
        {
            if (wizardDataHandler.InsertNodeAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNoNodeSelected));
                return null;
            }
            var insertNode = nc.FindNode(wizardDataHandler.InsertNodeAddress);
            if (insertNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeSelectedNodeNotValid, wizardDataHandler.InsertNodeAddress));
                return null;
            }
            return insertNode;
        }

        public static INode GetModifyLspNode(this ICutLinkInsertNodeWizardDataHandler wizardDataHandler,
            INetworkConfigurator nc, ref MethodResult result)
        {
            if (wizardDataHandler.ModifyLspLabelNodeAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNoLspModifyNodeSelected));
                return null;
            }
            var modifyNode = nc.FindNode(wizardDataHandler.ModifyLspLabelNodeAddress);
            if (modifyNode == null)
            {
                result.AddErrorCode(
                    new NCMethodResult(NCErrorCode.CutLinkInsertNodeSelectedLspModifyNodeNotValid,
                        wizardDataHandler.ModifyLspLabelNodeAddress));
                return null;
            }
            return modifyNode;
        }

        /// <summary>
        /// The as casts yield null for a port that is not an IFrontPort; both ports go to the new
        /// WanLink as found.
        /// </summary>
        public static IWanLink CreateWanLink(this PortMapping mapping, INetworkConfigurator nc)
        {
            var existingPort = nc.FindPort(mapping.PortOnExistingNode) as IFrontPort;
            var newPort = nc.FindPort(mapping.PortOnInsertedNode) as IFrontPort;

            return new WanLink(existingPort, newPort);
        }

        public static LSPLink GetUnchangedLink(this List<LSPLink> links, Address modifyNodeAddress)
        {
            return GetUnchangedLink(links, modifyNodeAddress, false);
        }

        public static LSPLink GetChangedLink(this List<LSPLink> links, Address modifyNodeAddress)
        {
            return GetUnchangedLink(links, modifyNodeAddress, true);
        }

        /// <summary>
        /// Returns the first link with a port on the modify node when changedNode is true, or the
        /// first with no port on it when false, and null if none qualifies. For links X–M and X–Y
        /// with modify node M, the changed call gives X–M and the unchanged call gives X–Y.
        /// </summary>
        private static LSPLink GetUnchangedLink(this List<LSPLink> links, Address modifyNodeAddress, bool changedNode)
        {
            foreach (var l in links)
            {
                if (l.Link.Ports.Any((p) => ((INCPort) p).NodeAddress.Equals(modifyNodeAddress)) == changedNode)
                {
                    return l;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the link's node at nodeAddress and its other node, then compares their positions
        /// in the LSP route; true when the given node comes earlier. Single throws unless exactly
        /// one node matches each condition.
        /// </summary>
        public static bool NodeIsSource(this LSPLink lspLink, ILSP lsp, Address nodeAddress)
        {
            var linkNodes = lspLink.Link.Nodes;
            var myNode = linkNodes.Single((n) => n.Address.Equals(nodeAddress));
            var otherNode = linkNodes.Single((n) => !n.Address.Equals(myNode.Address));
            var route = lsp.Route;
            var myNodeIndex = route.IndexOf(myNode);
            var otherNodeIndex = route.IndexOf(otherNode);

            return myNodeIndex < otherNodeIndex;
        }

        /// <summary>
        /// Raises the event and reads its Result afterwards, so the answer depends on the
        /// registered handlers.
        /// </summary>
        public static bool IsWanPort(this IFrontPort port)
        {
            var e = new LinkEndpointCheckDomainEvent(port, string.Empty);
            BELROBEX.Common.DomainEvents.Raise(e);
            return e.Result.Success;
        }
       
        /// <summary>
        /// Appends to the key's list through AddIfNotInList when the key exists; otherwise creates
        /// the list holding just this item.
        /// </summary>
        public static void Add<TKey, TListItem>(this Dictionary<TKey, List<TListItem>> dict,
            TKey key, TListItem item)
        {
            List<TListItem> items;
            if (dict.TryGetValue(key, out items))
            {
                items.AddIfNotInList(item);
                return;
            }

            dict.Add(key, new List<TListItem>(){item});
        }
    }
}
