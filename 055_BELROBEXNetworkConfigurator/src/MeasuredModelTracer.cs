/*
 * Finds a node from the trace parameters, first by parsing the "node" value as an address and, if
 * that gives nothing, by building a node address from the numeric "nodeid" value. For every
 * XtranLoadHelper among that node's load helpers, the "trace" and "emptyNodeScenario" keys each
 * turn on their own kind of trace. Only the presence of these two keys matters, not their values,
 * and both can run for the same helper.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Helper class.
    /// </summary>
    public class MeasuredModelTracer : ITraceStub<INetworkConfigurator>
    {
        #region ITraceStub Members

        public void Trace(StringBuilder output, INetworkConfigurator modelOwner, string rawParameters, Dictionary<string, string> parameters)
        {
            INode node = null;

            if (parameters.ContainsKey("node"))
            {
                node = modelOwner.FindElement<INode>(Address.FromString(parameters["node"]));
            }
            // The fallback runs when "node" is absent or its address matched no element;
            // Convert.ToInt32 throws FormatException if "nodeid" is not numeric.
            if (node == null && parameters.ContainsKey("nodeid"))
            {
                node = modelOwner.FindElement<INode>(Address.CreateNodeAddress(System.Convert.ToInt32(parameters["nodeid"])));
            }

            if(node != null)
            {
                // Where plus Cast keeps only load helpers of the XtranLoadHelper type and skips
                // the rest.
                foreach(var item in node.LoadHelpers.Where(item => item is XtranLoadHelper).Cast<XtranLoadHelper>())
                {
                    if (parameters.ContainsKey("trace"))
                    {
                        item.MeasuredModel.Trace(KnownTracer.NetworkConfigurator, TracingLevel.Debug);
                    }
                    if(parameters.ContainsKey("emptyNodeScenario"))
                    {
                        item.TraceEmptyNodeScenario();
                    }
                }
            }

        }
        #endregion
    }
}
