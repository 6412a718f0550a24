/*
 * Dictionary key pairing a port with an LSP id: two keys are equal when both id and port are
 * equal, and the hash adds the two hashes to match.
 */
using System;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
  public class LspPortKey
  {
    public int LspId { get; set; }
    public Port LspPort { get; private set; }

    public LspPortKey(Port port, int lspId)
    {
      this.LspPort = port;
      this.LspId = lspId;
    }

    public override bool Equals(object obj)
    {
      LspPortKey other = obj as LspPortKey;
      if (other == null) return false;
      return this.LspId.Equals(other.LspId) &&
             this.LspPort.Equals(other.LspPort);
    }

    public override int GetHashCode()
    {
      return this.LspId.GetHashCode() +
             this.LspPort.GetHashCode();
    }
  }
}
