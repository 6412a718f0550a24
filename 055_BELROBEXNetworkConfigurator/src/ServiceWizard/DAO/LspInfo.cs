/*
 * Holds pseudowire label data and two helpers over LSPInfo: one lists the nodes along an LSP's
 * route, the other compares LSPs only by their sets of links.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    public class PseudowireLabels
    {
        [SerializeInDataTable]
        [DataMember]
        public int LspId { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int PseudowireId { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int ForwardLabel { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public int ReverseLabel { get; set; }
    }

    public static class ConnectionInfoExtensions
    {
        public static List<Address> GetRoute(this LSPInfo lsp)
        {
            // Source node first, then the switch nodes in their given order, then the destination
            // node; source A, switches B and C and destination D give [A, B, C, D].
            return new[] { lsp.SourcePort.NodeAddress }
                .Concat(lsp.SwitchNodes)
                .Concat(new[] { lsp.DestinationPort.NodeAddress })
                .ToList();
        }
    }

    public class LspInfoMetadataEqualityComparer : EqualityComparer<LSPInfo>
    {
        public override bool Equals(LSPInfo x, LSPInfo y)
        {
            // Only the Links collections take part, compared with AddressEqualityComparer; other
            // LSPInfo members are ignored.
            return x.Links.IsEqualSet(y.Links, new AddressEqualityComparer());
        }

        public override int GetHashCode(LSPInfo obj)
        {
            // Every non-null LSPInfo hashes to 0, so any two LSPs with equal link sets share a
            // hash, at the cost of sending every lookup through Equals.
            return obj == null ? base.GetHashCode() : 0;
        }
    }
}
