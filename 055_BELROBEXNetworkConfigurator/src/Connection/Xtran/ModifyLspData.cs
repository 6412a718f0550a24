/*
 * Holds values with no logic of its own: an LSP, a link with a direction flag, a measured LSP and
 * node, and old and new forward and reverse labels.
 */
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class ModifyLspData
    {
        public ILSP Lsp { get; set; }

        public ILSP MeasuredLsp { get; set; }
        public INode MeasuredNode { get; set; }

        public int OldForwardLabel { get; set; }

        public int OldReverseLabel { get; set; }

        public int NewForwardLabel { get; set; }

        public int NewReverseLabel { get; set; }

        public bool IsForwardLink { get; set; }

        public IWanLink Link { get; set; }
    }
}
