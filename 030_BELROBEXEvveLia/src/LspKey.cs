/*
 * Holds one LSP key string; instances compare by reference.
 */
namespace BELROBEX.EvveLia
{
  public class LspKey
  {
    public string LspKeyString { get; set; }
    public LspKey(string lspKey)
    {
      LspKeyString = lspKey;
    }
  }
}
