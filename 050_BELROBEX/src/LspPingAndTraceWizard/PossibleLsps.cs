/*
 * Pairs source and destination node addresses with an LSP id.
 */
using BELROBEX.Common;

namespace BELROBEX.LspPingAndTraceWizard
{
    public class PossibleLsps
    {
        public Address SourceNode { get; set; }
        public Address DestinationNode { get; set; }
        public int LspId { get; set; }
    }
}
