using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// One WAN link of an LSP: the MPLS labels the LSP uses on it in both directions and, for
    /// each end of the link, what the node at that end configures for the LSP: its cross-connect
    /// (with its in and out segments), its incoming and outgoing MPLS interfaces and the LSP index
    /// of the port (QoS). A guid per end changes whenever that end's settings are given anew, so
    /// a node whose settings changed is told apart. Stored as a row joining the link and the LSP,
    /// the values as its properties.
    /// </summary>
    public class LSPLink : NCPropertyContainer
    {
        #region Properties

        private class ForwardLabelProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return 0; } }
        private class ReverseLabelProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return 0; } }
        private class SourceNodeXConnIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class SourceNodeXConnInSegmentIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class SourceNodeXConnOutSegmentIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class SourceNodeIncomingInterfaceProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class SourceNodeOutgoingInterfaceProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class SourcePortLspIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class SourceGuidProperty : NCPropertyImplementation<string> { public override string GetDefaultValue() { return Guid.Empty.ToString(); } }
        private class DestinationNodeXConnIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class DestinationNodeXConnInSegmentIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class DestinationNodeXConnOutSegmentIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class DestinationNodeIncomingInterfaceProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class DestinationNodeOutgoingInterfaceProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class DestinationPortLspIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        private class DestinationGuidProperty : NCPropertyImplementation<string> { public override string GetDefaultValue() { return Guid.Empty.ToString(); } }

        #endregion

        public LSPLink(ILSP lsp, IWanLink link)
            : this(lsp, -1)
        {
            Link = link;
        }

        /// <summary>
        /// A stored link of the LSP; Deserialize finds its WAN link.
        /// </summary>
        public LSPLink(ILSP lsp, int databaseId)
            : base(ConfigDbAccess.PropertyHandlerType.LTLinkLspPropertyHandler)
        {
            Lsp = lsp;
            DatabaseId = databaseId;
            AddProperty(new GenericNCProperty<int>(this, new ForwardLabelProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ReverseLabelProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SourceNodeXConnIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SourceNodeXConnInSegmentIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SourceNodeXConnOutSegmentIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SourceNodeIncomingInterfaceProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SourceNodeOutgoingInterfaceProperty()));
            AddProperty(new GenericNCProperty<int>(this, new SourcePortLspIndexProperty()));
            AddProperty(new GenericNCProperty<string>(this, new SourceGuidProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DestinationNodeXConnIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DestinationNodeXConnInSegmentIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DestinationNodeXConnOutSegmentIndexProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DestinationNodeIncomingInterfaceProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DestinationNodeOutgoingInterfaceProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DestinationPortLspIndexProperty()));
            AddProperty(new GenericNCProperty<string>(this, new DestinationGuidProperty()));
        }

        public ILSP Lsp { get; private set; }

        public IWanLink Link { get; private set; }

        private int Get(string propertyName)
        {
            MethodResult result = MethodResult.OK;
            return GetPropertyValue<int>(propertyName, ref result);
        }

        private void Set(string propertyName, int value)
        {
            MethodResult result = MethodResult.OK;
            SetPropertyValue(propertyName, value, ref result);
        }

        private Guid GetGuid(string propertyName)
        {
            MethodResult result = MethodResult.OK;
            Guid guid;
            return Guid.TryParse(GetPropertyValue<string>(propertyName, ref result), out guid) ? guid : Guid.Empty;
        }

        #region Labels

        public int ForwardLabel
        {
            get { return Get(typeof(ForwardLabelProperty).Name); }
            set { Set(typeof(ForwardLabelProperty).Name, value); }
        }

        public int ReverseLabel
        {
            get { return Get(typeof(ReverseLabelProperty).Name); }
            set { Set(typeof(ReverseLabelProperty).Name, value); }
        }

        /// <summary>
        /// Checks a label of the link against the MPLS label manager: forward labels run from
        /// the link's source node to its destination node, reverse labels the other way.
        /// </summary>
        public void CheckLabel(int label, bool forward, ref MethodResult result)
        {
            IReservationManager labelManager = Lsp.NetworkConfigurator is INetworkConfigurator nc
                ? nc.GetReservationManager(ReservationManagerTypes.MplsLabelManager)
                : null;
            if (labelManager != null)
            {
                var from = (forward ? Link.FromNode : Link.ToNode) as IMPLSNode;
                var to = (forward ? Link.ToNode : Link.FromNode) as IMPLSNode;
                labelManager.IsValidLabel(label, from, to, ref result);
            }
        }

        #endregion

        #region Settings of the link's ends

        public int SourceNodeXConnIndex => Get(typeof(SourceNodeXConnIndexProperty).Name);
        public int SourceNodeXConnInSegmentIndex => Get(typeof(SourceNodeXConnInSegmentIndexProperty).Name);
        public int SourceNodeXConnOutSegmentIndex => Get(typeof(SourceNodeXConnOutSegmentIndexProperty).Name);
        public int SourceNodeIncomingInterface => Get(typeof(SourceNodeIncomingInterfaceProperty).Name);
        public int SourceNodeOutgoingInterface => Get(typeof(SourceNodeOutgoingInterfaceProperty).Name);
        public int SourcePortLspIndex => Get(typeof(SourcePortLspIndexProperty).Name);
        public Guid SourceGuid => GetGuid(typeof(SourceGuidProperty).Name);

        public int DestinationNodeXConnIndex => Get(typeof(DestinationNodeXConnIndexProperty).Name);
        public int DestinationNodeXConnInSegmentIndex => Get(typeof(DestinationNodeXConnInSegmentIndexProperty).Name);
        public int DestinationNodeXConnOutSegmentIndex => Get(typeof(DestinationNodeXConnOutSegmentIndexProperty).Name);
        public int DestinationNodeIncomingInterface => Get(typeof(DestinationNodeIncomingInterfaceProperty).Name);
        public int DestinationNodeOutgoingInterface => Get(typeof(DestinationNodeOutgoingInterfaceProperty).Name);
        public int DestinationPortLspIndex => Get(typeof(DestinationPortLspIndexProperty).Name);
        public Guid DestinationGuid => GetGuid(typeof(DestinationGuidProperty).Name);

        /// <summary>
        /// Gives each end of the link its settings for the LSP. A node keeps one id for the LSP
        /// on all its links (the one already assigned to it, else the lowest id from 1 up that is
        /// not excluded, then recorded as assigned); the node's cross-connect, its interfaces and
        /// the port's LSP index take that id, the in and out segments the two numbers derived
        /// from it. Each end gets a new guid.
        /// </summary>
        public void InitInterfaceIds(Dictionary<INode, int> nodesWithXConnIdAlreadyAssigned, List<int> excludedLspIds)
        {
            SetEnd(true, AssignId(Link.FromNode, nodesWithXConnIdAlreadyAssigned, excludedLspIds));
            SetEnd(false, AssignId(Link.ToNode, nodesWithXConnIdAlreadyAssigned, excludedLspIds));
        }

        private static int AssignId(INode node, Dictionary<INode, int> assigned, List<int> excluded)
        {
            if (node == null)
            {
                return -1;
            }
            int id;
            if (!assigned.TryGetValue(node, out id))
            {
                id = 1;
                while (excluded.Contains(id))
                {
                    id++;
                }
                assigned[node] = id;
            }
            return id;
        }

        private void SetEnd(bool source, int id)
        {
            string side = source ? "Source" : "Destination";
            Set(side + "NodeXConnIndexProperty", id);
            Set(side + "NodeXConnInSegmentIndexProperty", id < 0 ? -1 : 2 * id - 1);
            Set(side + "NodeXConnOutSegmentIndexProperty", id < 0 ? -1 : 2 * id);
            Set(side + "NodeIncomingInterfaceProperty", id);
            Set(side + "NodeOutgoingInterfaceProperty", id);
            Set(side + "PortLspIndexProperty", id);
            MethodResult result = MethodResult.OK;
            SetPropertyValue(side + "GuidProperty", Guid.NewGuid().ToString(), ref result);
        }

        /// <summary>
        /// Takes the settings of the ends of the given link (of another model of the LSP) for the
        /// ends at the same nodes of this link.
        /// </summary>
        public void CopyInteraceIdsFrom(LSPLink other)
        {
            if (other == null)
            {
                return;
            }
            bool same = other.Link.FromNode == null || Link.FromNode == null || other.Link.FromNode.NodeId == Link.FromNode.NodeId;
            CopyEnd(other, same ? "Source" : "Destination", "Source");
            CopyEnd(other, same ? "Destination" : "Source", "Destination");
        }

        /// <summary>
        /// Takes the settings of one end of the given link (of another model of the LSP) for one
        /// end of this link, as the cut-link and glue-link wizards join links.
        /// </summary>
        public void CopySourceInteraceIdsFromOtherSource(LSPLink other) { CopyEnd(other, "Source", "Source"); }
        public void CopySourceInteraceIdsFromOtherDestination(LSPLink other) { CopyEnd(other, "Destination", "Source"); }
        public void CopyDestinationInteraceIdsFromOtherSource(LSPLink other) { CopyEnd(other, "Source", "Destination"); }
        public void CopyDestinationInteraceIdsFromOtherDestination(LSPLink other) { CopyEnd(other, "Destination", "Destination"); }

        private void CopyEnd(LSPLink other, string fromSide, string toSide)
        {
            foreach (string name in new[] { "NodeXConnIndexProperty", "NodeXConnInSegmentIndexProperty", "NodeXConnOutSegmentIndexProperty",
                "NodeIncomingInterfaceProperty", "NodeOutgoingInterfaceProperty", "PortLspIndexProperty" })
            {
                Set(toSide + name, other.Get(fromSide + name));
            }
            MethodResult result = MethodResult.OK;
            SetPropertyValue(toSide + "GuidProperty", other.GetPropertyValue<string>(fromSide + "GuidProperty", ref result), ref result);
        }

        #endregion

        #region Database

        /// <summary>
        /// Joins the link to the LSP at its place among the LSP's links (a stored join gets its
        /// place again), then writes the values.
        /// </summary>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            int order = Lsp.Links.IndexOf(Link);
            if (DatabaseId == -1)
            {
                DatabaseId = database.JoinLinkandLsp(transactionId, Link.DatabaseId, Lsp.DatabaseId, order, ref result);
                Dirty = true;
            }
            else
            {
                database.ModifyJoinLinkandLsp(transactionId, DatabaseId, order, ref result);
            }
            if (result.Success)
            {
                base.Serialize(database, transactionId, ref result, serializationInfo);
            }
        }

        /// <summary>
        /// Reads the values; the stored join (first argument) names the WAN link, found among the
        /// links of the LSP's owner.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            var join = deserializationInfo.OfType<Belrobex_Lt_Links_Lsp>().FirstOrDefault();
            if (join != null)
            {
                DatabaseId = join.Belrobex_LT5_Id;
                IWanLink link = Lsp.NetworkConfigurator.GetElements<IWanLink>().FirstOrDefault(l => l.DatabaseId == join.Lnk_Belrobex_Links);
                if (link == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.networkConfiguratorDeserializationFailed, new object[] { join.Lnk_Belrobex_Links }));
                    return;
                }
                Link = link;
            }
            base.Deserialize(database, ref result);
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            if (DatabaseId != -1)
            {
                database.UnJoinLinkandLsp(transactionId, Link.DatabaseId, Lsp.DatabaseId, ref result);
                DatabaseId = -1;
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("LSP link {0} ({1}/{2})", Link, ForwardLabel, ReverseLabel);
        }
    }
}
