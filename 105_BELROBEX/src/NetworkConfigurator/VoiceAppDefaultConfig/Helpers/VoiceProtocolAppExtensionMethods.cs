using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig.Helpers
{
    /// <summary>
    /// Both overloads keep only the entries whose element lies on the given node, compared by
    /// reference.
    /// </summary>
    public static class VoiceProtocolAppExtensionMethods
    {
        /// <summary>
        /// Filter PDEs by given node.
        /// </summary>
        /// <param name="pdes"></param>
        /// <param name="node"></param>
        /// <returns>PDEs of given node</returns>
        public static IEnumerable<IProtocolDependentElement> FilterMyFxsCards(this ICollection<IProtocolDependentElement> pdes, INode node)
        {
            // The filter is lazy, so it runs against the collection as it is when enumerated. A
            // null NcElement throws at that point.
            return pdes.Where(pde => pde.NcElement.GetNode() == node);
        }

        /// <summary>
        /// Filter PDEModificationInfos by given node.
        /// </summary>
        /// <param name="pdes"></param>
        /// <param name="node"></param>
        /// <returns>PDEs of given node</returns>
        public static IEnumerable<PDEModificationInfo> FilterMyFxsCards(this ICollection<PDEModificationInfo> pdes, INode node)
        {
            // The node is taken from the expected element of each modification record.
            return pdes.Where(pde => pde.ExpectedPDE.NcElement.GetNode() == node);
        }
    }
}
