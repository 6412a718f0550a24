/*
 * Answers a trace request by parsing the raw parameter text as an Address, looking up the matching
 * IElementNc in the owner's model, and appending to the output builder either that element's own
 * trace, a not-found line or an illegal-address line.
 */
using System.Collections.Generic;
using System.Text;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator
{
    public class NCElementTracer : ITraceStub<INetworkConfigurator>
    {
        public void Trace(StringBuilder output, INetworkConfigurator modelOwner, string rawParameters, Dictionary<string, string> parameters)
        {
            Address address = Address.FromString(rawParameters);
            // A null address means the raw text could not be parsed, and that case ends in the
            // illegal-address message with the raw text echoed back.
            if (address!=null)
            {
                IElementNc element = modelOwner.FindElement<IElementNc>(address);
                if (element != null)
                {
                    output.AppendLine(string.Format("Element {0} found in model: ", element));
                    element.Trace(output);
                }

                else
                {
                    output.AppendLine(string.Format("Element {0} NOT found in model!", address));
                }                
            }

            else
            {
                output.AppendLine(string.Format("Illegal Address: {0}", rawParameters));
            }
            
        }
    }
}
