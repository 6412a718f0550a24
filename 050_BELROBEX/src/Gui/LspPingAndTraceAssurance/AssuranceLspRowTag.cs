/*
 * Wraps one LSP as a named row in a list. The row keeps the LSP's data and the command that its
 * base row uses when the row is selected.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class AssuranceLspRowTag : StringRowTag
    {
        public LSPInfo LSPInfo { get; private set; }
        public Dictionary<int, string> ProtectionModes { get; private set; }

        public AssuranceLspRowTag(string name, LSPInfo lspInfo, ICommand selectCommand) : base(name)
        {
            this.LSPInfo = lspInfo;
            this.SelectCommand = selectCommand;
        }
    }
}
