using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Interface
{
    /// <summary>
    /// One MPLS label pair in use: the element that owns it (a pseudowire, or a link of an LSP),
    /// the services or connections it serves and the ports it runs between.
    /// </summary>
    public class LabelOwner
    {
        public Address Owner { get; set; }

        public List<Address> Parent { get; set; }

        public Address SourcePort { get; set; }

        public Address DestinationPort { get; set; }

        public LabelType Type { get; set; }

        public int ForwardLabel { get; set; }

        public int ReverseLabel { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}/{2} {3} ({4} -> {5}) for {6}", Type, ForwardLabel, ReverseLabel, Owner,
                SourcePort, DestinationPort, Parent == null ? string.Empty : string.Join(", ", Parent));
        }
    }
}
