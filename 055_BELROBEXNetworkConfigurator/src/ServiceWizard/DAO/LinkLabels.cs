/*
 * Pairs one link of an LSP with the forward and reverse labels used on it, and FromLsp builds one
 * such record for each link of an LSP. LSPLinkInfo identifies the link by its LSP info and link
 * address, and its text form becomes LinkLabels.Key. Equality on both classes compares member
 * values rather than references. LinkLabelEqualityComparer hashes the same three members that
 * LinkLabels.Equals compares, so it can key hashed collections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [Serializable]
    [DataContract]
    [DebuggerDisplay("Fwd={ForwardLabel}, Rev={ReverseLabel} for {LspLinkInfo.Link}: ({LspLinkInfo.LSP.ConnectionList[0]})")]
    public class LinkLabels
    {
        public LinkLabels()
        {
        }

        /// <summary>
        /// LspLinkInfo is a class, so the copy refers to the same LSPLinkInfo instance as other;
        /// only the two labels are independent values.
        /// </summary>
        public LinkLabels(LinkLabels other)
        {
            LspLinkInfo = other.LspLinkInfo;
            ForwardLabel = other.ForwardLabel;
            ReverseLabel = other.ReverseLabel;
        }

        public LinkLabels(LSPLinkInfo lspLinkInfo, int fwLabel, int revLabel)
        {
            LspLinkInfo = lspLinkInfo;
            ForwardLabel = fwLabel;
            ReverseLabel = revLabel;
        }

        /// <summary>
        /// Built from LSPLinkInfo.ToString as "{LSP} - {Link}", so it throws when LspLinkInfo is
        /// null.
        /// </summary>
        public string Key => LspLinkInfo.ToString();

        [SerializeInDataTable]
        [DataMember]
        public LSPLinkInfo LspLinkInfo { get; set; }

        [DataMember]
        public int ForwardLabel { get; set; }

        [DataMember]
        public int ReverseLabel { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as LinkLabels;
            if (other == null)
                return false;

            return Equals(other);
        }

        public bool Equals(LinkLabels other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The static object.Equals is used so that two records whose LspLinkInfo is null on
            // both sides still compare equal.
            return Equals(other.LspLinkInfo, LspLinkInfo) && ForwardLabel == other.ForwardLabel && ReverseLabel == other.ReverseLabel;
        }

        public override int GetHashCode()
        {
            // The anonymous type's hash is built from the same three members that Equals compares,
            // so equal records hash alike.
            return new { LspLinkInfo, ForwardLabel, ReverseLabel }.GetHashCode();
        }

        /// <summary>
        /// All records built here share one LSPInfo, created once from the LSP, and the labels for
        /// each link come from the forward and reverse maps keyed by that link.
        /// </summary>
        public static IEnumerable<LinkLabels> FromLsp(ILSP lsp)
        {
            var lspInfo = LSPInfo.FromLsp(lsp);
            var fwdLabels = lsp.ForwardLabels;
            var revLabels = lsp.ReverseLabels;
            // Select is deferred, so the label lookups run only when the result is enumerated, and
            // run again on each enumeration.
            return lsp.Links.Select(link => new LinkLabels(new LSPLinkInfo(lspInfo, link.LinkAddress), fwdLabels[link], revLabels[link]));
        }
    }

    public class LinkLabelEqualityComparer : EqualityComparer<LinkLabels>
    {
        public override bool Equals(LinkLabels x, LinkLabels y)
        {
            // Delegates to LinkLabels.Equals(LinkLabels), so y may be null and then yields false.
            return x.Equals(y);
        }

        public override int GetHashCode(LinkLabels obj)
        {
            if (obj != null)
                return new { obj.ForwardLabel, obj.ReverseLabel, obj.LspLinkInfo }.GetHashCode();

            // For a null argument the comparer falls back to the hash of the comparer object
            // itself.
            return base.GetHashCode();
        }
    }

    [DataContract]
    public class LSPLinkInfo
    {
        public LSPLinkInfo(LSPInfo lsp, LinkAddress link)
        {
            LSP = lsp;
            Link = link;
        }

        [DataMember]
        public LSPInfo LSP { get; set; }

        [DataMember]
        public LinkAddress Link { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check, so an instance of a derived type never counts as equal.
            if (obj.GetType() != typeof(LSPLinkInfo)) return false;
            return Equals((LSPLinkInfo)obj);
        }

        public bool Equals(LSPLinkInfo other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // LSP and Link are compared through their own Equals overrides, with null equal to
            // null.
            return Equals(other.LSP, LSP) && Equals(other.Link, Link);
        }

        public override int GetHashCode()
        {
            return new { LSP, Link }.GetHashCode();
        }

        public override string ToString()
        {
            return $"{LSP} - {Link}";
        }
    }
}
