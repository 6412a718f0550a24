/*
 * Trace stub for the InventoryManager; whatever model or parameters it is given, it only appends
 * the fixed line "Got here" to output.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using System.Text;

namespace BELROBEX
{
    namespace InventoryManager
    {
        public class IMTracer : ITraceStub<InventoryManager>
        {
            public void Trace(StringBuilder output, InventoryManager modelOwner, string rawParameters, Dictionary<string, string> parameters)
            {
                output.AppendLine("Got here");
            }
        }
    }
}
