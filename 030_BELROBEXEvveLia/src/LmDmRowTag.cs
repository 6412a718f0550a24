/*
 * Element row tag built from an LSP name and a connection name, keeping the given LSPInfo
 * alongside.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.EvveLia
{
  public class LmDmRowTag : ElementRowTag
  {
    public LSPInfo LspInfo { get; set; }
    public LmDmRowTag(string lspName, string connectionName, LSPInfo lspInfo)
      : base(lspName, connectionName)
    {
      LspInfo = lspInfo;
    }
  }
}
